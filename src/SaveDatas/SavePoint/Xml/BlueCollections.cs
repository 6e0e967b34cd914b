/*
 * XML form of a BlueprintCollect, storing its nameId and blueprint type as attributes; the empty
 * constructor is for XmlSerializer.
 */
using System.Xml.Serialization;
using Quantized.Game.SaveDatas.Map.Xml;
using Quantized.Game.Blueprint;

namespace Quantized.Game.SaveDatas.SavePoint.Xml
{
	public class BlueCollections
	{
		[XmlAttribute]
		public string nameId;
		[XmlAttribute]
		public Map.Xml.Blueprint.Type type;

		public BlueCollections(){}

		public BlueCollections(BlueprintCollect blue){
			nameId = blue.nameId;
			type = blue.type;
		}
	}
}
