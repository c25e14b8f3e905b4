using UnityEngine;

public class MessageCombatPlayerSpawned : Message {
	public Player player;

	/// <summary>
	/// Sends on construction with the player attached.
	/// </summary>
	public MessageCombatPlayerSpawned(Player player) {
		this.player = player;
		Send();
	}
}
