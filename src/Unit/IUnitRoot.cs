namespace Quantized.Game.Unit {
        /// <summary>
        /// marker of every unit (UnitBase)
        /// </summary>
        public interface IUnitRoot {
        }
}
