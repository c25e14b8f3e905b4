/*
 * Fires a transition when the damage summed from hits reaches damageThreshold within timeWindow
 * seconds of the first hit. Later hits do not extend the window. With 5 s, 12 damage at t=0 and 10
 * at t=4 give 22 and fire. If the second hit lands at t=6 instead, the total was already reset.
 */
using UnityEngine;

public class ModeTransitionDamage : EnemyModeTransition {

    [InspectorNote("Change on Damage", "Trigger transition if Y damage before X seconds timeout")]
    public bool noteHits;
    public int damageThreshold = 20;
    public float timeWindow = 5f;
    
    private bool windowOpen;
    private float currentWindow;
    private float currentDamage;
    
    public override void OnEnable() {
        base.OnEnable();
        // Subscribed here and removed in OnDisable, so repeated enables do not stack handlers.
        enemy.delegateHitByMove += OnHitByMove;
    }

    private void OnDisable() {
        enemy.delegateHitByMove -= OnHitByMove;
        windowOpen = false;
        currentWindow = 0;
        currentDamage = 0;
    }

    public void OnHitByMove(Move move) {
        windowOpen = true;
        currentDamage += move.damage;
        // Once past the threshold, every further hit in the window calls Transition again unless
        // oneShot blocks it.
        if (currentDamage >= damageThreshold) {
            Transition();
        }
    }

    private void FixedUpdate() {
        if (windowOpen) {
            currentWindow += Time.deltaTime;
        }
        if (currentWindow > timeWindow) {
            currentWindow = 0;
            currentDamage = 0;
            windowOpen = false;
        }
    }
    
}
