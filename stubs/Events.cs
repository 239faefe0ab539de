// Stand-in for UnityEngine.Events: UnityEvent with 0, 1 and 2 arguments and their actions.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events {

    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>
    /// Persistent calls stand for the ones set up in the scene's inspector: Instantiate copies
    /// them (pointing at the copied objects), while listeners added at run time are not copied.
    /// </summary>
    [Serializable]
    public abstract class UnityEventBase {
        internal List<Delegate> persistentCalls = new List<Delegate>();
        [NonSerialized] internal List<Delegate> calls = new List<Delegate>();

        protected void addCall(Delegate call) {
            calls.Add(call);
        }

        /// <summary>
        /// For the host: a call as the scene's inspector would set it up.
        /// </summary>
        protected void addPersistentCall(Delegate call) {
            persistentCalls.Add(call);
        }

        protected void invokeAll(params object[] args) {
            List<Delegate> all = new List<Delegate>(persistentCalls);
            all.AddRange(calls);
            foreach (Delegate d in all) {
                try {
                    d.DynamicInvoke(args);
                } catch (System.Reflection.TargetInvocationException e) {
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase {
        public void AddListener(UnityAction call) { addCall(call); }
        public void RemoveListener(UnityAction call) { calls.Remove(call); }
        public void addPersistentListener(UnityAction call) { addPersistentCall(call); }
        public void Invoke() { invokeAll(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase {
        public void AddListener(UnityAction<T0> call) { addCall(call); }
        public void addPersistentListener(UnityAction<T0> call) { addPersistentCall(call); }
        public void Invoke(T0 arg0) { invokeAll(arg0); }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase {
        public void AddListener(UnityAction<T0, T1> call) { addCall(call); }
        public void Invoke(T0 arg0, T1 arg1) { invokeAll(arg0, arg1); }
    }
}
