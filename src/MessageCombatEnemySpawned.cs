/*
 * Holds the spawned enemy; the constructor stores it, then calls Send.
 */
using UnityEngine;

public class MessageCombatEnemySpawned : Message {
    public Enemy enemy;
    public MessageCombatEnemySpawned(Enemy enemy) {
        this.enemy = enemy;
        Send();
    }
}
