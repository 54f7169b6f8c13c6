// Stand-in for UnityEngine.Events: UnityEvent and UnityAction.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 a);
    public delegate void UnityAction<T0, T1>(T0 a, T1 b);
    public delegate void UnityAction<T0, T1, T2>(T0 a, T1 b, T2 c);

    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> listeners = new List<Delegate>();
        /// <summary>
        /// This counts listeners added with AddListener, while Unity's count covers only listeners
        /// set in the Inspector and leaves runtime ones out.
        /// </summary>
        public int GetPersistentEventCount() => listeners.Count;
        public void RemoveAllListeners() => listeners.Clear();

        // A copy for an instantiated object: listeners on objects of the copied tree move to the copies.
        internal UnityEventBase CopyFor(Dictionary<Object, Object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType());
            foreach (Delegate d in listeners)
                copy.listeners.Add(d.Target is Object o && map.TryGetValue(o, out Object m) ? Delegate.CreateDelegate(d.GetType(), m, d.Method) : d);
            return copy;
        }

        protected void Call(params object[] args)
        {
            foreach (Delegate d in listeners.ToArray())
            {
                try { d.DynamicInvoke(args); }
                catch (Exception e) { Engine.Fail(e); }
            }
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveListener(UnityAction call) => listeners.RemoveAll(d => d.Equals(call));
        public void Invoke() => Call();
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void RemoveListener(UnityAction<T0> call) => listeners.RemoveAll(d => d.Equals(call));
        public void Invoke(T0 a) => Call(a);
    }
}
