/*
 * Creates a blood-used message at start, which CombatDirector handles by emptying blood.
 */
using UnityEngine;

public class BloodMove : MonoComponent
{
	void Start()
	{
		new MessageCombatBloodUsed();
	}
}
