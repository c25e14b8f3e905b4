/*
 * On each enable, picks a random wait between timeMin and timeMax. After that, Transition is
 * called every physics step.
 */
using UnityEngine;

public class ModeTransitionTimer : EnemyModeTransition {

    [InspectorNote("Time to Wait", "Trigger transition after X seconds")]
    public bool noteTimer;
    public float timeMin = 5f;
    public float timeMax = 7f;

    private float time;
    private float timeWaited;
    
    public override void OnEnable() {
        base.OnEnable();
        time = Random.Range(timeMin, timeMax);
        timeWaited = 0;
    }

    private void OnDisable() {
        // OnEnable also clears this and draws a new wait, so each activation starts a fresh
        // countdown.
        timeWaited = 0;
    }

    private void FixedUpdate() {
        timeWaited += Time.deltaTime;
        if (timeWaited > time) {
            Transition();
        }
    }
}
