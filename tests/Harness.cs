// Test harness: starts the game as host/ does (Boot), in a fresh save folder, and keeps the log lines.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.Hosting;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Harness
{
	public static readonly List<string> log = new List<string>();

	static Harness()
	{
		Engine.LogWritten += line => log.Add(line);
	}

	/// <summary>Boots the game with an empty save folder (or the given one) and loads the scene, if any.</summary>
	public static string Start(string scene = null, int seed = 1, string saveFolder = null)
	{
		if (saveFolder == null) {
			saveFolder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		}
		Boot.Init(saveFolder, seed);
		log.Clear();
		if (scene != null) Engine.LoadScene(scene);
		return saveFolder;
	}

	/// <summary>Runs frames until the condition holds; false when it never did within the game seconds given.</summary>
	public static bool RunUntil(Func<bool> condition, float seconds)
	{
		for (int frame = 0; frame < seconds * 60; frame++) {
			if (condition()) return true;
			Engine.Step();
		}
		return condition();
	}

	public static bool Logged(string text)
	{
		return log.Exists(line => line.Contains(text));
	}
}
