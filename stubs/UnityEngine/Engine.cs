// Stand-in for the Unity engine: the engine's inner work (object registry, lifecycle calls, messages,
// coroutines, Invoke timers, destroys, cloning, the frame loop). Internal; the host drives it through EngineHost.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }

    internal static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeTimer> invokes = new List<InvokeTimer>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static int pendingScene = -1;
        static bool inEndOfFrame;
        static double fixedAccumulator;

        class InvokeTimer { public MonoBehaviour owner; public string method; public float time; public float rate; public bool done; }

        // ---- registry and hierarchy ----
        internal static void Register(GameObject go) { objects.Add(go); }

        internal static List<GameObject> SceneObjects()
        {
            var list = new List<GameObject>(objects.Count);
            foreach (GameObject go in objects)
                if (!go.destroyed) list.Add(go);
            return list;
        }

        internal static void Attach(GameObject go, Component c)
        {
            c.owner = go;
            go.components.Add(c);
        }

        internal static void Reparent(Transform t, Transform p)
        {
            if (t.parentT != null) t.parentT.children.Remove(t);
            t.parentT = p;
            if (p != null) p.children.Add(t);
        }

        internal static void CollectTree(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform c in go.transform.children) CollectTree(c.gameObject, list);
        }

        static List<GameObject> Tree(GameObject go)
        {
            var list = new List<GameObject>();
            CollectTree(go, list);
            return list;
        }

        // Runs a change to the hierarchy or active flags, then calls Awake/OnEnable/OnDisable on every object whose
        // activeInHierarchy changed, as Unity does.
        internal static void ChangeHierarchy(GameObject root, Action change)
        {
            List<GameObject> tree = Tree(root);
            var before = tree.ConvertAll(g => g.activeInHierarchy);
            change();
            for (int i = 0; i < tree.Count; i++)
            {
                bool now = tree[i].activeInHierarchy;
                if (now != before[i])
                {
                    if (now) Activate(tree[i]);
                    else Deactivate(tree[i]);
                }
            }
        }

        static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (go.activeInHierarchy) Activate(c);
        }

        internal static void Activate(Component c)
        {
            if (c.destroyed) return;
            if (!c.awoken)
            {
                c.awoken = true;
                Call(c, "Awake");
            }
            if (c is Behaviour b && b.enabledFlag && !c.destroyed && c.owner.activeInHierarchy) Call(c, "OnEnable");
        }

        static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is Behaviour b && b.enabledFlag && c.awoken) Call(c, "OnDisable");
                if (c is MonoBehaviour mb) StopCoroutines(mb, x => true);
            }
        }

        // ---- script methods by name ----
        internal static MethodInfo FindMethod(Type type, string name, int preferredArgs)
        {
            var key = (type, name, preferredArgs);
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int n = m.GetParameters().Length;
                    if (n > 1) continue;
                    if (found == null || n == preferredArgs) found = m;
                    if (n == preferredArgs) break;
                }
            methods[key] = found;
            return found;
        }

        static object Invoke(object target, MethodInfo m, object arg)
        {
            ParameterInfo[] ps = m.GetParameters();
            object[] args = null;
            if (ps.Length == 1)
            {
                Type pt = ps[0].ParameterType;
                args = new[] { arg ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
            }
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (ArgumentException e) { Debug.LogException(e); }
            return null;
        }

        internal static void Call(Component c, string name)
        {
            if (!(c is MonoBehaviour mb)) return;
            MethodInfo m = FindMethod(c.GetType(), name, 0);
            if (m == null) return;
            object result = Invoke(c, m, null);
            if (name == "Start" && result is IEnumerator routine) StartCoroutine(mb, routine, null);
        }

        // SendMessage: every script on the object that has the method gets it, private and inherited ones too.
        internal static bool Send(GameObject go, string name, object value)
        {
            bool received = false;
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour) || c.destroyed) continue;
                MethodInfo m = FindMethod(c.GetType(), name, value == null ? 0 : 1);
                if (m == null) continue;
                received = true;
                Invoke(c, m, value);
            }
            return received;
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) { Debug.LogError("Coroutine couldn't be started: the routine is null"); return null; }
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more)
            {
                // A coroutine waiting on this one goes on at once, as in Unity.
                c.done = true;
                foreach (Coroutine p in coroutines.ToArray())
                    if (!p.done && p.waiting == (object)c && p.owner != null && p.owner.gameObject.activeInHierarchy) Step(p);
                return;
            }
            object y = c.routine.Current;
            c.yieldFrame = Time.frameCount;
            c.yieldedAtEnd = inEndOfFrame;
            if (y is WaitForSeconds w) c.resumeTime = Time.time + w.seconds;
            if (y is IEnumerator nested) y = StartCoroutine(c.owner, nested, null);
            c.waiting = y;
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            object w = c.waiting;
            if (w is WaitForEndOfFrame) return endOfFrame && !(c.yieldedAtEnd && c.yieldFrame == Time.frameCount);
            if (endOfFrame) return false;
            if (w is Coroutine child) return child.done;
            if (Time.frameCount <= c.yieldFrame) return false;
            if (w is WaitForSeconds) return Time.time >= c.resumeTime;
            if (w is WWW www) return www.isDone;
            return true;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            inEndOfFrame = endOfFrame;
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (c.owner == null || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
                if (Ready(c, endOfFrame)) Step(c);
            }
            coroutines.RemoveAll(c => c.done);
            inEndOfFrame = false;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in coroutines)
                if (c.owner == (object)owner && match(c)) c.done = true;
        }

        // ---- Invoke / InvokeRepeating ----
        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float rate)
        {
            invokes.Add(new InvokeTimer { owner = owner, method = method, time = Time.time + delay, rate = rate });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            foreach (InvokeTimer t in invokes)
                if (t.owner == (object)owner && (method == null || t.method == method)) t.done = true;
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return invokes.Exists(t => !t.done && t.owner == (object)owner && (method == null || t.method == method));
        }

        static void RunInvokes()
        {
            foreach (InvokeTimer t in invokes.ToArray())
            {
                for (int n = 0; !t.done && Time.time >= t.time && n < 1000; n++)
                {
                    if (t.owner == null) { t.done = true; break; }
                    MethodInfo m = FindMethod(t.owner.GetType(), t.method, 0);
                    if (m == null) Debug.LogError("Trying to Invoke method: " + t.owner.GetType().Name + "." + t.method + " couldn't be called.");
                    else Invoke(t.owner, m, null);
                    if (t.rate <= 0f) t.done = true;
                    else t.time += t.rate;
                }
            }
            invokes.RemoveAll(t => t.done);
        }

        // ---- destroy ----
        internal static void QueueDestroy(Object obj, float delay)
        {
            destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is Transform t)
            {
                Debug.LogError("Can't destroy Transform component of '" + t.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
                return;
            }
            if (obj is GameObject go) DestroyGameObject(go);
            else if (obj is Component c) DestroyComponent(c);
            else obj.destroyed = true;
        }

        static void DestroyGameObject(GameObject go)
        {
            List<GameObject> tree = Tree(go);
            var active = tree.ConvertAll(g => g.activeInHierarchy);
            for (int i = 0; i < tree.Count; i++)
                if (active[i]) Deactivate(tree[i]);
            foreach (GameObject g in tree)
                foreach (Component c in g.components.ToArray())
                    if (c.awoken) Call(c, "OnDestroy");
            Reparent(go.transform, null);
            foreach (GameObject g in tree)
            {
                g.destroyed = true;
                foreach (Component c in g.components) Forget(c);
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c is Behaviour b && b.enabledFlag && c.awoken && c.owner.activeInHierarchy) Call(c, "OnDisable");
            if (c.awoken) Call(c, "OnDestroy");
            c.owner.components.Remove(c);
            Forget(c);
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            if (!(c is MonoBehaviour mb)) return;
            StopCoroutines(mb, x => true);
            CancelInvoke(mb, null);
        }

        static void RunDestroys()
        {
            for (int round = 0; round < 100; round++)
            {
                var due = destroyQueue.FindAll(e => e.Value <= Time.time);
                if (due.Count == 0) break;
                destroyQueue.RemoveAll(e => e.Value <= Time.time);
                foreach (var e in due) DestroyNow(e.Key);
            }
            objects.RemoveAll(g => g.destroyed);
        }

        // ---- scene load ----
        // As Unity loads a scene in Single mode: the new scene is loaded (its Awake and OnEnable run), then the old
        // scene is unloaded, so the old objects' OnDisable and OnDestroy find the new scene's objects.
        static void RunSceneLoad()
        {
            if (pendingScene < 0) return;
            int index = pendingScene;
            pendingScene = -1;
            List<GameObject> old = SceneObjects().FindAll(go => go.transform.parent == null && !go.isAsset && !go.dontDestroyOnLoad);
            SceneManagement.SceneManager.activeIndex = index;
            Time.levelSum = 0;
            EngineHost.SceneLoadRequested?.Invoke(index);
            foreach (GameObject go in old) DestroyNow(go);
            objects.RemoveAll(g => g.destroyed);
        }

        // ---- the frame ----
        static void ForEachScript(Action<MonoBehaviour> action)
        {
            foreach (GameObject go in SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb && !mb.destroyed && mb.enabledFlag && go.activeInHierarchy) action(mb);
            }
        }

        static void RunStarts()
        {
            for (int round = 0; round < 100; round++)
            {
                bool any = false;
                ForEachScript(mb =>
                {
                    if (mb.started || !mb.awoken) return;
                    mb.started = true;
                    any = true;
                    Call(mb, "Start");
                });
                if (!any) break;
            }
        }

        static void CallStarted(string name) { ForEachScript(mb => { if (mb.started) Call(mb, name); }); }

        internal static void RunFrame(float deltaTime)
        {
            Time.Advance(deltaTime);

            RunStarts();
            // Mouse events run here before FixedUpdate and the physics step, while in Unity's
            // frame order the OnMouse events come after physics, just before Update.
            SendMouseEvents.Run();
            float frameDelta = Time.deltaTime;
            fixedAccumulator += frameDelta;
            int maxSteps = Math.Max(1, (int)(Time.maximumDeltaTime / Time.fixedDeltaTime));
            Time.deltaTime = Time.fixedDeltaTime;
            for (int i = 0; i < maxSteps && fixedAccumulator + 1e-6 >= Time.fixedDeltaTime; i++)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.fixedSum += Time.fixedDeltaTime;
                CallStarted("FixedUpdate");
                Physics2D.Step(Time.fixedDeltaTime);
            }
            if (fixedAccumulator + 1e-6 >= Time.fixedDeltaTime) fixedAccumulator = 0;
            Time.deltaTime = frameDelta;

            CallStarted("Update");
            RunCoroutines(false);
            RunInvokes();
            CallStarted("LateUpdate");
            RunCoroutines(true);
            // Queued destroys run only after the end-of-frame coroutines, so a WaitForEndOfFrame
            // coroutine still sees an object that was destroyed earlier in the frame. In Unity,
            // destruction happens before rendering, which is before WaitForEndOfFrame resumes.
            RunDestroys();
            RunSceneLoad();
        }

        internal static void SendToAll(string name)
        {
            foreach (GameObject go in SceneObjects())
                if (go.activeInHierarchy) Send(go, name, null);
        }

        // ---- Instantiate ----
        internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3 pos, Quaternion rot, bool setPose)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcRoot = original as GameObject ?? (original as Component)?.gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            if (srcRoot == null)
            {
                var copy = (Object)CreateInstance(original.GetType());
                CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            List<GameObject> src = Tree(srcRoot);
            var dst = new List<GameObject>();
            foreach (GameObject g in src)
            {
                var n = new GameObject(g.name) { tag = g.tag, layer = g.layer, hideFlags = g.hideFlags };
                n.activeSelfFlag = g.activeSelfFlag;
                Transform from = g.transform, to = n.transform;
                to.localPos = from.localPos;
                to.localRot = from.localRot;
                to.localScl = from.localScl;
                if (g != srcRoot) Reparent(to, (Transform)map[from.parentT]);
                map[g] = n;
                map[from] = to;
                dst.Add(n);
            }
            var pairs = new List<KeyValuePair<Component, Component>>();
            for (int i = 0; i < src.Count; i++)
                foreach (Component c in src[i].components)
                {
                    if (c is Transform) continue;
                    var n = (Component)CreateInstance(c.GetType());
                    Attach(dst[i], n);
                    if (c is Behaviour b) ((Behaviour)n).enabledFlag = b.enabledFlag;
                    map[c] = n;
                    pairs.Add(new KeyValuePair<Component, Component>(c, n));
                }
            foreach (var p in pairs) CopyFields(p.Key, p.Value, map);

            GameObject root = dst[0];
            root.name = srcRoot.name + "(Clone)";
            Transform rt = root.transform;
            if (parent != null)
            {
                Reparent(rt, parent);
                if (!setPose && worldStays)
                {
                    rt.position = srcRoot.transform.position;
                    rt.rotation = srcRoot.transform.rotation;
                }
            }
            if (setPose)
            {
                rt.position = pos;
                rt.rotation = rot;
            }
            foreach (GameObject g in dst)
                if (g.activeInHierarchy) Activate(g);
            return map[original];
        }

        // A script's serialized fields (public or [SerializeField]) are never null in Unity: a string is "", an array
        // or a List<T> is empty.
        internal static void InitSerializedFields(object script)
        {
            for (Type t = script.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || f.GetValue(script) != null) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
                    Type ft = f.FieldType;
                    if (ft == typeof(string)) f.SetValue(script, "");
                    else if (ft.IsArray) f.SetValue(script, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(script, Activator.CreateInstance(ft));
                }
        }

        static object CreateInstance(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
        }

        // Copies the instance fields of a script or engine object (public and private), except the engine's own
        // bookkeeping; references into the cloned hierarchy point at the clones, arrays and lists are copied.
        // Other reference types that Unity would not copy (dictionaries, delegates, ...) keep the clone's own value.
        // Scripts keep Unity's rule: a private field without [SerializeField] is not serialized, so the clone has its
        // initial value.
        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField)) && from is MonoBehaviour) continue;
                    if (TryCopy(f.GetValue(from), map, out object v)) f.SetValue(to, v);
                }
        }

        static bool TryCopy(object v, Dictionary<Object, Object> map, out object result)
        {
            result = v;
            if (v == null || v is string || v.GetType().IsValueType) return true;
            if (v is Object o)
            {
                if (map.TryGetValue(o, out Object m)) result = m;
                return true;
            }
            Type t = v.GetType();
            if (v is Array a)
            {
                var copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                    if (TryCopy(a.GetValue(i), map, out object e)) copy.SetValue(e, i);
                result = copy;
                return true;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)v)
                    list.Add(TryCopy(item, map, out object e) ? e : null);
                result = list;
                return true;
            }
            return false;
        }

        // ---- reset (tests) ----
        internal static void Reset()
        {
            foreach (GameObject go in SceneObjects())
                if (!go.destroyed && go.transform.parent == null) DestroyNow(go);
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            pendingScene = -1;
            fixedAccumulator = 0;
            Physics2D.Reset();
            SceneManagement.SceneManager.activeIndex = 0;
            Time.Reset();
        }
    }
}
