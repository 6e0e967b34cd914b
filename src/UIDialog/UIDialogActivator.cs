/*
 * Queues its inspector-set dialog entries on the UIDialog singleton each time this component is
 * enabled.
 */
using UnityEngine;

namespace Quantized.Game.UIDialog {
        public class UIDialogActivator : MonoBehaviour {
                public DialogText[] dialogs;
                public void OnEnable () {
                        UIDialog.instance.OnWriteText (dialogs);
                }
        }
}
