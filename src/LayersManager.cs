namespace Quantized.Game
{
	/// <summary>
	/// The game's layers: their names by index, and the indices and masks the scripts test.
	/// </summary>
	public static class LayersManager
	{
		private static readonly string[] LAYER_NAMES = {
			"Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
			"Ground", "GroundNoEdge", "Player", "Units"
		};

		public static readonly int LAYER_INDEX_GROUND = 8;
		public static readonly int LAYER_INDEX_GROUND_NO_EDGE = 9;
		public static readonly int LAYER_INDEX_PLAYER = 10;
		public static readonly int LAYER_INDEX_UNITS = 11;

		public static readonly int LAYER_MASK_GROUND = 1 << LAYER_INDEX_GROUND;
		public static readonly int LAYER_MASK_GROUND_NO_EDGE = 1 << LAYER_INDEX_GROUND_NO_EDGE;
		public static readonly int LAYER_MASK_PLAYER = 1 << LAYER_INDEX_PLAYER;
		public static readonly int LAYER_MASK_UNITS = 1 << LAYER_INDEX_UNITS;

		/// <summary>
		/// The mask of the named layers; a name the game does not have adds nothing.
		/// </summary>
		public static int GetLayerMask (string[] layerNames)
		{
			int mask = 0;
			if (layerNames == null) {
				return mask;
			}
			foreach (string layerName in layerNames) {
				int index = System.Array.IndexOf (LAYER_NAMES, layerName);
				if (index >= 0 && layerName != string.Empty) {
					mask |= 1 << index;
				}
			}
			return mask;
		}
	}
}
