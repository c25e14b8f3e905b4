using UnityEngine;

/// <summary>
/// While one is in the scene, characters report their clips and gear (OnRecordAnimation,
/// OnRecordGear on their own objects). The recorder counts the physics steps recorded.
/// </summary>
public class ReplayRecorder : MonoSingleton<ReplayRecorder>
{
	public int frames;

	void FixedUpdate()
	{
		this.frames++;
	}
}
