using UnityEngine;

/// <summary>
/// Game-wide links kept across scenes: the avatar spawned when a fight has no player, and the
/// input the combat code reads.
/// </summary>
public class Game : MonoGlobal<Game>
{
	public Player prefabDefaultAvatar;
	public GameInput input = new GameInput();
}
