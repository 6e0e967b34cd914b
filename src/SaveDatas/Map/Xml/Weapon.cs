/*
 * Holds a weapon name stored as an XML attribute; the empty constructor lets XmlSerializer create
 * it.
 */
using System.Xml;
using System.Xml.Serialization;
namespace Quantized.Game.SaveDatas.Map.Xml
{
	public class Weapon
	{
		[XmlAttribute("name")]
		public string name;

		public Weapon(){

		}

		public Weapon(string name){
			this.name = name;
		}
	}
}
