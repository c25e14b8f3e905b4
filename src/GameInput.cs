using System;
using System.Collections.Generic;
using UnityEngine;
using InControl;

/// <summary>
/// The game's buttons and directions, read from InControl's active device.
///
///   Button                Control
///   Attack                Action3
///   Jump                  Action1
///   Blood                 Action2
///   Grab                  Action4
///   Block                 RightBumper
///   Defense               LeftBumper
///   DashLeft              LeftTrigger
///   DashRight             RightTrigger
///   WeaponSlot1..4        DPadUp, DPadRight, DPadDown, DPadLeft
///   WeaponSword etc.      the D-pad control of the loadout slot that holds the weapon (Bind)
///   other weapons, WeaponPlaceholder1..9, None: no control, never pressed
///
///   Direction             Left stick, leaning past directionThreshold
///   Up, Down, Left, Right y up, y down, x left, x right
///   Forward, Backward     x toward / away from the way the player faces
///   Neutral               neither axis past the threshold
/// </summary>
public class GameInput
{
	public float directionThreshold = 0.5f;

	private static readonly string[] slotControls = new string[] { "DPadUp", "DPadRight", "DPadDown", "DPadLeft" };

	private static readonly Dictionary<string, Func<InputDevice, InputControl>> controls = new Dictionary<string, Func<InputDevice, InputControl>>()
	{
		{ "Action1", d => d.Action1 },
		{ "Action2", d => d.Action2 },
		{ "Action3", d => d.Action3 },
		{ "Action4", d => d.Action4 },
		{ "LeftBumper", d => d.LeftBumper },
		{ "RightBumper", d => d.RightBumper },
		{ "LeftTrigger", d => d.LeftTrigger },
		{ "RightTrigger", d => d.RightTrigger },
		{ "DPadUp", d => d.DPad.Up },
		{ "DPadRight", d => d.DPad.Right },
		{ "DPadDown", d => d.DPad.Down },
		{ "DPadLeft", d => d.DPad.Left }
	};

	private Dictionary<Button, string> bindings = new Dictionary<Button, string>()
	{
		{ Button.Attack, "Action3" },
		{ Button.Jump, "Action1" },
		{ Button.Blood, "Action2" },
		{ Button.Grab, "Action4" },
		{ Button.Block, "RightBumper" },
		{ Button.Defense, "LeftBumper" },
		{ Button.DashLeft, "LeftTrigger" },
		{ Button.DashRight, "RightTrigger" },
		{ Button.WeaponSlot1, "DPadUp" },
		{ Button.WeaponSlot2, "DPadRight" },
		{ Button.WeaponSlot3, "DPadDown" },
		{ Button.WeaponSlot4, "DPadLeft" }
	};

	/// <summary>
	/// True while the button is held.
	/// </summary>
	public bool TestButton(Button button)
	{
		InputControl control = this.GetControl(button);
		return control != null && control.IsPressed;
	}

	/// <summary>
	/// True once per press, also when read in fixed steps.
	/// </summary>
	public bool TestButtonDown(Button button)
	{
		InputControl control = this.GetControl(button);
		return control != null && control.WasPressed;
	}

	private InputControl GetControl(Button button)
	{
		string control;
		if (!this.bindings.TryGetValue(button, out control))
			return null;
		return controls[control](InputManager.ActiveDevice);
	}

	/// <summary>
	/// The left stick's x, -1 to 1.
	/// </summary>
	public float Horizontal()
	{
		return Mathf.Clamp(InputManager.ActiveDevice.LeftStickX.Value, -1.0f, 1.0f);
	}

	public bool DirectionHeld(InputDirection direction)
	{
		float x = InputManager.ActiveDevice.LeftStickX.Value;
		float y = InputManager.ActiveDevice.LeftStickY.Value;
		float t = this.directionThreshold;

		switch (direction)
		{
			case InputDirection.Up: return y > t;
			case InputDirection.Down: return y < -t;
			case InputDirection.Left: return x < -t;
			case InputDirection.Right: return x > t;
			case InputDirection.Forward: return x * this.GetFacing() > t;
			case InputDirection.Backward: return x * this.GetFacing() < -t;
			case InputDirection.Neutral: return Mathf.Abs(x) <= t && Mathf.Abs(y) <= t;
		}
		return false;
	}

	/// <summary>
	/// 1 when the player faces right, -1 left, 0 with no player (then neither way is forward).
	/// </summary>
	private float GetFacing()
	{
		if (!MonoSingleton<CombatDirector>.exists || !MonoSingleton<CombatDirector>.use.player)
			return 0.0f;
		return MonoSingleton<CombatDirector>.use.player.character.GetFacingDirection().x;
	}

	/// <summary>
	/// Binds each weapon's button to the D-pad control of the loadout slot that holds it, so a
	/// weapon's switch move answers to its slot; weapons outside the loadout get no control.
	/// </summary>
	public void Bind()
	{
		foreach (Button button in Enum.GetValues(typeof(Button)))
		{
			if (button >= Button.WeaponSword && button <= Button.WeaponPlaceholder9)
				this.bindings.Remove(button);
		}

		if (!MonoSingleton<CombatDirector>.exists)
			return;

		WeaponLoadout loadout = MonoSingleton<CombatDirector>.use.weaponLoadout;
		string bound = string.Empty;
		for (int i = 0; i < slotControls.Length; i++)
		{
			Weapon weapon = loadout.GetWeaponForSlotZeroIndex(i);
			Button button;
			if (weapon == Weapon.None || weapon == Weapon.Default || !Enum.TryParse<Button>("Weapon" + weapon, out button))
				continue;
			this.bindings[button] = slotControls[i];
			bound += " " + button + "=" + slotControls[i];
		}
		Debug.Log("Weapon buttons bound:" + (bound == string.Empty ? " none" : bound));
	}
}
