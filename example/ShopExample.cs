using System;
using Quantized.Game.Gui.Multiplayer.ModeOptions.XML;
using Quantized.Game.SaveDatas.Shop;
using UnityEngine;

/// <summary>Loads the shop (its Start writes the default shop.xml on a first run) and the modes.</summary>
static class ShopExample
{
	public static void Run ()
	{
		var shop = new GameObject ("ShopManager").AddComponent<ShopManager> ();
		Engine.Step ();
		Console.WriteLine ("coins: " + shop.allCollectedCoints);
		Console.WriteLine ("guns: " + string.Join (", ", shop.allCollectedGuns));

		Modesdoc modes = Modesdoc.Load ();
		foreach (Mode mode in modes.modes)
			Console.WriteLine ("mode {0}: best of {1}, knife {2}, grenade {3}", mode.type, mode.bestOff, mode.knife, mode.grenade);
	}
}
