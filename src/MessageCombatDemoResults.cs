/*
 * Wraps one fight result and calls Send as soon as it is stored.
 */
using UnityEngine;

public class MessageCombatDemoResults : Message {
    public DataFightResult result;
    public MessageCombatDemoResults(DataFightResult result) {
        this.result = result;
        Send();
    }
}
