// Stand-in for the Unity player loop (the engine is not available here): the host registers scene and prefab
// builders and runs frames; this class keeps the scene's objects and calls the scripts' messages, Invoke and
// coroutines in Unity's order, on a fixed step of time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameStep = 0.02f;
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static readonly Dictionary<string, Func<Object>> Prefabs = new Dictionary<string, Func<Object>>();
        public static Action<string> Output = Console.WriteLine;
        public static bool QuitRequested;
        // The clip an Animation asked for a name it does not hold yet; the host gives the scenes' clips.
        public static Func<string, AnimationClip> Clips = name => new AnimationClip { name = name };
        // The project's script execution order: a script named here runs its messages after those of a lower number.
        public static readonly Dictionary<Type, int> ExecutionOrder = new Dictionary<Type, int>();

        static readonly List<GameObject> scene = new List<GameObject>();
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static readonly Stack<bool> builds = new Stack<bool>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
        static readonly List<KeyValuePair<string, AsyncOperation>> loads = new List<KeyValuePair<string, AsyncOperation>>();
        static readonly Dictionary<string, MethodInfo[]> methods = new Dictionary<string, MethodInfo[]>();
        internal static bool inFixedUpdate;

        class InvokeEntry { public MonoBehaviour target; public string name; public float at; public float rate; }

        public static void Reset()
        {
            foreach (GameObject go in scene.ToArray()) if (!go.destroyed) Discard(go);
            scene.Clear(); assets.Clear(); builds.Clear(); coroutines.Clear(); invokes.Clear(); doomed.Clear(); loads.Clear();
            Scenes.Clear(); Prefabs.Clear(); ExecutionOrder.Clear();
            QuitRequested = false;
            Time.Restart();
            Input.Clear();
            Physics.Forget();
            PlayerPrefs.Forget();
        }

        internal static bool BuildingAsset { get { return builds.Count > 0 && builds.Peek(); } }
        internal static void BeginBuild(bool asset) { builds.Push(asset || BuildingAsset); }
        internal static void EndBuild()
        {
            builds.Pop();
            if (builds.Count == 0) AwakePending();
        }

        internal static void Register(GameObject go) { if (!go.isAsset) scene.Add(go); }

        public static List<GameObject> SceneObjects() { return scene.FindAll(go => !go.destroyed); }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            foreach (GameObject go in scene.ToArray())
                if (!go.destroyed)
                    foreach (Component c in go.components.ToArray())
                        if (c is MonoBehaviour && !c.destroyed) yield return (MonoBehaviour)c;
        }

        static void AwakePending()
        {
            foreach (MonoBehaviour mb in Behaviours())
                if (!mb.awakened && !mb.destroyed && mb.gameObject.activeInHierarchy) Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            mb.awakened = true;
            Call(mb, "Awake", null, false);
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable", null, false);
        }

        internal static void ActiveChanged(GameObject go, bool active)
        {
            List<GameObject> all = new List<GameObject>();
            go.transform.Walk(all);
            foreach (GameObject g in all)
                foreach (Component c in g.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null || mb.destroyed || g.isAsset) continue;
                    if (active && g.activeInHierarchy)
                    {
                        if (!mb.awakened) { if (builds.Count == 0) Wake(mb); }
                        else if (mb.enabled) Call(mb, "OnEnable", null, false);
                    }
                    else if (!active && mb.awakened)
                    {
                        if (mb.enabled) Call(mb, "OnDisable", null, false);
                        coroutines.RemoveAll(co => co.owner == mb);
                    }
                }
        }

        static MethodInfo[] Methods(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo[] found;
            if (!methods.TryGetValue(key, out found))
            {
                List<MethodInfo> list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.Name == name && !list.Exists(o => SameSignature(o, m))) list.Add(m);
                methods[key] = found = list.ToArray();
            }
            return found;
        }

        static bool SameSignature(MethodInfo a, MethodInfo b)
        {
            ParameterInfo[] pa = a.GetParameters(), pb = b.GetParameters();
            if (pa.Length != pb.Length) return false;
            for (int i = 0; i < pa.Length; i++) if (pa[i].ParameterType != pb[i].ParameterType) return false;
            return true;
        }

        static MethodInfo Pick(Type type, string name, object value, out object[] args)
        {
            args = null;
            MethodInfo none = null;
            foreach (MethodInfo m in Methods(type, name))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0) none = none ?? m;
                else if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)))
                {
                    args = new[] { value };
                    return m;
                }
            }
            return none;
        }

        internal static bool Call(Component target, string name, object value, bool startRoutine)
        {
            object[] args;
            MethodInfo m = Pick(target.GetType(), name, value, out args);
            if (m == null) return false;
            object result = Run(target, m, args);
            if (startRoutine && result is IEnumerator) StartCoroutine((MonoBehaviour)target, (IEnumerator)result);
            return true;
        }

        static object Run(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            catch (Exception e) { Debug.LogException(e); }
            return null;
        }

        internal static void AddInvoke(MonoBehaviour mb, string name, float delay, float rate)
        {
            invokes.Add(new InvokeEntry { target = mb, name = name, at = Time.time + delay, rate = rate });
        }
        internal static void CancelInvoke(MonoBehaviour mb, string name)
        {
            invokes.RemoveAll(i => i.target == (object)mb && (name == null || i.name == name));
        }
        internal static bool IsInvoking(MonoBehaviour mb, string name)
        {
            return invokes.Exists(i => i.target == (object)mb && i.name == name);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(owner, routine);
            Step(co);
            if (!co.done) coroutines.Add(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            co.lastFrame = Time.frameCount;
            co.wait = null;
            while (co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.stack.Clear(); break; }
                if (!moved) { co.stack.Pop(); continue; }
                object current = top.Current;
                if (current is IEnumerator) { co.stack.Push((IEnumerator)current); continue; }
                co.wait = current;
                return;
            }
            co.done = true;
        }

        static bool Ready(Coroutine co)
        {
            if (co.wait is AsyncOperation) return ((AsyncOperation)co.wait).isDone;
            if (co.wait is Coroutine) return ((Coroutine)co.wait).done;
            return true;
        }

        static void RunCoroutines(Func<Coroutine, bool> which)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || co.lastFrame == Time.frameCount || !which(co)) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
                if (Ready(co)) Step(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry i in invokes.ToArray())
            {
                if (!invokes.Contains(i) || Time.time < i.at) continue;
                if (i.rate >= 0f) i.at += Mathf.Max(i.rate, 0.0001f); else invokes.Remove(i);
                if (i.target.destroyed) { invokes.Remove(i); continue; }
                if (!Call(i.target, i.name, null, false))
                    Debug.LogError("Trying to Invoke method: " + i.target.GetType().Name + "." + i.name + " couldn't be called.");
            }
        }

        static void Broadcast(string message, bool started)
        {
            foreach (MonoBehaviour mb in Behaviours().OrderBy(b => ExecutionOrder.GetValueOrDefault(b.GetType())))
                if (mb.enabled && mb.awakened && (!started || mb.started) && mb.gameObject.activeInHierarchy && !mb.destroyed)
                    Call(mb, message, null, false);
        }

        static void StartPending()
        {
            foreach (MonoBehaviour mb in Behaviours())
                if (mb.awakened && !mb.started && mb.enabled && mb.gameObject.activeInHierarchy && !mb.destroyed)
                {
                    mb.started = true;
                    Call(mb, "Start", null, true);
                }
        }

        public static void Frame()
        {
            Time.Advance();
            StartPending();
            while (Time.NextFixedStep())
            {
                inFixedUpdate = true;
                Broadcast("FixedUpdate", true);
                Physics.Simulate(Time.fixedDeltaTime);
                inFixedUpdate = false;
            }
            StartPending();
            Broadcast("Update", true);
            RunInvokes();
            RunCoroutines(co => !(co.wait is WaitForEndOfFrame));
            foreach (GameObject go in scene.ToArray())
                if (!go.destroyed && go.activeInHierarchy && go.animation != null && go.animation.enabled) go.animation.Animate();
            Broadcast("LateUpdate", true);
            foreach (MonoBehaviour mb in Behaviours())
                if (mb.camera != null && mb.camera.enabled && mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnPostRender", null, false);
            RunCoroutines(co => co.wait is WaitForEndOfFrame);
            EndOfFrame();
            Input.EndFrame();
        }

        internal static void QueueDestroy(Object obj, float delay)
        {
            doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        static void EndOfFrame()
        {
            foreach (KeyValuePair<Object, float> d in doomed.ToArray())
                if (Time.time >= d.Value) { doomed.Remove(d); if (!d.Key.destroyed) DestroyNow(d.Key); }
            foreach (KeyValuePair<string, AsyncOperation> load in loads.ToArray())
            {
                loads.Remove(load);
                // Every queued load, plain, additive or async, runs here at the end of the frame
                // it was asked in, and an async operation is marked done with progress 1 at once,
                // unlike Unity, where an async load goes on over several frames.
                if (load.Value == null) LoadScene(load.Key, false);
                else { LoadScene(load.Key, true); load.Value.isDone = true; load.Value.progress = 1f; }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is Transform) { Debug.LogError("Destroying the transform component is not permitted."); return; }
            GameObject go = obj as GameObject;
            Component comp = obj as Component;
            if (go != null)
            {
                List<GameObject> all = new List<GameObject>();
                go.transform.Walk(all);
                foreach (GameObject g in all)
                    foreach (Component c in g.components.ToArray()) Discard(c);
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                foreach (GameObject g in all) { g.destroyed = true; scene.Remove(g); }
            }
            else if (comp != null) { Discard(comp); comp.gameObject.RemoveComponent(comp); }
            else obj.destroyed = true;
        }

        static void Discard(Object obj)
        {
            GameObject go = obj as GameObject;
            if (go != null) { DestroyNow(go); return; }
            Component c = (Component)obj;
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && mb.awakened && !mb.destroyed)
            {
                if (mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnDisable", null, false);
                Call(mb, "OnDestroy", null, false);
            }
            c.destroyed = true;
            coroutines.RemoveAll(co => co.owner == (object)c);
            invokes.RemoveAll(i => i.target == (object)c);
        }

        internal static void QueueLoad(string name, AsyncOperation op) { loads.Add(new KeyValuePair<string, AsyncOperation>(name, op)); }

        static void LoadScene(string name, bool additive)
        {
            Action builder;
            if (!Scenes.TryGetValue(name, out builder))
            {
                Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            if (!additive)
                foreach (GameObject go in scene.ToArray())
                    if (!go.destroyed && go.transform.parent == null && !go.keep) DestroyNow(go);
            Application.loadedLevelName = name;
            BeginBuild(false);
            try { builder(); }
            finally { EndBuild(); }
        }

        internal static Object LoadAsset(string path, Type type)
        {
            Object found;
            if (assets.TryGetValue(path, out found) && type.IsInstanceOfType(found)) return found;
            Func<Object> builder;
            BeginBuild(true);
            try
            {
                // A path with no prefab builder gives a blank GameObject, or a new instance of the
                // asked type, named after the path's last part, unlike Unity's Resources.Load,
                // which returns null when nothing is at the path.
                if (Prefabs.TryGetValue(path, out builder)) found = builder();
                else if (type == typeof(Object) || type == typeof(GameObject)) found = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
                else found = (Object)Activator.CreateInstance(type, true);
            }
            finally { EndBuild(); }
            found.isAsset = true;
            if (found.name == "") found.name = path.Substring(path.LastIndexOf('/') + 1);
            return assets[path] = found;
        }
    }
}
