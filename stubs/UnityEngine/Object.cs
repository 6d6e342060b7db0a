// Stand-in for the Unity engine (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour): plain objects that the simulated loop in Engine.cs drives. Not Unity itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        string objectName;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (obj)
            {
                Engine.pendingDestroy.Add(obj);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (target is Component)
            {
                go = ((Component)target).gameObject;
            }
            go.transform.root.gameObject.keepOnLoad = true;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            if (!original)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject;
            if (original is Component)
            {
                source = ((Component)(Object)original).gameObject;
            }
            var map = new Dictionary<Object, Object>();
            GameObject copy = source.Clone(map, null);
            copy.name = source.name + "(Clone)";
            foreach (Object made in map.Values)
            {
                Component c = made as Component;
                if (c != null && !(c is Transform))
                {
                    c.Remap(map);
                }
            }
            return (T)map[original];
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = Instantiate(original);
            Transform t = copy is GameObject ? ((GameObject)(Object)copy).transform : ((Component)(Object)copy).transform;
            t.position = position;
            t.rotation = rotation;
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keepOnLoad;
        bool active = true;

        public string tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Attach(new Transform());
            Engine.objects.Add(this);
            foreach (Type type in components)
            {
                AddComponent(type);
            }
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            active = value;
            foreach (Component c in GetComponentsInChildren<Component>(true))
            {
                if (!value && c is MonoBehaviour && !c.gameObject.activeInHierarchy)
                {
                    Engine.StopCoroutines((MonoBehaviour)c, null, null);
                }
                c.RefreshEnabled();
            }
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T && !c.destroyed)
                {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            return components.FindAll(c => c is T && !c.destroyed).ConvertAll(c => (T)(object)c).ToArray();
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        /// <summary>This object and its children; inactive ones only with includeInactive.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(found, includeInactive);
            return found.ToArray();
        }

        void Collect<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            foreach (Component c in components)
            {
                if (c is T && !c.destroyed)
                {
                    found.Add((T)(object)c);
                }
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.Collect(found, includeInactive);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>Adds the component and first what its [RequireComponent] asks for.</summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent need in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type required in new[] { need.m_Type0, need.m_Type1 })
                {
                    if (required != null && GetComponent(required) == null)
                    {
                        AddComponent(required);
                    }
                }
            }
            return Attach((Component)Activator.CreateInstance(type));
        }

        internal Component Attach(Component c)
        {
            c.go = this;
            components.Add(c);
            return c;
        }

        /// <summary>Delivers a message that the engine sends: triggers, collisions, clicks,
        /// animation events. Disabled scripts receive it too, inactive objects do not.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            if (!activeInHierarchy)
            {
                return;
            }
            foreach (Component c in components.ToArray())
            {
                if (c is Behaviour && !c.destroyed)
                {
                    // A message that no component receives passes silently here, while Unity's
                    // SendMessage by default logs an error when there is no receiver.
                    Engine.Call(c, methodName, value, value != null);
                }
            }
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.objects)
            {
                // The name must match in full; Unity's Find also accepts a path through the
                // hierarchy separated by '/'.
                if (go.name == name && go.activeInHierarchy && !go.destroyed)
                {
                    return go;
                }
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined gives null here, unlike Unity, which throws.
            GameObject[] all = FindGameObjectsWithTag(tag);
            return all.Length > 0 ? all[0] : null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // Every tag string is accepted here, while Unity throws for a tag that is not in its
            // tag list.
            return Engine.objects.FindAll(go => go.tag == tag && go.activeInHierarchy && !go.destroyed).ToArray();
        }

        internal GameObject Clone(Dictionary<Object, Object> map, Transform parent)
        {
            var copy = new GameObject(name);
            copy.tag = tag;
            copy.active = active;
            map[this] = copy;
            Transform t = copy.transform;
            t.localPosition = transform.localPosition;
            t.localEulerAngles = transform.localEulerAngles;
            t.SetParentKeepLocal(parent);
            map[transform] = t;
            foreach (Component c in components)
            {
                if (!(c is Transform) && !c.destroyed)
                {
                    map[c] = copy.Attach(c.Copy());
                }
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.Clone(map, t);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool live;
        bool notified;

        public GameObject gameObject
        {
            get { return go; }
        }

        public Transform transform
        {
            get { return go.transform; }
        }

        public override string name
        {
            get { return go.name; }
            set { go.name = value; }
        }

        public string tag
        {
            get { return go.tag; }
            set { go.tag = value; }
        }

        public bool CompareTag(string tag)
        {
            return go.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return go.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return go.GetComponentsInChildren<T>();
        }

        internal virtual bool IsEnabled
        {
            get { return true; }
        }

        internal bool activeAndEnabled
        {
            get { return !destroyed && IsEnabled && go.activeInHierarchy; }
        }

        /// <summary>Sends OnEnable or OnDisable when the component's state has changed, once the
        /// loop has seen it.</summary>
        internal void RefreshEnabled()
        {
            bool now = live && activeAndEnabled;
            if (now != notified)
            {
                notified = now;
                if (this is Behaviour)
                {
                    Engine.Call(this, now ? "OnEnable" : "OnDisable", null, false);
                }
            }
        }

        internal virtual Component Copy()
        {
            // MemberwiseClone copies every field, including private and non-serialized ones, where
            // Unity's Instantiate copies only serialized fields and leaves the rest at their
            // initial values.
            var c = (Component)MemberwiseClone();
            c.live = false;
            c.notified = false;
            return c;
        }

        /// <summary>Points the copy's references to the original's own parts at the copy's.</summary>
        internal void Remap(Dictionary<Object, Object> map)
        {
            // Only fields that directly hold an Object are remapped, so references held inside
            // arrays or lists still point at the original, whereas Unity remaps those too.
            for (Type t = GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    Object value = f.GetValue(this) as Object;
                    Object copy;
                    if (!ReferenceEquals(value, null) && map.TryGetValue(value, out copy))
                    {
                        f.SetValue(this, copy);
                    }
                }
            }
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        internal bool started;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                isEnabled = value;
                RefreshEnabled();
            }
        }

        internal override bool IsEnabled
        {
            get { return isEnabled; }
        }

        internal override Component Copy()
        {
            var c = (Behaviour)base.Copy();
            c.started = false;
            return c;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            var routine = (IEnumerator)Engine.Call(this, methodName, value, value != null);
            return Engine.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(string methodName)
        {
            Engine.StopCoroutines(this, methodName, null);
        }

        /// <summary>Stops only that same IEnumerator instance.</summary>
        public void StopCoroutine(IEnumerator routine)
        {
            Engine.StopCoroutines(this, null, routine);
        }

        /// <summary>Calls the method by name after that many seconds of scaled time.</summary>
        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, due = Time.time + time });
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string method;
        internal bool done;
        internal int frame;
        internal object wait;
        internal float resumeAt;
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public Type m_Type1;

        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }

        public RequireComponent(Type requiredComponent, Type requiredComponent2)
        {
            m_Type0 = requiredComponent;
            m_Type1 = requiredComponent2;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }
}
