/*
 * Reports a move connecting: the hitbox, hit type, attacker, victim and move reach every listener
 * of this type or of Message.
 */
using UnityEngine;

public class MessageCombatMoveHit : Message {
	public MoveHitbox hitbox;
	public MoveHitType type;
	public Character attacker;
	public Character victim;
	public Move move;

	public MessageCombatMoveHit(MoveHitbox hitbox, MoveHitType type, Character attacker, Character victim, Move move) {
		this.hitbox = hitbox;
		this.type = type;
		this.attacker = attacker;
		this.victim = victim;
		this.move = move;
		// Sent last, so handlers already see every field set.
		Send();
	}
}
