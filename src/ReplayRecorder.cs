using UnityEngine;

/// <summary>
/// While one is in the scene, characters report their clips and gear (OnRecordAnimation,
/// OnRecordGear on their own objects).
/// </summary>
public class ReplayRecorder : MonoSingleton<ReplayRecorder>
{
}
