// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour (coroutines and Invoke included).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

    public class Component : Object {
        [NonSerialized] internal GameObject owner;
        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool started;

        public GameObject gameObject {
            get { return owner; }
        }

        public Transform transform {
            get { return owner.transform; }
        }

        public override string name {
            get { return owner != null ? owner.name : base.name; }
            set {
                if (owner != null) {
                    owner.name = value;
                } else {
                    base.name = value;
                }
            }
        }

        public string tag {
            get { return owner.tag; }
            set { owner.tag = value; }
        }

        public bool CompareTag(string tag) {
            return owner.CompareTag(tag);
        }

        public T GetComponent<T>() {
            return owner.GetComponent<T>();
        }

        public Component GetComponent(Type type) {
            return owner.GetComponent(type);
        }

        public T[] GetComponents<T>() {
            return owner.GetComponents<T>();
        }

        public Component[] GetComponents(Type type) {
            return owner.GetComponents(type);
        }

        public T GetComponentInChildren<T>(bool includeInactive = false) {
            return owner.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
            return owner.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>() {
            return owner.GetComponentInParent<T>();
        }

        public void SendMessage(string methodName) {
            owner.SendMessage(methodName);
        }

        public void SendMessage(string methodName, object value) {
            owner.SendMessage(methodName, value);
        }
    }

    public class Behaviour : Component {
        private bool enabledValue = true;

        public bool enabled {
            get { return enabledValue; }
            set {
                if (value == enabledValue) {
                    return;
                }
                enabledValue = value;
                if (owner != null && awoken && owner.activeInHierarchy) {
                    EngineHost.callMessage(this, value ? "OnEnable" : "OnDisable");
                }
            }
        }

        public bool isActiveAndEnabled {
            get { return enabledValue && owner != null && owner.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour {
        [NonSerialized] internal List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine) {
            if (!gameObject.activeInHierarchy) {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(this, routine);
            coroutines.Add(co);
            co.step();
            return co;
        }

        public void StopCoroutine(Coroutine routine) {
            if (routine != null) {
                routine.finish();
            }
        }

        public void StopAllCoroutines() {
            foreach (Coroutine co in coroutines.ToArray()) {
                co.finish();
            }
        }

        /// <summary>
        /// When the time comes, a method name that no method of the component matches is skipped
        /// without a word, whereas Unity logs an error for an Invoke it can't call.
        /// </summary>
        public void Invoke(string methodName, float time) {
            EngineHost.invokes.Add(new EngineHost.PendingInvoke { target = this, method = methodName, at = Time.time + time });
        }
    }

    public class YieldInstruction {
    }

    public sealed class WaitForSeconds : YieldInstruction {
        internal float seconds;

        public WaitForSeconds(float seconds) {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// A running routine; nested enumerators run inside it, and a yielded Coroutine is waited for.
    /// </summary>
    public sealed class Coroutine : YieldInstruction {
        internal MonoBehaviour owner;
        private Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private float resumeAt = float.MinValue;
        private Coroutine waitingFor;
        private int readyFrame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) {
            this.owner = owner;
            stack.Push(routine);
        }

        internal void finish() {
            done = true;
            owner.coroutines.Remove(this);
        }

        internal bool ready {
            get {
                return !done && Time.frameCount >= readyFrame && Time.time >= resumeAt
                    && (waitingFor == null || waitingFor.done);
            }
        }

        internal void step() {
            while (!done) {
                IEnumerator top = stack.Peek();
                bool more;
                try {
                    more = top.MoveNext();
                } catch (Exception e) {
                    finish();
                    Debug.LogException(e);
                    return;
                }
                if (!more) {
                    stack.Pop();
                    if (stack.Count == 0) {
                        finish();
                    }
                    continue;
                }
                object current = top.Current;
                waitingFor = null;
                resumeAt = float.MinValue;
                readyFrame = Time.frameCount + 1;
                if (current is IEnumerator) {
                    stack.Push((IEnumerator)current);
                    continue;
                }
                if (current is WaitForSeconds) {
                    resumeAt = Time.time + ((WaitForSeconds)current).seconds;
                } else if (current is Coroutine) {
                    waitingFor = (Coroutine)current;
                }
                return;
            }
        }
    }
}
