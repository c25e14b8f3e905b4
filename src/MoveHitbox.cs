using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System;

/// <summary>
/// A trigger box under a Move that queues opponents it touches during physics and resolves them
/// once per fixed step, so several contacts in one step are handled together and in priority order.
/// </summary>
public class MoveHitbox : MonoComponent {

    [InspectorNote("General", "Global state and types.")]
    public bool noteGeneral;
    public string[] type;
    public HitboxType hitboxType = HitboxType.Hit;
    [InspectorText("hits.txt", true)]
    public bool textTypes;
    public bool on = true;
    public string timeEventUs = string.Empty;
    public string timeEventOpponent = string.Empty;

    [InspectorNote("Requirements Opponent", "Ignore/required states ON OPPONENT to connect.")]
    public bool noteRequirements;
    public string[] ignoreStates;
    public string[] requiredStates;
    public StateRequirement requirement;

    [InspectorNote("Requirements Us", "Ignore/required states ON PERFORMING CHARACTER to connect.")]
    public bool noteRequirementsUs;
    public StateCheck stateCheckCharacter;

    public bool blockable = true;
    public bool parryable = true;

    [InspectorNote("Result", "What happens when we connect.")]
    public bool noteResult;
    public bool breaksGrapple;
    public Move blockedReaction;
    public Move parriedReaction;
    public List<MoveResultOverride> parriedReactionOverrides = new List<MoveResultOverride>();
    public Move landedReaction;
    public List<MoveResultOverride> landedReactionOverrides = new List<MoveResultOverride>();

    [InspectorText("-reactions.txt", true)]
    public bool textReactions;

    [InspectorNote("Hitbox-Specific Result", "Override the default move result?")]
    public bool noteHitResult;
    public Move[] hitResult;
    [HideInInspector]
    public bool wasParried = false;

    public Move[] deathResult;
    public List<MoveResultOverride> hitResultOverrides = new List<MoveResultOverride>();
    public List<MoveResultOverride> deathResultOverrides = new List<MoveResultOverride>();

    /// <summary>
    /// isOpen guards HitboxOn against adding a second Rigidbody and collider; wasOn is the previous
    /// step's value of on, used for edge detection.
    /// </summary>
    bool isOpen;
    bool wasOn = true;
    bool isHitting;

    /// <summary>
    /// Once set, hits on any other opponent are dropped in ProcessHit; only this opponent still
    /// gets through.
    /// </summary>
    Character canceledBy;

    [HideInInspector] public bool hasHit;
    [HideInInspector] public bool hasOpened;
    [HideInInspector] public Move move;
    [HideInInspector] public Blocker blocker;

    SpawnAndDetach[] spawners;

    [InspectorNote("Reference", "")]
    public bool noteStates;
    [InspectorText("states.txt", true)]
    public bool textStates;

    List<HitboxPending> pendingHitsThisFrame = new List<HitboxPending>();

    void Awake() {

        // Searches up the hierarchy, so the hitbox may sit at any depth below its Move.
        move = Helpers.GetComponentUpwards(gameObject, typeof(Move)) as Move;

        // Disable all spawner effects until we trigger the hit
        spawners = GetComponentsInChildren<SpawnAndDetach>();
        foreach (var spawn in spawners) spawn.gameObject.SetActive(false);

        // Seeding wasOn from on stops FixedUpdate from seeing a false edge on the first step;
        // Start opens the hitbox itself in that case.
        wasOn = on;

    }

    void Start() {

        // Open the hitbox if it was turned on via inspector
        if (on) StartCoroutine(HitboxOn());

        // Destroy the mesh prim used for editor visualization
        Destroy(GetComponent<Renderer>());

        // Check to see if we have any hitboxes queued to process at the end of the frame
        StartCoroutine("LateFixedUpdate");

    }

