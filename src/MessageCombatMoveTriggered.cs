using UnityEngine;

public class MessageCombatMoveTriggered : Message {
	public Character character;
	public Move move;

	/// <summary>
	/// Sent when a character starts a move; fields are set first.
	/// </summary>
	public MessageCombatMoveTriggered(Character character, Move move) {
		this.character = character;
		this.move = move;
		Send();
	}
}
