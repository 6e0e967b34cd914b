using System;
using System.Collections.Generic;

namespace Quantized.Game.State {
        /// <summary>
        /// Runs one state method (an IEnumerator&lt;bool&gt;) a step per Update. When it ends, the
        /// state last named by SetState starts; with none named, a looping machine starts the same
        /// state again and any other stops (and then counts as false).
        /// </summary>
        public class States {
                Func<IEnumerator<bool>> currentMethod;
                Func<IEnumerator<bool>> nextMethod;
                IEnumerator<bool> current;
                bool isLoop;
                Dictionary<string, object> storage = new Dictionary<string, object> ();

                public States (Func<IEnumerator<bool>> start, bool isLoop) {
                        this.isLoop = isLoop;
                        currentMethod = start;
                        current = start ();
                }

                public void Update () {
                        if (current == null || current.MoveNext ()) {
                                return;
                        }
                        if (nextMethod == null && isLoop) {
                                nextMethod = currentMethod;
                        }
                        currentMethod = nextMethod;
                        nextMethod = null;
                        current = currentMethod != null ? currentMethod () : null;
                }

                /// <summary>
                /// Names the state that runs when the current one ends; a later call wins.
                /// </summary>
                public void SetState (Func<IEnumerator<bool>> next) {
                        nextMethod = next;
                }

                public void SetStorage (string key, object value) {
                        storage[key] = value;
                }

                public object GetStorageAndClean (string key) {
                        object value = null;
                        if (storage.TryGetValue (key, out value)) {
                                storage.Remove (key);
                        }
                        return value;
                }

                public static implicit operator bool (States s) {
                        return s != null && s.current != null;
                }
        }
}
