using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>Each test starts with an empty engine and a fresh copy of the game's data folder.</summary>
public abstract class EngineTest : IDisposable
{
	protected readonly string dataPath;

	protected EngineTest ()
	{
		Engine.Reset ();
		dataPath = Engine.CopyData (Path.Combine (AppDomain.CurrentDomain.BaseDirectory, "Data"));
	}

	public void Dispose ()
	{
		Engine.Reset ();
		Directory.Delete (dataPath, true);
	}
}
