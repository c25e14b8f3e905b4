// The start program: plays the host's part. It registers each scene's builder, sets the save folder,
// the seed and the input script, loads the first scene and runs the frame loop headless.
// dotnet run --project host -- [SCENE] [--input FILE] [--seconds N] [--save DIR] [--seed N]
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.Hosting;

static class Program
{
	static int Main(string[] args)
	{
		string scene = "Title";
		string input = null;
		string save = "save";
		float seconds = 60f;
		int seed = Environment.TickCount & 0xffff;
		for (int i = 0; i < args.Length; i++) {
			string arg = args[i];
			if (!arg.StartsWith("--")) { scene = arg; continue; }
			if (i + 1 >= args.Length) return Usage("missing value for " + arg);
			string value = args[++i];
			switch (arg) {
				case "--input": input = value; break;
				case "--save": save = value; break;
				case "--seconds": seconds = float.Parse(value, CultureInfo.InvariantCulture); break;
				case "--seed": seed = int.Parse(value, CultureInfo.InvariantCulture); break;
				default: return Usage("unknown option " + arg);
			}
		}
		Boot.Init(save, seed);
		if (input != null) Engine.LoadInputScript(input);
		Debug.Log("Seed: " + seed);
		Engine.LoadScene(scene);
		Engine.Run(seconds);
		return 0;
	}

	static int Usage(string error)
	{
		Console.Error.WriteLine(error);
		Console.Error.WriteLine("usage: dotnet run --project host -- [SCENE] [--input FILE] [--seconds N] [--save DIR] [--seed N]");
		return 2;
	}
}
