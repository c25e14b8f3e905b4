/*
 * Stores the attacking character and its finished move, then calls Send from the constructor.
 */
using UnityEngine;

public class MessageCombatMoveFinished : Message {
    public Character attacker;
    public Move move;
    public MessageCombatMoveFinished(Character attacker, Move move) {
        this.attacker = attacker;
        this.move = move;
        Send();
    }
}
