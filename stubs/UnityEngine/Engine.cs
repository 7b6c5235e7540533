// Stand-in for the engine's runtime (not an engine class): the scene list, the frame loop at a fixed
// step, the lifecycle calls, messages, deferred destruction, cloning, and the input the player feeds.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameStep = 1f / 60f;
        public static event Action FrameTick;
        public static bool QuitRequested;
        public static bool Online = true;
        public static int SceneIndex = -1;

        static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static List<GameObject> roots = new List<GameObject>();
        static readonly List<KeyValuePair<Object, float>> toDestroy = new List<KeyValuePair<Object, float>>();
        static bool building;
        static int pendingScene = -1;
        internal static AsyncOperation pendingLoad;

        public static void Init(string dataPath, string persistentDataPath, int screenWidth, int screenHeight)
        {
            Application.dataPath = dataPath;
            Application.persistentDataPath = persistentDataPath;
            Screen.width = screenWidth;
            Screen.height = screenHeight;
        }

        public static void AddScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }
        public static int SceneCount { get { return scenes.Count; } }
        internal static int SceneIndexOf(string name)
        {
            int i = scenes.FindIndex(s => s.Key == name);
            if (i < 0) throw new ArgumentException("Scene '" + name + "' is not in the build settings");
            return i;
        }
        public static void LoadScene(string name) { LoadScene(SceneIndexOf(name)); }
        public static void LoadScene(int index)
        {
            foreach (GameObject go in roots.ToArray()) DestroyNow(go);
            roots = new List<GameObject>();
            toDestroy.Clear();
            pendingScene = -1;
            SceneIndex = index;
            building = true;
            try { scenes[index].Value(); }
            finally { building = false; }
            foreach (GameObject go in roots.ToArray()) Activate(go);
        }
        internal static void RequestLoad(int index) { pendingScene = index; }

        public static GameObject Prefab(string name)
        {
            GameObject go = new GameObject(name, false);
            go.isAsset = true;
            return go;
        }

        // Input the player feeds; each applies to the next frame only. A point outside the screen
        // touches nothing: false.
        public static bool Click(Vector2 p) { if (!OnScreen(p)) return false; Input.next = new Touch { position = p, phase = TouchPhase.Began }; Input.nextMouse = true; return true; }
        public static bool Hold(Vector2 p) { if (!OnScreen(p)) return false; Input.next = new Touch { position = p, phase = TouchPhase.Stationary }; return true; }
        static bool OnScreen(Vector2 p) { return p.x >= 0 && p.y >= 0 && p.x < Screen.width && p.y < Screen.height; }
        public static void KeyDown(KeyCode key) { Input.nextKeys.Add(key); }

        public static void Focus(bool focus) { Broadcast("OnApplicationFocus", focus); }
        public static void Pause(bool pause, float seconds)
        {
            if (pause) { Broadcast("OnApplicationPause", true); Time.realtimeSinceStartup += seconds; }
            else Broadcast("OnApplicationPause", false);
        }
        public static void Quit()
        {
            if (QuitRequested) return;
            Broadcast("OnApplicationQuit", null);
            QuitRequested = true;
        }

        public static IEnumerable<GameObject> Roots() { return roots.ToArray(); }

        public static GameObject FindAny(string path) { return Find(path, true); }

        // A path matches the end of an object's path ("a/b" finds "Canvas/a/b").
        internal static GameObject Find(string path, bool includeInactive)
        {
            string[] parts = path.Trim('/').Split('/');
            foreach (GameObject go in All(includeInactive))
            {
                Transform t = go.transform;
                int i = parts.Length - 1;
                while (i >= 0 && t != null && t.name == parts[i]) { t = t.parent; i--; }
                if (i < 0 && (!path.StartsWith("/") || t == null)) return go;
            }
            return null;
        }

        internal static IEnumerable<GameObject> All(bool includeInactive)
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in roots.ToArray()) Walk(go, includeInactive, list);
            return list;
        }
        static void Walk(GameObject go, bool includeInactive, List<GameObject> list)
        {
            if (go.destroyed || (!includeInactive && !go.activeSelf)) return;
            list.Add(go);
            foreach (Transform c in go.transform.children.ToArray()) Walk(c.gameObject, includeInactive, list);
        }

        static bool InScene(GameObject go) { return !go.transform.root.gameObject.isAsset && roots.Contains(go.transform.root.gameObject); }
        internal static void AddRoot(GameObject go) { if (!go.isAsset && !roots.Contains(go)) roots.Add(go); }
        internal static void RemoveRoot(GameObject go) { roots.Remove(go); }
        internal static void Reparented(GameObject go)
        {
            if (go.transform.parent == null && go.isAsset) roots.Remove(go);
            if (!building && InScene(go)) Activate(go);
        }

        // Behaviours whose Awake/OnEnable have run and that are active and enabled now.
        internal static List<MonoBehaviour> Running(GameObject go)
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (MonoBehaviour m in go.GetComponentsInChildren<MonoBehaviour>(true)) if (m.onEnabledCalled) list.Add(m);
            return list;
        }

        internal static void ActivationChanged(GameObject go, List<MonoBehaviour> before)
        {
            foreach (MonoBehaviour m in before)
                if (!m.isActiveAndEnabled) Disable(m);
            if (!building && InScene(go)) Activate(go);
        }

        internal static void EnabledChanged(MonoBehaviour m)
        {
            if (building || !InScene(m.gameObject) || !m.awoken) return;
            if (m.isActiveAndEnabled && !m.onEnabledCalled) { m.onEnabledCalled = true; Call(m, "OnEnable"); }
            else if (!m.isActiveAndEnabled) Disable(m);
        }

        static void Disable(MonoBehaviour m)
        {
            if (!m.onEnabledCalled) return;
            m.onEnabledCalled = false;
            m.StopAllCoroutines();
            Call(m, "OnDisable");
        }

        internal static void ComponentAdded(Component c)
        {
            if (!building && InScene(c.gameObject) && c.gameObject.activeInHierarchy && c is MonoBehaviour) Wake((MonoBehaviour)c);
        }

        // Awake and OnEnable for the behaviours of an active hierarchy that have not had them yet.
        static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (MonoBehaviour m in go.GetComponentsInChildren<MonoBehaviour>(false)) Wake(m);
        }
        static void Wake(MonoBehaviour m)
        {
            if (m.destroyed || !m.gameObject.activeInHierarchy) return;
            if (!m.awoken) { m.awoken = true; Call(m, "Awake"); }
            if (m.enabled && !m.onEnabledCalled && !m.destroyed) { m.onEnabledCalled = true; Call(m, "OnEnable"); }
        }

        // One frame at the fixed step.
        public static void Step()
        {
            Time.deltaTime = FrameStep;
            Time.time += FrameStep;
            Time.realtimeSinceStartup += FrameStep;
            Time.frameCount++;
            Input.BeginFrame();

            List<MonoBehaviour> all = Behaviours();
            foreach (MonoBehaviour m in all)
                if (!m.started && Live(m)) { m.started = true; Call(m, "Start"); }
            foreach (MonoBehaviour m in all)
                if (m.started && Live(m)) Call(m, "Update");

            foreach (MonoBehaviour m in Behaviours(true))
            {
                for (int i = 0; i < m.invokes.Count; i++)
                {
                    KeyValuePair<string, float> inv = m.invokes[i];
                    if (inv.Value > Time.time + 0.0001f) continue;
                    m.invokes.RemoveAt(i--);
                    if (!m.destroyed) Call(m, inv.Key);
                }
            }
            RunCoroutines(false);
            if (FrameTick != null)
            {
                try { FrameTick(); } catch (Exception e) { Debug.LogException(e); }
            }
            foreach (MonoBehaviour m in Behaviours())
                if (m.started && Live(m)) Call(m, "LateUpdate");
            GL.BeginFrame();
            foreach (MonoBehaviour m in Behaviours())
                if (Live(m)) Call(m, "OnRenderObject");
            RunCoroutines(true);

            for (int i = 0; i < toDestroy.Count; i++)
            {
                if (toDestroy[i].Value > Time.time + 0.0001f) continue;
                Object o = toDestroy[i].Key;
                toDestroy.RemoveAt(i--);
                if (o is GameObject) DestroyNow((GameObject)o);
                else if (o is Component) DestroyComponent((Component)o);
            }
            Input.EndFrame();

            if (pendingLoad != null && pendingLoad.allowSceneActivation)
            {
                AsyncOperation op = pendingLoad;
                pendingLoad = null;
                LoadScene(op.scene);
                op.isDone = true;
                op.progress = 1f;
            }
            else if (pendingScene >= 0) LoadScene(pendingScene);
        }

        static bool Live(MonoBehaviour m) { return !m.destroyed && m.enabled && m.gameObject.activeInHierarchy; }

        static List<MonoBehaviour> Behaviours(bool includeInactive = false)
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in All(includeInactive))
                foreach (Component c in go.components)
                    if (c is MonoBehaviour && ((MonoBehaviour)c).awoken) list.Add((MonoBehaviour)c);
            return list;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (MonoBehaviour m in Behaviours(true))
            {
                if (!m.gameObject.activeInHierarchy) { m.StopAllCoroutines(); continue; }
                foreach (Coroutine c in m.coroutines.ToArray())
                {
                    if (c.done || c.Waiting(endOfFrame)) continue;
                    c.Step();
                }
                m.coroutines.RemoveAll(c => c.done);
            }
        }

        internal static void ScheduleDestroy(Object o, float t)
        {
            if (o is GameObject || o is Component) toDestroy.Add(new KeyValuePair<Object, float>(o, Time.time + t));
            else o.destroyed = true;
        }

        static void DestroyNow(GameObject go)
        {
            if (go.destroyed) return;
            foreach (MonoBehaviour m in Running(go)) Disable(m);
            foreach (MonoBehaviour m in go.GetComponentsInChildren<MonoBehaviour>(true)) if (m.awoken) Call(m, "OnDestroy");
            Transform p = go.transform.parent;
            if (p != null) p.children.Remove(go.transform);
            else roots.Remove(go);
            MarkDestroyed(go);
        }
        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            foreach (Transform c in go.transform.children) MarkDestroyed(c.gameObject);
        }
        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour) { Disable((MonoBehaviour)c); if (((MonoBehaviour)c).awoken) Call((MonoBehaviour)c, "OnDestroy"); }
            c.gameObject.components.Remove(c);
            c.destroyed = true;
        }

        // ---- calls by name ----
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static MethodInfo Method(Type type, string name, int argc)
        {
            string key = type.FullName + ":" + name + ":" + argc;
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length == argc && !mi.IsAbstract) { found = mi; break; }
            methods[key] = found;
            return found;
        }

        static void Call(MonoBehaviour m, string name) { Invoke(m, name, null, false); }

        // Calls name on m: with one argument when given and taken, else without; false when m has none.
        static bool Invoke(MonoBehaviour m, string name, object arg, bool hasArg)
        {
            MethodInfo mi = hasArg ? Method(m.GetType(), name, 1) : null;
            object[] args = null;
            if (mi != null)
            {
                Type p = mi.GetParameters()[0].ParameterType;
                args = new object[] { arg is IConvertible && p.IsPrimitive && !p.IsInstanceOfType(arg) ? Convert.ChangeType(arg, p) : arg };
            }
            else
            {
                mi = Method(m.GetType(), name, 0);
                if (mi == null && !hasArg)
                {
                    mi = Method(m.GetType(), name, 1);
                    if (mi != null) args = new object[] { mi.GetParameters()[0].ParameterType.IsValueType ? Activator.CreateInstance(mi.GetParameters()[0].ParameterType) : null };
                }
            }
            if (mi == null) return false;
            try
            {
                object r = mi.Invoke(m, args);
                if (r is IEnumerator) m.StartCoroutine((IEnumerator)r);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            catch (Exception e) { Debug.LogException(e); }
            return true;
        }

        internal static void Send(GameObject go, string name, object arg, bool hasArg)
        {
            if (!go.activeInHierarchy) return;
            bool received = false;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour && !c.destroyed) received |= Invoke((MonoBehaviour)c, name, arg, hasArg);
            if (!received) Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        static void Broadcast(string name, object arg)
        {
            foreach (MonoBehaviour m in Behaviours())
                if (Live(m)) Invoke(m, name, arg, arg != null);
        }

        // ---- Instantiate: a deep copy whose references into the copied hierarchy point into the copy ----
        internal static GameObject Clone(GameObject original)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<Component> sources = new List<Component>();
            GameObject copy = CloneTree(original, map, sources);
            foreach (Component src in sources) CopyFields(src, map[src], map);
            copy.transform.localPosition = original.transform.position;
            copy.transform.localRotation = original.transform.rotation;
            copy.isAsset = false;
            roots.Add(copy);
            if (!building) Activate(copy);
            return copy;
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<Component> sources)
        {
            GameObject go = new GameObject(src.name, false);
            go.active = src.active;
            go.tag = src.tag;
            go.layer = src.layer;
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = go;
                go.components.Add(n);
                map[c] = n;
                sources.Add(c);
                if (c is Behaviour) ((Behaviour)n).enabled = ((Behaviour)c).enabled;
            }
            foreach (Transform child in src.transform.children)
            {
                GameObject cc = CloneTree(child.gameObject, map, sources);
                cc.transform.parentT = go.transform;
                go.transform.children.Add(cc.transform);
            }
            return go;
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly) continue;
                    bool engineType = t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
                    if (!f.IsPublic && !engineType && f.GetCustomAttribute(typeof(SerializeField)) == null) continue;
                    if (!Serializable(f.FieldType)) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map));
                }
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            // Nested containers (an array of arrays, a list of lists, or a mix of the two) pass
            // this check and are deep-copied into the clone here, unlike Unity, whose serializer
            // does not handle such multilevel types and leaves them out.
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            // Any struct outside the UnityEngine namespace is left out of the copy here, even one
            // marked [Serializable], so that field in the clone keeps whatever the new instance
            // was built with. Unity does serialize user structs marked [Serializable], and carries
            // their values over on Instantiate.
            if (t.IsValueType) return t.Namespace == "UnityEngine";
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            if (v == null) return null;
            if (v is Object)
            {
                Object mapped;
                return map.TryGetValue((Object)v, out mapped) ? mapped : v;
            }
            if (v is Array)
            {
                Array a = (Array)v;
                Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
                return n;
            }
            if (v is IList && v.GetType().IsGenericType)
            {
                IList n = (IList)Activator.CreateInstance(v.GetType());
                foreach (object o in (IList)v) n.Add(CopyValue(o, map));
                return n;
            }
            if (v.GetType().IsClass && v.GetType() != typeof(string))
            {
                object n = Activator.CreateInstance(v.GetType(), true);
                CopyFields(v, n, map);
                return n;
            }
            return v;
        }
    }
}
