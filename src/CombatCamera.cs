using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The fight camera rig. Its target is the player and the live objects of interest, weighted by
/// their interest; the rig glides after it, and turns to face it while an interest asks to. With
/// nothing to follow (no fight) the rig stays put and the target is the camera itself.
/// </summary>
public class CombatCamera : MonoSingleton<CombatCamera>
{
	public Vector3 offset = new Vector3(0.0f, 2.0f, -12.0f);
	public float smoothTime = 0.3f;
	public float turnSpeed = 2.0f;
	public Vector3 targetPosition;

	private Vector3 velocity;
	private bool following;
	private Quaternion restRotation;
	private HashSet<ObjectOfInterest> ended = new HashSet<ObjectOfInterest>();

	void Start()
	{
		this.restRotation = this.transform.rotation;
		this.UpdateTarget();
		if (this.following)
			this.transform.position = this.targetPosition + this.offset;
	}

	/// <summary>
	/// The interest stops pulling the camera. Ending it again changes nothing.
	/// </summary>
	public void EndInterest(ObjectOfInterest interest)
	{
		this.ended.Add(interest);
	}

	void LateUpdate()
	{
		bool rotate = this.UpdateTarget();
		if (!this.following)
			return;

		this.transform.position = Vector3.SmoothDamp(this.transform.position, this.targetPosition + this.offset, ref this.velocity, this.smoothTime);
		Quaternion look = this.restRotation;
		if (rotate && this.targetPosition != this.transform.position)
			look = Quaternion.LookRotation(this.targetPosition - this.transform.position);
		this.transform.rotation = Quaternion.Slerp(this.transform.rotation, look, this.turnSpeed * Time.deltaTime);
	}

	/// <summary>
	/// Returns whether a live interest wants the camera turned toward the target.
	/// </summary>
	private bool UpdateTarget()
	{
		Vector3 sum = Vector3.zero;
		float weight = 0.0f;
		bool rotate = false;

		if (MonoSingleton<CombatDirector>.exists && MonoSingleton<CombatDirector>.use.player)
		{
			sum += MonoSingleton<CombatDirector>.use.player.transform.position;
			weight += 1.0f;
		}

		this.ended.RemoveWhere(o => o == null);
		foreach (ObjectOfInterest interest in FindObjectsOfType(typeof(ObjectOfInterest)))
		{
			if (this.ended.Contains(interest) || interest.interest <= 0.0f)
				continue;
			sum += interest.transform.position * interest.interest;
			weight += interest.interest;
			rotate |= interest.rotateTowards;
		}

		this.following = weight > 0.0f;
		this.targetPosition = this.following ? sum / weight : this.transform.position;
		return rotate;
	}
}
