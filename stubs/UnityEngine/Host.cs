// Stand-in for the Unity engine's player loop. The first part (Host's public members) is the host
// side: what the engine does on its own, for the example and the tests only; the scripts never
// call it. The rest sends the engine's messages, runs coroutines, loads scenes and copies objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>The scenes in build order, each as the code that builds it.</summary>
        public static readonly List<(string name, Action build)> Scenes = new List<(string, Action)>();
        /// <summary>Assets that Resources.Load finds by path, as a project keeps its prefabs.</summary>
        public static readonly Dictionary<string, Object> Assets = new Dictionary<string, Object>();
        /// <summary>Exceptions that scripts threw inside engine messages or coroutines (logged, as the engine does).</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        /// <summary>Builds objects outside the scene, as a prefab asset: no messages until instantiated.</summary>
        public static T Asset<T>(Func<T> build)
        {
            buildingAsset = true;
            try { return build(); } finally { buildingAsset = false; }
        }

        /// <summary>What a scene file holds: an object with the component, its inspector values set before it wakes.</summary>
        public static T Make<T>(Action<T> setup = null, Transform parent = null) where T : Component
        {
            var go = new GameObject(typeof(T).Name);
            go.SetActive(false);
            if (parent) go.transform.SetParent(parent);
            T c = go.AddComponent<T>();
            setup?.Invoke(c);
            go.SetActive(true);
            return c;
        }

        /// <summary>The inspector's view of a serialized field, private ones included.</summary>
        public static object Field(object target, string field) => target.GetType().GetField(field, AllInstance & ~BindingFlags.DeclaredOnly).GetValue(target);
        public static void Field(object target, string field, object value) => target.GetType().GetField(field, AllInstance & ~BindingFlags.DeclaredOnly).SetValue(target, value);

        /// <summary>Loads a scene at once, as the engine does with the first scene.</summary>
        public static void LoadScene(int index) => LoadNow(index);

        /// <summary>Runs an action at the start of the next frame (used by the SDK stand-ins).</summary>
        public static void NextFrame(Action action) => nextFrame.Add(action);

        public static void Frame(float step = 0.02f)
        {
            inFrame = true;
            Time.frameCount++;
            Time.realtimeSinceStartup += step;
            Time.deltaTime = step * Time.timeScale;
            Time.time += Time.deltaTime;
            List<Action> actions = nextFrame;
            nextFrame = new List<Action>();
            foreach (Action a in actions) Guard(a);
            foreach (AsyncOperation op in loads.ToArray())
                if (op.allowSceneActivation)
                {
                    loads.Remove(op);
                    LoadNow(op.level);
                    op.done = true;
                }
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.live && !b.started && !b.destroyed)
                {
                    b.started = true;
                    if (Send(b, "Start") is IEnumerator routine) StartCoroutine(b, routine);
                }
            // No FixedUpdate or OnGUI is ever sent here, and there is no physics or rendering
            // step, unlike the Unity player loop.
            Each("Update");
            RunCoroutines(false);
            Each("LateUpdate");
            endPhase = true;
            RunCoroutines(true);
            endPhase = false;
            foreach (Object o in pendingDestroy.ToArray()) DestroyNow(o);
            pendingDestroy.Clear();
            Input.EndFrame();
            inFrame = false;
        }

        public static void Frames(int count, float step = 0.02f)
        {
            for (int i = 0; i < count; i++) Frame(step);
        }

        /// <summary>Runs frames until the condition holds; false if it never did within maxFrames.</summary>
        public static bool RunUntil(Func<bool> condition, int maxFrames = 2000, float step = 0.02f)
        {
            for (int i = 0; i < maxFrames && !condition(); i++) Frame(step);
            return condition();
        }

        /// <summary>A tap on a button, as the event system sends it: only to an active, enabled, interactable one.</summary>
        public static bool Click(Button button)
        {
            // No raycast is made, so a button covered by another graphic still gets the click
            // here, unlike Unity's event system, which sends it only to what the pointer hits.
            if (!button || !button.gameObject.activeInHierarchy || !button.enabled || !button.interactable) return false;
            button.onClick.Invoke();
            return true;
        }

        /// <summary>Starts afresh: no objects, scenes, assets, input, saved preferences or device state.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) Kill(go, false);
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            pendingDestroy.Clear();
            nextFrame.Clear();
            loads.Clear();
            Scenes.Clear();
            Assets.Clear();
            Exceptions.Clear();
            Resources.cache.Clear();
            inFrame = endPhase = buildingAsset = false;
            Time.frameCount = 0;
            Time.time = Time.deltaTime = Time.realtimeSinceStartup = 0;
            Time.timeScale = 1;
            Input.Reset();
            PlayerPrefs.DeleteAll();
            Application.Reset();
            Screen.orientation = ScreenOrientation.Portrait;
            RenderSettings.fog = false;
            Random.rng = new System.Random(0);
            AndroidDevice.Reset();
        }

        // ---- engine side ----
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        static List<Action> nextFrame = new List<Action>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal static bool buildingAsset, inFrame, endPhase;
        const BindingFlags AllInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static void Report(Exception e)
        {
            Exceptions.Add(e);
            Console.Error.WriteLine(e);
        }

        static void Guard(Action a)
        {
            try { a(); } catch (Exception e) { Report(e); }
        }

        static object Send(MonoBehaviour b, string name, params object[] args)
        {
            if (!messages.TryGetValue((b.GetType(), name), out MethodInfo m))
            {
                Type[] types = args.Select(a => a.GetType()).ToArray();
                for (Type t = b.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(name, AllInstance, null, types, null);
                messages[(b.GetType(), name)] = m;
            }
            if (m == null) return null;
            try { return m.Invoke(b, args); }
            catch (TargetInvocationException e) { Report(e.InnerException); return null; }
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.live && b.started && !b.destroyed) Send(b, message);
        }

        /// <summary>Brings each behaviour under the object in line with its active state: Awake, OnEnable, OnDisable.</summary>
        internal static void Sync(GameObject go)
        {
            if (go.destroyed) return;
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour b) || b.destroyed) continue;
                if (go.activeInHierarchy && !b.awoken)
                {
                    b.awoken = true;
                    Send(b, "Awake");
                }
                bool live = go.activeInHierarchy && b.enabled && !b.destroyed;
                if (live && !b.live)
                {
                    b.live = true;
                    Send(b, "OnEnable");
                }
                else if (!live && b.live)
                {
                    b.live = false;
                    Send(b, "OnDisable");
                }
            }
            foreach (Transform child in go.transform.children.ToArray()) Sync(child.gameObject);
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (go.GetComponent(r.type) == null) AddComponent(go, r.type);
            if (type == typeof(RectTransform)) return ToRect(go);
            Component c = Attach(go, type);
            Sync(go);
            return c;
        }

        internal static Component Attach(GameObject go, Type type)
        {
            Component c = (Component)Create(type);
            c.gameObject = go;
            go.components.Add(c);
            if (c is MonoBehaviour b) behaviours.Add(b);
            return c;
        }

        static RectTransform ToRect(GameObject go)
        {
            Transform old = go.transform;
            if (old is RectTransform r) return r;
            var rt = new RectTransform { gameObject = go, localPosition = old.localPosition, localRotation = old.localRotation, localScale = old.localScale, m_parent = old.m_parent };
            if (old.m_parent != null) old.m_parent.children[old.m_parent.children.IndexOf(old)] = rt;
            foreach (Transform child in old.children)
            {
                child.m_parent = rt;
                rt.children.Add(child);
            }
            go.components[go.components.IndexOf(old)] = rt;
            go.transform = rt;
            return rt;
        }

        /// <summary>A new object of a script type with its serialized fields filled as the engine fills them.</summary>
        internal static object Create(Type type)
        {
            object o = Activator.CreateInstance(type, true);
            if (type.Assembly != typeof(Object).Assembly) Fill(o, 0);
            return o;
        }

        static bool IsEngine(Type t) => t.Assembly == typeof(Object).Assembly;

        /// <summary>The fields that the serializer keeps: a script's public or [SerializeField] ones, all of an engine type's.</summary>
        static IEnumerable<FieldInfo> Fields(Type t)
        {
            for (; t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(AllInstance))
                    if (IsEngine(t) || (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField)))))
                        yield return f;
        }

        static bool IsSerializable(Type t) => !t.IsPrimitive && !t.IsEnum && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
                                              && t.IsDefined(typeof(SerializableAttribute), false);

        static bool HasDefaultConstructor(Type t) => t.GetConstructor(AllInstance & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null;

        static void Fill(object o, int depth)
        {
            // Nesting stops after seven levels in this stub, unlike Unity, whose serializer goes
            // ten levels deep.
            if (depth > 6) return;
            foreach (FieldInfo f in Fields(o.GetType()))
            {
                Type ft = f.FieldType;
                object v = f.GetValue(o);
                if (v == null)
                {
                    if (ft == typeof(string)) v = "";
                    else if (ft.IsArray) v = Array.CreateInstance(ft.GetElementType(), 0);
                    else if ((IsSerializable(ft) || ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) && !ft.IsAbstract && HasDefaultConstructor(ft))
                        v = Activator.CreateInstance(ft, true);
                    if (v != null) f.SetValue(o, v);
                }
                if (v != null && IsSerializable(v.GetType()) && !IsEngine(v.GetType()))
                {
                    Fill(v, depth + 1);
                    if (ft.IsValueType) f.SetValue(o, v);
                }
            }
        }

        internal static Object Find(Type type)
        {
            foreach (GameObject go in objects)
                if (go.activeInHierarchy && !go.destroyed)
                    foreach (Component c in go.components)
                        if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        /// <summary>Instantiate: the hierarchy copied as the serializer copies it, inner references pointed at the copies.</summary>
        internal static Object Clone(Object original)
        {
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            bool building = buildingAsset;
            buildingAsset = true;
            GameObject root = CloneTree(src, null, map);
            buildingAsset = building;
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is GameObject) ((GameObject)pair.Value).isAsset = building;
                else if (!(pair.Key is Transform))
                    foreach (FieldInfo f in Fields(pair.Key.GetType()))
                        f.SetValue(pair.Value, Copy(f.GetValue(pair.Key), map, 0));
            }
            root.name = src.name + "(Clone)";
            root.transform.localPosition = src.transform.position;
            root.transform.localRotation = src.transform.rotation;
            Sync(root);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { active = src.active };
            if (src.transform is RectTransform) ToRect(go);
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            if (parent != null)
            {
                go.transform.m_parent = parent;
                parent.children.Add(go.transform);
            }
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                Component copy = Attach(go, c.GetType());
                if (c is Behaviour b) ((Behaviour)copy).m_enabled = b.m_enabled;
                map[c] = copy;
            }
            foreach (Transform child in src.transform.children) CloneTree(child.gameObject, go.transform, map);
            return go;
        }

        static object Copy(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            Type t = v.GetType();
            if (v is Array a)
            {
                Array n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(Copy(a.GetValue(i), map, depth), i);
                return n;
            }
            if (v is IList list && t.IsGenericType)
            {
                var n = (IList)Activator.CreateInstance(t);
                foreach (object x in list) n.Add(Copy(x, map, depth));
                return n;
            }
            if (!IsSerializable(t) || depth > 10) return v;
            object copy = HasDefaultConstructor(t)
                ? Activator.CreateInstance(t, true)
                : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            foreach (FieldInfo f in Fields(t)) f.SetValue(copy, Copy(f.GetValue(v), map, depth + 1));
            return copy;
        }

        internal static void Destroy(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            // Outside a frame the object goes at once, unlike Unity, which always defers Destroy
            // until after the current Update loop.
            if (inFrame) pendingDestroy.Add(obj);
            else DestroyNow(obj);
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                go.transform.m_parent?.children.Remove(go.transform);
                Kill(go, true);
            }
            else if (obj is Component c)
            {
                KillComponent(c, true);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void Kill(GameObject go, bool messages)
        {
            foreach (Component c in go.components.ToArray()) KillComponent(c, messages);
            foreach (Transform child in go.transform.children.ToArray()) Kill(child.gameObject, messages);
            go.destroyed = true;
            objects.Remove(go);
        }

        static void KillComponent(Component c, bool messages)
        {
            if (c is MonoBehaviour b)
            {
                if (b.live && messages) Send(b, "OnDisable");
                if (b.awoken && messages) Send(b, "OnDestroy");
                b.live = false;
                behaviours.Remove(b);
            }
            c.destroyed = true;
        }

        internal static AsyncOperation RequestLoad(int index)
        {
            var op = new AsyncOperation { level = index };
            if (index < 0 || index >= Scenes.Count)
            {
                Debug.Log("Scene " + index + " couldn't be loaded because it has not been added to the build settings");
                return op;
            }
            loads.Add(op);
            return op;
        }

        static void LoadNow(int index)
        {
            foreach (GameObject go in objects.ToArray())
                if (go.transform.m_parent is null && !go.keep && !go.isAsset && !go.destroyed) DestroyNow(go);
            Application.loadedLevel = index;
            Scenes[index].build();
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.live) Send(b, "OnLevelWasLoaded", index);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            while (c.stack.Count > 0)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Report(e);
                    break;
                }
                if (!more)
                {
                    c.stack.Pop();
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    c.stack.Push(nested);
                    continue;
                }
                c.wait = top.Current;
                c.endOfFrame = c.wait is WaitForEndOfFrame;
                c.frame = c.endOfFrame && inFrame && !endPhase ? Time.frameCount : Time.frameCount + (c.endOfFrame ? 1 : 0);
                if (c.wait is WaitForSeconds w) c.until = Time.time + w.seconds;
                return;
            }
            c.done = true;
        }

        static bool Ready(Coroutine c, bool end)
        {
            if (c.endOfFrame) return end && Time.frameCount >= c.frame;
            if (end) return false;
            switch (c.wait)
            {
                case WaitForSeconds _: return Time.time >= c.until;
                case AsyncOperation op: return op.isDone;
                case WWW www: return www.isDone;
                case Coroutine other: return other.done;
                // Any yield value not handled above, WaitForFixedUpdate included, waits one frame
                // and resumes after Update, unlike Unity, which resumes WaitForFixedUpdate after
                // the physics step.
                default: return Time.frameCount > c.frame;
            }
        }

        static void RunCoroutines(bool end)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (!c.owner || !c.owner.gameObject.activeInHierarchy) c.done = true;
                else if (Ready(c, end)) Advance(c);
            }
            coroutines.RemoveAll(c => c.done);
        }
    }
}
