// Stand-in for the game engine's (UnityEngine.Events) events: UnityEvent with listeners, UnityAction.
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
        /// This stub keeps one list, so the count includes AddListener calls and RemoveAllListeners
        /// empties it; in Unity this counts only persistent inspector listeners, and
        /// RemoveAllListeners leaves those in place.
        /// </summary>
        public int GetPersistentEventCount() => listeners.Count;
        public void RemoveAllListeners() => listeners.Clear();
        protected void Add(Delegate d) { if (d != null) listeners.Add(d); }
        protected void Remove(Delegate d) { var i = listeners.FindLastIndex(x => x.Equals(d)); if (i >= 0) listeners.RemoveAt(i); }
        protected void Fire(params object[] args) { foreach (var d in listeners.ToList()) d.DynamicInvoke(args); }

        /// <summary>Instantiate: a copy whose listeners on cloned objects call the clones.</summary>
        internal UnityEventBase CloneRebound(IDictionary<object, object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (var d in listeners)
            {
                if (d.Target != null && map.TryGetValue(d.Target, out var nt) && !d.Method.IsStatic)
                    copy.listeners.Add(Delegate.CreateDelegate(d.GetType(), nt, d.Method));
                else copy.listeners.Add(d);
            }
            return copy;
        }
    }

    [Serializable] public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void RemoveListener(UnityAction call) => Remove(call);
        public void Invoke() => Fire();
    }
    [Serializable] public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void RemoveListener(UnityAction<T0> call) => Remove(call);
        public void Invoke(T0 a) => Fire(a);
    }
    [Serializable] public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) => Add(call);
        public void RemoveListener(UnityAction<T0, T1> call) => Remove(call);
        public void Invoke(T0 a, T1 b) => Fire(a, b);
    }
    [Serializable] public class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2> call) => Add(call);
        public void RemoveListener(UnityAction<T0, T1, T2> call) => Remove(call);
        public void Invoke(T0 a, T1 b, T2 c) => Fire(a, b, c);
    }
}
