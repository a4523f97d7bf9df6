using System;
using System.IO;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh engine, a temporary PlayerPrefs file, signed-out services, a seeded
/// Random and the example's scenes (example/Layout.cs).
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly string prefs = Path.GetTempFileName ();

	protected GameTest ()
	{
		Engine.Reset ();
		File.Delete (prefs);
		PlayerPrefs.Use (prefs);
		PlayGamesPlatform.Reset ();
		Social.Active = null;
		StandInStore.Reset ();
		ZPlayerPrefs.Initialize (null, null);
		UnityEngine.Random.InitState (1);
		Layout.Register ();
	}

	/// <summary>Opens a scene as the game's first one and lets it start.</summary>
	protected static void Open (string scene = "LoadMenu")
	{
		Engine.Open (scene);
		Engine.Run (0.5f);
	}

	/// <summary>Loads a scene the way the game does and lets it settle.</summary>
	protected static void Load (string scene, float seconds = 0.5f)
	{
		UnityEngine.SceneManagement.SceneManager.LoadScene (scene);
		Engine.Run (seconds);
	}

	public void Dispose ()
	{
		Engine.Reset ();
		File.Delete (prefs);
	}
}
