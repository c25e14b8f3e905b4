// Scene builder "Title" (0): the menu on a canvas over a background character, a cloth in the wind and particles.
using System;
using UnityEngine;
using UIButton = UnityEngine.UI.Button;

public static class TitleScene
{
	public static void Build()
	{
		// Cameras: the combat camera rig (background characters look at its target) and the UI camera.
		var cam = Make("Main Camera", null, typeof(Camera), typeof(CombatCamera), typeof(SetBackgroundColor));
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0f, 2f, -12f);
		cam.GetComponent<SetBackgroundColor>().cameraBackgroundColor = new Color(0.12f, 0.04f, 0.03f);
		Make("UI Camera", null, typeof(Camera), typeof(UICamera));
		Make("Save Manager", null, typeof(SaveManager));

		// Background: a character looking at the camera, a cloth in the wind, particles stirred by advection.
		var character = Make("Background Character", null, typeof(HeadLookController), typeof(BackgroundCharacter));
		character.GetComponent<HeadLookController>().segments = new[] { new BendingSegment() };
		var cloth = Make("Cloth", null, typeof(Rigidbody), typeof(BackgroundWind));
		cloth.transform.position = new Vector3(3f, 4f, 2f);
		cloth.GetComponent<Rigidbody>().useGravity = false;
		cloth.GetComponent<Rigidbody>().drag = 2f;
		var wind = cloth.GetComponent<BackgroundWind>();
		wind.xMinWindPower = -1f; wind.xMaxWindPower = 1f;
		wind.yMinWindPower = -0.5f; wind.yMaxWindPower = 0.5f;
		wind.zMinWindPower = -0.3f; wind.zMaxWindPower = 0.3f;
		var ps = Make("Particles", null, typeof(ParticleSystem), typeof(Advection)).GetComponent<ParticleSystem>();
		ps.startSpeed = 0.3f; ps.startLifetime = 4f; ps.startSize = 0.05f; ps.emissionRate = 20f;
		ps.GetComponent<Advection>().system = ps;

		// The menu: fades in, then its buttons call the title screen as wired in the editor.
		var canvas = Make("Canvas", null, typeof(Canvas), typeof(SetCanvasCamera), typeof(CanvasGroup), typeof(SimpleCanvasGroupFadeDelay), typeof(TitleScreen));
		canvas.GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceCamera;
		var fade = canvas.GetComponent<SimpleCanvasGroupFadeDelay>();
		fade.delay = 0.5f; fade.fadeFrom = 0f; fade.fadeTo = 1f; fade.fadeTime = 1f;
		var title = canvas.GetComponent<TitleScreen>();
		title.groupAll = canvas.GetComponent<CanvasGroup>();
		MakeButton("New Game", canvas, title.PressNewGame);
		title.buttonContinue = MakeButton("Continue", canvas, title.PressContinueGame);
		MakeButton("Combat Test", canvas, title.PressCombatTest);
		MakeButton("Quit", canvas, title.PressQuit);
	}

	static UIButton MakeButton(string name, GameObject canvas, UnityEngine.Events.UnityAction press)
	{
		var button = Make(name, canvas.transform, typeof(UIButton)).GetComponent<UIButton>();
		button.onClick.AddListener(press);
		return button;
	}

	public static GameObject Make(string name, Transform parent, params Type[] components)
	{
		var go = new GameObject(name, components);
		if (parent != null) go.transform.SetParent(parent, false);
		return go;
	}
}
