/*
 * Declares an empty Fight component and DataFightResult, a plain record of a fight's result, time,
 * kills, player health and hits taken.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using InControl;
using DG.Tweening;

public class Fight : MonoComponent
{
}

public class DataFightResult
{
	public FightResult result;
	public float time;
	public int enemiesKilled;
	public float playerHealth;
	public int hitsTaken;
}
