using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>Each test starts with an empty engine and a fresh copy of the game's data folder.</summary>
public abstract class EngineTest : IDisposable
{
	protected readonly string dataPath = Path.Combine (Path.GetTempPath (), "game-test-" + Guid.NewGuid ().ToString ("N"));

	protected EngineTest ()
	{
		Engine.Reset ();
		Copy (Path.Combine (AppDomain.CurrentDomain.BaseDirectory, "Data"), dataPath);
		Application.dataPath = dataPath;
	}

	static void Copy (string from, string to)
	{
		Directory.CreateDirectory (to);
		if (!Directory.Exists (from))
			return;
		foreach (var file in Directory.GetFiles (from))
			File.Copy (file, Path.Combine (to, Path.GetFileName (file)));
		foreach (var dir in Directory.GetDirectories (from))
			Copy (dir, Path.Combine (to, Path.GetFileName (dir)));
	}

	public void Dispose ()
	{
		Engine.Reset ();
		Directory.Delete (dataPath, true);
	}
}
