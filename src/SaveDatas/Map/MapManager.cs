using System.Collections.Generic;
using Quantized.Game.Blueprint;
using Quantized.Game.Fx;
using Quantized.Game.SaveDatas.Map.Xml;
using Quantized.Game.Singleton;

namespace Quantized.Game.SaveDatas.Map
{
	/// <summary>
	/// A persistent singleton that owns map.xml, the finished levels, and what the level being played
	/// has collected so far.
	/// </summary>
	public class MapManager : SingleDontDestroy<MapManager>
	{
		private static readonly string DATA_MAP = "/Data/map.xml";
		private SaveCode<Xml.Map> map;

		public int currentCollectedCoins;
		public List<string> currentCollectedWeapons = new List<string> ();
		public List<BlueprintCollect> currentCollectedBlueprints = new List<BlueprintCollect> ();

		public List<Level> allLevelsFinish {
			get {
				return map.document.levels;
			}
		}

		public void Start ()
		{
			map = new SaveCode<Xml.Map> (DATA_MAP);
			// No file yet: no level is finished.
			if (!map.Load ()) {
				map.document = new Xml.Map ();
			}
			if (map.document.levels == null) {
				map.document.levels = new List<Level> ();
			}
		}

		/// <summary>
		/// True for a part collected in the level being played, or recorded for it in the map.
		/// </summary>
		public bool IsBlueprintCollected (BlueprintCollect blueprint)
		{
			if (currentCollectedBlueprints.Exists (x => x.nameId == blueprint.nameId && x.type == blueprint.type)) {
				return true;
			}
			Level level = allLevelsFinish.Find (x => x.name == FxLoaderView.currentLevelName);
			return level != null && level.blueprint != null && level.blueprint.type == blueprint.type && level.blueprint.IsContains (blueprint.nameId);
		}

		public void CollectBlueprint (BlueprintCollect blueprint)
		{
			currentCollectedBlueprints.Add (blueprint);
		}

		/// <summary>
		/// Records the finished current level with what it collected, saves map.xml and clears the
		/// current collections.
		/// </summary>
		public void SaveLevelFinish ()
		{
			Level level = allLevelsFinish.Find (x => x.name == FxLoaderView.currentLevelName);
			if (level == null) {
				level = new Level { name = FxLoaderView.currentLevelName };
				allLevelsFinish.Add (level);
			}
			level.coins = currentCollectedCoins;
			if (currentCollectedWeapons.Count > 0) {
				level.weapon = new Weapon (currentCollectedWeapons [0]);
			}
			if (currentCollectedBlueprints.Count > 0) {
				if (level.blueprint == null) {
					level.blueprint = Xml.Blueprint.MakeNewBlueprint (currentCollectedBlueprints [0].type);
				}
				level.blueprint.AddCollected (currentCollectedBlueprints);
			}
			map.Save ();

			currentCollectedCoins = 0;
			currentCollectedWeapons = new List<string> ();
			currentCollectedBlueprints = new List<BlueprintCollect> ();
		}
	}
}