    /// <summary>
    /// Runs after each fixed step's physics, so every OnTriggerEnter from that step has queued
    /// before sorting, and the list is cleared before the next step adds more.
    /// </summary>
    IEnumerator LateFixedUpdate() {

        while(true) {

            yield return Yielders.FixedUpdate;

            // If there's any debug mode set, let us know we have pending hits we're about to process
            if(move.debug && pendingHitsThisFrame.Count > 0) move.Log("Processing hits in frame " + this.name + ": " + pendingHitsThisFrame.Count);

            // SORT INCOMING HITS BY PRIORITY
            pendingHitsThisFrame.Sort(HitboxPending.Sort);

            // PROCESS ALL QUEUED ITEMS, DEPENDING ON TYPE
            foreach(HitboxPending pending in pendingHitsThisFrame) {
                // Each pending hit starts its own coroutine, so the sort sets start order only;
                // ProcessHit yields a step before reading reactions, so those reads interleave.
                if(hitboxType == HitboxType.Hit) StartCoroutine(ProcessHit(pending));
                if(hitboxType == HitboxType.Grab) StartCoroutine(ProcessGrab(pending));
            }

            // CLEAR ANY QUEUED HITS
            pendingHitsThisFrame.Clear();

        }

    }

    /// <summary>
    /// Adds "Hit &lt;type&gt;" states to our character for exactly one fixed step, then reads the
    /// opponent's reaction to choose a blocked or landed follow-up.
    /// </summary>
    IEnumerator ProcessHit(HitboxPending pending) {

        // SKIP CHECK 1: Effects-only
        if (move.effectsOnly) yield break;

        // SKIP CHECK 2: Did we get canceled?
        Character opponent = pending.opponent;
        if (canceledBy != null && canceledBy != opponent) yield break;

        // SKIP CHECK 3: Don't bother with players who are dead
        if (opponent.state.Is("Dead")) yield break;

        // IF IT'S A RAGDOLL, EXIT IT
        Ragdoll ragdoll = opponent.GetComponent<Ragdoll>();
        if (ragdoll) ragdoll.EndRagdoll(false);

        // ADD STATES TO OUR CHARACTER (EG HIT/SLAP)
        foreach (string state in type) move.character.state.Add("Hit " + state);

        // Spawner effects are enabled only on the first connect of this hitbox; later hits reuse
        // them.
        if (!hasHit) foreach (SpawnAndDetach spawn in spawners) spawn.gameObject.SetActive(true);

        if (this.breaksGrapple && move.character.grapple) {
            move.Log("Breaking grapple");
            move.character.grapple.StopGrabbing();
        }

        TriggerTimeEvents(opponent);

        // TRIGGER THE OPPONENT'S HIT REACTION
        move.Log("Triggering HitByMove() on " + opponent.name);
        opponent.StartCoroutine(opponent.HitByMove(move));

        // TELL THE CHARACTER THE MOVE SUCCEEDED
        this.move.AddState("Move Connected");
        this.hasHit = true;
        move.character.HitOpponent(move);

        // DELAY ONE FRAME TO CHECK THE OPPONENT's REACTION
        yield return Yielders.FixedUpdate;

        // Removal must mirror the add above; a yield break before this point would leave the "Hit"
        // states on the character.
        foreach (string state in type) move.character.state.Remove("Hit " + state);

        // For projectiles, blockers attached
        // may be attacker triggered blockers due to inheritance
        if (blockable) {
            if (blocker != null) {
                // "Move Blocked" on us means the opponent's blocker reacted during the step we
                // waited; the attacker reaction overrides blockedReaction, and we stop before any
                // landed reaction.
                if (move.character.state.Is("Move Blocked")) {

                    // Attacker triggered so stop the attack

                    if (blocker.playAttackerReaction) {
                        if (blocker.attackerReactionOverride != null) {
                            move.character.DoMoveInterrupt(blocker.attackerReactionOverride);
                        } else if (blockedReaction != null) {
                            move.character.DoMoveInterrupt(blockedReaction);
                        }
                    }
                    yield break;
                }
            }
        }

        // CHECK THE OPPONENT STATE TO SEE HOW THEY REACTED
        if (blockable && opponent.state.Is("Blocking")) {

            // Defender triggered blocker
            if (blockedReaction != null) {
                move.character.DoMoveInterrupt(blockedReaction);
            }
        } else if (landedReaction != null) {

            Move reaction = landedReaction;

            // Overrides are checked in list order against our own state, and the last match wins.
            // A matching override with an empty result list throws, since Random.Range(0, 0)
            // returns 0.
            foreach (MoveResultOverride mo in landedReactionOverrides) if (mo.stateCheck.Check(move.character.state) == true) reaction = mo.result[UnityEngine.Random.Range(0, mo.result.Count())];

            move.character.DoMoveInterrupt(reaction);

        }

    }

