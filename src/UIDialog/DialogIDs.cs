/*
 * Dialog ids; empty is 0, welcome is 1.
 */
namespace Quantized.Game.UIDialog {
        public enum DialogIDs {
                empty,
                welcome,
        }
}
