using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a fresh player with a seeded Random and a quiet log.</summary>
public abstract class Play
{
	protected Play()
	{
		Engine.Reset();
		Engine.Log = TextWriter.Null;
		UnityEngine.Random.InitState(7);
	}

	/// <summary>Loads a level built by the example, as the player loads a scene.</summary>
	protected static LevelControler Load(string scene)
	{
		Level.Register();
		SceneManager.LoadScene(scene);
		Engine.Frame();
		return Level.Controler;
	}

	protected static void Press(params KeyCode[] keys)
	{
		Engine.Hold(keys);
		Engine.Frame();
		Engine.Hold();
	}

	protected static void Near(Vector3 expected, Vector3 actual, float within = 1e-5f) =>
		Assert.True((expected - actual).magnitude < within, expected + " != " + actual);

	protected static void Until(Func<bool> done, int frames = 4000)
	{
		for (int i = 0; i < frames && !done(); i++) Engine.Frame();
		Assert.True(done());
	}
}
