/*
 * Holds the serializable checkpoint state and moves it to and from the encrypted file
 * /Data/spd.xml through SaveCode. SaveToXml copies the fields into a fresh SavePoint before
 * saving; LoadFromXml copies a loaded one back field by field.
 */
using System.Xml.Serialization;
using System.Collections.Generic;
using Quantized.Game.Camera;
using UnityEngine;

namespace Quantized.Game.SaveDatas.SavePoint.Xml
{
	[XmlRoot("savePoint")]
	public class SavePoint
	{
		[XmlElement]
		public int coinsCollected;
		[XmlElement]
		public string levelName;
		[XmlElement]
		public int grenadeCurrentThrow;
		[XmlElement]
		public Vector2 toPosition;
		[XmlElement]
		public Vector2 cameraToPosition;
		[XmlElement]
		public string teleportName;
		[XmlElement]
		public string moveLimitZone;
		[XmlElement]
		public List<BgMove.Datas> allBgMove;
		[XmlElement]
		public List<DataGuyProperty> guyData;
		[XmlElement]
		public List<string> currentWeaponsCollected;
		[XmlElement]
		public List<BlueCollections> currentBlueprintCollected;

		/// <summary>
		/// Path that SaveCode appends to Utils.streamAssets.
		/// </summary>
		private static readonly string DATA_MAP = "/Data/spd.xml";

		/// <summary>
		/// Called from SavePointData.SaveBg after the background data has been collected.
		/// </summary>
		public void SaveToXml ()
		{
			SaveCode<SavePoint> saveXml = new SaveCode<SavePoint> (DATA_MAP);

			// The copy shares this object's lists by reference; only the scalar fields are copied
			// by value.
			saveXml.document = new SavePoint ();
			saveXml.document.coinsCollected = coinsCollected;
			saveXml.document.levelName = levelName;
			saveXml.document.grenadeCurrentThrow = grenadeCurrentThrow;
			saveXml.document.toPosition = toPosition;
			saveXml.document.cameraToPosition = cameraToPosition;
			saveXml.document.teleportName = teleportName;
			saveXml.document.moveLimitZone = moveLimitZone;
			saveXml.document.allBgMove = allBgMove;
			saveXml.document.guyData = guyData;
			saveXml.document.currentWeaponsCollected = currentWeaponsCollected;
			saveXml.document.currentBlueprintCollected = currentBlueprintCollected;

			// Save's true or false result is not used here.
			saveXml.Save ();
		}

		public void LoadFromXml()
		{		
			SaveCode<SavePoint> saveXml = new SaveCode<SavePoint> (DATA_MAP);
			// If the load fails or the file is missing, every field keeps its current value.
			if (!saveXml.Load ())
				return;

			coinsCollected = saveXml.document.coinsCollected;
			levelName = saveXml.document.levelName;
			grenadeCurrentThrow = saveXml.document.grenadeCurrentThrow;
			toPosition = saveXml.document.toPosition;
			cameraToPosition = saveXml.document.cameraToPosition;
			teleportName = saveXml.document.teleportName;
			moveLimitZone = saveXml.document.moveLimitZone;
			allBgMove = saveXml.document.allBgMove;
			guyData = saveXml.document.guyData;
			currentWeaponsCollected = saveXml.document.currentWeaponsCollected;
			currentBlueprintCollected = saveXml.document.currentBlueprintCollected;
		}
	}
}
