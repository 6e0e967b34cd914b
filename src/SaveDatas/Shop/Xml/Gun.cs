/*
 * Makes shop save entries for guns, whose only data is a name written to the XML as an attribute.
 */
using System.Xml.Serialization;
using Quantized.Game.Units.Player.Guns;

namespace Quantized.Game.SaveDatas.Shop.Xml
{
	public class Gun
	{
		[XmlAttribute("name")]
		public string name;

		public static Gun MakeNewGun(int id){
			return MakeNewGun (GunNameById (id));
		}

		public static Gun MakeNewGun(string name){
			return new Gun { name = name };
		}

		/// <summary>
		/// The name of the GunsList value id.
		/// </summary>
		public static string GunNameById(int id){
			// An id outside GunsList gives its digits as the name, so 7 gives "7".
			return ((GunsList)id).ToString ();
		}
	}
}
