// Stand-in for the Unity engine's GameObject: tag, layer, activation, components and messages.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Keeps every GameObject it creates in a static list that All and Find read, gives each one a
    /// Transform as its first component, and hands activation changes, new components and messages
    /// to Engine.
    /// </summary>
    public sealed class GameObject : Object
    {
        static readonly List<GameObject> all = new List<GameObject>();

        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] private bool _activeSelf = true;
        [NonSerialized] internal bool wasActive;
        [NonSerialized] internal bool keepOnLoad;
        [NonSerialized] private Transform _transform;

        /// <summary>
        /// Any string can be assigned here and CompareTag only compares the strings; Unity throws
        /// when an undefined tag is assigned.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        internal GameObject(string name, bool raw)
        {
            this.name = name;
            all.Add(this);
            _transform = new Transform();
            _transform.gameObject = this;
            components.Add(_transform);
        }

        public GameObject(string name) : this(name, true)
        {
            Engine.RefreshActive(this);
        }

        internal static List<GameObject> All()
        {
            all.RemoveAll(g => g.destroyed);
            return new List<GameObject>(all);
        }

        public Transform transform
        {
            get { return _transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return _activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || !_activeSelf)
                {
                    return false;
                }
                var p = _transform.parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        internal void SetActiveRaw(bool value)
        {
            _activeSelf = value;
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value || destroyed)
            {
                return;
            }
            _activeSelf = value;
            Engine.RefreshActive(this);
        }

        public bool CompareTag(string t)
        {
            return tag == t;
        }

        internal Component AddComponentRaw(Type type)
        {
            if (type == typeof(RectTransform))
            {
                if (!(_transform is RectTransform))
                {
                    var rect = new RectTransform();
                    rect.gameObject = this;
                    rect.TakeOver(_transform);
                    _transform = rect;
                    components[0] = rect;
                }
                return _transform;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            // As the engine's serializer does, an event field is never left null.
            for (var t = type; t != typeof(Component); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (typeof(Events.UnityEventBase).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract && f.GetValue(c) == null)
                    {
                        f.SetValue(c, Activator.CreateInstance(f.FieldType));
                    }
                }
            }
            components.Add(c);
            if (c is Behaviour)
            {
                Engine.Register((Behaviour)c);
            }
            return c;
        }

        public Component AddComponent(Type type)
        {
            var c = AddComponentRaw(type);
            Engine.RefreshComponent(c);
            return c;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in components)
            {
                if (c is T && !c.destroyed)
                {
                    list.Add((T)(object)c);
                }
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var list = GetComponentsInChildren<T>(includeInactive);
            return list.Length > 0 ? list[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return;
            }
            list.AddRange(go.GetComponents<T>());
            foreach (var child in go.transform.children.ToArray())
            {
                Collect(child.gameObject, includeInactive, list);
            }
        }

        public T GetComponentInParent<T>()
        {
            for (var t = _transform; t != null; t = t.parent)
            {
                if (!t.gameObject.activeInHierarchy)
                {
                    continue;
                }
                var c = t.gameObject.GetComponent<T>();
                if (c != null)
                {
                    return c;
                }
            }
            return default(T);
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = Engine.Send(this, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        public void SendMessageUpwards(string methodName, object value)
        {
            bool received = false;
            for (var t = _transform; t != null; t = t.parent)
            {
                received |= Engine.Send(t.gameObject, methodName, value);
            }
            if (!received)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        public static GameObject Find(string name)
        {
            foreach (var go in All())
            {
                if (go.name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }
    }

    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver,
    }
}
