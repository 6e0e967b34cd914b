/*
 * Checks ShopManager and Modesdoc against files under streamingAssetsPath/Data, which EngineTest
 * copies fresh for each test. StartShop adds the manager and steps one frame so its startup
 * creates or reads the shop file. Changes become visible to a later LoadShopMap only after Save
 * writes them. The mode tests edit the shipped modes file through Load and Save.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Quantized.Game.Gui.Multiplayer.ModeOptions.XML;
using Quantized.Game.SaveDatas;
using Quantized.Game.SaveDatas.Furnshing.Xml;
using Quantized.Game.SaveDatas.Shema.Xml;
using Quantized.Game.SaveDatas.Shop;
using Quantized.Game.Tasks;
using Quantized.Game.Units.Player.Guns;
using UnityEngine;
using Xunit;
using BlueprintType = Quantized.Game.SaveDatas.Map.Xml.Blueprint.Type;

public class ShopTests : EngineTest
{
	string shopFile { get { return Application.streamingAssetsPath + "/Data/shop.xml"; } }

	ShopManager StartShop ()
	{
		var shop = new GameObject ("shop").AddComponent<ShopManager> ();
		Engine.Step ();
		return shop;
	}

	[Fact]
	public void FreshStartWritesTheDefaultAndTheNextLoadReadsIt ()
	{
		// The fresh data copy holds no shop file, so the manager's startup has to write the
		// default.
		Assert.False (File.Exists (shopFile));
		var shop = StartShop ();
		Assert.True (File.Exists (shopFile));
		Assert.DoesNotContain ("<shop", File.ReadAllText (shopFile));

		// SaveCode reads the same file through its path relative to the streaming assets folder.
		var saved = new SaveCode<Quantized.Game.SaveDatas.Shop.Xml.Shop> ("/Data/shop.xml");
		Assert.True (saved.Load ());
		Assert.Equal (0, saved.document.allCoins);
		Assert.Equal (new[] { "heavy", "uzi" }, saved.document.weapons.guns.ConvertAll (x => x.name));
		// The default owns no furnishings or schemas.
		Assert.False (shop.IsFurnishing ("sofa"));
		Assert.False (shop.IsFurnishingAdded ("sofa"));
		Assert.False (shop.IsShemaAdded (new ShemaUnit { type = BlueprintType.zigZag }));
		Assert.Null (shop.FindFurnishingUnit ("sofa", new GameObject ("sofaModel")));
	}

	[Fact]
	public void ChangesSurviveSaveAndANewLoad ()
	{
		var shop = StartShop ();
		// 5 and then -2 coins give the total of 3 checked after reloading.
		shop.OnAddedCoins (5);
		shop.OnAddedCoins (-2);
		// "heavy" is already a default gun, so only "laser" is appended; the gun schema below then
		// appends "uzi" even though it is present, giving heavy, uzi, laser, uzi.
		shop.SaveCollectedsGuns ("heavy");
		shop.SaveCollectedsGuns ("laser");
		shop.OnAddedFurnshingUnit (new FurnUnit { name = "sofa" });
		var gunShema = new ShemaUnit { type = BlueprintType.zigZag, finalUnit = ShemaUnit.FinalType.gun };
		shop.OnAddedShema (gunShema, GunsList.uzi, null);
		var furnShema = new ShemaUnit { type = BlueprintType.bubleBuble, finalUnit = ShemaUnit.FinalType.furnshing };
		// A furnishing schema records its FurnUnit as added, which is why "lamp" passes
		// IsFurnishingAdded while "sofa" comes from OnAddedFurnshingUnit.
		shop.OnAddedShema (furnShema, GunsList.heavy, new FurnUnit { name = "lamp" });
		shop.Save ();

		shop.LoadShopMap ();
		Assert.Equal (3, shop.allCollectedCoints);
		Assert.Equal (new List<string> { "heavy", "uzi", "laser", "uzi" }, shop.allCollectedGuns);
		Assert.True (shop.IsCheckGun ("laser"));
		Assert.True (shop.IsGunAdded (GunsList.uzi));
		Assert.True (shop.IsFurnishing ("sofa"));
		Assert.True (shop.IsFurnishingAdded ("lamp"));
		Assert.False (shop.IsFurnishing ("bed"));
		Assert.True (shop.IsShemaAdded (new ShemaUnit { type = BlueprintType.zigZag }));
		Assert.True (shop.IsShemaAdded (new ShemaUnit { type = BlueprintType.bubleBuble }));
		Assert.False (shop.IsShemaAdded (new ShemaUnit { type = BlueprintType.alaMaKota }));

		var original = new GameObject ("sofaModel");
		// A found furnishing comes back as an object named after the original in square brackets.
		Assert.Equal ("[sofaModel]", shop.FindFurnishingUnit ("sofa", original).name);
		Assert.Null (shop.FindFurnishingUnit ("bed", original));
	}

	[Fact]
	public void CorruptShopFileThrowsAndIsKept ()
	{
		File.WriteAllText (shopFile, "not a save file");
		// No frame is stepped, so the corrupt file is first read by the LoadShopMap call below,
		// which must throw and leave the file unchanged.
		var shop = new GameObject ("shop").AddComponent<ShopManager> ();
		Assert.ThrowsAny<Exception> (() => shop.LoadShopMap ());
		Assert.Equal ("not a save file", File.ReadAllText (shopFile));
	}

	[Fact]
	public void ModesLoadSaveAndGetModeOnTheShippedFile ()
	{
		var doc = Modesdoc.Load ();
		// The shipped file holds one mode for each MatchTypes value.
		Assert.Equal (Enum.GetValues (typeof(MatchTypes)).Length, doc.modes.Count);
		Mode team = doc.GetMode (MatchTypes.teamDeathmatch);
		Assert.Equal (MatchTypes.teamDeathmatch, team.type);

		doc.modes [0].type = null;
		team.bestOff = 7;
		team.knife = true;
		// A second teamDeathmatch entry with bestOff 1 is appended; GetMode still returning 7
		// after reloading means the first match wins.
		doc.modes.Add (new Mode { type = MatchTypes.teamDeathmatch, bestOff = 1 });
		Modesdoc.Save (doc);

		doc = Modesdoc.Load ();
		Assert.Null (doc.modes [0].type);
		// Clearing modes [0].type leaves no deathmatch entry, so GetMode gives null.
		Assert.Null (doc.GetMode (MatchTypes.deathmatch));
		Assert.Equal (7, doc.GetMode (MatchTypes.teamDeathmatch).bestOff);
		Assert.True (doc.GetMode (MatchTypes.teamDeathmatch).knife);
	}

	[Fact]
	public void ModesLoadGivesNullForAMissingOrUnreadableFile ()
	{
		string file = Application.streamingAssetsPath + "/Data/modes.xml";
		// A truncated XML file and a missing file both make Load return null instead of throwing.
		File.WriteAllText (file, "<modesdoc><mode");
		Assert.Null (Modesdoc.Load ());
		File.Delete (file);
		Assert.Null (Modesdoc.Load ());
	}
}
