// Stand-in for the Unity engine: UnityEngine.Events (UnityEvent, UnityAction). Listeners added in
// code are called in order.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        internal List<Delegate> listeners = new List<Delegate>();

        protected void AddDelegate(Delegate d)
        {
            if (d != null) listeners.Add(d);
        }

        protected void InvokeAll(Action<Delegate> call)
        {
            foreach (Delegate d in listeners.ToArray()) call(d);
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => AddDelegate(call);
        /// <summary>
        /// Only listeners added in code run here; Unity also runs persistent ones set in the
        /// Inspector.
        /// </summary>
        public void Invoke(T0 arg0) => InvokeAll(d => ((UnityAction<T0>)d)(arg0));
    }
}
