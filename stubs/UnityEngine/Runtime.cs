// Engine stand-in (not Unity): the player loop. It keeps the scene's objects, runs Awake, Start,
// FixedUpdate and Update, Invoke, coroutines, tweens and animator clips on simulated time (one
// frame = one 0.02 s fixed step), destroys objects at the frame's end, copies prefabs, and loads
// the scenes that the host's table builds. The host (the console player or a test) sets the
// folders and tables below and calls Frame().
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.StandIn
{
    public static class Runtime
    {
        public const float FrameTime = 0.02f;

        // Set by the host.
        public static string ResourcesPath = "Resources";
        public static Func<string, GameObject> LoadPrefab = path => null;
        public static Action<string> BuildScene = name => { };
        public static Action<string> Log = Console.WriteLine;
        public static Action OnQuit = () => { };
        public static readonly Dictionary<string, Func<string, object[], object>> JavaClasses =
            new Dictionary<string, Func<string, object[], object>>();

        public static readonly List<Exception> Errors = new List<Exception>();
        public static double Now;
        public static int FrameCount;
        public static string ActiveScene = string.Empty;

        private static readonly List<GameObject> roots = new List<GameObject>();
        private static readonly HashSet<GameObject> kept = new HashSet<GameObject>();
        private static readonly List<Object> toDestroy = new List<Object>();
        private static readonly List<Invocation> invokes = new List<Invocation>();
        private static readonly List<CoroutineRun> coroutines = new List<CoroutineRun>();
        private static readonly List<Component> stepping = new List<Component>();
        private static readonly List<Action> nextFrame = new List<Action>();
        private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        private static string pendingScene;
        private static int buildDepth;
        private static long sequence;

        private class Invocation { public MonoBehaviour owner; public string method; public double due; public long seq; }

        internal class CoroutineRun
        {
            public MonoBehaviour owner;
            public IEnumerator root;
            public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public double resumeAt;
            public int lastFrame;
            public Coroutine waitFor;
            public bool done;
        }

        /// <summary>Clears every object, timer and table entry, as a fresh start of the engine.</summary>
        public static void Reset()
        {
            roots.Clear(); kept.Clear(); toDestroy.Clear(); invokes.Clear(); coroutines.Clear();
            stepping.Clear(); nextFrame.Clear(); Errors.Clear();
            pendingScene = null; buildDepth = 0; Now = 0; FrameCount = 0; ActiveScene = string.Empty;
            Input.Clear();
            DG.Tweening.Core.TweenRunner.Clear();
            PlayerPrefs.Unload();
        }

        // ---------------------------------------------------------------- scene membership
        internal static void AddRoot(GameObject go) { if (!roots.Contains(go)) roots.Add(go); }
        internal static void RemoveRoot(GameObject go) { roots.Remove(go); }

        /// <summary>Takes an object tree out of the scene so that it serves as a prefab.</summary>
        public static GameObject MakePrefab(GameObject go) { roots.Remove(go); return go; }

        public static IEnumerable<GameObject> Roots { get { return roots.ToArray(); } }

        internal static GameObject RootOf(GameObject go)
        {
            Transform t = go.transform;
            while (t.parentTransform != null) t = t.parentTransform;
            return t.owner;
        }

        public static bool InScene(GameObject go) { return !go.destroyed && roots.Contains(RootOf(go)); }

        /// <summary>Runs a build (a scene or a prefab) with Awake held back until it is whole.</summary>
        public static void Build(Action build)
        {
            HashSet<GameObject> before = new HashSet<GameObject>(roots);
            buildDepth++;
            try { build(); }
            finally { buildDepth--; }
            if (buildDepth == 0)
                foreach (GameObject root in roots.ToArray()) if (!before.Contains(root)) Activate(root);
        }

        internal static bool AnswersOnAsk(Type type)
        {
            return typeof(Component).IsAssignableFrom(type) && type.Assembly == typeof(Runtime).Assembly
                && !typeof(MonoBehaviour).IsAssignableFrom(type) && !type.IsAbstract
                && type != typeof(Component) && type != typeof(Behaviour)
                && !typeof(Transform).IsAssignableFrom(type);
        }

        internal static void ComponentAdded(Component c)
        {
            if (buildDepth == 0 && c.owner.activeInHierarchy && InScene(c.owner)) Activate(c.owner);
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (now && !wasActive && buildDepth == 0 && InScene(go)) Activate(go);
            if (!now && wasActive)
                foreach (CoroutineRun run in coroutines)
                    if (!run.done && !run.owner.owner.activeInHierarchy) run.done = true;
        }

        // Awake for what has not woken yet, and the shown-hook of engine components, over the
        // active part of the tree.
        private static void Activate(GameObject go)
        {
            if (!go.active || go.destroyed) return;
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    if (mb.awoken) continue;
                    mb.awoken = true;
                    CallMagic(mb, "Awake");
                }
                else c.OnShown();
            }
            foreach (Transform child in go.transform.children.ToArray()) Activate(child.owner);
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject root in roots.ToArray())
            {
                GameObject found = FindIn(root, name);
                if (found != null) return found;
            }
            return null;
        }

        private static GameObject FindIn(GameObject go, string name)
        {
            if (!go.active || go.destroyed) return null;
            if (go.name == name) return go;
            foreach (Transform child in go.transform.children)
            {
                GameObject found = FindIn(child.owner, name);
                if (found != null) return found;
            }
            return null;
        }

        /// <summary>Every object of the scene in hierarchy order, inactive ones included.</summary>
        public static List<GameObject> AllObjects()
        {
            List<GameObject> all = new List<GameObject>();
            foreach (GameObject root in roots.ToArray()) Collect(root, all);
            return all;
        }

        private static void Collect(GameObject go, List<GameObject> all)
        {
            if (go.destroyed) return;
            all.Add(go);
            foreach (Transform child in go.transform.children) Collect(child.owner, all);
        }

        private static List<MonoBehaviour> ActiveBehaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in AllObjects())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is MonoBehaviour mb && mb.enabled && !mb.destroyed) list.Add(mb);
            return list;
        }

        // ---------------------------------------------------------------- calls
        internal static MethodInfo FindMethod(Type type, string name, bool withArgument)
        {
            string key = type.FullName + "." + name + (withArgument ? "/1" : "/0");
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == (withArgument ? 1 : 0)) { found = m; break; }
            methods[key] = found;
            return found;
        }

        public static object Call(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Report(e.InnerException ?? e); }
            catch (Exception e) { Report(e); }
            return null;
        }

        private static void CallMagic(MonoBehaviour mb, string name)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, false);
            if (m != null) Call(mb, m, null);
        }

        /// <summary>An exception from the game's code is printed with its stack and the loop goes on.</summary>
        public static void Report(Exception e)
        {
            Errors.Add(e);
            Log("Exception: " + e.GetType().Name + ": " + e.Message + Environment.NewLine + e.StackTrace);
        }

        /// <summary>Runs an action at the next frame, as a message from outside the engine arrives.</summary>
        public static void Later(Action action) { nextFrame.Add(action); }

        public static IReadOnlyList<Component> ComponentsOf(GameObject go) { return go.components; }

        // ---------------------------------------------------------------- Invoke
        internal static void Invoke(MonoBehaviour owner, string method, float time)
        {
            invokes.Add(new Invocation { owner = owner, method = method, due = Now + Math.Max(0, time) - 1e-9, seq = sequence++ });
        }

        internal static void CancelInvoke(MonoBehaviour owner)
        {
            invokes.RemoveAll(i => i.owner == (object)owner);
        }

        private static void RunInvokes()
        {
            List<Invocation> due = invokes.FindAll(i => i.due <= Now);
            due.Sort((a, b) => a.due != b.due ? a.due.CompareTo(b.due) : a.seq.CompareTo(b.seq));
            foreach (Invocation i in due)
            {
                if (!invokes.Remove(i) || i.owner.destroyed) continue;
                MethodInfo m = FindMethod(i.owner.GetType(), i.method, false);
                if (m == null) Debug.LogError("Invoke: no method " + i.method);
                else Call(i.owner, m, null);
            }
        }

        // ---------------------------------------------------------------- coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            CoroutineRun run = new CoroutineRun { owner = owner, root = routine };
            run.stack.Push(routine);
            Coroutine handle = new Coroutine { run = run };
            coroutines.Add(run);
            Step(run);
            return handle;
        }

        internal static void StopCoroutine(Coroutine c) { if (c != null && c.run != null) c.run.done = true; }

        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (CoroutineRun run in coroutines) if (run.owner == (object)owner && run.root == routine) run.done = true;
        }

        private static void Step(CoroutineRun run)
        {
            run.lastFrame = FrameCount;
            run.waitFor = null;
            run.resumeAt = Now;
            while (!run.done)
            {
                IEnumerator top = run.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Report(e); run.done = true; return; }
                if (!more)
                {
                    run.stack.Pop();
                    if (run.stack.Count == 0) run.done = true;
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested) { run.stack.Push(nested); continue; }
                if (current is WaitForSeconds w) run.resumeAt = Now + w.seconds - 1e-9;
                else if (current is Coroutine c) run.waitFor = c;
                return;
            }
        }

        private static void StepCoroutines()
        {
            foreach (CoroutineRun run in coroutines.ToArray())
            {
                if (run.done) continue;
                if (run.owner.destroyed || !run.owner.owner.activeInHierarchy) { run.done = true; continue; }
                if (run.lastFrame >= FrameCount || Now < run.resumeAt) continue;
                if (run.waitFor != null && !run.waitFor.run.done) continue;
                Step(run);
            }
            coroutines.RemoveAll(r => r.done);
        }

        // ---------------------------------------------------------------- components that play
        internal static void Playing(Component c) { if (!stepping.Contains(c)) stepping.Add(c); }

        // ---------------------------------------------------------------- instantiate and destroy
        internal static Object Instantiate(Object original)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original is Component oc ? oc.owner : (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy;
            buildDepth++;
            try
            {
                copy = CloneTree(source, map, null);
                copy.name = source.name + "(Clone)";
                foreach (KeyValuePair<Object, Object> pair in map)
                    if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            }
            finally { buildDepth--; }
            if (buildDepth == 0) Activate(copy);
            return original is Component ? map[original] : copy;
        }

        private static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, Transform parent)
        {
            GameObject go = new GameObject(src.name);
            go.active = src.active;
            map[src] = go;
            RectTransform from = (RectTransform)src.transform, to = (RectTransform)go.transform;
            to.localPosition = from.localPosition; to.localScale = from.localScale;
            to.localRotation = from.localRotation; to.sizeDelta = from.sizeDelta;
            map[from] = to;
            if (parent != null) { roots.Remove(go); to.parentTransform = parent; parent.children.Add(to); }
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.owner = go;
                go.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in src.transform.children) CloneTree(child.owner, map, to);
            return go;
        }

        // Copies what the engine would serialize: public fields and [SerializeField] ones, with
        // references into the copied tree pointed at the copy. Dictionaries and events are not
        // serialized, so the copy keeps its own fresh ones.
        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized) continue;
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType) || typeof(IDictionary).IsAssignableFrom(f.FieldType)) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is Array a)
            {
                Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
                return n;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList n = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) n.Add(CopyValue(item, map));
                return n;
            }
            // Any other value, including an instance of a custom class, is shared with the
            // original by reference here, whereas Unity copies a value of a [Serializable] class
            // as a separate object.
            return value;
        }

        internal static void Destroy(Object obj)
        {
            if (obj && !toDestroy.Contains(obj)) toDestroy.Add(obj);
        }

        private static void DestroyNow(Object obj)
        {
            // No OnDestroy message is sent here, unlike Unity, which calls OnDestroy on each
            // MonoBehaviour of a destroyed object.
            if (obj.destroyed) return;
            if (obj is Component c && !(c is Transform))
            {
                c.destroyed = true;
                c.owner.components.Remove(c);
                return;
            }
            GameObject go = obj is Component t ? t.owner : (GameObject)obj;
            Transform tr = go.transform;
            if (tr.parentTransform != null) tr.parentTransform.children.Remove(tr);
            roots.Remove(go);
            kept.Remove(go);
            MarkDestroyed(go);
        }

        private static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            foreach (Transform child in go.transform.children) MarkDestroyed(child.owner);
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component c ? c.owner : target as GameObject;
            // Unity applies DontDestroyOnLoad only to a root object or a component on one and
            // warns otherwise; this stub keeps the whole tree of the object's root instead.
            if (go) kept.Add(RootOf(go));
        }

        // ---------------------------------------------------------------- scenes
        internal static void RequestScene(string name) { pendingScene = name; }

        /// <summary>Destroys the scene's objects but those kept across loads and builds the named one.</summary>
        public static void LoadSceneNow(string name)
        {
            pendingScene = null;
            foreach (GameObject root in roots.ToArray())
                if (!kept.Contains(root)) DestroyNow(root);
            ActiveScene = name;
            Build(() => BuildScene(name));
        }

        // ---------------------------------------------------------------- the frame
        public static void Frame()
        {
            FrameCount++;
            Now += FrameTime;
            RunStarts();
            // FixedUpdate runs exactly once per frame here, since a frame is one fixed step of
            // FrameTime; Unity runs it zero or more times per frame as real time builds up.
            foreach (MonoBehaviour mb in ActiveBehaviours()) if (mb.started && !mb.destroyed) CallMagic(mb, "FixedUpdate");
            RunStarts();
            foreach (MonoBehaviour mb in ActiveBehaviours()) if (mb.started && !mb.destroyed) CallMagic(mb, "Update");
            // There is no LateUpdate pass here; Unity calls LateUpdate on enabled behaviours after
            // every Update.
            StepCoroutines();
            RunInvokes();
            DG.Tweening.Core.TweenRunner.Step(FrameTime);
            foreach (Component c in stepping.ToArray())
            {
                if (c.destroyed) { stepping.Remove(c); continue; }
                if (c.owner.activeInHierarchy && (!(c is Behaviour b) || b.enabled)) c.FrameStep(FrameTime);
            }
            List<Action> later = new List<Action>(nextFrame);
            nextFrame.Clear();
            foreach (Action a in later)
            {
                try { a(); } catch (Exception e) { Report(e); }
            }
            foreach (Object o in toDestroy.ToArray()) DestroyNow(o);
            toDestroy.Clear();
            Input.EndFrame();
            if (pendingScene != null) LoadSceneNow(pendingScene);
        }

        /// <summary>Runs frames for the given simulated seconds.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames; i++) Frame();
        }

        private static void RunStarts()
        {
            foreach (MonoBehaviour mb in ActiveBehaviours())
            {
                if (mb.started || !mb.awoken || mb.destroyed) continue;
                mb.started = true;
                CallMagic(mb, "Start");
            }
        }
    }
}
