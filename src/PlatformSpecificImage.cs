/*
 * Swaps a UI Image's sprite to match the controller type reported by PlatformManager, checking
 * every frame and acting only when the type changes. ImageForController pairs a controller type
 * with a sprite; the default array has one entry per type with no sprite set.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PlatformSpecificImage : MonoComponent
{
	public ImageForController[] images = new ImageForController[] {
		new ImageForController(ControllerType.KeyboardMouse, null),
		new ImageForController(ControllerType.Xbox360, null),
		new ImageForController(ControllerType.XboxOne, null),
		new ImageForController(ControllerType.PS4, null),
	};

	/// <summary>
	/// Starts at the enum's default value, so if the current controller already equals it, no
	/// sprite is applied until the controller changes.
	/// </summary>
	ControllerType lastController;

	// Update is called once per frame
	void Update()
	{
		if(lastController != MonoGlobal<PlatformManager>.use.controller) {
			SetType(MonoGlobal<PlatformManager>.use.controller);
		}
	}

	void SetType(ControllerType type)
	{
		// A type with no entry leaves the sprite unchanged; with duplicate entries, the last match
		// wins.
		foreach(var image in images) {
			if(image.controller == type) {
				GetComponent<Image>().sprite = image.sprite;
			}
		}

		lastController = type;
	}
}

[Serializable]
public class ImageForController
{
	public Sprite sprite;
	public ControllerType controller = ControllerType.KeyboardMouse;

	public ImageForController(ControllerType controller, Sprite sprite)
	{
		this.controller = controller;
		this.sprite = sprite;
	}
}
