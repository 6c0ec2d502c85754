// Stand-in for the Unity engine: the runtime behind the scripts. It keeps the scene objects, runs the
// life cycle (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy) by name
// through reflection, Invoke, coroutines, deferred destroys, scene loads and lazily built assets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Static lists hold the scene roots, the objects held back while a scene builds, pending
    /// invokes, coroutines and timed destroys. Frame drives one fixed 1/60 s step in this order:
    /// input and time, Start, FixedUpdate, Update, invokes, coroutines, LateUpdate, render
    /// callbacks, due destroys, then any requested scene load. While hold is above zero, objects
    /// that would wake are collected in held, and their Awake and OnEnable run once the scene
    /// builder returns. Asset builders run with templating set, so their objects stay out of the
    /// scene. Life-cycle methods are found by name through reflection, cached per type, name and
    /// argument count.
    /// </summary>
    internal sealed class Invocation
    {
        public MonoBehaviour owner;
        public string name;
        public double due;
        public float rate;
    }

    internal static class Engine
    {
        internal const float Step = 1f / 60f;
        internal static List<Transform> roots = new List<Transform>();     // scene + DontDestroyOnLoad roots
        internal static int hold;                                           // > 0 while a scene builds: Awake held back
        internal static bool templating;                                    // an asset builds: new objects are templates
        internal static List<GameObject> held = new List<GameObject>();
        internal static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static Dictionary<string, Func<Object>> assetBuilders = new Dictionary<string, Func<Object>>();
        internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();
        internal static Dictionary<string, Object> placeholders = new Dictionary<string, Object>();
        internal static string pendingScene;
        internal static List<AsyncOperation> pendingOps = new List<AsyncOperation>();
        internal static List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
        internal static List<Invocation> invokes = new List<Invocation>();
        internal static List<Coroutine> routines = new List<Coroutine>();
        internal static List<string> errors = new List<string>();
        internal static Dictionary<int, string> layers = DefaultLayers();

        static Dictionary<int, string> DefaultLayers()
        {
            return new Dictionary<int, string> { { 0, "Default" }, { 1, "TransparentFX" }, { 2, "Ignore Raycast" }, { 4, "Water" }, { 5, "UI" } };
        }

        internal static void Reset()
        {
            foreach (Transform r in roots.ToArray()) Forget(r.go);
            foreach (Object o in assets.Values.Concat(placeholders.Values))
                if (o is GameObject g) Forget(g); else if ((object)o != null) o.destroyed = true;
            roots.Clear(); held.Clear(); hold = 0; templating = false;
            scenes.Clear(); assetBuilders.Clear(); assets.Clear(); placeholders.Clear();
            pendingScene = null; pendingOps.Clear(); destroys.Clear(); invokes.Clear(); routines.Clear(); errors.Clear();
            layers = DefaultLayers();
            Time.Reset(); Input.Reset(); PlayerPrefs.DeleteAll();
            Application.loadedLevelName = "";
            Application.isEditor = true;
            GUI.color = Color.white; GUI.depth = 0;
        }
        static void Forget(GameObject g)
        {
            foreach (GameObject x in g.Tree(true).ToArray()) { x.destroyed = true; foreach (Component c in x.comps) c.destroyed = true; }
        }

        // Every live scene object (DontDestroyOnLoad ones first), in hierarchy order.
        internal static IEnumerable<GameObject> SceneObjects(bool activeOnly)
        {
            foreach (Transform r in roots.ToArray())
                foreach (GameObject g in r.go.Tree(!activeOnly)) yield return g;
        }

        // ---- life cycle ----
        internal static void Created(GameObject go)
        {
            if (go.template) return;
            roots.Add(go.tr);
            if (hold > 0) held.Add(go);
        }
        static void Hold(GameObject go) { if (!held.Contains(go)) held.Add(go); }

        internal static void Added(Component c)
        {
            GameObject go = c.go;
            if (go.template || !go.activeInHierarchy) return;
            if (hold > 0) Hold(go); else Wake(c);
        }

        // The object just became active in the hierarchy: Awake (once) and OnEnable down the tree.
        internal static void Activate(GameObject go)
        {
            if (go.template || go.destroyed || !go.activeInHierarchy) return;
            if (hold > 0) { foreach (GameObject g in go.Tree(false)) Hold(g); return; }
            foreach (Component c in go.comps.ToArray()) { Wake(c); if (!go.activeInHierarchy) return; }
            foreach (Transform ch in go.tr.children.ToArray()) if (ch.go.active) Activate(ch.go);
        }
        internal static void Wake(Component c)
        {
            if (c.destroyed || !c.go.activeInHierarchy) return;
            if (!c.awoken)
            {
                c.awoken = true;
                c.EngineAwake();
                if (c is MonoBehaviour) Call(c, "Awake");
            }
            if (c is Behaviour b && b.enabled && !c.enableCalled && !c.destroyed && c.go.activeInHierarchy)
            {
                c.enableCalled = true;
                if (c is MonoBehaviour) Call(c, "OnEnable");
            }
        }
        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.comps.ToArray()) Disable(c);
            foreach (Transform ch in go.tr.children.ToArray()) Deactivate(ch.go);
        }
        static void Disable(Component c)
        {
            if (!c.enableCalled) return;
            c.enableCalled = false;
            if (c is MonoBehaviour) Call(c, "OnDisable");
        }
        internal static void EnabledChanged(Behaviour b)
        {
            if (b.go == null || b.go.template) return;
            if (!b.enabled) Disable(b);
            else if (b.go.activeInHierarchy) { if (hold > 0) Hold(b.go); else Wake(b); }
        }

        // Adding a UI component replaces the Transform by a RectTransform with the same pose and links.
        internal static void ToRect(GameObject go)
        {
            Transform old = go.tr;
            if (old is RectTransform) return;
            var rt = new RectTransform { go = go, lp = old.lp, lr = old.lr, ls = old.ls, parentT = old.parentT, children = old.children, awoken = true };
            foreach (Transform c in rt.children) c.parentT = rt;
            List<Transform> list = old.parentT != null ? old.parentT.children : roots;
            int i = list.IndexOf(old);
            if (i >= 0) list[i] = rt;
            go.comps[0] = rt;
            go.tr = rt;
            old.destroyed = true;
        }

        // ---- destroy ----
        internal static void Destroy(Object o, float t)
        {
            if ((object)o == null || o.destroyed) return;
            destroys.Add(new KeyValuePair<Object, double>(o, Time.now + t));
        }
        internal static void DestroyNow(Object o)
        {
            if ((object)o == null || o.destroyed) return;
            if (o is GameObject go)
            {
                if (go.activeInHierarchy) Deactivate(go);
                Kill(go);
                Transform t = go.tr;
                if (t.parentT != null) t.parentT.children.Remove(t); else roots.Remove(t);
            }
            else if (o is Transform) Debug.LogError("Destroying the transform component is not allowed.");
            else if (o is Component c)
            {
                Disable(c);
                if (c.awoken && c is MonoBehaviour) Call(c, "OnDestroy");
                c.destroyed = true;
                c.go.comps.Remove(c);
            }
            else o.destroyed = true;
        }
        static void Kill(GameObject go)
        {
            foreach (Component c in go.comps.ToArray())
            {
                if (c.awoken && c is MonoBehaviour) Call(c, "OnDestroy");
                c.destroyed = true;
            }
            go.destroyed = true;
            foreach (Transform ch in go.tr.children.ToArray()) Kill(ch.go);
        }
        static void RunDestroys()
        {
            for (int guard = 0; guard < 8; guard++)
            {
                var due = destroys.Where(d => d.Value <= Time.now + 1e-6).ToList();
                if (due.Count == 0) return;
                foreach (var d in due) { destroys.Remove(d); DestroyNow(d.Key); }
            }
        }

        // ---- scenes and assets ----
        internal static void RequestLoad(string name, AsyncOperation op)
        {
            if (name == null || !scenes.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded: no scene of that name was registered.");
                return;
            }
            pendingScene = name;
            if (op != null) pendingOps.Add(op);
        }
        internal static void LoadNow(string name)
        {
            foreach (Transform r in roots.ToArray()) if (!r.go.keep) DestroyNow(r.go);
            Application.loadedLevelName = name;
            hold++;
            try { scenes[name](); }
            finally
            {
                hold--;
                List<GameObject> list = held;
                held = new List<GameObject>();
                foreach (GameObject g in list)
                    if (!g.destroyed && !g.template && g.activeInHierarchy)
                        foreach (Component c in g.comps.ToArray()) Wake(c);
                foreach (AsyncOperation op in pendingOps) op.isDone = true;
                pendingOps.Clear();
            }
        }
        internal static Object LoadAsset(string path, Type type)
        {
            Object obj;
            if (!assets.TryGetValue(path, out obj) && assetBuilders.TryGetValue(path, out Func<Object> build))
            {
                bool was = templating;
                templating = true;
                try { obj = build(); } finally { templating = was; }
                if (obj is GameObject g)
                    foreach (GameObject x in g.Tree(true)) { x.template = true; roots.Remove(x.tr); }
                assets[path] = obj;
            }
            if ((object)obj != null)
            {
                if (type == null || type.IsInstanceOfType(obj)) return obj;
                if (obj is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
                return null;
            }
            // An unregistered Sprite or Texture still comes back as a blank 64 by 64 placeholder,
            // cached per path and type, unlike Unity's Resources.Load, which returns null for a
            // missing asset.
            if (type != typeof(Sprite) && type != typeof(Texture) && type != typeof(Texture2D)) return null;
            string key = path + "|" + type.Name;
            if (!placeholders.TryGetValue(key, out obj))
            {
                var tex = new Texture2D(64, 64) { name = path };
                obj = type == typeof(Sprite) ? Sprite.Create(tex, new Rect(0, 0, 64, 64), new Vector2(0.5f, 0.5f)) : tex;
                obj.name = path;
                placeholders[key] = obj;
            }
            return obj;
        }

        // ---- frame ----
        internal static void Frame()
        {
            Input.BeginFrame();
            Time.unscaledDeltaTime = Step;
            Time.deltaTime = Step * Time.timeScale;
            Time.now += Time.deltaTime;
            // realtimeSinceStartup advances a fixed 1/60 s per frame in this stub, unlike Unity,
            // where it follows the wall clock.
            Time.real += Step;
            Time.frameCount++;
            var list = new List<MonoBehaviour>();
            foreach (GameObject g in SceneObjects(true))
                foreach (Component c in g.comps) if (c is MonoBehaviour mb && mb.enableCalled) list.Add(mb);
            foreach (MonoBehaviour b in list) Tick(b, null);
            // FixedUpdate runs exactly once per frame here whenever time is not stopped, and
            // fixedDeltaTime is ignored, unlike Unity, which runs it once for each fixed step that
            // has passed.
            if (Time.timeScale > 0) foreach (MonoBehaviour b in list) Tick(b, "FixedUpdate");
            foreach (MonoBehaviour b in list) Tick(b, "Update");
            RunInvokes();
            RunRoutines();
            foreach (MonoBehaviour b in list) Tick(b, "LateUpdate");
            Render();
            RunDestroys();
            if (pendingScene != null)
            {
                string s = pendingScene;
                pendingScene = null;
                LoadNow(s);
            }
        }
        // The canvas rebuilds the graphics made dirty; then each enabled camera draws, and the scripts
        // beside every enabled renderer get OnWillRenderObject with Camera.current set to that camera.
        static void Render()
        {
            List<GameObject> objects = SceneObjects(true).ToList();
            foreach (GameObject g in objects)
                foreach (Component c in g.comps.ToArray())
                    if (c is UI.Graphic graphic && graphic.isActiveAndEnabled) graphic.Rebuild();
            // Cameras are taken in hierarchy order and nothing is drawn, unlike Unity, which
            // orders cameras by depth and renders them.
            foreach (Camera cam in objects.Select(g => g.GetComponent<Camera>()).Where(c => c != null && c.isActiveAndEnabled).ToList())
            {
                Camera.current = cam;
                // OnWillRenderObject goes to every object with an enabled renderer for each
                // camera, with no visibility test, unlike Unity, which calls it only when the
                // object is visible to that camera.
                foreach (GameObject g in objects)
                    if (g.activeInHierarchy && g.comps.Any(c => c is Renderer r && r.enabled && !r.destroyed))
                        foreach (Component c in g.comps.ToArray())
                            if (c is MonoBehaviour mb && Live(mb)) Call(mb, "OnWillRenderObject");
            }
            Camera.current = null;
        }

        // Input and contacts come during a frame, after the Start of every script already there.
        internal static void StartPending()
        {
            foreach (GameObject g in SceneObjects(true).ToList())
                foreach (Component c in g.comps.ToArray()) if (c is MonoBehaviour mb && !mb.started) Tick(mb, null);
        }
        static bool Live(MonoBehaviour b) => b.enableCalled && !b.destroyed && b.go.activeInHierarchy;
        static void Tick(MonoBehaviour b, string message)
        {
            if (!Live(b)) return;
            if (!b.started)
            {
                b.started = true;
                Call(b, "Start");
                if (!Live(b)) return;
            }
            if (message != null) Call(b, message);
        }

        // ---- Invoke ----
        internal static void AddInvoke(MonoBehaviour owner, string name, float time, float rate)
        {
            invokes.Add(new Invocation { owner = owner, name = name, due = Time.now + time, rate = rate });
        }
        static void RunInvokes()
        {
            foreach (Invocation i in invokes.OrderBy(x => x.due).ToList())
            {
                if (!invokes.Contains(i)) continue;
                if (i.owner.destroyed) { invokes.Remove(i); continue; }
                if (i.due > Time.now + 1e-6) continue;
                if (i.rate > 0) i.due += i.rate; else invokes.Remove(i);
                if (!Call(i.owner, i.name))
                    Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.name + " couldn't be called.");
            }
        }

        // ---- coroutines ----
        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator e)
        {
            var c = new Coroutine { owner = owner };
            if (e == null) throw new ArgumentNullException("routine");
            if (!owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                c.done = true;
                return c;
            }
            c.stack.Push(e);
            routines.Add(c);
            StepRoutine(c);
            return c;
        }
        static void StepRoutine(Coroutine c)
        {
            c.frame = Time.frameCount;
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Report(e); c.done = true; return; }
                if (c.done) return;
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) c.done = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator inner) { c.stack.Push(inner); continue; }
                c.wait = y;
                if (y is WaitForSeconds w) c.until = Time.now + w.seconds;
                return;
            }
        }
        static void RunRoutines()
        {
            foreach (Coroutine c in routines.ToArray())
            {
                if (!c.done && (c.owner.destroyed || !c.owner.go.activeInHierarchy)) c.done = true;
                if (c.done || c.frame == Time.frameCount) continue;
                bool ready = c.wait is WaitForSeconds ? Time.now >= c.until - 1e-6
                    : c.wait is AsyncOperation op ? op.isDone
                    : c.wait is Coroutine other ? other.done
                    : true;
                if (ready) StepRoutine(c);
            }
            routines.RemoveAll(c => c.done);
        }

        // ---- messages by name ----
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static MethodInfo Method(Type t, string name, int argc)
        {
            var key = (t, name, argc);
            if (methods.TryGetValue(key, out MethodInfo m)) return m;
            for (Type k = t; k != null && m == null; k = k.BaseType)
                foreach (MethodInfo mi in k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && !mi.IsGenericMethodDefinition && mi.GetParameters().Length == argc) { m = mi; break; }
            methods[key] = m;
            return m;
        }
        static MethodInfo Find(object target, string name, object arg, bool hasArg, out int argc)
        {
            Type t = target.GetType();
            MethodInfo m;
            if (!hasArg) { argc = 0; return Method(t, name, 0); }
            if (arg != null) { argc = 1; if ((m = Method(t, name, 1)) != null) return m; argc = 0; return Method(t, name, 0); }
            argc = 0;
            if ((m = Method(t, name, 0)) != null) return m;
            argc = 1;
            return Method(t, name, 1);
        }
        internal static object Convert(object v, Type t)
        {
            if (v == null || t.IsInstanceOfType(v) || !(v is IConvertible)) return v;
            try { return System.Convert.ChangeType(v, t, CultureInfo.InvariantCulture); } catch { return v; }
        }
        // Calls target.name([arg]); a returned IEnumerator runs as a coroutine. False if there is no such method.
        internal static bool Call(object target, string name, object arg = null, bool hasArg = false)
        {
            MethodInfo m = Find(target, name, arg, hasArg, out int argc);
            if (m == null) return false;
            object r = Run(target, m, argc == 0 ? null : new[] { Convert(arg, m.GetParameters()[0].ParameterType) });
            if (r is IEnumerator e && target is MonoBehaviour mb && !mb.destroyed) StartRoutine(mb, e);
            return true;
        }
        internal static object CallReturn(object target, string name, object arg)
        {
            MethodInfo m = Find(target, name, arg, arg != null, out int argc);
            if (m == null) { Debug.LogError("No method " + name + " on " + target.GetType().Name); return null; }
            return Run(target, m, argc == 0 ? null : new[] { Convert(arg, m.GetParameters()[0].ParameterType) });
        }
        static object Run(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Report(e.InnerException ?? e); return null; }
            catch (ArgumentException e) { Report(e); return null; }
        }
        internal static void Report(Exception e) => Debug.LogException(e);
    }
}
