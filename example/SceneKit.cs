using UnityEngine;
using UnityEngine.UI;

/// <summary>Small helpers the scene builders share: objects, UI widgets, scene-wired buttons and blank art.</summary>
public static class SceneKit
{
    public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        if (parent != null) go.layer = parent.gameObject.layer;
        return go;
    }

    /// <summary>An object built outside the scene, to be instantiated: it gets no messages.</summary>
    public static GameObject Prefab(string name) => Host.MakePrefab(new GameObject(name));

    /// <summary>A canvas root: GameController.changeScene sets blocksRaycasts on the clicked button's root.</summary>
    public static GameObject Canvas(string name)
    {
        var go = Obj(name);
        go.AddComponent<CanvasGroup>();
        return go;
    }

    public static Image Img(string name, Transform parent, bool filled = false)
    {
        var img = Obj(name, parent).AddComponent<Image>();
        img.sprite = Blank(name);
        if (filled) img.type = Image.Type.Filled;
        return img;
    }

    public static Text Label(string name, Transform parent, string text = "")
    {
        var t = Obj(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>A button whose onClick calls each (target, method[, argument]) as the scene wires it.</summary>
    public static Button Btn(string name, Transform parent, params (Object target, string method, object arg)[] calls)
    {
        var go = Obj(name, parent);
        go.AddComponent<Image>().sprite = Blank(name);
        var b = go.AddComponent<Button>();
        On(b, calls);
        return b;
    }

    /// <summary>Adds scene-wired calls (target, method[, argument]) to a button's onClick.</summary>
    public static void On(Button b, params (Object target, string method, object arg)[] calls)
    {
        foreach (var (target, method, arg) in calls)
            if (arg == null) b.onClick.AddPersistentListener(target, method);
            else b.onClick.AddPersistentListener(target, method, arg);
    }

    /// <summary>Adds a script to a button's object; its onClick calls the script's method first, then the other calls.</summary>
    public static T With<T>(Button b, string method, params (Object target, string method, object arg)[] calls) where T : Component
    {
        var s = b.gameObject.AddComponent<T>();
        if (method != null) b.onClick.persistentCalls.Insert(0, new UnityEngine.Events.UnityEventBase.PersistentCall { target = s, method = method });
        On(b, calls);
        return s;
    }

    /// <summary>A button that shrinks its panel away (ClosePanel); Escape presses it while it shows.</summary>
    public static ClosePanel Closer(Transform panel, string name)
    {
        var close = With<ClosePanel>(Btn(name, panel), "Close");
        close.panelToClose = panel.gameObject;
        return close;
    }

    /// <summary>An object the scene holds inactive.</summary>
    public static GameObject Hidden(GameObject go)
    {
        go.SetActive(false);
        return go;
    }
    public static GameObject Hidden(Component c) => Hidden(c.gameObject);

    public static (Object, string, object) Call(Object target, string method, object arg = null) => (target, method, arg);

    /// <summary>Placeholder art: a blank sprite.</summary>
    public static Sprite Blank(string name) => Sprite.Create(new Texture2D(1, 1, TextureFormat.RGBA32, false), new Rect(0, 0, 1, 1), Vector2.zero);

    public static AudioClip Sound(string name) => new AudioClip { name = name };
}
