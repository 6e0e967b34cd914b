/*
 * Holds the root of the furnishings XML, with each unit element read into units as a FurnUnit,
 * without a wrapper element.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Quantized.Game.SaveDatas.Furnshing.Xml
{
	public class Furnshings
	{
		[XmlElement("unit")]
		public List<FurnUnit> units;
	}
}
