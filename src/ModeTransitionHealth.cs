/*
 * Each physics step, measures health lost in two ways. Absolute loss is counted from
 * initialHealth; Relative loss is counted from health when this component was last enabled.
 * Transition fires when a chosen loss strictly exceeds a fixed amount, or a fraction of
 * initialHealth.
 */
using UnityEngine;

public class ModeTransitionHealth : EnemyModeTransition {

    [InspectorNote("Absolute Health", "Trigger a mode transition if health below a number")]
    public bool noteAbsolute;
    public ModeTransitionHealthType healthMode;
    public float healthTrigger;
    
    [InspectorNote("Percent Health", "Trigger a mode transition if health below a percent")]
    public bool notePercent;
    public ModeTransitionHealthType percentMode;
    public float percentTrigger;

    private float healthStart;
    
    public override void OnEnable() {
        base.OnEnable();
        healthStart = character.health;
    }

    private void Awake() {
        // Values above 1 are read as percentages, so 30 becomes 0.3.
        if (percentTrigger > 1f) { percentTrigger /= 100; }
    }

    private void FixedUpdate() {
        float abs = character.initialHealth - character.health;
        // Enabled at 80 of 100 and now at 60 gives rel 20. The percent check divides by
        // initialHealth, so this is 0.2, not 20/80.
        float rel = healthStart - character.health;
        if (healthMode == ModeTransitionHealthType.Absolute && abs > healthTrigger) {
            Transition();
        }
        if (healthMode == ModeTransitionHealthType.Relative && rel > healthTrigger) {
            Transition();
        }
        if (percentMode == ModeTransitionHealthType.Absolute && abs / character.initialHealth > percentTrigger) {
            Transition();
        }
        if (percentMode == ModeTransitionHealthType.Relative && rel / character.initialHealth > percentTrigger) {
            Transition();
        }
    }
}
