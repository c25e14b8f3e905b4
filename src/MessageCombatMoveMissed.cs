using UnityEngine;

public class MessageCombatMoveMissed : Message {
	public Character character;
	public Move move;

	/// <summary>
	/// Sent when a move's hitbox closes and none of its hitboxes has hit.
	/// </summary>
	public MessageCombatMoveMissed(Character character, Move move) {
		this.character = character;
		this.move = move;
		Send();
	}
}
