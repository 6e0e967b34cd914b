using System.Collections.Generic;
using System.Xml.Serialization;

namespace Quantized.Game.SaveDatas.Shop.Xml
{
	public class Weapons
	{
		[XmlElement("gun")]
		public List<Gun> guns;
		/// <summary>
		/// XmlSerializer can't write a LinkedList, so actives stays out of the file and is null
		/// after loading.
		/// </summary>
		[XmlIgnore]
		public LinkedList<int> actives;
	}
}
