// Stand-in for the Unity engine: Host is not Unity's API. It is the host's side of the stand-in, for
// the Player and the tests: scene and asset registration, scene loads, frames, clicks, keys,
// triggers, collisions and grounded wheels.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Host
    {
        // Errors logged (Debug.LogError) and exceptions thrown by scripts since the last Reset.
        public static List<string> Errors => Engine.errors;

        public static void RegisterScene(string name, Action build) => Engine.scenes[name] = build;
        public static void RegisterAsset(string path, Func<Object> build)
        {
            Engine.assetBuilders[path] = build;
            Engine.assets.Remove(path);
        }
        public static void Reset() => Engine.Reset();

        public static void LoadScene(string name)
        {
            if (!Engine.scenes.ContainsKey(name)) throw new ArgumentException("No scene registered as " + name);
            Application.LoadLevel(name);
            Frame();
        }
        public static void Frame() => Engine.Frame();
        public static void Run(float seconds)
        {
            int n = (int)Math.Ceiling(seconds / Engine.Step - 1e-3);
            for (int i = 0; i < n; i++) Frame();
        }

        public static GameObject Find(string name, int n = 0)
        {
            foreach (GameObject g in Engine.SceneObjects(true))
                if (g.name == name && n-- == 0) return g;
            return null;
        }
        public static List<GameObject> SceneRoots()
        {
            return Engine.roots.Where(t => !t.destroyed && !t.go.destroyed).Select(t => t.go).ToList();
        }

        // Press and release: pointer down (and OnMouseDown), then up and click, go to the first object up
        // the hierarchy that handles them (a Selectable tints, a Button invokes onClick, a Toggle flips).
        public static void Click(GameObject go)
        {
            Press(go);
            Release(go);
        }
        public static void Press(GameObject go)
        {
            Engine.StartPending();
            Execute<IPointerDownHandler>(go, h => h.OnPointerDown(Pointer(go)));
            go.SendMessage("OnMouseDown");
        }
        public static void Release(GameObject go)
        {
            Engine.StartPending();
            Execute<IPointerUpHandler>(go, h => h.OnPointerUp(Pointer(go)));
            Execute<IPointerClickHandler>(go, h => h.OnPointerClick(Pointer(go)));
        }
        static PointerEventData Pointer(GameObject go) => new PointerEventData { position = Input.mousePosition, pointerPress = go, clickCount = 1 };
        static void Execute<T>(GameObject go, Action<T> call) where T : class
        {
            for (Transform t = go.transform; t != null; t = t.parentT)
            {
                var handlers = t.go.comps.Where(c => c is T && !c.destroyed && (!(c is Behaviour b) || b.isActiveAndEnabled)).Cast<T>().ToList();
                if (handlers.Count == 0) continue;
                foreach (T h in handlers)
                {
                    try { call(h); } catch (Exception e) { Engine.Report(e); }
                }
                return;
            }
        }

        public static void KeyDown(KeyCode key) { Input.held.Add(key); Input.nextDown.Add(key); }
        public static void KeyUp(KeyCode key) { Input.held.Remove(key); Input.nextUp.Add(key); }

        static Collider ColliderOf(GameObject go) => go.GetComponent<Collider>() ?? go.GetComponentInChildren<Collider>(true);
        // The object itself and the object of the Rigidbody its collider belongs to, as Unity tells both.
        static IEnumerable<GameObject> Receivers(GameObject go)
        {
            yield return go;
            Rigidbody rb = go.GetComponentInParent<Rigidbody>();
            if (rb != null && rb.gameObject != go) yield return rb.gameObject;
        }
        static void Tell(GameObject go, string message, object arg)
        {
            foreach (GameObject r in Receivers(go).ToList())
                foreach (Component c in r.comps.ToArray())
                    if (c is MonoBehaviour && !c.destroyed) Engine.Call(c, message, arg, true);
        }

        public static void Trigger(GameObject a, GameObject b, bool enter = true)
        {
            Engine.StartPending();
            string m = enter ? "OnTriggerEnter" : "OnTriggerExit";
            Collider ca = ColliderOf(a), cb = ColliderOf(b);
            Tell(a, m, cb);
            Tell(b, m, ca);
        }
        public static void Collide(GameObject a, GameObject b)
        {
            Engine.StartPending();
            Collider ca = ColliderOf(a), cb = ColliderOf(b);
            Vector3 n = (a.transform.position - b.transform.position).normalized, p = (a.transform.position + b.transform.position) * 0.5f;
            Tell(a, "OnCollisionEnter", Contact(b, cb, ca, p, n));
            Tell(b, "OnCollisionEnter", Contact(a, ca, cb, p, -n));
        }
        static Collision Contact(GameObject other, Collider otherCollider, Collider own, Vector3 point, Vector3 normal)
        {
            return new Collision
            {
                collider = otherCollider,
                other = other,
                contacts = new[] { new ContactPoint { point = point, normal = normal, thisCollider = own, otherCollider = otherCollider } }
            };
        }

        public static void SetGrounded(GameObject car, bool grounded)
        {
            foreach (WheelCollider w in car.GetComponentsInChildren<WheelCollider>(true)) w.isGrounded = grounded;
        }
        // Runs as a phone (Application.isEditor false) or as play mode in the editor.
        public static void SetPhone(bool phone) => Application.isEditor = !phone;
        // The phone is held tilted: its sensor reports this sideways acceleration (in g).
        public static void Tilt(float x) => Input.acceleration = new Vector3(x, Input.acceleration.y, Input.acceleration.z);
        public static void SetLayerName(int layer, string name) => Engine.layers[layer] = name;
    }
}
