/*
 * Campaign progress (turn, phase, mission), stored in the game file.
 */
using UnityEngine;

[System.Serializable]
public class DataSaveGame : DataSave
{
	public int turn;
	public GamePhase phase;
	public string playingMission;
}
