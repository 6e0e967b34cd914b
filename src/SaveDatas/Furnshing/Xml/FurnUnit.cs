/*
 * Defines the XML shape of one furnishing: an element whose name attribute gives its name.
 */
using System.Xml.Serialization;

namespace Quantized.Game.SaveDatas.Furnshing.Xml
{
	public class FurnUnit
	{
		[XmlAttribute("name")]
		public string name;
	}
}
