// Stand-in for Unity's object model: Object, GameObject, Component, Behaviour and MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string m_name;

        public virtual string name { get => m_name; set => m_name = value; }

        // Like Unity, a destroyed object compares equal to null and is false.
        public static implicit operator bool(Object o) => (object)o != null && !o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = !a, bn = !b;
            return an || bn ? an && bn : (object)a == (object)b;
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => this == o as Object;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (obj) Engine.destroys.Add(obj);
        }

        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).Cast<Object>().FirstOrDefault();

        /// <summary>The array's element type is the asked type, so `as T[]` works.</summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = Engine.Objects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
            Array a = Array.CreateInstance(type, found.Length);
            Array.Copy(found, a, found.Length);
            return (Object[])a;
        }

        /// <summary>Clones the whole tree of a GameObject (or of a component's object, returning the clone's
        /// matching component), pointing references into the tree at their clones.</summary>
        public static Object Instantiate(Object original)
        {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            // Any original that is neither a GameObject nor a Component throws
            // InvalidCastException here, unlike Unity, which can clone any Object, such as a
            // material.
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            GameObject root = Clone(src.transform, null, map);
            root.name = src.name + "(Clone)";
            // Every public or [SerializeField] field is copied as is, apart from references
            // remapped into the tree and arrays, which are copied. A clone therefore shares lists,
            // dictionaries and other objects with its original, and even unserializable public
            // fields are copied. Unity instead rebuilds serialized lists and nested objects and
            // leaves unserialized fields at their initial values.
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform))
                    for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
                        foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly)
                                f.SetValue(pair.Value, Remap(f.GetValue(c), map));
            GameObject.Activate(root, new bool[root.transform.Tree().Count()]);
            return map[original];
        }

        static GameObject Clone(Transform src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { tag = src.gameObject.tag };
            go.active = src.gameObject.active;
            Transform t = go.transform;
            t.Attach(parent);
            t.lp = src.lp; t.lr = src.lr; t.ls = src.ls;
            map[src.gameObject] = go;
            map[src] = t;
            foreach (Component c in src.gameObject.components)
                if (!(c is Transform)) map[c] = go.Attach((Component)Activator.CreateInstance(c.GetType()));
            foreach (Transform child in src.children) Clone(child, t, map);
            return go;
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out Object to) ? to : o;
            if (!(v is Array a)) return v;
            Array copy = (Array)a.Clone();
            for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
            return copy;
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool active = true;
        public string tag = "Untagged";
        public Transform transform { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)Attach(new Transform());
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => !destroyed && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool[] before = Snapshot(this);
            active = value;
            Activate(this, before);
        }

        // The activeInHierarchy of the subtree, so a change can wake, enable or disable what it changes.
        internal static bool[] Snapshot(GameObject root) => root.transform.Tree().Select(t => t.gameObject.activeInHierarchy).ToArray();

        internal static void Activate(GameObject root, bool[] before)
        {
            var tree = root.transform.Tree().ToArray();
            for (int i = 0; i < tree.Length; i++)
            {
                bool now = tree[i].gameObject.activeInHierarchy;
                if (now != before[i])
                    foreach (var b in tree[i].gameObject.components.OfType<Behaviour>().ToArray()) b.Activate(now);
            }
        }

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>Awake, then OnEnable if enabled; both wait until the object is active.</summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.type) == null) AddComponent(r.type);
            var c = Attach((Component)Activator.CreateInstance(type));
            if (c is Behaviour b && activeInHierarchy) b.Activate(true);
            return c;
        }

        /// <summary>
        /// Matches only the whole name, unlike Unity, whose Find treats a name containing '/' as a
        /// path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Engine.Objects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        public bool CompareTag(string tag) => this.tag == tag;

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>(false).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => transform.Tree().Where(t => includeInactive || t.gameObject.activeInHierarchy)
                .SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();

        public Renderer renderer => GetComponent<Renderer>();
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public GUITexture guiTexture => GetComponent<GUITexture>();

        public void SendMessage(string methodName) => Send(methodName, null, false);
        public void SendMessage(string methodName, object value) => Send(methodName, value, true);

        // Every MonoBehaviour gets the call, with the value, or without it where the method takes none.
        void Send(string methodName, object value, bool hasValue)
        {
            if (!activeInHierarchy) return;
            foreach (var m in components.OfType<MonoBehaviour>().ToArray())
                if (!hasValue || !Engine.Call(m, methodName, 1, value))
                    Engine.Call(m, methodName, 0, null);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public Renderer renderer => gameObject.renderer;
        public Rigidbody rigidbody => gameObject.rigidbody;
        public GUITexture guiTexture => gameObject.guiTexture;
        public void SendMessage(string methodName) => gameObject.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => gameObject.SendMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        internal bool awoken, started;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (awoken && gameObject.activeInHierarchy) Engine.Call(this, value ? "OnEnable" : "OnDisable");
            }
        }

        internal bool running => !destroyed && awoken && m_Enabled && gameObject.activeInHierarchy;

        internal void Activate(bool on)
        {
            if (on && !awoken)
            {
                Engine.Call(this, "Awake");
                awoken = true;
            }
            if (awoken && m_Enabled) Engine.Call(this, on ? "OnEnable" : "OnDisable");
        }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs to the first yield at once, like Unity.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var r = new Engine.Routine { owner = this, e = routine };
            Engine.routines.Add(r);
            Engine.Advance(r);
            // The returned Coroutine is an empty object with no link to the routine, and it does
            // not derive from YieldInstruction. In Unity the handle can be passed to
            // StopCoroutine, and yielding it waits for that routine.
            return new Coroutine();
        }

        public Coroutine StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Engine.Method(GetType(), methodName, 0).Invoke(this, null));

        public void StopAllCoroutines() => Engine.routines.RemoveAll(r => r.owner == (object)this);

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Engine.Routine { owner = this, name = methodName, until = Engine.time + time });
        }
    }

    public class Coroutine { }
    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class RequireComponent : Attribute
    {
        public Type type;
        public RequireComponent(Type type) => this.type = type;
    }
}
