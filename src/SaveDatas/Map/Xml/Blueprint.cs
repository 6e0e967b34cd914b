/*
 * Holds one blueprint type from the map save data and the names of its collected pieces, which it
 * fills from BlueprintCollect records.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using Quantized.Game.Blueprint;

namespace Quantized.Game.SaveDatas.Map.Xml
{
	public class Blueprint
	{
		[XmlElement ("type")]
		public Type? type;
		[XmlElement (typeof(string))]
		public List<string> names;

		public int collected{ get { return names != null ? names.Count : 0; } }

		public static Blueprint MakeNewBlueprint(Type type){
			return new Blueprint { 
				type = type, 
				names = new List<string> ()
			};
		}

		/// <summary>
		/// Adds each nameId whose type matches this blueprint and is not yet listed. A repeat
		/// inside the input is skipped, because IsContains already sees the earlier add. If type is
		/// null, nothing matches. names must be non-null.
		/// </summary>
		public void AddCollected(List<BlueprintCollect> collected){
			foreach (var item in collected) {
				if (item.type == type && !IsContains (item.nameId)) {
					names.Add (item.nameId);
				}
			}
		}

		public bool IsContains(string name){
			return names.Exists (x => x == name);
		}

		public enum Type
		{
			[XmlEnum ("extendGameHipo")]
			extendGameHipo,
			[XmlEnum ("bubleBuble")]
			bubleBuble,
			[XmlEnum ("zigZag")]
			zigZag,
			[XmlEnum ("alaMaKota")]
			alaMaKota,
		}
	}
}
