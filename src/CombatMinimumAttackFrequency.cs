/*
 * Starts a random enemy attack when none has begun for a random timeLow to timeHigh seconds, then
 * waits timeCooldown before checking again.
 */
using UnityEngine;

public class CombatMinimumAttackFrequency : MonoBehaviour
{
	private float nextAttack;
	private float cooldown;

	public float timeLow = 2.0f;
	public float timeHigh = 3.0f;
	public float timeCooldown = 2.0f;

	void Awake()
	{
		this.nextAttack = Random.Range(this.timeLow, this.timeHigh);
	}

	void Update()
	{
		if (this.cooldown > 0.0f)
		{
			this.cooldown -= Time.deltaTime;
			return;
		}

		// Attacks that enemies start on their own reset timeSinceEnemyAttack, which keeps this
		// from firing.
		if (CombatDirector.use.timeSinceEnemyAttack > this.nextAttack)
		{
			this.cooldown = this.timeCooldown;
			this.nextAttack = Random.Range(this.timeLow, this.timeHigh);
			CombatDirector.use.DoRandomEnemyAttack();
		}
	}
}
