/*
 * Sets the main camera's background color from the stored color at start.
 */
using UnityEngine;

public class SetBackgroundColor : MonoComponent
{
    [Save]
    public Color cameraBackgroundColor = Color.white;

	// Use this for initialization
	void Start()
	{
		Camera.main.backgroundColor = this.cameraBackgroundColor;
	}
}
