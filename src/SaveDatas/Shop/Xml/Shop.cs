using System.Xml.Serialization;

namespace Quantized.Game.SaveDatas.Shop.Xml
{
	/// <summary>
	/// Root of shop.xml: the coins, guns, furnishings and schemas the player owns.
	/// </summary>
	[XmlRoot("shop")]
	public class Shop
	{
		[XmlElement("coins")]
		public int allCoins;
		[XmlElement("weapons")]
		public Weapons weapons;
		[XmlElement("furnshings")]
		public Furnshing.Xml.Furnshings furnshings;
		[XmlElement("shema")]
		public Shema.Xml.Shema shema;
	}
}
