using System;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// A dice roll set in the inspector, e.g. 2d6+1: count dice of sides faces plus bonus.
/// </summary>
[Serializable]
public class DiceRandom
{
	public int count = 1;
	public int sides = 6;
	public int bonus;

	[NonSerialized]
	int lastRoll;
	[NonSerialized]
	bool rolled;

	/// <summary>
	/// The last roll. Reading it before any roll rolls once, so each copy keeps its own result.
	/// </summary>
	public int result
	{
		get {
			if(!rolled) Roll();
			return lastRoll;
		}
	}

	/// <summary>
	/// Rolls again and stores the total in result.
	/// </summary>
	public int Roll()
	{
		int total = bonus;
		for(int i = 0; i < count; i++) {
			total += Random.Range(1, sides + 1);
		}
		lastRoll = total;
		rolled = true;
		return lastRoll;
	}
}
