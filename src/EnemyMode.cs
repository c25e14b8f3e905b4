/*
 * Defines one enemy behaviour mode that transition components ask to activate. It stamps the level
 * fixed-update clock when it is enabled and disabled. AttemptTransition passes the switch itself
 * to the owning Enemy's ChangeModeTo. CanChangeTo is the gate for entering the mode: a repeat
 * delay and state checks on this enemy and the player.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Random = UnityEngine.Random;

public class EnemyMode : MonoComponent {

    [InspectorNote("Fire Move Entering Mode", "Play a move when this mode starts.")]
    public bool noteMove;
    public Move move;
    public bool effectsOnly;
    
    [InspectorNote("Overrides", "Things this mode changes on the character")]
    public bool noteOverrides;
    public CharacterAnimationSetup[] animations;
    public Move wakeUpEscape;
    public Move wakeUpAttack;
    [Range(0, 1)]
    public float chanceWakeUpAttack;
    [Range(0, 1)]
    public float chanceWakeUpEscape = 0.5f;

    [InspectorNote("Requirements", "Required for activation (regardless of trigger")]
    public bool noteRequirements;
    public float repeatTime;
    public StateCheck stateThisEnemy;
    public StateCheck statePlayer;

    [InspectorNote("States", "Changes to our Character state while mode is active.")]
    public bool noteStates;
    public string[] addStates;

    [InspectorNote("Internal", "")]
    public bool noteInternal;
    public float timeActivated;
    public float timeLastActive;
    public bool skipInitialMode = true;

    private Enemy enemy;
    
    private void Awake() {
        // Resets local scale and position so this object sits exactly on its parent's origin.
        transform.localScale = Vector3.one;
        transform.localPosition = Vector3.zero;
    }

    public bool AttemptTransition(EnemyModeTransition transition) {
        // The owning Enemy is looked up on the first call only and then cached.
        if (enemy == null) { enemy = this.GetComponentUpwards<Enemy>(); }
        return enemy.ChangeModeTo(this, transition);
    }

    private void OnEnable() {
        timeActivated = Global.timeInLevelFixedUpdate;
    }

    private void OnDisable() {
        timeLastActive = Global.timeInLevelFixedUpdate;
    }
    
    /// <summary>
    /// Until this mode has been enabled once, timeActivated stays 0, so repeatTime counts from
    /// level start. For example, if the mode was enabled at 10 with repeatTime 4, it can be chosen
    /// again only from 14.
    /// </summary>
    public bool CanChangeTo() {
        
        // Check time for repeatability
        if (Global.timeInLevelFixedUpdate - timeActivated < repeatTime) { return false; }
        
        // Get State Checks in order
        if (!stateThisEnemy.Check(this.GetComponentUpwards<State>(), true)) { return false; }
        // This runs only after this enemy's own State passed. The player check is skipped if that
        // one fails.
        if (!statePlayer.Check(CombatDirector.use.player.character.state, true)) { return false; }

        return true;
    }

}
