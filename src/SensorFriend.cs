using UnityEngine;

/// <summary>
/// A trigger under an enemy: other enemies whose body enters it become the enemy's friends
/// (OnFriendEnter) and stop being so when they leave (OnFriendExit).
/// </summary>
public class SensorFriend : MonoComponent
{
	private Enemy enemy;

	void Awake()
	{
		this.enemy = this.GetComponentUpwards<Enemy>();
	}

	void OnTriggerEnter(Collider col)
	{
		if (this.IsFriend(col))
			this.enemy.gameObject.SendMessage("OnFriendEnter", col, SendMessageOptions.DontRequireReceiver);
	}

	void OnTriggerExit(Collider col)
	{
		if (this.IsFriend(col))
			this.enemy.gameObject.SendMessage("OnFriendExit", col, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Only an enemy's own collider counts, so its sensors, hitboxes and ragdoll parts do not.
	/// </summary>
	private bool IsFriend(Collider col)
	{
		Enemy other = col.GetComponent<Enemy>();
		return this.enemy && other && other != this.enemy;
	}
}
