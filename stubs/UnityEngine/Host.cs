// Stand-in for the Unity player loop: frames, messages, coroutines, Instantiate, Destroy and scene loads.
// The host program (example/, tests/) registers scene builders and runs frames through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<(Object obj, float time)> toDestroy = new List<(Object, float)>();
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static bool building;
        /// <summary>True once Application.Quit was called.</summary>
        public static bool quit;
        /// <summary>The URLs opened with Application.OpenURL.</summary>
        public static readonly List<string> Opened = new List<string>();
        internal static int pendingScene = -1;
        internal static AsyncOperation pendingLoad;
        static float physicsTime;

        public static int SceneCount => scenes.Count;
        public static int ActiveScene { get; private set; } = -1;

        /// <summary>Registers the code that builds a scene for its build index.</summary>
        public static void RegisterScene(int buildIndex, Action build) => scenes[buildIndex] = build;

        /// <summary>Marks an object built outside the scene as a prefab: it and its children get no messages.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            go.prefab = true;
            return go;
        }

        /// <summary>Destroys everything, clears the clock and input, and forgets the registered scenes.</summary>
        public static void Reset()
        {
            foreach (var go in objects.Where(o => o.transform.parent == null).ToList()) DestroyNow(go);
            objects.Clear();
            toDestroy.Clear();
            scenes.Clear();
            pendingScene = -1;
            pendingLoad = null;
            ActiveScene = -1;
            quit = false;
            Opened.Clear();
            physicsTime = 0;
            Time.Reset();
            Input.Clear();
            GUI.labels.Clear();
            Physics2D.queriesHitTriggers = true;
            EventSystems.EventSystem.current.selected = null;
        }

        /// <summary>Loads a scene at once (as the player does at start).</summary>
        public static void LoadScene(int index)
        {
            var kept = objects.Where(o => o.kept && o.transform.parent == null).ToList();
            foreach (var go in objects.Where(o => o.transform.parent == null && !o.kept && !o.prefab).ToList()) DestroyNow(go);
            foreach (var go in objects.Where(o => o.prefab).ToList()) RemoveTree(go);
            ActiveScene = index;
            building = true;
            try { scenes[index](); }
            finally { building = false; }
            foreach (var go in objects.Where(o => o.transform.parent == null && !o.kept && o.live).ToList()) Activate(go);
            foreach (var go in kept.Where(o => o.live))
                foreach (var c in go.GetComponentsInChildren<Component>())
                    Call(c, "OnLevelWasLoaded", index);
        }

        static void RemoveTree(GameObject go)
        {
            foreach (Transform child in go.transform) RemoveTree(child.gameObject);
            objects.Remove(go);
        }

        /// <summary>Runs one frame of 1/60 s.</summary>
        public static void Frame()
        {
            // Every frame advances game time by exactly 1/60 s, whereas Unity's deltaTime follows
            // the real time a frame took.
            Time.Advance(1f / 60f);
            physicsTime += Time.deltaTime;
            while (Time.fixedDeltaTime > 0 && physicsTime >= Time.fixedDeltaTime)
            {
                physicsTime -= Time.fixedDeltaTime;
                Physics2D.Simulate(Time.fixedDeltaTime);
                ResumeCoroutines(y => y is WaitForFixedUpdate);
            }
            foreach (var c in LiveBehaviours().Where(c => !c.started).ToList())
            {
                if (!IsRunning(c)) continue;
                c.started = true;
                Call(c, "Start", null);
            }
            foreach (var c in LiveBehaviours().ToList()) if (IsRunning(c)) Call(c, "Update", null);
            ResumeCoroutines(y => !(y is WaitForEndOfFrame || y is WaitForFixedUpdate));
            foreach (var c in LiveBehaviours().ToList()) if (IsRunning(c)) Call(c, "LateUpdate", null);
            // OnGUI runs once per frame here, after the labels are cleared. Unity may call OnGUI
            // several times a frame, once per GUI event such as layout and repaint.
            GUI.labels.Clear();
            foreach (var c in LiveBehaviours().ToList()) if (IsRunning(c)) Call(c, "OnGUI", null);
            ResumeCoroutines(y => y is WaitForEndOfFrame);
            foreach (var d in toDestroy.Where(d => d.time <= Time.time).ToList())
            {
                toDestroy.Remove(d);
                DestroyNow(d.obj);
            }
            Input.Clear();
            // An asynchronous load gains 0.3 progress per frame until it reaches 0.9, and the
            // scene loads on a later frame. Unity's progress follows the actual loading work
            // rather than a fixed step.
            if (pendingLoad != null && pendingLoad.progress < 0.9f) pendingLoad.progress += 0.3f;
            else if (pendingScene >= 0)
            {
                int index = pendingScene;
                pendingScene = -1;
                Console.WriteLine("Scene loaded: " + index);
                LoadScene(index);
                if (pendingLoad != null) { pendingLoad.progress = 1; pendingLoad.isDone = true; pendingLoad = null; }
            }
        }

        /// <summary>Runs frames for the given seconds of real time.</summary>
        public static void Run(float seconds)
        {
            for (int i = Mathf.Max(1, Mathf.RoundToInt(seconds * 60)); i > 0; i--) Frame();
        }

        static IEnumerable<Component> LiveBehaviours() =>
            objects.Where(o => o.live).SelectMany(o => o.components);

        static bool IsRunning(Component c) => c && c.awoken && c.gameObject.live && (c is not Behaviour b || b.enabled);

        static void ResumeCoroutines(Func<object, bool> due)
        {
            foreach (var go in objects.ToList())
            {
                if (!go.live || !go.components.Exists(c => c is MonoBehaviour m && m.coroutines.Count > 0)) continue;
                foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
                    foreach (var co in mb.coroutines.ToList())
                        if (mb && go.live && co.running && due(co.waitingOn) && co.Ready()
                            && (co.lastFrame != Time.frameCount || co.waitingOn is WaitForEndOfFrame)) co.Step();
            }
        }

        internal static void Activate(GameObject go)
        {
            if (!go.live) return;
            foreach (var c in go.components.ToList()) Wake(c);
            foreach (Transform child in go.transform)
                if (child.gameObject.activeSelf) Activate(child.gameObject);
        }

        internal static void Wake(Component c)
        {
            if (!c || !c.gameObject.live) return;
            if (!c.awoken)
            {
                c.awoken = true;
                Call(c, "Awake", null);
            }
            if (c is Behaviour b && b.enabled && !c.enabledCalled && c.gameObject.live) Enable(b);
        }

        internal static void Enable(Behaviour b)
        {
            b.enabledCalled = true;
            Call(b, "OnEnable", null);
        }

        internal static void Disable(Behaviour b)
        {
            if (!b.enabledCalled) return;
            b.enabledCalled = false;
            if (b is MonoBehaviour mb && !b.gameObject.live) mb.StopAllCoroutines();
            Call(b, "OnDisable", null);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Transform child in go.transform) Deactivate(child.gameObject);
            foreach (var c in go.components.ToList())
            {
                if (c is MonoBehaviour mb) mb.StopAllCoroutines();
                if (c is Behaviour b) Disable(b);
            }
        }

        internal static void ScheduleDestroy(Object obj, float time) => toDestroy.Add((obj, time));

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                if (go.live) Deactivate(go);
                foreach (Transform child in go.transform) DestroyNow(child.gameObject);
                foreach (var c in go.components.ToList()) Remove(c);
                go.transform.parent?.children.Remove(go.transform);
                objects.Remove(go);
                go.destroyed = true;
            }
            else if (obj is Transform t) DestroyNow(t.gameObject);
            else if (obj is Component c)
            {
                if (c is Behaviour b) Disable(b);
                Remove(c);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void Remove(Component c)
        {
            if (c is MonoBehaviour mb) mb.StopAllCoroutines();
            if (c.awoken) Call(c, "OnDestroy", null);
            c.destroyed = true;
        }

        /// <summary>Calls a message by name, private ones too, with or without its one argument.</summary>
        public static object Call(object target, string name, object arg)
        {
            var m = Method(target.GetType(), name);
            if (m == null) return null;
            var ps = m.GetParameters();
            try
            {
                return m.Invoke(target, ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var found)) return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1)
                    .OrderByDescending(m => m.GetParameters().Length).FirstOrDefault();
            return methods[(type, name)] = found;
        }

        /// <summary>The active root objects of the scene and the kept ones, oldest first.</summary>
        public static GameObject[] Roots() => objects.Where(o => o.transform.parent == null && o.live).ToArray();

        /// <summary>Finds an active object by a path of names from a root, as GameObject.Find does.</summary>
        public static GameObject Find(string path)
        {
            path = path.Trim('/');
            foreach (var root in objects.Where(o => o.transform.parent == null && o.live))
            {
                var parts = path.Split('/', 2);
                if (root.name != parts[0]) continue;
                var t = parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return path.Contains('/') ? null : objects.FirstOrDefault(o => o.name == path && o.live);
        }

        /// <summary>Copies an object's hierarchy; references inside it point at the copies.</summary>
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            var go = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            bool wasBuilding = building;
            building = true;
            GameObject copy;
            try
            {
                copy = CopyTree(go, map);
                foreach (var pair in map.ToList())
                    if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            }
            finally { building = wasBuilding; }
            copy.prefab = false;
            copy.kept = false;
            copy.name += "(Clone)";
            if (parent != null) copy.transform.SetParent(parent, false);
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            if (copy.live) Activate(copy);
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject go, Dictionary<object, object> map)
        {
            var copy = new GameObject(go.name) { layer = go.layer, tag = go.tag };
            copy.SetActive(go.activeSelf);
            map[go] = copy;
            map[go.transform] = copy.transform;
            var t = copy.transform;
            t.localPosition = go.transform.localPosition;
            t.localRotation = go.transform.localRotation;
            t.localScale = go.transform.localScale;
            foreach (var c in go.components.Where(c => c && !(c is Transform)))
            {
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.Attach(copy);
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in go.transform)
            {
                var childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.parent?.children.Remove(childCopy.transform);
                childCopy.transform.parent = t;
                t.children.Add(childCopy.transform);
            }
            return copy;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (var type = from.GetType(); type != null && type != typeof(Component) && type != typeof(object); type = type.BaseType)
            {
                bool engine = type.Assembly == typeof(Host).Assembly;
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || f.FieldType == typeof(List<Coroutine>)) continue;
                    if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (!engine && f.Name.Contains("k__BackingField")) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var mapped) ? mapped : o;
                case string _: return value;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map), i);
                    return arr;
                case IList list when value.GetType().IsGenericType:
                    var l = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list) l.Add(CopyValue(item, map));
                    return l;
            }
            var type = value.GetType();
            // Delegates and values of types without [Serializable] reach the clone as the same
            // reference. Unity does not serialize such fields, so its clone keeps whatever its own
            // construction gives them.
            if (type.IsValueType || typeof(Delegate).IsAssignableFrom(type) || !type.IsDefined(typeof(SerializableAttribute))) return value;
            var copy = Activator.CreateInstance(type, true);
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute))) f.SetValue(copy, CopyValue(f.GetValue(value), map));
            return copy;
        }
    }
}
