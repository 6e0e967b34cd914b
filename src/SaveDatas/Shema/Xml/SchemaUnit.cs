/*
 * Stores the owned schema units for the shop file. Only each unit's type attribute is written, so
 * count and finalUnit return to 0 and gun after loading.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace Quantized.Game.SaveDatas.Shema.Xml
{
	public class Shema
	{		
		[XmlElement("unit")]
		public List<ShemaUnit> units;
	}

	[System.Serializable]
	public class ShemaUnit
	{
		[XmlAttribute("type")]
		public Map.Xml.Blueprint.Type type;
		[XmlIgnore]
		public int count;
		[XmlIgnore]
		public FinalType finalUnit;

		public enum FinalType
		{
			[XmlEnum("gun")]
			gun,
			[XmlEnum("furnshing")]
			furnshing,
		}
	}
}
