/*
 * Fires the named time event on Start; with stopIfObjectDestroyed, destroying this object ends its
 * hold early.
 */
using UnityEngine;

public class TriggerTimeEvent : MonoComponent {

    public string timeEvent;
    public bool stopIfObjectDestroyed;

    void Start() {
        if (TimeDirector.use) {
            TimeDirector.use.Trigger(timeEvent, stopIfObjectDestroyed ? gameObject : null);
        }
    }

}
