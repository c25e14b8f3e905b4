using UnityEngine;

/// <summary>
/// Turns this object to face the main camera after the camera has moved each frame.
/// </summary>
public class CameraFacingBillboard : MonoComponent
{
	void LateUpdate()
	{
		Camera main = Camera.main;
		if(main == null) return;

		// Matches the camera's rotation, so the face stays parallel to the screen.
		transform.rotation = main.transform.rotation;
	}
}
