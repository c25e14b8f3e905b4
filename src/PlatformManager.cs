using InControl;
using UnityEngine;

/// <summary>
/// Tracks which kind of controller the player is using, from the active input device.
/// </summary>
public class PlatformManager : MonoGlobal<PlatformManager>
{
	public ControllerType controller;

	public override void Init()
	{
		controller = GetControllerType(InputManager.ActiveDevice);
	}

	void Update()
	{
		controller = GetControllerType(InputManager.ActiveDevice);
	}

	/// <summary>
	/// Reads the type from the device name; unknown devices give Unknown.
	/// </summary>
	static ControllerType GetControllerType(InputDevice device)
	{
		if(device == null) return ControllerType.Unknown;

		string deviceName = device.Name.ToLowerInvariant();
		if(deviceName.Contains("keyboard")) return ControllerType.KeyboardMouse;
		if(deviceName.Contains("xbox one")) return ControllerType.XboxOne;
		if(deviceName.Contains("xbox")) return ControllerType.Xbox360;
		if(deviceName.Contains("playstation") || deviceName.Contains("ps4")) return ControllerType.PS4;
		return ControllerType.Unknown;
	}
}
