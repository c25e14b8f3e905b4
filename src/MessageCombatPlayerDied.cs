using UnityEngine;

public class MessageCombatPlayerDied : Message {
	public Player player;

	/// <summary>
	/// Sends on construction with the player attached.
	/// </summary>
	public MessageCombatPlayerDied(Player player) {
		this.player = player;
		Send();
	}
}
