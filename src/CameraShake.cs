using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shakes this camera around its resting local position. Shakes add up; each fades out over its
/// duration.
/// </summary>
public class CameraShake : MonoComponent
{
	private class Shake
	{
		public float duration;
		public float left;
		public float strength;
		public float speed;
		public bool realTime;
		public float seed;
	}

	/// <summary>
	/// Metres moved at strength 1.
	/// </summary>
	public float scale = 0.1f;

	private List<Shake> shakes = new List<Shake>();
	private Vector3 restPosition;
	private float noiseTime;
	private float noiseTimeReal;

	void Awake()
	{
		this.restPosition = this.transform.localPosition;
	}

	/// <summary>
	/// Shakes the main camera, if it has a CameraShake. Speed is the noise frequency in cycles per
	/// second; with realTime the shake runs in unscaled time, through slow motion.
	/// </summary>
	public static void AddShakeMain(float duration, float strength, float speed, bool realTime)
	{
		Camera main = Camera.main;
		if (!main)
			return;
		CameraShake shake = main.GetComponent<CameraShake>();
		if (shake)
			shake.AddShake(duration, strength, speed, realTime);
	}

	public void AddShake(float duration, float strength, float speed, bool realTime)
	{
		if (duration <= 0.0f)
			return;
		this.shakes.Add(new Shake() { duration = duration, left = duration, strength = strength, speed = speed, realTime = realTime, seed = Random.Range(0.0f, 100.0f) });
	}

	void LateUpdate()
	{
		this.noiseTime += Time.deltaTime;
		this.noiseTimeReal += Time.unscaledDeltaTime;

		Vector3 offset = Vector3.zero;
		foreach (Shake s in this.shakes)
		{
			s.left -= s.realTime ? Time.unscaledDeltaTime : Time.deltaTime;
			float fade = Mathf.Clamp01(s.left / s.duration);
			float t = (s.realTime ? this.noiseTimeReal : this.noiseTime) * s.speed;
			// Perlin noise is 0..1; centred on zero, one axis per row of the noise field.
			offset.x += (Mathf.PerlinNoise(t, s.seed) - 0.5f) * 2.0f * s.strength * fade;
			offset.y += (Mathf.PerlinNoise(t, s.seed + 10.0f) - 0.5f) * 2.0f * s.strength * fade;
		}
		this.shakes.RemoveAll(s => s.left <= 0.0f);

		this.transform.localPosition = this.restPosition + offset * this.scale;
	}
}
