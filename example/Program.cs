using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: plays the engine's part. Points the engine stand-in at a temporary copy of the game's
/// data, then runs each scene, made in code, for some frames and prints what happened.
/// </summary>
static class Program
{
	static void Main ()
	{
		string data = Engine.CopyData (Path.Combine (AppDomain.CurrentDomain.BaseDirectory, "Data"));
		try {
			Scene ("Behaviour-tree AI", AiExample.Run);
			Scene ("Shop and modes", ShopExample.Run);
			Scene ("Dialog box", DialogExample.Run);
			Scene ("Units, enemies and boxes", UnitsExample.Run);
			Scene ("Blueprints", BlueprintExample.Run);
			Scene ("Checkpoint", CheckpointExample.Run);
		} finally {
			Engine.Reset ();
			Directory.Delete (data, true);
		}
	}

	static void Scene (string title, Action run)
	{
		Console.WriteLine ("== " + title);
		Engine.Reset ();
		run ();
	}
}
