/*
 * Owns the shop save data (guns, active weapon ids, coins, furnishings and schema units) kept in
 * the encrypted file /Data/shop.xml. Start loads the file, or writes default data when loading
 * fails, and every other member needs that load to have run. Changes reach the file only when Save
 * is called.
 */
using Quantized.Game.Units.Player.Guns;
using System.Collections.Generic;
using Quantized.Game.Singleton;
using UnityEngine;
using Quantized.Game.SaveDatas.Shop.Xml;

namespace Quantized.Game.SaveDatas.Shop
{
	public class ShopManager : SingleDontDestroy<ShopManager>
	{
		private static readonly string DATA_MAP = "/Data/shop.xml";
		/// <summary>
		/// Passed to SaveCode so that the decrypted file contents are logged on load.
		/// </summary>
		public bool viewLogInStart;
		private SaveCode<Xml.Shop> shop;

		#region instance props

		public List<Gun> allGuns {
			get {
				return shop.document.weapons.guns;
			}
		}
		public LinkedList<int> activeWeapons {
			get {
				return shop.document.weapons.actives;
			}
		}
		public int allCollectedCoints {
			get {
				return shop.document.allCoins;
			}
		}

		/// <summary>
		/// Builds a new list of gun names on every call.
		/// </summary>
		public List<string> allCollectedGuns {
			get {
				List<string> result = new List<string> ();
				foreach (var gun in shop.document.weapons.guns) {
					result.Add (gun.name);
				}
				return result;
			}
		}

		#endregion

		#region Action

		public delegate void ActionEvent ();

		#endregion 

		public void OnAddedCoins (int val)
		{
			shop.document.allCoins += val;
		}

		/// <summary>
		/// Appends without a name check, unlike SaveCollectedsGuns.
		/// </summary>
		public void OnAddGun (GunsList gun)
		{
			shop.document.weapons.guns.Add (Gun.MakeNewGun ((int)gun));
		}

		/// <summary>
		/// Creates the furnishing container on first use, since default data has none.
		/// </summary>
		public void OnAddedFurnshingUnit (Furnshing.Xml.FurnUnit unit)
		{
			if (shop.document.furnshings == null) {
				shop.document.furnshings = new Furnshing.Xml.Furnshings ();
				shop.document.furnshings.units = new List<Furnshing.Xml.FurnUnit> ();
			}
			shop.document.furnshings.units.Add (unit);
		}

		/// <summary>
		/// Records the schema unit, then grants its reward: finalGun when finalUnit is gun,
		/// otherwise finalFurn.
		/// </summary>
		public void OnAddedShema (Shema.Xml.ShemaUnit unit, GunsList finalGun, Furnshing.Xml.FurnUnit finalFurn)
		{
			if (shop.document.shema == null) {
				shop.document.shema = new Shema.Xml.Shema ();
				shop.document.shema.units = new List<Shema.Xml.ShemaUnit> ();
			}
			shop.document.shema.units.Add (unit);

			if (unit.finalUnit == Shema.Xml.ShemaUnit.FinalType.gun) {
				OnAddGun (finalGun);
			} else {				
				OnAddedFurnshingUnit (finalFurn);
			}
		}

		#region MonoBehaveirs

		public void Start ()
		{
			LoadShopMap ();
		}

		#endregion


		/// <summary>
		/// When Load returns false, default data replaces the document and is saved at once, so the
		/// next start finds a file.
		/// </summary>
		public Xml.Shop LoadShopMap ()
		{
			shop = new SaveCode<Xml.Shop> (DATA_MAP, viewLogInStart);
			if (!shop.Load ()) {
				MakeDefaultData ();
				shop.Save ();
			}
			return shop != null ? shop.document : null;
		}

		public bool IsCheckGun (string name)
		{
			Gun gun = shop.document.weapons.guns.Find (x => x.name == name);
			return gun != null;
		}

		/// <summary>
		/// Adds a gun by name only if no gun with that name is owned, so repeated calls keep one
		/// entry.
		/// </summary>
		public void SaveCollectedsGuns (string name)
		{
			Gun gun = shop.document.weapons.guns.Find (x => x.name == name);
			if (gun == null) {
				shop.document.weapons.guns.Add (Gun.MakeNewGun (name));
			}
		}

		public void Save ()
		{
			shop.Save ();
		}

		/// <summary>
		/// When an owned furnishing unit has the given name, returns a new instance of orginal
		/// named in brackets (for Chair, "[Chair]"); otherwise returns null.
		/// </summary>
		public GameObject FindFurnishingUnit (string name, GameObject orginal)
		{
			if (shop.document.furnshings != null) {
				foreach (var item in shop.document.furnshings.units) {
					if (item.name == name) {
						GameObject go = UnityEngine.Object.Instantiate (orginal);
						go.name = string.Format ("[{0}]", orginal.name);
						return go;
					}
				}
			}
			return null;
		}

		public bool IsFurnishing (string name)
		{
			if (shop.document.furnshings != null) {

				foreach (var item in shop.document.furnshings.units) {
					if (item.name == name) {
						return true;
					}
				}

			}
			return false;
		}

		/// <summary>
		/// Default data starts with zero coins and the heavy and uzi guns; furnishings and schema
		/// stay null until added.
		/// </summary>
		private void MakeDefaultData ()
		{
			Xml.Shop defaultData = new Xml.Shop ();
			defaultData.allCoins = 0;
			defaultData.weapons = new Weapons ();
			defaultData.weapons.guns = new List<Gun> ();
			defaultData.weapons.guns.Add (Gun.MakeNewGun (GunsList.heavy.ToString ()));
			defaultData.weapons.guns.Add (Gun.MakeNewGun (GunsList.uzi.ToString ()));
			shop.document = defaultData;
		}

		/// <summary>
		/// Converts the enum to its id, then to the stored gun name, before searching.
		/// </summary>
		public bool IsGunAdded (GunsList gun)
		{			
			string gunName = Gun.GunNameById((int)gun);
			Gun result = instance.allGuns.Find (x => x.name == gunName);
			return result != null;
		}

		public bool IsFurnishingAdded (string name)
		{
			if (shop.document.furnshings == null || shop.document.furnshings.units == null)
				return false;
			Furnshing.Xml.FurnUnit result = shop.document.furnshings.units.Find (x => x.name == name);
			return result != null;
		}

		/// <summary>
		/// Matches on type only, so any owned unit of the same blueprint type counts.
		/// </summary>
		public bool IsShemaAdded (Shema.Xml.ShemaUnit unit)
		{
			if (shop.document.shema == null || shop.document.shema.units == null)
				return false;
			Shema.Xml.ShemaUnit result = shop.document.shema.units.Find (x => x.type == unit.type);
			return result != null;

		}
	}
}
