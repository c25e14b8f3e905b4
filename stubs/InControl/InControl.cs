// Replacement for InControl: one keyboard input device whose controls read the engine's Input.
//
// Keyboard mapping (Unity key names):
//   Action1        j, return
//   Action2        k, escape
//   Action3        l
//   Action4        i
//   LeftBumper     q
//   RightBumper    e
//   LeftTrigger    u
//   RightTrigger   o
//   LeftStickX     a (-1) / d (+1)
//   LeftStickY     s (-1) / w (+1)
//   RightStickY    f (-1) / r (+1)
//   DPad           left / right / down / up (arrow keys)
using UnityEngine;

namespace InControl
{
	public static class InputManager
	{
		static InputDevice keyboard;

		// There is only the keyboard.
		public static InputDevice ActiveDevice
		{
			get
			{
				if (keyboard == null) keyboard = new InputDevice("Keyboard");
				return keyboard;
			}
		}
	}

	public class InputDevice
	{
		public readonly string Name;

		public readonly InputControl Action1 = new InputControl("j", "return");
		public readonly InputControl Action2 = new InputControl("k", "escape");
		public readonly InputControl Action3 = new InputControl("l");
		public readonly InputControl Action4 = new InputControl("i");
		public readonly InputControl LeftBumper = new InputControl("q");
		public readonly InputControl RightBumper = new InputControl("e");
		public readonly InputControl LeftTrigger = new InputControl("u");
		public readonly InputControl RightTrigger = new InputControl("o");
		public readonly InputControl LeftStickX = new InputControl(new[] { "a" }, new[] { "d" });
		public readonly InputControl LeftStickY = new InputControl(new[] { "s" }, new[] { "w" });
		public readonly InputControl RightStickY = new InputControl(new[] { "f" }, new[] { "r" });
		public readonly TwoAxisInputControl DPad = new TwoAxisInputControl("left", "right", "down", "up");

		public InputDevice(string name)
		{
			Name = name;
		}
	}

	// A button (Value 0 or 1) or, made with negative and positive keys, an axis (-1, 0 or 1;
	// both held gives 0). Read any time; the engine's Input decides what "this frame" means
	// (a press shows in WasPressed once in Update and once in FixedUpdate).
	public class InputControl
	{
		readonly string[] negativeKeys;
		readonly string[] positiveKeys;

		public InputControl(params string[] keys)
		{
			negativeKeys = new string[0];
			positiveKeys = keys;
		}

		public InputControl(string[] negativeKeys, string[] positiveKeys)
		{
			this.negativeKeys = negativeKeys;
			this.positiveKeys = positiveKeys;
		}

		public float Value
		{
			get
			{
				float v = 0f;
				if (AnyHeld(positiveKeys)) v += 1f;
				if (AnyHeld(negativeKeys)) v -= 1f;
				return v;
			}
		}

		// Held (an axis: pushed either way).
		public bool IsPressed
		{
			get { return AnyHeld(positiveKeys) || AnyHeld(negativeKeys); }
		}

		// Went from released to held this frame (this fixed step inside FixedUpdate).
		public bool WasPressed
		{
			get { return WentDown(); }
		}

		public static implicit operator float(InputControl control)
		{
			return control.Value;
		}

		// A key going down only counts when no other key of the control was already held.
		bool WentDown()
		{
			bool changed = false;
			bool otherHeld = false;
			foreach (var keys in new[] { negativeKeys, positiveKeys })
			{
				foreach (var key in keys)
				{
					if (Input.GetKeyDown(key)) changed = true;
					else if (Input.GetKey(key)) otherHeld = true;
				}
			}
			return changed && !otherHeld;
		}

		static bool AnyHeld(string[] keys)
		{
			foreach (var key in keys)
			{
				if (Input.GetKey(key)) return true;
			}
			return false;
		}
	}

	// Four direction keys.
	public class TwoAxisInputControl
	{
		public readonly InputControl Left;
		public readonly InputControl Right;
		public readonly InputControl Down;
		public readonly InputControl Up;

		public TwoAxisInputControl(string left, string right, string down, string up)
		{
			Left = new InputControl(left);
			Right = new InputControl(right);
			Down = new InputControl(down);
			Up = new InputControl(up);
		}
	}
}
