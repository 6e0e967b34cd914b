/*
 * Maps one level entry of the map XML: a name attribute plus coins, weapon and blueprint child
 * elements.
 */
using System.Xml.Serialization;

namespace Quantized.Game.SaveDatas.Map.Xml
{
	public class Level
	{
		[XmlAttribute("name")]
		public string name;
		[XmlElement("coins", typeof(int))]
		public int coins;
		[XmlElement("weapon", typeof(Weapon))]
		public Weapon weapon;
		[XmlElement("blueprint", typeof(Blueprint))]
		public Blueprint blueprint;
	}
}
