// Stand-in for the Unity engine's UnityEngine.Object: names, the destroyed-equals-null rule,
// Instantiate as a deep copy of a hierarchy, Destroy, DontDestroyOnLoad and FindObjectOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] private string _name = "";

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// The ID is the runtime's identity hash code, which two live objects can share, unlike
        /// Unity, where each existing object's instance ID is unique.
        /// </summary>
        public int GetInstanceID()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn)
            {
                return an && bn;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            if (other == null)
            {
                return IsNull(this);
            }
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return GetInstanceID();
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Clone(original);
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj))
            {
                return;
            }
            Engine.ScheduleDestroy(obj, t);
        }

        /// <summary>
        /// Any GameObject or component marks the root of its hierarchy to survive loads, unlike
        /// Unity, which accepts only a root GameObject or a component on one and otherwise warns
        /// and does nothing.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component)
            {
                go = ((Component)target).gameObject;
            }
            if (go != null)
            {
                go.transform.root.gameObject.keepOnLoad = true;
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (var go in GameObject.All())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    return go;
                }
                foreach (var c in go.components)
                {
                    if (type.IsInstanceOfType(c) && (!(c is Behaviour) || ((Behaviour)c).enabled))
                    {
                        return c;
                    }
                }
            }
            return null;
        }

        // ---- Instantiate: deep copy of the hierarchy, references into it pointed at the copies ----

        static Object Clone(Object original)
        {
            if (IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject sourceGo = original as GameObject;
            if (sourceGo == null && original is Component)
            {
                sourceGo = ((Component)original).gameObject;
            }
            if (sourceGo == null)
            {
                var map0 = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                map0[original] = copy;
                CopyFields(original, copy, map0);
                copy.name = original.name + "(Clone)";
                return copy;
            }

            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject rootCopy = CloneTree(sourceGo, map, pairs);
            foreach (var p in pairs)
            {
                CopyFields(p.Key, p.Value, map);
            }
            rootCopy.name = sourceGo.name + "(Clone)";

            Transform t = rootCopy.transform;
            t.position = sourceGo.transform.position;
            t.rotation = sourceGo.transform.rotation;
            t.localScale = sourceGo.transform.localScale;
            Engine.RefreshActive(rootCopy);
            if (original is GameObject)
            {
                return rootCopy;
            }
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var copy = new GameObject(source.name, true);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.SetActiveRaw(source.activeSelf);
            map[source] = copy;
            foreach (var c in source.components)
            {
                Component cc;
                if (c is Transform)
                {
                    cc = c is RectTransform ? copy.AddComponentRaw(typeof(RectTransform)) : copy.transform;
                }
                else
                {
                    cc = copy.AddComponentRaw(c.GetType());
                }
                map[c] = cc;
                pairs.Add(new KeyValuePair<Component, Component>(c, cc));
            }
            foreach (Transform child in source.transform.children)
            {
                var childCopy = CloneTree(child.gameObject, map, pairs);
                childCopy.transform.SetParentRaw(copy.transform, false);
            }
            return copy;
        }

        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        static readonly Assembly engineAssembly = typeof(Object).Assembly;

        static FieldInfo[] SerializedFields(Type type)
        {
            FieldInfo[] result;
            if (fieldCache.TryGetValue(type, out result))
            {
                return result;
            }
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly && t.Assembly != engineAssembly)
                    {
                        continue;
                    }
                    bool engineField = t.Assembly == engineAssembly;
                    if (!engineField && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)
                    {
                        continue;
                    }
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType) && !engineField)
                    {
                        continue;
                    }
                    list.Add(f);
                }
            }
            result = list.ToArray();
            fieldCache[type] = result;
            return result;
        }

        static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            foreach (var f in SerializedFields(source.GetType()))
            {
                object value = f.GetValue(source);
                bool ok;
                object copy = CopyValue(value, map, out ok);
                if (ok)
                {
                    f.SetValue(target, copy);
                }
            }
        }

        static object CopyValue(object value, Dictionary<object, object> map, out bool ok)
        {
            ok = true;
            if (value == null)
            {
                return null;
            }
            Type type = value.GetType();
            if (value is Object)
            {
                object mapped;
                return map.TryGetValue(value, out mapped) ? mapped : value;
            }
            if (type.IsPrimitive || type.IsEnum || value is string || type.IsValueType || value is Delegate || value is Type || value is MethodInfo)
            {
                return value;
            }
            if (type.IsArray)
            {
                var array = (Array)value;
                var copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    bool eok;
                    copy.SetValue(CopyValue(array.GetValue(i), map, out eok), i);
                }
                return copy;
            }
            if (value is IList && type.IsGenericType)
            {
                var list = (IList)value;
                var copy = (IList)Activator.CreateInstance(type);
                foreach (var item in list)
                {
                    bool eok;
                    copy.Add(CopyValue(item, map, out eok));
                }
                return copy;
            }
            if (type.IsSerializable && !type.FullName.StartsWith("System.") || type.Assembly == engineAssembly)
            {
                object existing;
                // A serializable object reached twice in one copy maps to a single copy, so shared
                // references and cycles survive; Unity's default serialization instead gives each
                // field its own copy of a plain class instance.
                if (map.TryGetValue(value, out existing))
                {
                    return existing;
                }
                var copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
                map[value] = copy;
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.IsNotSerialized)
                    {
                        continue;
                    }
                    bool fok;
                    object v = CopyValue(f.GetValue(value), map, out fok);
                    f.SetValue(copy, v);
                }
                return copy;
            }
            ok = false;
            return null;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            var o = (T)Activator.CreateInstance(typeof(T), true);
            o.name = typeof(T).Name;
            return o;
        }
    }
}
