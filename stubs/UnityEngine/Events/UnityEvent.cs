// Stand-in for Unity's UnityEngine.Events (UnityAction, UnityEvent, UnityEvent<T0>, the persistent calls that a prefab binds) (engine stand-in; plain, draws nothing).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> calls = new List<Delegate>();
        // The listeners that a prefab binds: called before the code's own; RemoveAllListeners keeps them, Instantiate copies them.
        internal List<PersistentCall> persistent = new List<PersistentCall>();
        internal void CallPersistent() { foreach (PersistentCall p in persistent.ToArray()) p.Invoke(); }
        public void RemoveAllListeners() { calls.Clear(); }
        internal void Add(Delegate d) { calls.Add(d); }
        internal void Remove(Delegate d) { calls.RemoveAll(c => c.Equals(d)); }
        // Listeners added or removed while invoking take effect from the next call, as in Unity.
        internal Delegate[] Snapshot() => calls.ToArray();
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void RemoveListener(UnityAction call) { Remove(call); }
        public void Invoke() { CallPersistent(); foreach (var d in Snapshot()) ((UnityAction)d)(); }
    }

    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void RemoveListener(UnityAction<T0> call) { Remove(call); }
        public void Invoke(T0 arg0) { CallPersistent(); foreach (var d in Snapshot()) ((UnityAction<T0>)d)(arg0); }
    }

    // A listener that a prefab binds (a placeholder's bind line): the public method of that name on target, given the bound
    // object (or its Transform) where the method takes one.
    public class PersistentCall
    {
        internal Object target, argument;
        internal string method;

        internal void Invoke()
        {
            MethodInfo m = target.GetType().GetMethod(method);
            ParameterInfo[] p = m.GetParameters();
            object[] args = p.Length == 0 ? null : new[] { p[0].ParameterType == typeof(Transform) ? ((GameObject)argument).transform : (object)argument };
            m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }
}
