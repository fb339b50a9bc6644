// Stand-in for Unity's UI (UnityEngine.UI), UnityEvent (UnityEngine.Events) and the EventSystem.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>Listeners wired in the scene (persistent: target and method, copied by Instantiate) and at run time.</summary>
    [Serializable]
    public class UnityEventBase
    {
        [Serializable]
        public class PersistentCall
        {
            public Object target;
            public string method;
            public object argument;
            public bool hasArgument;
        }
        public List<PersistentCall> persistentCalls = new List<PersistentCall>();

        /// <summary>Scene wiring: calls target.method(argument) (or with the event's value when none is given).</summary>
        public void AddPersistentListener(Object target, string method) =>
            persistentCalls.Add(new PersistentCall { target = target, method = method });
        public void AddPersistentListener(Object target, string method, object argument) =>
            persistentCalls.Add(new PersistentCall { target = target, method = method, argument = argument, hasArgument = true });

        protected void InvokePersistent(object value)
        {
            foreach (var call in persistentCalls.ToArray())
                if (call.target) Host.Call(call.target, call.method, call.hasArgument ? call.argument : value);
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        [NonSerialized] UnityAction runtime;
        public void AddListener(UnityAction call) => runtime += call;
        public void Invoke()
        {
            InvokePersistent(null);
            runtime?.Invoke();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        [NonSerialized] UnityAction<T0> runtime;
        public void AddListener(UnityAction<T0> call) => runtime += call;
        public void Invoke(T0 arg)
        {
            InvokePersistent(arg);
            runtime?.Invoke(arg);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        /// <summary>
        /// Always one shared instance here; Unity's EventSystem.current is null when the scene has
        /// no EventSystem.
        /// </summary>
        public static EventSystem current { get; } = new EventSystem();
        internal GameObject selected;
        public GameObject currentSelectedGameObject => selected ? selected : null;
        public void SetSelectedGameObject(GameObject go) => selected = go;
    }
}

namespace UnityEngine.UI
{
    public partial class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public partial class Image : Graphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public Sprite sprite;
        public Type type;
        public float fillAmount = 1;
        /// <summary>
        /// Does nothing here; Unity resizes the RectTransform to the sprite's native size.
        /// </summary>
        public void SetNativeSize() { }
    }

    public partial class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    public partial class Selectable : Behaviour
    {
        public bool interactable = true;
        public Graphic targetGraphic;
        public Image image
        {
            // Falls back to an Image on the same object. Unity's image returns only targetGraphic
            // as Image, giving null when that is not an Image.
            get => targetGraphic as Image ?? GetComponent<Image>();
            set => targetGraphic = value;
        }
    }

    public partial class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public partial class Toggle : Selectable
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        bool _isOn;
        public bool isOn
        {
            get => _isOn;
            set
            {
                if (_isOn == value) return;
                _isOn = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public partial class Slider : Selectable
    {
        public float value;
    }
}

namespace UnityEngine
{
    public partial class CanvasGroup : Component
    {
        public float alpha = 1;
        public bool interactable = true, blocksRaycasts = true;
    }
}
