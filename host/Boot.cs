// What Unity's project settings and build settings hold: layer names, the layer collision matrix and the
// scenes in the build, each with its builder. host/ and the tests start through here.
using UnityEngine;
using UnityEngine.Hosting;

public static class Boot
{
	public static void Init(string saveFolder, int seed)
	{
		Engine.Reset();
		Engine.SaveFolder = saveFolder;
		Engine.Seed = seed;
		LayerSetup.Apply();
		Engine.RegisterScene("Title", 0, TitleScene.Build);
		Engine.RegisterScene("Teaser", 3, TeaserScene.Build);
		Engine.RegisterScene("Empire Setup", 7, EmpireSetupScene.Build);
		Engine.RegisterScene("Empire Turn", 8, EmpireTurnScene.Build);
		Engine.RegisterScene("Empire Setup Develop", 9, EmpireSetupScene.BuildDevelop);
		Engine.RegisterScene("Hub", 1, HubScene.Build);
		FightScenes.Register();
	}
}