    /// <summary>
    /// Does nothing when our character has no grapple component, and even then leaves hasHit and
    /// "Move Connected" untouched.
    /// </summary>
    IEnumerator ProcessGrab(HitboxPending pending) {

        // If it's a grab, tell the character to find the closest opponent within grabbing distance
        // and grab them! The character implements a bunch of other stuff like motors
        Character opponent = pending.opponent;

        if (move.character.grapple) {
            move.Log("Grabbing opponent");
            TriggerTimeEvents(opponent);
            if (!hasHit) foreach (SpawnAndDetach spawn in spawners) spawn.gameObject.SetActive(true);
            this.move.AddState("Move Connected");
            this.hasHit = true;
            move.character.grapple.GrabCharacter(opponent);
            opponent.StartCoroutine(opponent.HitByMove(move));
        }

        yield break;
    }

    /// <summary>
    /// Turns on and off edges into open and close calls; isHitting is reset each step so the gizmo
    /// shows red only for steps with a contact.
    /// </summary>
    void FixedUpdate() {

        if (!wasOn && on) StartCoroutine(HitboxOn());
        if (wasOn && !on) HitboxOff();
        wasOn = on;
        isHitting = false;

    }

    /// <summary>
    /// A trigger needs a collider and at least one Rigidbody to raise OnTriggerEnter; a kinematic
    /// body keeps physics from moving the hitbox.
    /// </summary>
    IEnumerator HitboxOn() {

        if (isOpen) yield break;
        isOpen = true;

        hasOpened = true;

        // Adding two components will allow the OnTriggerEnter to get called
        gameObject.AddComponent<Rigidbody>();
        rigidbody.isKinematic = true;

        gameObject.AddComponent<BoxCollider>();
        collider.isTrigger = true;

        move.AddState("Move Hitbox Thrown");

        yield break;

    }

    /// <summary>
    /// Destroy runs at the end of the frame, so the collider may still report contacts during the
    /// current step.
    /// </summary>
    void HitboxOff() {

        isOpen = false;

        Destroy(collider);
        Destroy(rigidbody);

        move.HitboxOff(this);

    }

