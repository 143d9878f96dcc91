// Plain stand-in for Unity's UnityEngine.Events (UnityEvent and UnityAction); not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>A list of listeners. Instantiate gives a clone its own copy, with listeners on the
    /// cloned objects pointed at their clones.</summary>
    public abstract class UnityEventBase
    {
        internal List<Delegate> calls = new List<Delegate>();

        protected void Add(Delegate call) { if (call != null) calls.Add(call); }
        protected void Remove(Delegate call) => calls.RemoveAll(d => d.Equals(call));
        protected Delegate[] Listeners() => calls.ToArray();
        public void RemoveAllListeners() => calls.Clear();

        /// <summary>
        /// Listeners added through AddListener are copied to the clone too, unlike Unity, where
        /// Instantiate keeps only the listeners set in the Inspector.
        /// </summary>
        internal UnityEventBase CloneFor(IDictionary<Object, Object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            copy.calls = new List<Delegate>();
            foreach (Delegate d in calls)
            {
                Delegate c = d;
                if (d.Target is Object t && map.TryGetValue(t, out Object clone) && d.GetInvocationList().Length == 1)
                    c = Delegate.CreateDelegate(d.GetType(), clone, d.Method);
                copy.calls.Add(c);
            }
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void RemoveListener(UnityAction call) => Remove(call);
        public void Invoke() { foreach (UnityAction a in Listeners()) a(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public UnityEvent() { }
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void RemoveListener(UnityAction<T0> call) => Remove(call);
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in Listeners()) a(arg0); }
    }

    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public UnityEvent() { }
        public void AddListener(UnityAction<T0, T1> call) => Add(call);
        public void RemoveListener(UnityAction<T0, T1> call) => Remove(call);
        public void Invoke(T0 arg0, T1 arg1) { foreach (UnityAction<T0, T1> a in Listeners()) a(arg0, arg1); }
    }
}
