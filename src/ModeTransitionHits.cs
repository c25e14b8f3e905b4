/*
 * Fires a transition once hitCount hits land within timeWindow seconds of the first. The window is
 * not extended by later hits and resets when it expires or on disable.
 */
using UnityEngine;

public class ModeTransitionHits : EnemyModeTransition {

    [InspectorNote("Change on Hits", "Trigger transition if Y hits before X seconds timeout")]
    public bool noteHits;
    public int hitCount = 3;
    public float timeWindow = 5f;
    
    private bool windowOpen;
    private float currentWindow;
    private int currentHits;
    
    public override void OnEnable() {
        base.OnEnable();
        enemy.delegateHitByMove += OnHitByMove;
    }

    private void OnDisable() {
        enemy.delegateHitByMove -= OnHitByMove;
        windowOpen = false;
        currentWindow = 0;
        currentHits = 0;
    }

    public void OnHitByMove(Move move) {
        windowOpen = true;
        currentHits++;
        // Each hit beyond the count inside the same window calls Transition again unless oneShot
        // stops it.
        if (currentHits >= hitCount) {
            Transition();
        }
    }

    private void FixedUpdate() {
        if (windowOpen) {
            currentWindow += Time.deltaTime;
        }
        if (currentWindow > timeWindow) {
            currentWindow = 0;
            currentHits = 0;
            windowOpen = false;
        }
    }
    
}
