/*
 * Every physics step, calls Transition when this enemy's state satisfies statesThisEnemy. It also
 * does so when a player is set and the player's state satisfies statesPlayer.
 */
using UnityEngine;

public class ModeTransitionState : EnemyModeTransition {

    [InspectorNote("State Conditions", "Trigger a mode transition if states match")]
    public bool noteStates;
    public StateCheck statesThisEnemy;
    public StateCheck statesPlayer;

    private void FixedUpdate() {
        if (statesThisEnemy.Check(character.state, false)) {
            Transition();
        }
        if (enemy.player && statesPlayer.Check(enemy.player.character.state, false)) {
            Transition();
        }
    }
}
