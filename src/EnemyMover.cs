/*
 * Drives the enemy's rigidbody along x toward a goal point and blends its locomotion animations.
 * Each FixedUpdate first eases a separate follower transform toward the goal. It then bails out
 * when ragdolled or busy with a non-dizzy move, and handles dizzy time until fainting. On the
 * ground it turns Broken into Dizzy, or otherwise steers and animates; in the air it plays Fall.
 * Being hit, or starting any move other than the dizzy one, resets the dizzy timer. Fainting plays
 * an optional faint move, then kills the character.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MoreMountains.NiceVibrations;
using UnityEngine;
using Random = UnityEngine.Random;

//Enemy moves towards position published by a target handler
public class EnemyMover : MonoComponent {

    public bool forceDizzy;

    [InspectorNote("Reaction Speed", "How fast our internal target matches target position.")]
    public bool noteReaction;
    /// <summary>
    /// Start scales this once by a random factor. With a dither of 0.3, a reaction of 1 becomes
    /// something between 0.7 and 1.3.
    /// </summary>
    public float reaction = 1f;
    public float reactionDither = 0.3f;

    [InspectorNote("Movement", "Max speed; distance from target we start slowing.")]
    public bool noteSpeed;
    /// <summary>
    /// Start randomises this once. A speed of 100 with a variance of 0.2 ends up between 80 and
    /// 120.
    /// </summary>
    public float runSpeed = 100f;
    public float speedVariance = 0.2f;
    /// <summary>
    /// Desired speed ramps from 0 to full runSpeed across this distance range. With 0 and 10, a gap
    /// of 5 gives half speed.
    /// </summary>
    public float speedFalloffDistMin = 0f;
    public float speedFalloffDistMax = 10f;
    /// <summary>
    /// Gain applied to the gap between desired and current velocity. Braking shrinks it toward 0.
    /// </summary>
    public float force = 22f;

    [InspectorNote("Prediction", "Prediction takes our velocity into account.")]
    public bool notePrediction;
    /// <summary>
    /// These act as seconds of look-ahead: each position is pushed forward by its smoothed velocity
    /// times this factor.
    /// </summary>
    public float predictTarget = 1f;
    public float predictTargetSharpness = 3f;
    public float predictThis = 0.9f;
    public float predictThisSharpness = 3f;
    
    [InspectorNote("Dizzy", "Dizzy is weirdly on this script...")]
    public bool noteDizzy;
    public float dizzyLength = 5f;
    /// <summary>
    /// Counts up only while the dizzy move plays. Fainting starts once it exceeds dizzyLength.
    /// </summary>
    [NonSerialized] private float dizzyTime;
    /// <summary>
    /// Set when FaintDie starts and never cleared here. It stops a second faint from starting and
    /// stops AnimateDizzy.
    /// </summary>
    bool isFainting;

    [InspectorNote("Internal", "")]
    public bool noteInternal;
    /// <summary>
    /// Raw goal position, written from outside. The follower eases toward it rather than the body
    /// jumping to it.
    /// </summary>
    [NonSerialized] public Vector3 target;
    /// <summary>
    /// Unparented follower object created in Start. Steering, facing and animation all aim at it,
    /// not at target.
    /// </summary>
    private Transform targetTransform;
    private float distance;
    [NonSerialized] private Vector3 velocity;
    private float speed;
    /// <summary>
    /// Follower position before this tick's easing. Its difference from the current position gives
    /// the follower's speed.
    /// </summary>
    private Vector3 lastTargetPos;
    private Vector3 predictThisVel;
    private Vector3 predictTargetVel;

    //State                                                                                                           
    private Character character;
    private Enemy enemy;
    private CharacterAnimator animator;
    /// <summary>
    /// The Move instance started as the dizzy move. It lets a running dizzy move be told apart from
    /// any other move.
    /// </summary>
    private Move moveDizzy;

    private Rigidbody rigidbodyC;

    void Start() {

        rigidbodyC = this.GetComponentUpwards<Rigidbody>();
        
        // A new GameObject starts at the scene root, so the follower is not dragged along when the
        // enemy moves.
        GameObject go = new GameObject("Target");
        go.transform.position = transform.position;
        targetTransform = go.transform;

        character = this.GetComponentUpwards<Character>();
        animator = character.animator;

        enemy = this.GetComponentUpwards<Enemy>();

        runSpeed *= Random.Range(1f - speedVariance, 1f + speedVariance);
        reaction *= Random.Range(1f - reactionDither, 1f + reactionDither);
    }

    void OnHitBy(Move move) {
        dizzyTime = 0;
    }

    void OnDoMove(Move move) {
        if (enemy != null) {
            // Starting the dizzy prefab itself must not reset the timer, or dizziness could never
            // end in a faint.
            if (move.prefab != enemy.dizzy) {
                dizzyTime = 0;
            }
        }
    }

    void FixedUpdate() {
        // Eases the follower toward target before any early return, so it keeps tracking while
        // ragdolled or busy. Example: reaction 1 with a 0.02 step closes 2% of the gap per tick.
        // Its last position is kept first, so its velocity is always one step's movement.
        lastTargetPos = targetTransform.position;
        targetTransform.position = Vector3.Lerp(targetTransform.position, target, reaction * Time.deltaTime);
        // The return comes after the easing step, so the follower keeps moving while the body is
        // ragdolled.
        if (character.ragdoll && character.ragdoll.isRagdoll) { return; }

        // While any other move plays, locomotion blends are cleared and x velocity is stopped so
        // the move drives the body.
        if (character.currentMove && character.currentMove != moveDizzy) {
            AnimateNothing();
            Vector3 vel = rigidbodyC.velocity;
            vel.x = 0;
            rigidbodyC.velocity = vel;
            return;
        }

        distance = Vector3.Distance(targetTransform.position, transform.position);
        velocity = rigidbodyC.velocity;
        speed = velocity.magnitude;

        // Dizzy handling ends the tick here, so steering and the fall check below do not run while
        // grounded and dizzy.
        if (character.state.Is("Dizzy") && character.state.Is("Grounded")) {
            AnimateDizzy();
            if (character.currentMove == moveDizzy) {
                dizzyTime += Time.deltaTime;
                if (dizzyTime > dizzyLength) {
                    if (!isFainting) { StartCoroutine(FaintDie()); }
                }
            }
            return;
        }

        if (character.state.Is("Grounded")) {

            // Broken becomes Dizzy, and the tick ends early. The dizzy branch above takes over
            // from the next step.
            if (character.state.Is("Broken") && !character.state.Is("Dizzy")) {
                character.state.Add("Dizzy");
                return;
            }

            MoveTowardsTarget();
            AnimateGrounded();
            
            // This runs after AnimateGrounded, so any facing toward the player here overrides
            // facing toward the target.
            if (enemy.player && enemy.player.character.state.Is("Alive")) {
                HandleOpponent();
            }
        }

        if (character.state.Is("Airborne")) {
            AnimateAirborne();
        }
        
        // Error safety in case we fell off the map and never looped
        if (transform.position.y < -10f && !isFainting) {
            Debug.LogError("Enemy safety delete fired! " + name);
            StartCoroutine(FaintDie());
        }
        
    }

    /// <summary>
    /// The enemy turns to the player when within 2 units, or when nearly stopped (speed under 1.2).
    /// The negated delta points from this enemy to the player.
    /// </summary>
    void HandleOpponent() {
        Vector3 oppDelta = transform.position - enemy.player.transform.position;
        if (Vector3.Distance(transform.position, enemy.player.transform.position) < 2f) {
            character.FaceDirection(oppDelta * -1);
        }
        if (speed < 1.2f) {
            character.FaceDirection(oppDelta * -1);
        }
    }

    /// <summary>
    /// The flag is set before yielding so the next FixedUpdate cannot start a second faint. One
    /// faint move is picked at random and awaited; with an empty list, Die follows at once.
    /// </summary>
    private IEnumerator FaintDie() {
        isFainting = true;
        new MessageCombatKilled(null, character, null);
        if (enemy.faint.Length > 0) {
            yield return character.StartCoroutine(
                character.DoMove(enemy.faint[Random.Range(0, enemy.faint.Length)], false)
            );
        }
        character.Die(true);
    }

    /// <summary>
    /// Zeroes every locomotion blend this script uses.
    /// </summary>
    private void AnimateNothing() {
        animator.Blend("Run", 0);
        animator.Blend("Dizzy", 0);
        animator.Blend("Idle", 0);
        animator.Blend("Crab Walk", 0);
        animator.Blend("Backwards Trot", 0);
        animator.Blend("Fall", 0);
    }

    private void AnimateDizzy() {
        if (isFainting) { return; }

        // The dizzy move is started only when none is recorded or another move replaced it. The
        // move that becomes current is stored for later comparison.
        if (moveDizzy == null || moveDizzy != character.currentMove) {
            character.state.Remove("Ignoring Strucks");
            character.StartCoroutine(character.DoMove(enemy.dizzy, false));

            moveDizzy = character.currentMove;
        }

        // Works from the velocity sampled this tick. At a 0.02 step, 150 × 0.02 = 3, and Lerp
        // clamps that to 1, so x drops straight to 0.
        Vector3 vel = velocity;
        vel.y = 0f;
        vel.z = 0f;
        vel.x = Mathf.Lerp(vel.x, 0, 150 * Time.deltaTime);
        if (!rigidbodyC.isKinematic) {
            rigidbodyC.velocity = vel;
        }
    }


    /// <summary>
    /// The enemy faces the follower only beyond 2 units, which avoids flipping when close. Forward
    /// means the follower lies on local +x.
    /// </summary>
    void AnimateGrounded() {
        animator.animation.Blend("Fall", 0f);

        Vector3 targetDelta = targetTransform.position - transform.position;
        
        if (distance > 2f) {
            character.FaceDirection(targetDelta);
        }

        Vector3 pos = transform.InverseTransformPoint(targetTransform.position);
        bool forwards = pos.x > 0;


        // Above 1.5 it runs or trots backwards, with playback speed mapped from speed 1–5. Above
        // 0.1 it crab walks. At 0.1 or less it idles and x velocity is zeroed.
        if (speed > 1.5f) {
            animator.Blend("Idle", 0f);
            animator.Blend("Crab Walk", 0f);

            if (forwards) {
                animator.Blend("Run", 1f);
                animator.Blend("Backwards Trot", 0f);
                animator.animation["Run"].speed = Helpers.RemapRange(speed, 1f, 5f, .6f, 1.5f);
            }
            else {
                animator.Blend("Run", 0f);
                animator.Blend("Backwards Trot", 1f);
                animator.animation["Backwards Trot"].speed = Helpers.RemapRange(speed, 1f, 5f, 1f, 2f);
            }
        }
        else if (speed > 0.1f) {
            animator.Blend("Run", 0f);
            animator.Blend("Idle", 0f);
            animator.Blend("Crab Walk", 1f);
            animator.Blend("Backwards Trot", 0f);

            // Crab walk plays reversed (negative speed) when the follower is behind.
            float dir = forwards == true ? 1 : -1;

            float crabWalkSpeed = Helpers.RemapRange(speed, .1f, 2f, 2f, 3.5f);
            animator.animation["Crab Walk"].speed = crabWalkSpeed * dir;
        }
        else {
            Vector3 vel = rigidbodyC.velocity;
            vel.x = 0;
            rigidbodyC.velocity = vel;
            
            animator.Blend("Idle", 1f);
            animator.Blend("Run", 0f);
            animator.Blend("Crab Walk", 0f);
            animator.Blend("Backwards Trot", 0f);
            
            return;
        }
    }

    void AnimateAirborne() {
        animator.Blend("Run", 0f);
        animator.Blend("Idle", 0f);
        animator.Blend("Crab Walk", 0f);
        animator.Blend("Backwards Trot", 0f);
        animator.Blend("Fall", 1f);
    }

    /// <summary>
    /// Both velocities are exponentially smoothed. The desired velocity aims from this body's
    /// predicted spot to the follower's predicted spot and is scaled by the distance ramp and
    /// runSpeed. It keeps only x.
    /// </summary>
    void MoveTowardsTarget() {
        //Approximate our own and the target velocities
        predictThisVel =
                Vector3.Lerp(predictThisVel, rigidbodyC.velocity, Time.fixedDeltaTime * predictThisSharpness);
        // Finite difference over one step. This is valid because the follower was moved once this
        // tick, with Time.deltaTime, which equals fixedDeltaTime inside FixedUpdate.
        predictTargetVel = Vector3.Lerp(predictTargetVel, (targetTransform.position - lastTargetPos) / Time.fixedDeltaTime,
                Time.fixedDeltaTime * predictTargetSharpness);

        //Add velocity predictions
        Vector3 targetPos = (targetTransform.position + predictTargetVel * predictTarget);
        Vector3 thisPos = (transform.position + predictThisVel * predictThis);

        Vector3 deltaPos = targetPos - thisPos;
        Vector3 desiredVel = deltaPos.normalized * Mathf.InverseLerp(speedFalloffDistMin, speedFalloffDistMax, deltaPos.magnitude) * runSpeed;

        //Make it relative to time.scale, so enemies can 'dodge' in slow-mo
        desiredVel *= character.time.scale;

        //Make it 2D
        desiredVel.y = 0f;
        desiredVel.z = 0;

        // With no meaningful desired velocity, no force is applied, including no braking.
        if (Mathf.Approximately(desiredVel.sqrMagnitude, 0f)) { return; }

        //Actively brake when approaching our target velocity
        float dot = Mathf.Clamp01(Mathf.Pow((Vector3.Angle(desiredVel, rigidbodyC.velocity) / 180f) * (rigidbodyC.velocity.magnitude / runSpeed), 3));

        // The brake factor is (angle/180 × speed/runSpeed) cubed. Moving directly away at full
        // runSpeed gives 1: a full brake of 0.8 × velocity and no steering. At 90° and half speed
        // it gives about 0.016.
        rigidbodyC.AddForce(-rigidbodyC.velocity * dot * 0.8f, ForceMode.Acceleration);

        // Steering strength fades from force to 0 as the brake factor rises.
        Vector3 force = (desiredVel - rigidbodyC.velocity) * Mathf.Lerp(this.force, 0f, dot);

        rigidbodyC.AddForce(force, ForceMode.Acceleration);
    }

    /// <summary>
    /// Draws a purple cube at the raw goal and a wire cube at the follower. A grey line dips 1 unit
    /// below the midpoint between this body and the follower.
    /// </summary>
    void OnDrawGizmos() {
        Gizmos.color = Colorx.purple;
        Gizmos.DrawCube(target, Vector3.one * 0.2f);
        Gizmos.color = Color.gray;
        if (targetTransform) {
            Vector3 betweenPoint = (transform.position + targetTransform.position) / 2;
            betweenPoint.y -= 1f;

            Gizmos.DrawLine(transform.position, betweenPoint);
            Gizmos.DrawLine(betweenPoint, targetTransform.position);
            Gizmos.DrawWireCube(targetTransform.position, Vector3.one * 0.25f);
        }
    }

    void OnDestroy() {
        if (targetTransform) {
            // The follower is not a child, so it would outlive the enemy without this.
            ObjectPoolController.Destroy(targetTransform.gameObject);
        }
    }
}
