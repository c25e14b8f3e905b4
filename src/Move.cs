/*
 * Runs one move on a character and answers whether a character may perform it. Awake picks a
 * random clip. Start calls Begin when a character is assigned, else removes the object through
 * ObjectPoolController. Begin adds the move's states to the character, recording the
 * non-persistent ones, applies facing and velocity, moves hitboxes onto attack layers and
 * registers with CombatDirector. End, reached directly or from OnDestroy, reports misses,
 * unregisters, removes the recorded states and clears the current move. CanPerformBy gates both
 * player input and AI use, and GetHitResult and GetDeathResult choose follow-up moves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Move : MonoComponent
{
  [HideInInspector]
  public Move prefab;
  [HideInInspector]
  public int version = 1;
  public bool debug;
  [InspectorNote("Gameplay", "")]
  public bool noteGameplay;
  public float damage;
  public bool deathBlow;
  public float inputOverrideStrength = -1f;
  public float interestLevel = -1f;
  public float interestTime = -1f;
  /// <summary>
  /// Each entry adds the state "Move " plus the entry while the move runs; for example, "Strike"
  /// adds "Move Strike".
  /// </summary>
  public string[] type;
  /// <summary>
  /// Added at Begin and removed at End, because AddState records them in states.
  /// </summary>
  public string[] addStates;
  /// <summary>
  /// Added at Begin but not recorded, so they stay on the character after End.
  /// </summary>
  public string[] addStatesPersistent;
  /// <summary>
  /// Each lasts for its own number of seconds and is added only when a character is set.
  /// </summary>
  public StateAndSeconds[] addStatesTemporary;
  public string[] removeStates;
  [InspectorNote("Triggering", "Requirements for this move to fire")]
  public bool noteTrigger;
  public string[] requiredStates;
  /// <summary>
  /// With All, every requiredStates entry must be present; with Any, at least one; other values
  /// skip the check.
  /// </summary>
  public StateRequirement requirement;
  public string[] notInStates;
  public int priority;
  [InspectorNote("Move Canceling", "Doing any of these will stop the move")]
  public bool noteCancel;
  public bool movementWillCancel;
  public bool neutralWillCancel;
  public bool jumpWillCancel;
  public bool dashWillCancel;
  public bool absorbWillCancel;
  [InspectorNote("Character Movement", "Cancellation and facing options")]
  public bool noteMovement;
  public bool allowIfPreviousMissed;
  public bool allowDuringMove;
  public bool allowDirectionChange = true;
  public CharacterFacing forceDirection;
  [InspectorNote("Animation and Results", "Our clips and hit result links")]
  public bool noteAnimations;
  public bool loop;
  [HideInInspector]
  public AnimationClip clip;
  /// <summary>
  /// Awake picks one at random into clip; an empty array only logs a warning and leaves clip unset.
  /// </summary>
  public AnimationClip[] clips;
  public Move[] hitResult;
  public List<MoveResultOverride> hitResultOverrides = new List<MoveResultOverride>();
  public string[] hitResultIgnoreStates = new string[1]
  {
    "Ignoring Strucks"
  };
  public Move[] deathResult;
  public List<MoveResultOverride> deathResultOverrides = new List<MoveResultOverride>();
  public Move opponentSyncMove;
  [HideInInspector]
  public MoveHitbox[] cacheHitboxes;
  [HideInInspector]
  public MoveOpponent[] cacheOpponents;
  [HideInInspector]
  public MovePositionAI cachePosition;
  [HideInInspector]
  public MoveTranslate cacheTranslate;
  [HideInInspector]
  public float sync;
  [HideInInspector]
  public Character character;
  /// <summary>
  /// An effects-only copy skips facing and velocity changes and strips its hitboxes and
  /// translation; at End it keeps the animator clip and the character's current move.
  /// </summary>
  [HideInInspector]
  public bool effectsOnly;
  /// <summary>
  /// When set and holding its own results, its hit or death lists replace the move's.
  /// </summary>
  [HideInInspector]
  public MoveHitbox lastHitbox;
  [InspectorNote("Physics Response", "Momentum/etc related physics options")]
  public bool notePhysics;
  public bool stopCharacterVelocity;
  public bool stopCharacterVelocityX;
  public bool stopCharacterVelocityY;
  [InspectorNote("Camera Action", "Camera directions (-1 = automatic)")]
  public bool noteCamera;
  /// <summary>
  /// Set by Begin when any cached hitbox sits on an attack layer for the owner's layer.
  /// </summary>
  [HideInInspector]
  public bool isAttack;
  /// <summary>
  /// Every state added through AddState, removed from the character at End.
  /// </summary>
  [HideInInspector]
  public List<string> states = new List<string>();
  [HideInInspector]
  public List<string> statesForNextMove = new List<string>();
  /// <summary>
  /// Gathered in OnValidate from the InputType components on this object; a player needs one of
  /// them to trigger.
  /// </summary>
  [HideInInspector]
  public InputType[] inputs;
  [InspectorNote("Reference", "")]
  public bool noteStates;
  [InspectorText("moves.txt", true)]
  public bool textTypes;
  [InspectorText("states.txt", true)]
  public bool textStates;
  /// <summary>
  /// isEnded and isBegun make End and Begin each run at most once.
  /// </summary>
  private bool isEnded;
  private bool isBegun;

  private void OnValidate()
  {
    // Refreshed whenever the editor validates the component, so the serialized inputs stay in step
    // with its InputType components.
    this.inputs = this.GetComponents<InputType>();
    if (!this.debug)
      return;
    Debug.Log("OnValidate: " + this.name + " at version: " + this.version);
  }

  public void Begin()
  {
    if (this.isBegun)
      return;
    this.isBegun = true;
    // Sorting by descending priority lets GetHitResult and GetDeathResult take the first matching
    // override as the highest-priority one.
    this.hitResultOverrides.Sort();
    this.deathResultOverrides.Sort();
    this.AddState("Move");
    foreach (string add in this.addStates)
      this.AddState(add);
    foreach (string statesPersistent in this.addStatesPersistent)
      this.AddStatePersistent(statesPersistent);
    if (this.character)
    {
      foreach (StateAndSeconds stateAndSeconds in this.addStatesTemporary)
        this.character.state.AddTemporary(stateAndSeconds.state, stateAndSeconds.seconds);
    }
    // From here on a character is required; Start only calls Begin when one is set.
    foreach (string type in this.type)
      this.character.state.Add("Move " + type);
    foreach (string state in this.removeStates)
      this.RemoveState(state);
    if (!this.effectsOnly)
    {
      if (this.forceDirection != CharacterFacing.Default)
        this.character.FaceDirection(this.forceDirection);
      if (this.stopCharacterVelocity)
        this.character.rigidbody.velocity = Vector3.zero;
      if (this.stopCharacterVelocityX)
        this.character.rigidbody.velocity = this.character.rigidbody.velocity.SetX(0.0f);
      if (this.stopCharacterVelocityY)
        this.character.rigidbody.velocity = this.character.rigidbody.velocity.SetY(0.0f);
    }
    int layer = this.character.gameObject.layer;
    this.cacheHitboxes = this.GetComponentsInChildren<MoveHitbox>();
    if (this.cacheHitboxes.Length > 0 && !this.effectsOnly)
      this.AddState("Move Hitbox");
    this.cacheTranslate = this.GetComponentInChildren<MoveTranslate>();
    // Effects-only copies strip their hitboxes and translation, and keep none in the cache.
    if (this.effectsOnly)
    {
      foreach (MoveHitbox cacheHitbox in this.cacheHitboxes)
        Object.Destroy(cacheHitbox);
      // Destroy takes effect later, so replacing the array is what keeps the layer loop and End
      // away from the stripped hitboxes.
      this.cacheHitboxes = new MoveHitbox[0];
      if (this.cacheTranslate)
        Object.Destroy(this.cacheTranslate);
    }
    foreach (MoveHitbox cacheHitbox in this.cacheHitboxes)
    {
      // Only hitboxes left on the default layer are retargeted: a player or player no-collide
      // owner moves them to PlayerAttack, an enemy or enemy no-collide owner to EnemyAttack.
      if (cacheHitbox.gameObject.layer == Layers.Default)
      {
        if (layer == Layers.Player || layer == Layers.PlayerNoCollide)
          cacheHitbox.gameObject.layer = Layers.PlayerAttack;
        if (layer == Layers.Enemy || layer == Layers.EnemyNoCollide)
          cacheHitbox.gameObject.layer = Layers.EnemyAttack;
      }
      if (MonoSingleton<CombatDirector>.use.IsAttackLayer(layer, cacheHitbox.gameObject.layer))
        this.isAttack = true;
    }
    MonoSingleton<CombatDirector>.use.MoveBegin(this);
  }

  private void Awake()
  {
    if (this.clips.Length == 0)
    {
      Debug.LogWarning("Move has no clips defined: " + this.name, this);
    }
    else
    {
      this.clip = this.clips[Random.Range(0, this.clips.Length)];
    }
  }

  private void Start()
  {
    // Begin waits for Start, so the character can be assigned after the object is created.
    if (this.character)
      this.Begin();
    else
      ObjectPoolController.Destroy(this.gameObject);
  }

  /// <summary>
  /// Reports a miss only if no cached hitbox has hit: it creates a MessageCombatMoveMissed and adds
  /// the Move Missed state.
  /// </summary>
  public void HitboxOff(MoveHitbox hitbox)
  {
    bool missed = true;
    foreach (MoveHitbox cacheHitbox in this.cacheHitboxes)
    {
      if (cacheHitbox.hasHit)
        missed = false;
    }
    if (!missed)
      return;
    new MessageCombatMoveMissed(this.character, this);
    this.character.state.Add("Move Missed");
  }

  public void CharacterEvent(string name)
  {
    if (!this.character)
      return;
    this.character.PerformEvent(name);
  }

  public void TimeEvent(string name)
  {
    if (!MonoSingleton<TimeDirector>.use)
      Debug.LogWarning("TimeDirector not found.  Add the _Time Director prefab to scene!");
    else
      MonoSingleton<TimeDirector>.use.Trigger(name, this.gameObject);
  }

  /// <summary>
  /// Records the state even without a character, so End removes it later.
  /// </summary>
  public void AddState(string state)
  {
    if (this.character)
      this.character.state.Add(state);
    this.states.Add(state);
  }

  public void AddStatePersistent(string state)
  {
    if (!this.character)
      return;
    this.character.state.Add(state);
  }

  public void RemoveState(string state)
  {
    if (!this.character)
      return;
    this.character.state.Remove(state);
  }

  public void ChangeWeapon(string weapon)
  {
    if (this.character)
      this.character.ChangeToWeapon(weapon);
  }

  /// <summary>
  /// The ragdoll starts after the next fixed step, and only if the character has a Ragdoll
  /// component.
  /// </summary>
  public void GoRagdoll()
  {
    this.StartCoroutine(this.GoRagdollInternal());
  }

  public void KillCharacterNoBake()
  {
    if (this.character)
      this.character.Die(false);
  }

  public void KillCharacterWithBake()
  {
    if (this.character)
      this.character.Die(true);
  }

  public void Disarm(string type) => this.character.Disarm(type);

  /// <summary>
  /// Checks run in order: inputs, then state requirements, then opponents, and the method returns
  /// false as soon as a stage fails.
  /// </summary>
  public bool CanPerformBy(Character testCharacter, bool checkInputs = true)
  {
    if (testCharacter == null)
      return false;
    bool canPerform = false;
    // With checkInputs false, as the AI calls it, the input stage passes at once; otherwise only a
    // player-controlled character without Stop Input can pass, and a non-player always fails.
    if (!checkInputs)
      canPerform = true;
    if (checkInputs && testCharacter.control == CharacterControl.Player && !testCharacter.state.Is("Stop Input"))
    {
      foreach (InputType input in this.inputs)
      {
        // One input is enough if it triggers and the character holds all of its requiredStates.
        if (input.TriggerDown() && testCharacter.state.All(input.requiredStates))
          canPerform = true;
      }
    }
    if (!canPerform)
      return false;
    if (this.debug)
      Debug.Log(this.name + " inputs OK");
    if (this.requirement == StateRequirement.All)
    {
      if (!testCharacter.state.All(this.requiredStates))
        canPerform = false;
    }
    else if (this.requirement == StateRequirement.Any && !testCharacter.state.Any(this.requiredStates))
      canPerform = false;
    if (this.notInStates.Length > 0 && testCharacter.state.Any(this.notInStates))
      canPerform = false;
    if (!canPerform)
      return false;
    if (this.debug)
      Debug.Log(this.name + " states OK");
    if (this.cacheOpponents.Length > 0)
    {
      // Every non-null opponent entry must pass; one failure fails the move.
      foreach (MoveOpponent cacheOpponent in this.cacheOpponents)
      {
        if (!cacheOpponent)
          continue;
        // A grapple opponent needs a grabbed character holding all opponentStates.
        if (cacheOpponent.grappleRequired)
        {
          if (testCharacter.grapple.grabbing == null)
            canPerform = false;
          else if (!testCharacter.grapple.grabbing.character.state.All(cacheOpponent.opponentStates))
            canPerform = false;
        }
        else
        {
          // The sweep starts at the marker's local offset placed in the tester's space, pulled
          // back 3 units on z, and runs 6 units forward. A marker at z 0 therefore covers z from
          // -3 to 3, plus the radius.
          Vector3 sweepStart = testCharacter.transform.TransformPoint(cacheOpponent.transform.localPosition);
          sweepStart.z -= 3f;
          int[] layerArray = new int[1]
          {
            MonoSingleton<CombatDirector>.use.GetOpponentLayer(testCharacter.gameObject.layer)
          };
          int layerMask = Layers.CreateInclusiveMask(layerArray);
          RaycastHit[] raycastHitArray = Physics.SphereCastAll(sweepStart, cacheOpponent.radius, Vector3.forward, 6f, layerMask);
          if (raycastHitArray.Length > 0)
          {
            bool opponentFound = false;
            foreach (RaycastHit raycastHit in raycastHitArray)
            {
              Character opponent = raycastHit.collider.GetComponent<Character>();
              // One hit holding all opponentStates is enough; an empty list accepts any hit.
              if (cacheOpponent.opponentStates.Length > 0)
              {
                if (opponent.state.All(cacheOpponent.opponentStates))
                  opponentFound = true;
              }
              else if (cacheOpponent.opponentStates.Length == 0)
                opponentFound = true;
            }
            if (!opponentFound)
              canPerform = false;
          }
          else
            canPerform = false;
        }
      }
    }
    return canPerform;
  }

  private IEnumerator GoRagdollInternal()
  {
    yield return Yielders.FixedUpdate;
    if (this.character)
    {
      Ragdoll ragdoll = this.character.GetComponent<Ragdoll>();
      if (ragdoll)
        ragdoll.BeginRagdoll();
    }
  }

  /// <summary>
  /// Destroying the move runs End, so states and registration are cleared even without an explicit
  /// End call.
  /// </summary>
  private void OnDestroy() => this.End();

  /// <summary>
  /// Uses the last hitbox's lists when it has its own results. The first override whose state check
  /// passes picks a random result from its list; otherwise a random hitResult entry is returned.
  /// The hitbox's override list is used in its stored order, since Begin sorts only the move's
  /// lists, and the final pick needs a non-empty array.
  /// </summary>
  public Move GetHitResult(Character testCharacter)
  {
    Move[] hitResult = this.hitResult;
    List<MoveResultOverride> moveResultOverrideList = this.hitResultOverrides;
    if (this.lastHitbox != null && this.lastHitbox.hitResult.Length > 0)
    {
      hitResult = this.lastHitbox.hitResult;
      moveResultOverrideList = this.lastHitbox.hitResultOverrides;
    }
    foreach (MoveResultOverride moveResultOverride in moveResultOverrideList)
    {
      if (moveResultOverride.stateCheck.Check(testCharacter.state, true))
      {
        Move[] result = moveResultOverride.result;
        return result[Random.Range(0, result.Length)];
      }
    }
    return hitResult[Random.Range(0, hitResult.Length)];
  }

  public Move GetDeathResult(Character testCharacter)
  {
    Move[] deathResult = this.deathResult;
    List<MoveResultOverride> moveResultOverrideList = this.deathResultOverrides;
    if (this.lastHitbox != null && this.lastHitbox.deathResult.Length > 0)
    {
      deathResult = this.lastHitbox.deathResult;
      moveResultOverrideList = this.lastHitbox.deathResultOverrides;
    }
    foreach (MoveResultOverride moveResultOverride in moveResultOverrideList)
    {
      if (moveResultOverride.stateCheck.Check(testCharacter.state, true))
      {
        Move[] result = moveResultOverride.result;
        return result[Random.Range(0, result.Length)];
      }
    }
    // Unlike hit results, an empty death list gives null.
    return deathResult.Length == 0 ? null : deathResult[Random.Range(0, deathResult.Length)];
  }

  public void End()
  {
    if (this.isEnded)
      return;
    this.isEnded = true;
    foreach (MoveHitbox cacheHitbox in this.cacheHitboxes)
    {
      // Hitboxes still on go through HitboxOff, so a move that ends before any hit reports a miss.
      if (cacheHitbox && cacheHitbox.on)
        this.HitboxOff(cacheHitbox);
    }
    // Only moves that threw a hitbox pass a connected or missed state on to the next move.
    if (this.character && this.character.state.Is("Move Hitbox Thrown"))
      this.statesForNextMove.Add(this.character.state.Is("Move Connected") ? "Last Move Connected" : "Last Move Missed");
    if (MonoSingleton<CombatDirector>.use)
      MonoSingleton<CombatDirector>.use.MoveEnd(this);
    new MessageCombatMoveFinished(this.character, this);
    if (!this.effectsOnly && this.character != null && this.character.animator != null)
      this.character.animator.RemoveClip(this.clip);
    if (!this.character)
      return;
    foreach (string state in this.states)
      this.character.state.Remove(state);
    foreach (string type in this.type)
      this.character.state.Remove("Move " + type);
    this.character.state.Remove("Move");
    this.character.state.Remove("Move Hitbox");
    if (this.effectsOnly)
      return;
    this.character.currentMove = null;
  }

  public void Log(string text)
  {
    if (!this.debug)
      return;
    Debug.Log("MOVE " + this.name + ": " + text + "(" + Time.time + ")");
  }

  public void PlaySound(string name)
  {
    AudioController.Play(name, this.transform.position, null);
  }

  public void GlobalTest(string data)
  {
    new MessageGlobalTest(data);
  }
}
