/*
 * Waits initialDelay seconds after start, then adds one shake to the main camera with the
 * configured duration, strength and speed.
 */
using UnityEngine;
using System.Collections;

public class TriggerCameraShake : MonoComponent
{
	public float initialDelay;
    public float duration = 1;
    public float strength = 2;
	public float speed = 3;

	IEnumerator Start()
	{
		yield return new WaitForSeconds(initialDelay);
        CameraShake.AddShakeMain(duration, strength, speed, false);
	}
}
