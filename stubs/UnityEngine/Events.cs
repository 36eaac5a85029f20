// Stand-in for the Unity engine's UnityEngine.Events: the UnityAction delegate and UnityEvent, holding
// persistent calls as a prefab stores them (target, method name, argument) and runtime listeners.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    /// <summary>What a persistent call passes: the event's own value, nothing, or a fixed argument.</summary>
    public enum PersistentListenerMode
    {
        EventDefined,
        Void,
        Int,
        String,
    }

    /// <summary>One persistent call as the engine stores it in a prefab. Instantiate deep-copies it and
    /// points target at the copy inside the copied hierarchy.</summary>
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public PersistentListenerMode mode;
        public object argument;
    }

    /// <summary>
    /// The persistent calls of an event. Prefab builders add them with
    /// <c>AddPersistentListener(target, "Method")</c> (no argument),
    /// <c>AddPersistentListener(target, "Method", argument)</c> (a fixed int or string argument) and,
    /// on <c>UnityEvent&lt;T0&gt;</c>,
    /// <c>AddDynamicPersistentListener(target, "Method")</c> (the event's own value).
    /// The target is a GameObject or a Component; the method is a public instance method of it
    /// (a property setter is "set_name"). An unknown method throws at once.
    /// Invoke calls the persistent calls first (skipping destroyed targets), then the runtime listeners.
    /// </summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] internal List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        /// <summary>The parameter types of the event's own value (empty for UnityEvent).</summary>
        internal abstract Type[] DynamicTypes { get; }

        public void AddPersistentListener(Object target, string methodName)
        {
            AddCall(target, methodName, PersistentListenerMode.Void, null);
        }

        public void AddPersistentListener(Object target, string methodName, object argument)
        {
            PersistentListenerMode mode;
            if (argument is int)
            {
                mode = PersistentListenerMode.Int;
            }
            else if (argument is string)
            {
                mode = PersistentListenerMode.String;
            }
            else
            {
                throw new ArgumentException("A persistent argument is an int or a string, not " + argument);
            }
            AddCall(target, methodName, mode, argument);
        }

        internal void AddCall(Object target, string methodName, PersistentListenerMode mode, object argument)
        {
            var call = new PersistentCall { target = target, methodName = methodName, mode = mode, argument = argument };
            if (target == null || Find(call) == null)
            {
                throw new ArgumentException("No public method " + methodName + " for this call on " + target);
            }
            if (m_PersistentCalls == null)
            {
                m_PersistentCalls = new List<PersistentCall>();
            }
            m_PersistentCalls.Add(call);
        }

        MethodInfo Find(PersistentCall call)
        {
            foreach (var m in call.target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
            {
                if (m.Name != call.methodName || m.IsGenericMethodDefinition)
                {
                    continue;
                }
                var ps = m.GetParameters();
                switch (call.mode)
                {
                    case PersistentListenerMode.Void:
                        if (ps.Length == 0)
                        {
                            return m;
                        }
                        break;
                    case PersistentListenerMode.EventDefined:
                        var types = DynamicTypes;
                        if (ps.Length == types.Length)
                        {
                            bool fits = true;
                            for (int i = 0; i < ps.Length; i++)
                            {
                                fits &= ps[i].ParameterType.IsAssignableFrom(types[i]);
                            }
                            if (fits)
                            {
                                return m;
                            }
                        }
                        break;
                    default:
                        if (ps.Length == 1 && ps[0].ParameterType == call.argument.GetType())
                        {
                            return m;
                        }
                        break;
                }
            }
            return null;
        }

        /// <summary>Calls the persistent calls in order; args is the event's own value.</summary>
        protected void InvokePersistent(object[] args)
        {
            if (m_PersistentCalls == null)
            {
                return;
            }
            foreach (var call in m_PersistentCalls.ToArray())
            {
                if (call.target == null)
                {
                    continue;
                }
                var m = Find(call);
                if (m == null)
                {
                    Debug.LogError("Missing method " + call.methodName + " on " + call.target);
                    continue;
                }
                object[] callArgs = call.mode == PersistentListenerMode.EventDefined ? args
                    : call.mode == PersistentListenerMode.Void ? null : new[] { call.argument };
                try
                {
                    m.Invoke(call.target, callArgs);
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        [NonSerialized] List<UnityAction> listeners;

        internal override Type[] DynamicTypes
        {
            get { return Type.EmptyTypes; }
        }

        public void AddListener(UnityAction call)
        {
            if (listeners == null)
            {
                listeners = new List<UnityAction>();
            }
            listeners.Add(call);
        }

        public void Invoke()
        {
            InvokePersistent(null);
            if (listeners != null)
            {
                foreach (var l in listeners.ToArray())
                {
                    l();
                }
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        internal override Type[] DynamicTypes
        {
            get { return new[] { typeof(T0) }; }
        }

        /// <summary>A persistent call that is passed the event's own value.</summary>
        public void AddDynamicPersistentListener(Object target, string methodName)
        {
            AddCall(target, methodName, PersistentListenerMode.EventDefined, null);
        }

        public void Invoke(T0 arg0)
        {
            InvokePersistent(new object[] { arg0 });
        }
    }
}
