// Stand-in for the Unity engine (UnityEngine), written for this project: objects, game objects,
// components and the MonoBehaviour messages, run headless by Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
    /// <summary>Base of everything the engine owns. A destroyed object compares equal to null.</summary>
    public class Object {
        string objName = "";
        internal bool dead;       // no longer active (set first while destroying, so OnDisable runs)
        internal bool destroyed;  // compares equal to null

        public virtual string name { get { return objName; } set { objName = value; } }

        /// <summary>Destroys a GameObject with its children, or removes one component.</summary>
        public static void Destroy(Object obj) {
            if (obj is GameObject go) {
                go.DestroyTree();
            } else if (obj is Component c && !(c is Transform)) {
                c.dead = true;
                if (c is MonoBehaviour mb) mb.Refresh();
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            } else if ((object)obj != null) {
                obj.destroyed = true;
            }
        }

        /// <summary>Keeps the root of the object alive through SceneManager.LoadScene.</summary>
        public static void DontDestroyOnLoad(Object target) {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if ((object)go != null) go.transform.root.gameObject.keep = true;
        }

        public static bool operator ==(Object a, Object b) {
            bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }
    }

    /// <summary>A node of the scene: name, layer, active flag, components and a Transform.</summary>
    public sealed class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep;  // DontDestroyOnLoad
        bool active = true;
        public int layer;

        public GameObject(string name, params Type[] components) {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            Engine.roots.Add(this);
            foreach (Type t in components) AddComponent(t);
        }

        public Transform transform { get; internal set; }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy {
            get { return !dead && active && (transform.parentT == null || transform.parentT.gameObject.activeInHierarchy); }
        }

        /// <summary>Changes the active flag; OnEnable/OnDisable follow through the children.</summary>
        public void SetActive(bool value) {
            if (active == value) return;
            active = value;
            Engine.RefreshTree(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        /// <summary>Adds a component (and those its RequireComponent attributes name). A
        /// RectTransform replaces the Transform, as in Unity. Awake/OnEnable run at once when the
        /// object is active, except while a scene builder runs.</summary>
        public Component AddComponent(Type type) {
            if (type == typeof(Transform)) return transform;
            if (type == typeof(RectTransform)) return transform.ToRect();
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true)) {
                if (Find(r.m_Type0) == null) AddComponent(r.m_Type0);
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (c is Rigidbody rb) Engine.bodies.Add(rb);
            if (c is MonoBehaviour mb) {
                Engine.behaviours.Add(mb);
                mb.Refresh();
            }
            return c;
        }

        Component Find(Type type) {
            foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponent<T>() {
            foreach (Component c in components) if (!c.destroyed && c is T t) return t;
            return default(T);
        }

        /// <summary>This object, then its children depth first. Children switched off (activeSelf false)
        /// are skipped unless includeInactive; the object itself is searched even while it or a parent
        /// is inactive, which the game relies on when it fills a hidden dialog's text before showing it.</summary>
        public T GetComponentInChildren<T>(bool includeInactive = false) {
            T found = GetComponent<T>();
            if (found != null) return found;
            foreach (Transform child in transform.children) {
                if (!includeInactive && !child.gameObject.activeSelf) continue;
                found = child.gameObject.GetComponentInChildren<T>(includeInactive);
                if (found != null) return found;
            }
            return default(T);
        }

        /// <summary>This object, then its parents upwards (active ones only unless includeInactive).</summary>
        public T GetComponentInParent<T>(bool includeInactive = false) {
            for (Transform t = transform; t != null; t = t.parentT) {
                if (!includeInactive && !t.gameObject.activeInHierarchy) continue;
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        /// <summary>The first active object with this name (inactive ones are not found, as in Unity).</summary>
        public static GameObject Find(string name) {
            foreach (GameObject go in Engine.Walk()) if (go.name == name) return go;
            return null;
        }

        internal void DestroyTree() {
            if (dead) return;
            foreach (GameObject go in Engine.Under(this)) go.dead = true;
            Engine.RefreshTree(this);
            transform.Detach();
            foreach (GameObject go in Engine.Under(this)) {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = c.dead = true;
            }
        }
    }

    /// <summary>Something attached to a GameObject.</summary>
    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>(bool includeInactive = false) { return gameObject.GetComponentInParent<T>(includeInactive); }
    }

    /// <summary>A component that can be enabled and disabled.</summary>
    public class Behaviour : Component {
        bool on = true;
        public bool enabled {
            get { return on; }
            set {
                if (on == value) return;
                on = value;
                if (this is MonoBehaviour mb) mb.Refresh();
            }
        }
        public bool isActiveAndEnabled { get { return on && gameObject.activeInHierarchy; } }
    }

    /// <summary>Script base. Its messages (Awake, OnEnable, OnDisable, Start, Update) are found by
    /// name, private ones and those of base classes too; the most derived one runs.</summary>
    public class MonoBehaviour : Behaviour {
        static readonly string[] messages = { "Awake", "OnEnable", "OnDisable", "Start", "Update" };
        static readonly Dictionary<Type, MethodInfo[]> cache = new Dictionary<Type, MethodInfo[]>();
        internal const int MsgAwake = 0, MsgOnEnable = 1, MsgOnDisable = 2, MsgStart = 3, MsgUpdate = 4;
        internal bool awoken, started, live;  // live: OnEnable ran and OnDisable not since
        internal int running;                  // coroutines owned

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
        public void StopAllCoroutines() { Engine.StopCoroutines(this); }
        public static void print(object message) { Debug.Log(message); }

        /// <summary>Brings Awake/OnEnable/OnDisable in line with the object's state. Deactivation
        /// stops the coroutines this component owns.</summary>
        internal void Refresh() {
            bool act = !dead && gameObject.activeInHierarchy;
            if (!act && running > 0) Engine.StopCoroutines(this);
            if (Engine.building) return;
            if (act && !awoken) {
                awoken = true;
                Send(MsgAwake);
                act = !dead && gameObject.activeInHierarchy;
            }
            bool want = act && enabled && awoken;
            if (want != live) {
                live = want;
                Send(want ? MsgOnEnable : MsgOnDisable);
            }
        }

        /// <summary>Calls a message if the script has one; exceptions are logged, as Unity does.</summary>
        internal void Send(int message) {
            Type type = GetType();
            MethodInfo[] found;
            if (!cache.TryGetValue(type, out found)) {
                found = new MethodInfo[messages.Length];
                for (int i = 0; i < messages.Length; i++) found[i] = Lookup(type, messages[i]);
                cache[type] = found;
            }
            if (found[message] == null) return;
            try {
                found[message].Invoke(this, null);
            } catch (TargetInvocationException e) {
                Debug.LogException(e.InnerException ?? e);
            }
        }

        static MethodInfo Lookup(Type type, string name) {
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
                MethodInfo m = t.GetMethod(name, all, null, Type.EmptyTypes, null);
                if (m != null) return m;
            }
            return null;
        }
    }

    /// <summary>AddComponent adds the named component first when it is missing.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}
