// Stand-in for UnityEngine.Events: UnityAction and UnityEvent. Listeners added in code run in order
// (an exception is logged, as Unity does, and the next listener runs);
// persistent listeners (a target object and a method name, as a scene file wires them) are copied and
// remapped by Instantiate.
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public object argument;
        public bool hasArgument;
    }

    [Serializable]
    public class UnityEventBase
    {
        public List<PersistentCall> persistentCalls = new List<PersistentCall>();
        /// <summary>Wires a method of a scene object by name, as the inspector does.</summary>
        public void AddPersistentListener(Object target, string methodName) => persistentCalls.Add(new PersistentCall { target = target, methodName = methodName });
        public void AddPersistentListener(Object target, string methodName, object argument) => persistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument, hasArgument = true });
        protected void InvokePersistent()
        {
            foreach (var p in persistentCalls.ToArray())
                if (p.target is Component c && c) Engine.Call(c, p.methodName, p.hasArgument ? new[] { p.argument } : new object[0]);
        }
        public int GetPersistentEventCount() => persistentCalls.Count;
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        [NonSerialized] List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction a) => (calls ??= new List<UnityAction>()).Add(a);
        public void RemoveListener(UnityAction a) => calls?.Remove(a);
        public void RemoveAllListeners() => calls?.Clear();
        public void Invoke()
        {
            InvokePersistent();
            if (calls != null) foreach (var a in calls.ToArray()) try { a(); } catch (Exception ex) { Engine.LogException(ex); }
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        [NonSerialized] List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> a) => (calls ??= new List<UnityAction<T0>>()).Add(a);
        public void RemoveListener(UnityAction<T0> a) => calls?.Remove(a);
        public void RemoveAllListeners() => calls?.Clear();
        public void Invoke(T0 arg)
        {
            InvokePersistent();
            if (calls != null) foreach (var a in calls.ToArray()) try { a(arg); } catch (Exception ex) { Engine.LogException(ex); }
        }
    }
}