    /// <summary>
    /// A coroutine so a parry check can wait one step. Filters the contact through opponent and
    /// self state requirements, then queues it or resolves a parry at once.
    /// </summary>
    IEnumerator OnTriggerEnter(Collider col) {
        isHitting = true;
        move.lastHitbox = this;
        if (move.debug) Debug.Log(this.name + " OnTriggerEnter against " + col.name);

        Character opponent = col.gameObject.GetComponent<Character>();
        
        if (!opponent) {
            RagdollPart part = col.gameObject.GetComponent<RagdollPart>();
            // Ragdoll limbs carry their own colliders; they count as the owner only while the
            // ragdoll is active.
            if (part && part.ragdoll.isRagdoll) {
                opponent = part.ragdoll.GetComponent<Character>();
            }
        }

        if (opponent) {

            opponent.lastOpponent = move.character;
            move.Log("Processing opponent " + opponent.name);

            if (opponent.state.Is("Ignoring Hits")) {
                move.Log("Opponent ignoring hits, SKIP");
                yield break;
            }

            if (opponent.state.Any(ignoreStates)) {
                move.Log("Opponent in ignoreStates, SKIP");
                yield break;
            }

            if (requirement == StateRequirement.All) {
                if (!opponent.state.All(requiredStates)) {
                    move.Log("Opponent doesn't meet requiredStates (a), SKIP");
                    yield break;
                }
            } else if (requirement == StateRequirement.Any) {
                if (!opponent.state.Any(requiredStates)) {
                    move.Log("Opponent doesn't meet requiredStates (b), SKIP");
                    yield break;
                }
            }

            // Stored on the hitbox and overwritten by each new contact, so with several opponents
            // it refers to the last one touched.
            blocker = opponent.GetComponentInChildren<Blocker>();
        }
        
        // Runs even with no opponent, so a parry hitbox is also gated by our own state.
        if (!stateCheckCharacter.Check(move.character.state)) {
            yield break;
        }

        // MOVE ATTACKS SHOULD USE THIS
        if (opponent && hitboxType == HitboxType.Hit) {

            // Don't process our own hitboxes
            // We don't exit this before now because who cares if we've hit ourselves
            if (opponent == move.character) yield break;

            // Waits one step so the opponent's parry hitbox can set wasParried on us before the
            // hit is queued.
            if (parryable && (opponent.state.Is("Parrying"))) {
                yield return Yielders.FixedUpdate;
            }

            // wasParried is never reset here, so once parried this hitbox stops queuing hits.
            if (wasParried) yield break;

            pendingHitsThisFrame.Add(new HitboxPending() { opponent = opponent });

            if (blocker != null && blocker.BlocksAgainst(this)) {
                if (blocker.cancelAttackerHitbox) {
                    canceledBy = opponent;
                }
            }
        }

        // GRAB ATTACKS
        if (opponent && hitboxType == HitboxType.Grab) {
            // Higher priority sorts first, so a "Broken" opponent at -100 is grabbed after any
            // other opponent touched in the same step.
            int grabPriority = 0;
            if (opponent.state.Is("Broken")) grabPriority = -100;
            pendingHitsThisFrame.Add(new HitboxPending() { opponent = opponent, priority = grabPriority });
        }

        // PARRY ATTACKS
        // If a hitbox is going to be parryable, it should do something before the hitbox hits
        if (hitboxType == HitboxType.Parry) {

            MoveHitbox otherHitbox = col.gameObject.GetComponent<MoveHitbox>();
            // Only hitboxes on the layer CombatDirector pairs with ours as the opponent layer can
            // be parried, so teammates' hitboxes are ignored.
            if (otherHitbox && otherHitbox.parryable && otherHitbox.gameObject.layer == CombatDirector.use.GetOpponentLayer(gameObject.layer)) {

                otherHitbox.wasParried = true;
                // The collider is the attacking hitbox, so its move's character is the opponent.
                TriggerTimeEvents(otherHitbox.move.character);

                if(!hasHit) foreach (SpawnAndDetach spawn in spawners) spawn.gameObject.SetActive(true);

                if (otherHitbox.parriedReaction != null) {

                    Move reaction = otherHitbox.parriedReaction;

                    // Overrides are tested against the parrying character's state, not the
                    // attacker's.
                    foreach (MoveResultOverride mo in otherHitbox.parriedReactionOverrides) if (mo.stateCheck.Check(move.character.state) == true) reaction = mo.result[UnityEngine.Random.Range(0, mo.result.Count())];

                    otherHitbox.move.character.DoMoveInterrupt(reaction);

                }

                new MessageCombatMoveHit(this, MoveHitType.Parried, move.character, otherHitbox.move.character, move);

                this.move.AddState("Move Connected");
                move.character.HitOpponent(move);
                hasHit = true;
            }
        }

    }

    /// <summary>
    /// Empty names skip the lookup; a character without CharacterTime silently gets no slow-motion.
    /// </summary>
    void TriggerTimeEvents(Character opponent) {

        if (timeEventUs != string.Empty) {
            var slowmoUs = move.character.GetComponent<CharacterTime>();
            if (slowmoUs) slowmoUs.Trigger(timeEventUs);
        }

        if (timeEventOpponent != string.Empty) {
            var slowmoOpp = opponent.GetComponent<CharacterTime>();
            if (slowmoOpp) slowmoOpp.Trigger(timeEventOpponent);
        }

    }

    void OnDrawGizmos() {

        Gizmos.matrix = transform.localToWorldMatrix;
        Gizmos.color = on ? Color.green : Color.black;
        Gizmos.DrawWireCube(Vector3.zero, Vector3.one);

        if (isHitting) {
            Gizmos.color = Color.red;
            Gizmos.DrawCube(Vector3.zero, Vector3.one);
        }

    }

}

/// <summary>
/// Queued contact; Sort orders by descending priority, and List.Sort is not stable, so equal
/// priorities may swap.
/// </summary>
public struct HitboxPending {
    public Character opponent;
    public int priority;
    public static int Sort(HitboxPending a, HitboxPending b) {
        if (a.priority == b.priority) return 0;
        if (a.priority > b.priority) return -1;
        return 1;
    }
}
