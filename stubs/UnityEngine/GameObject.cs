// Stand-in for the Unity engine: GameObject (components, activation, messages, Find).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal List<Component> comps = new List<Component>();
        internal Transform tr;
        internal bool active = true, template, keep;

        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool register, bool rect = false)
        {
            this.name = name;
            template = Engine.templating;
            tr = rect ? new RectTransform() : new Transform();
            tr.go = this;
            tr.awoken = true;
            comps.Add(tr);
            if (register) Engine.Created(this);
        }

        public Transform transform => tr;
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (tr.parentT == null || tr.parentT.go.activeInHierarchy);
        public bool CompareTag(string tag) => this.tag == tag;

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            bool now = activeInHierarchy;
            if (now && !was) Engine.Activate(this);
            else if (was && !now) Engine.Deactivate(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type need in r.types)
                    if (GetComponent(need) == null) AddComponent(need);
            if (typeof(RectTransform).IsAssignableFrom(type) || typeof(UI.Graphic).IsAssignableFrom(type) || typeof(UI.Selectable).IsAssignableFrom(type))
                Engine.ToRect(this);
            if (typeof(Transform).IsAssignableFrom(type)) return tr;
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            comps.Add(c);
            Engine.Added(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in comps) if (c is T t && !c.destroyed) return t;
            return default(T);
        }
        public Component GetComponent(Type type)
        {
            foreach (Component c in comps) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }
        public T[] GetComponents<T>() => comps.Where(c => !c.destroyed).OfType<T>().ToArray();
        public Component[] GetComponents(Type type) => comps.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();

        // Self and descendants in hierarchy order; inactive ones only when asked.
        internal IEnumerable<GameObject> Tree(bool includeInactive)
        {
            if (destroyed || !includeInactive && !active) yield break;
            yield return this;
            foreach (Transform c in tr.children.ToArray())
                foreach (GameObject g in c.go.Tree(includeInactive)) yield return g;
        }
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            foreach (GameObject g in Tree(includeInactive)) { T t = g.GetComponent<T>(); if (t != null) return t; }
            return default(T);
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Tree(includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray();
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => Tree(includeInactive).SelectMany(g => g.GetComponents(type)).ToArray();
        /// <summary>
        /// Inactive parents are searched too here; Unity's GetComponentInParent skips components on
        /// inactive game objects unless includeInactive is passed.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = tr; t != null; t = t.parentT) { T c = t.go.GetComponent<T>(); if (c != null) return c; }
            return default(T);
        }

        // Calls the method (public or not) on every script of this object; inactive objects get nothing.
        public void SendMessage(string methodName, object value = null)
        {
            if (!activeInHierarchy) return;
            foreach (Component c in comps.ToArray())
                if (c is MonoBehaviour && !c.destroyed) Engine.Call(c, methodName, value, true);
        }
        public void SendMessageUpwards(string methodName, object value = null)
        {
            for (Transform t = tr; t != null; t = t.parentT) t.go.SendMessage(methodName, value);
        }
        /// <summary>
        /// The name is compared whole here; Unity's GameObject.Find treats a slash as a hierarchy
        /// path separator, so "a/b" finds child b of a.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject g in Engine.SceneObjects(true)) if (g.name == name && g.activeInHierarchy) return g;
            return null;
        }
        /// <summary>
        /// Any tag string is accepted here, and a tag no object has gives an empty array; Unity
        /// throws a UnityException for a tag not defined in the tag manager.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.SceneObjects(true).Where(g => g.tag == tag).ToArray();
    }
}
