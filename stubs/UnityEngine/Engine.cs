// Stand-in for the engine's player loop: scenes, prefabs, message dispatch by reflection,
// a simulated clock with FixedUpdate/Update, Invoke timers, coroutines and deferred destroys.
// The host (player/) and the tests drive it through this class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        class Timer
        {
            public MonoBehaviour owner;
            public string method;
            public float due, rate;
        }

        class Scene
        {
            public string name;
            public Action build;
        }

        const float FrameTime = 1f / 60f;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly Dictionary<int, Scene> scenes = new Dictionary<int, Scene>();
        static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static List<GameObject> objects = new List<GameObject>();
        static List<Component> components = new List<Component>();
        static List<Timer> timers = new List<Timer>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static List<(Object obj, float due)> destroys = new List<(Object, float)>();
        static bool building;
        static int? pendingScene;
        static float fixedTime;

        public static bool QuitRequested { get; internal set; }
        public static int LoadedScene { get; private set; }

        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null)
                    DestroyNow(go);
            foreach (GameObject go in objects.ToArray())
                MarkDestroyed(go);
            objects = new List<GameObject>();
            components = new List<Component>();
            timers = new List<Timer>();
            coroutines = new List<Coroutine>();
            destroys = new List<(Object, float)>();
            scenes.Clear();
            resources.Clear();
            Resources.ClearCache();
            pendingScene = null;
            building = false;
            QuitRequested = false;
            LoadedScene = 0;
            fixedTime = 0;
            Time.Reset();
            Input.Reset();
            Random.Reset();
            PlayerPrefs.Load();
            AudioSystem.Reset();
            Purchasing.StoreTestControl.Reset();
            global::AMEvents.Ad.Reset();
            Localization.language = "EN";
        }

        public static void RegisterScene(int index, string name, Action build) => scenes[index] = new Scene { name = name, build = build };

        /// <summary>
        /// An unregistered name makes First throw InvalidOperationException. Unity instead logs an
        /// error and loads nothing.
        /// </summary>
        public static int SceneIndex(string name) => scenes.First(s => s.Value.name == name).Key;

        internal static void RequestScene(int index) => pendingScene = index;

        public static void LoadScene(int index)
        {
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null && !go.keepOnLoad && !go.prefabRoot && !go.destroyed)
                    DestroyNow(go);
            LoadedScene = index;
            building = true;
            try
            {
                scenes[index].build();
            }
            finally
            {
                building = false;
            }
            foreach (Component c in components.ToArray())
                Wake(c);
        }

        public static GameObject Prefab(string name)
        {
            var go = new GameObject(name);
            go.prefabRoot = true;
            return go;
        }

        public static void RegisterResource(string path, Object asset) => resources[path] = asset;
        internal static Object Resource(string path) => resources.TryGetValue(path, out Object o) ? o : null;

        // Objects of the current scene: not destroyed, not prefabs, in creation order.
        internal static IEnumerable<GameObject> SceneObjects() => objects.Where(o => !o.destroyed && !o.isPrefab).ToArray();

        internal static IEnumerable<Object> Live(Type type)
        {
            if (type == typeof(GameObject))
                return SceneObjects().Where(o => o.activeInHierarchy);
            return components.Where(c => !c.destroyed && type.IsInstanceOfType(c) && !c.gameObject.isPrefab && c.gameObject.activeInHierarchy).ToArray();
        }

        internal static void Register(GameObject go) => objects.Add(go);

        internal static void Added(Component c)
        {
            components.Add(c);
            if (!building)
                Wake(c);
        }

        static void Wake(Component c)
        {
            if (c.awoken || c.destroyed || c.gameObject.isPrefab || !c.gameObject.activeInHierarchy)
                return;
            c.awoken = true;
            Call(c, "Awake");
            if (!(c is Behaviour b) || b.enabled)
                Call(c, "OnEnable");
        }

        internal static void ActivationChanged(GameObject go, bool active)
        {
            if (building)
                return;
            foreach (Component c in go.GetComponentsInChildren<Component>(true))
            {
                if (active && !c.awoken)
                    Wake(c);
                else if (c.awoken && c.gameObject.activeInHierarchy == active && (!(c is Behaviour b) || b.enabled))
                    Call(c, active ? "OnEnable" : "OnDisable");
            }
        }

        // Sends a message by name to one component, private methods included; a throwing message is logged.
        public static void Call(Component c, string method, params object[] args)
        {
            args ??= new object[0];
            MethodInfo m = Find(c.GetType(), method, args.Length);
            if (m == null && args.Length == 1)
                m = Find(c.GetType(), method, 0);
            if (m == null)
                return;
            try
            {
                m.Invoke(c, m.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
        }

        static MethodInfo Find(Type type, string name, int argCount)
        {
            var key = (type, name + "/" + argCount);
            if (methods.TryGetValue(key, out MethodInfo found))
                return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount);
            methods[key] = found;
            return found;
        }

        static bool Runs(Component c) =>
            !c.destroyed && c.awoken && c is Behaviour b && b.enabled && c.gameObject.activeInHierarchy && !c.gameObject.isPrefab;

        // Calls a message on every live component of the scene (e.g. OnApplicationFocus).
        public static void Broadcast(string method, params object[] args)
        {
            foreach (Component c in components.ToArray())
                if (!c.destroyed && c.awoken && c.gameObject.activeInHierarchy && !c.gameObject.isPrefab)
                    Call(c, method, args);
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames && !QuitRequested; i++)
                Step();
        }

        public static void Step()
        {
            // Every step advances a fixed 1/60 s, so Run(1f) gives 60 frames. Unity's frame time
            // instead follows the real elapsed time.
            Time.Advance(FrameTime);
            for (int pass = 0; pass < 10; pass++)
            {
                Component[] pending = components.Where(c => !c.started && Runs(c)).ToArray();
                if (pending.Length == 0)
                    break;
                foreach (Component c in pending)
                {
                    c.started = true;
                    Call(c, "Start");
                }
            }
            while (fixedTime + Time.fixedDeltaTime <= Time.time + 1e-5f)
            {
                fixedTime += Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                foreach (Component c in components.ToArray())
                    if (c.started && Runs(c))
                        Call(c, "FixedUpdate");
                Time.deltaTime = FrameTime;
            }
            foreach (Component c in components.ToArray())
                if (c.started && Runs(c))
                    Call(c, "Update");
            RunTimers();
            RunCoroutines(false);
            AudioSystem.Frame(FrameTime);
            RunCoroutines(true);
            RunDestroys();
            PlayerPrefs.Flush();
            if (pendingScene is int next)
            {
                pendingScene = null;
                LoadScene(next);
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate) =>
            timers.Add(new Timer { owner = owner, method = method, due = Time.time + time, rate = rate });

        internal static void CancelInvoke(MonoBehaviour owner, string method) =>
            timers.RemoveAll(t => t.owner == (object)owner && (method == null || t.method == method));

        static void RunTimers()
        {
            foreach (Timer t in timers.OrderBy(t => t.due).ToArray())
            {
                for (int n = 0; n < 100 && t.due <= Time.time + 1e-5f && timers.Contains(t); n++)
                {
                    if (t.owner.destroyed)
                    {
                        timers.Remove(t);
                        break;
                    }
                    if (t.rate > 0)
                        t.due += t.rate;
                    else
                        timers.Remove(t);
                    Call(t.owner, t.method);
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            if (owner.destroyed || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return co;
            }
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            try
            {
                if (!co.routine.MoveNext())
                {
                    co.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                co.done = true;
                Debug.LogException(e);
                return;
            }
            object y = co.routine.Current;
            co.wait = y;
            co.resumeFrame = Time.frameCount + 1;
            if (y is WaitForSeconds w)
                co.resumeTime = Time.time + w.seconds;
            else if (y is IEnumerator nested)
                co.wait = StartCoroutine(co.owner, nested);
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done)
                    continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
                {
                    co.done = true;
                    continue;
                }
                bool ready = co.wait switch
                {
                    WaitForEndOfFrame _ => endOfFrame,
                    WaitForSeconds _ => !endOfFrame && Time.time + 1e-5f >= co.resumeTime,
                    Coroutine inner => !endOfFrame && inner.done,
                    CustomYieldInstruction custom => !endOfFrame && !custom.keepWaiting,
                    _ => !endOfFrame && Time.frameCount >= co.resumeFrame,
                };
                if (ready)
                    Advance(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void Destroy(Object obj, float delay)
        {
            if ((object)obj == null)
                return;
            if (obj is GameObject go)
                go.pendingDestroy = true;
            destroys.Add((obj, Time.time + delay));
        }

        static void RunDestroys()
        {
            var due = destroys.Where(d => d.due <= Time.time + 1e-5f).ToArray();
            destroys.RemoveAll(d => d.due <= Time.time + 1e-5f);
            foreach (var d in due)
                DestroyNow(d.obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.destroyed)
                return;
            if (obj is Component c)
            {
                // Destroying a Transform silently does nothing here, whereas Unity logs an error
                // and keeps it.
                if (c is Transform)
                    return;
                Retire(c);
                c.gameObject.components.Remove(c);
            }
            else if (obj is GameObject go)
            {
                foreach (Component part in go.GetComponentsInChildren<Component>(true))
                    Retire(part);
                go.transform.parent?.children.Remove(go.transform);
                MarkDestroyed(go);
            }
            else
                obj.destroyed = true;
        }

        static void Retire(Component c)
        {
            if (c.destroyed)
                return;
            if (c.awoken && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled))
                Call(c, "OnDisable");
            if (c.awoken)
                Call(c, "OnDestroy");
            c.destroyed = true;
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components)
                c.destroyed = true;
            foreach (Transform child in go.transform.children)
                MarkDestroyed(child.gameObject);
            objects.Remove(go);
        }

        // Copies a hierarchy with its components; references inside the copy point into the copy.
        internal static Object Instantiate(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            bool wasBuilding = building;
            building = true;
            GameObject copy;
            try
            {
                copy = CloneTree(source, map);
                copy.name = source.name + "(Clone)";
                foreach (var pair in map.ToArray())
                    if (pair.Value is Component comp && !(comp is Transform))
                        Remap(comp, map);
            }
            finally
            {
                building = wasBuilding;
            }
            copy.transform.SetParent(parent, false);
            if (position is Vector3 p)
                copy.transform.position = p;
            if (rotation is Quaternion r)
                copy.transform.rotation = r.x == 0 && r.y == 0 && r.z == 0 && r.w == 0 ? Quaternion.identity : r;
            if (!building)
                foreach (Component c in copy.GetComponentsInChildren<Component>(true))
                    Wake(c);
            return original is GameObject ? copy : (Object)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name);
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.SetActive(source.activeSelf);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed)
                    continue;
                var cc = (Component)c.ShallowCopy();
                cc.awoken = cc.started = false;
                cc.Attach(copy);
                copy.components.Add(cc);
                components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children)
                CloneTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        static readonly Assembly engineAssembly = typeof(Engine).Assembly;

        static void Remap(object target, Dictionary<object, object> map)
        {
            for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.FieldType.IsValueType || f.FieldType.IsGenericType)
                        f.SetValue(target, Copy(f.GetValue(target), map));
        }

        static object Copy(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value is Delegate || value.GetType().IsPrimitive || value.GetType().IsEnum)
                return value;
            if (map.TryGetValue(value, out object mapped))
                return mapped;
            if (value is Object)
                return value;
            if (value is Array array)
            {
                var a = (Array)array.Clone();
                map[value] = a;
                for (int i = 0; i < a.Length; i++)
                    a.SetValue(Copy(a.GetValue(i), map), i);
                return a;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var l = (IList)Activator.CreateInstance(value.GetType());
                map[value] = l;
                foreach (object item in list)
                    l.Add(Copy(item, map));
                return l;
            }
            Type type = value.GetType();
            if (type.IsValueType || type.Assembly.GetName().Name.StartsWith("System") || type.Assembly == typeof(object).Assembly)
                return value;
            object clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);
            map[value] = clone;
            Remap(clone, map);
            return clone;
        }
    }
}
