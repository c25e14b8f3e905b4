using InControl;
using UnityEngine;

/// <summary>
/// The map pointer: mouse movement and wheel, and a button that is the left mouse button or the
/// controller's Action1. Read by EmpireCamera in LateUpdate.
/// </summary>
public class PlayerCursor : MonoComponent
{
	// The wheel reads 0.1 per notch, as the engine's "Mouse ScrollWheel" axis does.
	public float scrollScale = 0.1f;

	Vector3 movement;
	Vector3 lastMousePosition;
	bool held;
	bool heldLastFrame;

	void Start()
	{
		lastMousePosition = Input.mousePosition;
	}

	void Update()
	{
		// x and y are this frame's pointer travel in pixels; z is the wheel, positive to zoom in.
		Vector3 mousePosition = Input.mousePosition;
		movement = mousePosition - lastMousePosition;
		movement.z = Input.mouseScrollDelta.y * scrollScale;
		lastMousePosition = mousePosition;

		heldLastFrame = held;
		held = Input.GetMouseButton(0) || InputManager.ActiveDevice.Action1.IsPressed;
	}

	public Vector3 GetMovement()
	{
		return movement;
	}

	/// <summary>
	/// True on the frame the button went down.
	/// </summary>
	public bool ButtonDown()
	{
		return held && !heldLastFrame;
	}

	/// <summary>
	/// True while the button is held.
	/// </summary>
	public bool Button()
	{
		return held;
	}

	/// <summary>
	/// True on the frame the button came up.
	/// </summary>
	public bool ButtonUp()
	{
		return !held && heldLastFrame;
	}
}
