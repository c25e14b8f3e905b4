/*
 * Carries no data; constructing an instance immediately calls the inherited Send.
 */
using UnityEngine;

public class MessageCombatBloodCharged : Message {
    public MessageCombatBloodCharged() {
        Send();
    }
}
