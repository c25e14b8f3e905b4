/*
 * Stores attacker, victim and move before the constructor calls Send, the same shape as the broken
 * message.
 */
using UnityEngine;

public class MessageCombatKilled : Message {
    public Character attacker;
    public Character victim;
    public Move move;

    public MessageCombatKilled(Character attacker, Character victim, Move move) {
        this.attacker = attacker;
        this.victim = victim;
        this.move = move;
        Send();
    }

}
