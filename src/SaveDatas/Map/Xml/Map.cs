/*
 * Root map element; levels are written as repeated level elements with no wrapper.
 */
using System.Xml.Serialization;

namespace Quantized.Game.SaveDatas.Map.Xml
{
	[XmlRoot("map")]
	public class Map
	{
		[XmlElement("level")]
		public System.Collections.Generic.List<Level> levels;
	}
}
