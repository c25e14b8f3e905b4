/*
 * Calls Transition on each frame the configured key goes down.
 */
using UnityEngine;

public class ModeTransitionDebug : EnemyModeTransition {

    public string key = "m";
    
    private void Update() {
        if (Input.GetKeyDown(key)) {
            Transition();
        }
    }
}
