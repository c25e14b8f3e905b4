/*
 * Drives one fighting character. Awake wires up the sibling components, spawns gear pieces onto
 * hook transforms and seeds the State component with string flags, which the rest of the class
 * then adds and removes. Moves run as coroutines through DoMove: it instantiates a Move prefab
 * under the character, carries states over from the previous move, plays the move's clip on a high
 * animation layer for the clip's length, and then either ends and destroys the move or restarts it
 * if it loops. HitByMove turns an incoming hit into a block, a broken state, a death or a
 * hit-reaction move. A death bakes the skinned meshes into static copies that use the dead
 * materials. ChangeToWeapon swaps hook pieces and pushes the weapon's moves, animations and
 * movement values into the related components.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Character : MonoComponent
{
	public bool debug = false;

	[InspectorNote("Character State", "States added with \"Character\" prefix.")]
	public bool noteStates = false;

	/// <summary>
	/// Awake turns this value into the state "Control " plus its string form.
	/// </summary>
	public CharacterControl control;
	/// <summary>
	/// Awake adds each entry as a state prefixed with "Character ".
	/// </summary>
	public string[] states;

	[InspectorNote("Character Stats", "Health, mental state...")]
	public bool noteStats = false;

	/// <summary>
	/// Awake copies this value into initialHealth, so the inspector value acts as the maximum that
	/// ChangeHealth caps at.
	/// </summary>
	public float health = 100f;
	[NonSerialized] public float initialHealth;
	/// <summary>
	/// Smooth time that FixedUpdate passes to SmoothDamp while pulling hostility back toward zero.
	/// </summary>
	public float hostilityResetTime = 5f;
	/// <summary>
	/// AddHostility floors this at -1 but sets no upper bound.
	/// </summary>
	public float hostility = 0f;
	/// <summary>
	/// Set once a killing hit lands. After that HitByMove ignores further hits, and every later
	/// move gets the "Dead" state.
	/// </summary>
	bool isDead = false;

	[InspectorNote("Character Appearance", "Props, material swaps")]
	public bool noteAppearance = false;
	public CharacterHook[] hooks;
	public CharacterDeathMaterial[] deadMaterials;

	public Move moveWakeUp;
	public Move moveWakeUpBroken;

	// These will be assigned (based on combat ability) by the Character itself, rather than in the inspector.
	[NonSerialized] public Move _moveWakeUpEscape;
	[NonSerialized] public Move _moveWakeUpAttack;

	/// <summary>
	/// PerformEvent compares this against a roll in [0, 1]. At 0.5, the escape version is picked
	/// about half the time, unless a later check overrides it.
	/// </summary>
	[NonSerialized] public float _chanceWakeUpEscape = 0.5f;
	[NonSerialized] public float _chanceWakeUpAttack;

	[InspectorNote("Global Variance", "Fastness alters all movement/animation speed")]
	public bool noteFastness = false;

	/// <summary>
	/// Awake scales this by 1 plus a random amount in [-fastnessRandomize, fastnessRandomize]. With
	/// 0.1, a value of 1 ends up between 0.9 and 1.1.
	/// </summary>
	public float fastness = 1f;
	public float fastnessRandomize = 0.1f;

	[InspectorNote("Tweaks", "Speed thresholds and things")]
	public bool noteTweaks = false;

	/// <summary>
	/// FixedUpdate sets "No Movement X" or "No Movement Y" while the absolute rigidbody speed on
	/// that axis is below the matching threshold.
	/// </summary>
	public float noMovementThresholdX = 0.8f;
	public float noMovementThresholdY = 0.8f;

	[InspectorNote("Internal", "")]
	public bool noteInternal = false;

	public Move currentMove;
	public Move currentMovePrefab { get { return currentMove ? currentMove.prefab : null; } }
	/// <summary>
	/// Taken from the CombatDirector count in Awake and prefixed to the object name, which makes
	/// log lines tell characters apart.
	/// </summary>
	[NonSerialized] public int id;
	[NonSerialized] public string currentWeapon = string.Empty;
	[NonSerialized] public Ragdoll ragdoll;
	[NonSerialized] public CharacterAnimator animator;
	[NonSerialized] public State state;
	[NonSerialized] public Grapple grapple;
	[NonSerialized] public CharacterTime time;
	[NonSerialized] public CharacterGear gear;
	[NonSerialized] public CharacterCombat combat;
	[NonSerialized] public Combatant combatant;
	[NonSerialized] public CharacterMoveHistory moveHistory;
	/// <summary>
	/// The next three references are the targets that FaceDirection(CharacterFacing) turns toward
	/// or away from.
	/// </summary>
	[NonSerialized] public Character lastOpponent;
	[NonSerialized] public MoveHitbox lastHitbox;
	[NonSerialized] public Collider lastWall;
	/// <summary>
	/// Set by a landed hit. DoMove reads it to tag each new move with "Struck" states.
	/// </summary>
	public Move hitByMove;
	public bool isReversed = false;
	[NonSerialized] public float currentAnimationTime = 0f;
	[NonSerialized] public int frameLastMove = 0;
	[NonSerialized] public string currentAnimation = string.Empty;
	[NonSerialized] public Vector3 groundPosition = Vector3.zero;
	[NonSerialized] public CharacterShadow shadow;
	[NonSerialized] public OnHitFlash flash;
	[NonSerialized] public CharacterMoveStatus moveStatus = CharacterMoveStatus.None;
	/// <summary>
	/// Keyed by the original material name with ordinal comparison. Bake uses it to swap in dead
	/// versions.
	/// </summary>
	private Dictionary<string, Material> deadMaterialsLookup = new Dictionary<string, Material>(StringComparer.Ordinal);
	private float hostilityVelocity;
	/// <summary>
	/// Filled by TrackDetach. Each entry is told to DoTracking whenever a move's clip starts.
	/// </summary>
	private List<Detach> detached = new List<Detach>();
	/// <summary>
	/// SetVisible toggles these renderers. Renderers carrying DisableRenderer are never added.
	/// </summary>
	private List<Renderer> renderers = new List<Renderer>();

	private void Awake()
	{
		// Destroy takes effect later in the frame, so the return is what stops the rest of the
		// setup from running on this object.
		if (this.tag == "Editor Only")
		{
			GameObject.Destroy(this.gameObject);
			return;
		}

		this.id = MonoSingleton<CombatDirector>.use.count;
		this.name = "(" + this.id + ") " + this.name;

		// An existing CharacterGear keeps its own hooks. Otherwise a new one takes this
		// component's hooks, and from then on all hook access goes through gear.hooks.
		this.gear = this.GetComponent<CharacterGear>();
		if (!this.gear)
		{
			this.gear = this.gameObject.AddComponent<CharacterGear>();
			this.gear.hooks = this.hooks;
			this.hooks = null;	// Delete the hooks variable, we're done with it.
		}

		this.currentWeapon = string.Empty;
		this.initialHealth = this.health;
		this.fastness *= 1 + UnityEngine.Random.Range(-this.fastnessRandomize, this.fastnessRandomize);

		// Cache renderers, et cetera...
		foreach (Renderer r in this.GetComponentsInChildren<Renderer>())
			if (r.GetComponent<DisableRenderer>() == null)
				this.renderers.Add(r);

		// Hooks missing a piece or a parent are skipped. Each spawned piece is kept as hook.clone
		// so that weapon swaps, Bake and Disarm can find it later.
		foreach (CharacterHook hook in this.gear.hooks)
		{
			if (hook.piece && hook.parent)
			{
				Transform newPiece = MonoBehaviour.Instantiate(hook.piece) as Transform;
				hook.clone = newPiece;

				Helpers.SetParentAndPosition(newPiece, hook.parent);
				newPiece.localScale = Vector3.one;

				foreach (Renderer r in newPiece.GetComponentsInChildren<Renderer>())
					if (r.GetComponent<DisableRenderer>() == null)
						this.renderers.Add(r);
			}
		}

		// Assigning through the indexer means a repeated material name keeps the last pair.
		foreach (CharacterDeathMaterial pair in this.deadMaterials)
			this.deadMaterialsLookup[pair.material.name] = pair.deadVersion;

		this.animator = this.GetComponentInChildren<CharacterAnimator>();
		this.ragdoll = this.GetComponent<Ragdoll>();
		this.combatant = this.GetComponent<Combatant>();
		this.state = this.GetComponent<State>();
		this.state.Add("Rifle Loaded");
		this.grapple = this.GetComponent<Grapple>();
		this.time = this.GetComponent<CharacterTime>();

		this.combat = this.GetComponent<CharacterCombat>();
		this.shadow = this.GetComponentInChildren<CharacterShadow>();
		this.flash = this.GetComponent<OnHitFlash>();

		// Only the sign of x matters: a negative x faces left, and zero or positive faces right.
		// This call must come after state is fetched, because FaceDirection adds facing states.
		this.FaceDirection(this.transform.forward);

		this.state.Add("Healthy");
		this.state.Add("Alive");
		this.state.Add("Control " + this.control);

		foreach (string state in this.states)
			this.state.Add("Character " + state);
	}

	public void RecordAnimation(string animation)
	{
		// Nothing is tracked without a ReplayRecorder. Repeating the current name is ignored, so
		// listeners only hear about changes, stamped with time since level load.
		if (!MonoSingleton<ReplayRecorder>.exists)
			return;

		if (this.currentAnimation == animation)
			return;

		this.currentAnimation = animation;
		this.currentAnimationTime = Time.timeSinceLevelLoad;
		this.gameObject.BroadcastMessage("OnRecordAnimation", animation, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Linear search that returns the first hook with a matching name, or null when there is no
	/// gear or no hooks.
	/// </summary>
	private CharacterHook GetCharacterHookByName(string name)
	{
		if (this.gear == null || this.gear.hooks == null)
			return null;

		foreach (CharacterHook hook in this.gear.hooks)
		{
			if (hook.name == name)
				return hook;
		}

		return null;
	}

	/// <summary>
	/// The amount is subtracted, so a negative amount heals. Healing is capped at initialHealth,
	/// and there is no lower bound. Example: health 90, initial 100, ChangeHealth(-20) gives 110,
	/// which is cut to 100.
	/// </summary>
	public void ChangeHealth(float amount)
	{
		this.health -= amount;
		if (this.health > this.initialHealth)
			this.health = this.initialHealth;
	}
	
	public void SetVisible(bool visible)
	{
		// The null test skips renderers that have since been destroyed, such as those from gear
		// replaced by ChangeToWeapon.
		foreach (Renderer r in this.renderers)
			if (r)
				r.enabled = visible;
	}
	
	private void FixedUpdate()
	{
		// Flags below are recomputed every physics step, so they always reflect the current
		// velocity and whether a move is active.
		this.hostility = Mathf.SmoothDamp(this.hostility, 0f, ref this.hostilityVelocity, this.hostilityResetTime);

		if (Mathf.Abs(this.rigidbody.velocity.x) < this.noMovementThresholdX)
			this.state.Add("No Movement X");
		else
			this.state.Remove("No Movement X");

		if (Mathf.Abs(this.rigidbody.velocity.y) < this.noMovementThresholdY)
			this.state.Add("No Movement Y");
		else
			this.state.Remove("No Movement Y");

		if (this.currentMove)
			this.state.Remove("No Move");
		else
			this.state.Add("No Move");

		// The debug component is added lazily, and only once, because it is checked before adding.
		if (this.debug && this.GetComponent<CharacterDebug>() == null)
			this.gameObject.AddComponent<CharacterDebug>();
	}

	public float GetHealthPercent()
	{
		// Clamped to [0, 1]. Health -20 with initial 100 gives -0.2, which reads as 0.
		return Mathf.Clamp01(this.health / this.initialHealth);
	}

	public int GetLayerOpponent()
	{
		// Any layer other than Player is treated as an enemy-side character.
		if (this.gameObject.layer == Layers.Player)
			return Layers.Enemy;
		else
			return Layers.Player;
	}

	/// <summary>
	/// Fire-and-forget: the caller returns before the move finishes.
	/// </summary>
	public void DoMoveInterrupt(Move prefabMove, bool effectsOnly = false)
	{
		this.StartCoroutine(this.DoMove(prefabMove, effectsOnly));
	}

	/// <summary>
	/// Waits for the whole move, because it yields on the inner coroutine.
	/// </summary>
	public IEnumerator DoMove(Move prefabMove, bool effectsOnly = false)
	{
		yield return this.StartCoroutine(this.DoMove(prefabMove, null, effectsOnly));
	}

	public IEnumerator DoMove(Move prefabMove, AnimationClip clip, bool effectsOnly = false)
	{
		if (prefabMove == null)
		{
			Debug.LogWarning("Trying to do null move: " + this.name, this);
			yield break;
		}

		if (this.debug)
			this.Log("Doing move: " + prefabMove.name, false, prefabMove);

		// A ragdolled character starts no moves.
		if (this.ragdoll && this.ragdoll.isRagdoll)
			yield break;

		this.state.Remove("Fresh Airborne");

		// Apply combat overrides.
		prefabMove = this.combatant.GetOverride(prefabMove);

		// statesForNextMove is read before End runs and the old instance is destroyed.
		// Effects-only moves leave the current move untouched and carry nothing over.
		List<string> statesCarryOver = new List<string>();
		if (this.currentMove && !effectsOnly)
		{
			ObjectPoolController.Destroy(this.currentMove.gameObject);
			List<string> statesForNextMove = this.currentMove.statesForNextMove;
			this.currentMove.End();

			foreach (string state in statesForNextMove)
				statesCarryOver.Add(state);
		}

		this.moveStatus = CharacterMoveStatus.DoingMove;

		// Inherit rotation and position from parent, could enable vehicle movement!
		Move move = MonoBehaviour.Instantiate(prefabMove, this.transform.position, this.transform.rotation) as Move;
		move.transform.localScale = this.transform.localScale;
		move.prefab = prefabMove;
		Helpers.SetParentAndPosition(move.transform, this.transform);
		move.character = this;
		move.effectsOnly = effectsOnly;
		this.frameLastMove = MonoGlobal<Global>.use.frameFixedUpdate;
        foreach (string state in statesCarryOver)
			move.AddState(state);

		// Each type name T on the striking move becomes "Struck By Move T", and each type on its
		// last hitbox becomes "Struck By Hit T".
		if (this.hitByMove)
		{
			move.AddState("Struck");

			foreach (string type in this.hitByMove.type)
				move.AddState("Struck By Move " + type);

			if (this.hitByMove.lastHitbox)
				foreach (string type in this.hitByMove.lastHitbox.type)
					move.AddState("Struck By Hit " + type);
		}

		if (this.isDead)
			move.AddState("Dead");
			
		// Begin runs only after every carried-over, struck and dead state is on the move.
		move.Begin();

		if (clip == null)
			clip = move.clip;

		// Effects-only moves never become currentMove, so later moves do not end them.
		if (!effectsOnly)
			this.currentMove = move;

		this.gameObject.BroadcastMessage("OnDoMove", move, SendMessageOptions.DontRequireReceiver);
		new MessageCombatMoveTriggered(this, move);

		// Hack to allow a few frames of multiple move states.
		if (effectsOnly)
		{
			yield return Yielders.FixedUpdate;
			yield return Yielders.FixedUpdate;
			yield return Yielders.FixedUpdate;
		}

		else
		{
			// This prevents playing animations while moves are playing (walking while attacking, etc.).
			AnimationState clipState = this.animator.AddClip(clip);
			clipState.layer = 10;

			this.RecordAnimation(clip.name);

			// Stop then play will prevent Legacy Animation glitches.
			this.animator.animation.Stop();
			this.animator.animation.Play(clip.name);
			this.animator.animation.Sample();

			foreach (Detach detach in this.detached)
				if (detach)
					detach.DoTracking();

			// Time advances by the fixed step scaled by the clip state's speed. A 1 s clip at
			// speed 2 with a 0.02 s step takes 25 steps. If the state is gone, speed 1 is assumed.
			float waited = 0f;
			while (waited < clip.length)
			{
				float speed = 1f;
				if (clipState)
					speed = clipState.speed;

				waited += Time.fixedDeltaTime * speed;
				yield return Yielders.FixedUpdate;
			}
		}

		// Cleanup is skipped when the instance is gone or a different prefab is attached, meaning
		// a newer move or a cancel already took over.
		if (move && move.prefab == prefabMove)
		{
			if (this.debug)
				this.Log("Move completed: " + move.name);

			// The looped move replaces this one and ends it itself, so nothing is left to clean up.
			if (move.loop)
			{
				// The new DoMove finds this instance as currentMove and ends and destroys it
				// there.
				StartCoroutine(DoMove(move.prefab));
				yield break;
			}

			// Both flags are captured before End and destruction, for the input rechecks below.
			bool wasBlocking = this.state.Is("Blocking");
			bool wasGrabbing = this.state.Is("Grabbing");

			move.End();
			ObjectPoolController.Destroy(move.gameObject);
            this.moveStatus = CharacterMoveStatus.None;

			// Hacky way to fix input flicker bug.
			if (wasBlocking && this.GetComponent<PlayerBlock>())
				this.GetComponent<PlayerBlock>().BlockInputCheck();

			// Same as above.
			if (wasGrabbing && this.GetComponent<Grapple>())
				this.GetComponent<Grapple>().GrabCheck();
		}
	}

	public void ChangeToWeapon(string name)
	{
		// Re-selecting the same weapon does nothing, not even the switch message.
		if (this.currentWeapon == name)
			return;

		if (this.state)
		{
			// The old weapon's state gives way to the new one's.
			this.state.Remove("Weapon " + this.currentWeapon);
			this.state.Add("Weapon " + name);
		}

		// The message is built before currentWeapon changes, so it sees both the old and the new
		// name.
		new MessageCombatWeaponSwitched(this, this.currentWeapon, name);
		this.currentWeapon = name;

		DataWeapon weapon = MonoSingleton<CombatDirector>.use.GetWeaponByName(name);
		// By this point the weapon state and currentWeapon already hold the new name, while gear,
		// moves and speeds stay as before.
		if (weapon == null)
		{
			Debug.LogWarning("Unknown weapon: " + name);
			return;
		}

		List<Transform> transforms = new List<Transform>();

		// Replacements whose name matches no hook are skipped. A replacement without a piece just
		// empties the hook.
		foreach (CharacterHookReplace replace in weapon.hookReplace)
		{
			CharacterHook hook = GetCharacterHookByName(replace.name);

			if (hook != null)
			{
				// Remove the previous clones.
				if (hook.clone)
					ObjectPoolController.Destroy(hook.clone.gameObject);

				foreach (Transform t in hook.parent)
					ObjectPoolController.Destroy(t.gameObject);

				if (replace.piece)
				{
					Transform newPiece = MonoBehaviour.Instantiate(replace.piece) as Transform;
					hook.clone = newPiece;
					// Only newly spawned pieces are collected, and they go to the hit flash below.
					transforms.Add(newPiece);

					Helpers.SetParentAndPosition(newPiece, hook.parent);
					newPiece.localScale = Vector3.one;

					if (MonoSingleton<ReplayRecorder>.use)
						this.gameObject.SendMessage("OnRecordGear", new string[] {replace.piece.name, hook.parent.name}, SendMessageOptions.DontRequireReceiver);

					// Old renderers stay in the list. SetVisible skips them once they are
					// destroyed.
					foreach (Renderer r in newPiece.GetComponentsInChildren<Renderer>())
						if (r.GetComponent<DisableRenderer>() == null)
							this.renderers.Add(r);
				}
			}
		}

		if (this.combat)
			this.combat.openingMoves = new List<Move>(weapon.openingMoves).ToArray();

		if (this.animator)
			this.animator.RegisterAnimations(weapon.animations);

		if (this.flash)
			this.flash.RegisterTransforms(transforms);

		Player player = this.GetComponent<Player>();
		if (player)
		{
			player.runSpeed = weapon.runSpeed;
			player.airSpeed = weapon.airSpeed;
			player.alwaysDashForward = weapon.alwaysDashForward;
			player.dashForwardGround = weapon.dashForwardGround;
			player.dashBackwardGround = weapon.dashBackwardGround;
			player.dashForwardAir = weapon.dashForwardAir;
			player.dashBackwardAir = weapon.dashBackwardAir;
			player.GetComponent<PlayerBlock>().blockParryWindow = weapon.blockParryWindow;
		}

		if (this.combatant)
		{
			this.combatant.moveOverrides = weapon.moveOverrides;
			this.combatant.moveBlockGrounded = weapon.moveBlockGrounded;
			this.combatant.moveBlockAirborne = weapon.moveBlockAirborne;
			this.combatant.moveBlockGroundedStruck = weapon.moveBlockGroundedStruck;
			this.combatant.moveBlockAirborneStruck = weapon.moveBlockAirborneStruck;
		}

		if (this.grapple)
			this.grapple.moveGrabbing = weapon.moveGrabbing;
	}

	public void PerformEvent(string name)
	{
		// "WakeUp" is the only event handled, and it is blocked while "Stop Input" is set.
		if (name == "WakeUp")
		{
			if (this.state.Is("Stop Input"))
				return;

			Move versionWakeUp = this.moveWakeUp;

			// Later checks overwrite earlier picks, so the priority is broken, then attack, then
			// escape, then the default. Example: not broken, both rolls pass, so the attack
			// version wins.
			if (UnityEngine.Random.Range(0f, 1f) <= this._chanceWakeUpEscape && !this.state.Is("Broken") && this._moveWakeUpEscape != null)
				versionWakeUp = this._moveWakeUpEscape;

			if (!this.state.Is("Broken") && this._moveWakeUpAttack != null && UnityEngine.Random.Range(0f, 1f) <= this._chanceWakeUpAttack)
				versionWakeUp = this._moveWakeUpAttack;

			if (this.state.Is("Broken") && this.moveWakeUpBroken)
				versionWakeUp = this.moveWakeUpBroken;

			if (versionWakeUp)
				StartCoroutine(DoMove(versionWakeUp));
		}
	}

	public void CancelCurrentMove()
	{
		// Stops the move's clip, then releases the move the same way DoMove does when it replaces
		// one.
		if (!this.currentMove)
			return;

		this.animator.animation.Stop(this.currentMove.clip.name);
		ObjectPoolController.Destroy(this.currentMove.gameObject);
		this.currentMove.End();
		this.moveStatus = CharacterMoveStatus.None;
	}
	
	public Vector2 GetFacingDirection()
	{
		return this.isReversed ? Vector2.right * -1 : Vector2.right;
	}
	
	public void FaceDirection(float direction)
	{
		// Zero counts as facing right. The flags are kept in sync with isReversed.
		if (direction < 0)
		{
			this.transform.right = Vector3.right * -1;
			this.isReversed = true;
			this.state.Add("Facing Left");
			this.state.Remove("Facing Right");
		}
		else
		{
			this.transform.right = Vector3.right;
			this.isReversed = false;
			this.state.Add("Facing Right");
			this.state.Remove("Facing Left");
		}
	}

	public void FaceDirection(Vector3 direction)
	{
		this.FaceDirection(direction.x);
	}

	public void FaceDirection(CharacterFacing facing)
	{
		// Opponent and hitbox targets apply only when that reference exists. Any other facing
		// value leaves the direction unchanged. Example: opponent at x 3, self at x 5, so 3 - 5 =
		// -2 and the character faces left.
		if (facing == CharacterFacing.Left)
			this.FaceDirection(-1f);
		else if (facing == CharacterFacing.Right)
			this.FaceDirection(1f);
		else if (facing == CharacterFacing.LastOpponent && this.lastOpponent)
			this.FaceDirection(this.lastOpponent.transform.position.x - this.transform.position.x);
		else if (facing == CharacterFacing.LastHitbox && this.lastHitbox)
			this.FaceDirection(this.lastHitbox.transform.position.x - this.transform.position.x);
		else if (facing == CharacterFacing.LastOpponentAway && this.lastOpponent)
			this.FaceDirection(this.transform.position.x - this.lastOpponent.transform.position.x);
		else if (facing == CharacterFacing.LastWall)
			this.FaceDirection(this.lastWall.transform.position.x - this.transform.position.x);
		else if (facing == CharacterFacing.LastWallAway)
			this.FaceDirection(this.transform.position.x - this.lastWall.transform.position.x);
	}

	public IEnumerator HitByMove(Move move)
	{
		// Dead characters ignore all further hits.
		if (this.isDead)
			yield break;

		this.lastOpponent = move.character;
		this.lastHitbox = move.lastHitbox;

		Blocker blocker = this.GetComponentInChildren<Blocker>();
		// A child Blocker is tried first. If it does not block but the attacker broke it, the move
		// is tagged "Block Breaker" and the hit goes on to be checked against the "Blocking"
		// state.
		if (move.lastHitbox.blockable && blocker)
		{
			if (blocker.BlocksAgainst(move.lastHitbox))
			{
				if (this.state.Is("Grounded"))
				{
					if (blocker.moveBlockGroundedStruck)
						this.StartCoroutine(this.DoMove(blocker.moveBlockGroundedStruck));
				}
				else
				{
					if (blocker.moveBlockAirborneStruck)
						this.StartCoroutine(this.DoMove(blocker.moveBlockAirborneStruck));
				}
				move.AddState("Move Blocked");
				new MessageCombatMoveHit(this.lastHitbox, MoveHitType.Blocked, move.character, this, move);
				yield break;
			}

			if (blocker.DidAttackerBreakBlock(move.lastHitbox))
				move.AddState("Block Breaker");
		}

		// State-based blocking uses the combatant's struck moves, picked by "Grounded" just like
		// the Blocker path.
		if (move.lastHitbox.blockable && this.state.Is("Blocking"))
		{
			if (this.state.Is("Grounded"))
			{
				if (this.combatant && this.combatant.moveBlockGroundedStruck)
					this.StartCoroutine(this.DoMove(this.combatant.moveBlockGroundedStruck));
			}
			else
			{
				if (this.combatant && this.combatant.moveBlockAirborneStruck)
					this.StartCoroutine(this.DoMove(this.combatant.moveBlockAirborneStruck));
			}
			move.AddState("Move Blocked");
			new MessageCombatMoveHit(this.lastHitbox, MoveHitType.Blocked, move.character, this, move);
			yield break;
		}

		this.hitByMove = move;
		// Damage is subtracted directly, with no cap at initialHealth.
		this.health -= move.damage;
		new MessageCombatMoveHit(this.lastHitbox, MoveHitType.Landed, move.character, this, move);

		// Broken triggers on the first drop strictly below zero. Health landing on exactly 0 does
		// not break, though a death blow can still kill.
		if (this.health < 0f && !this.state.Is("Broken"))
		{
			this.state.Add("Broken");
			this.state.Remove("Healthy");
			this.state.Remove("Ignoring Strucks");
			this.gameObject.SendMessage("OnBroken", move, SendMessageOptions.DontRequireReceiver);
			new MessageCombatBroken(move.character, this, move);
			this.animator.animation.cullingType = AnimationCullingType.AlwaysAnimate;
		}

		// When killed.
		// Kicked / dizzy super special case.
		if ((move.deathBlow && this.health <= 0f) || (this.state.Is("Dizzy") && this.hitByMove.lastHitbox && !Mathf.Approximately(this.hitByMove.damage, 0f) && this.hitByMove.lastHitbox.hitboxType == HitboxType.Hit))
		{
			this.isDead = true;
			this.gameObject.SendMessage("OnKilled", move, SendMessageOptions.DontRequireReceiver);
			new MessageCombatKilled(move.character, this, move);

			if (move.deathResult.Length > 0)
			{
				Move deathMove = move.GetDeathResult(this);
				// The death move is awaited, so the bake captures the pose it leaves behind.
				yield return this.StartCoroutine(this.DoMove(deathMove));
			}
			else
			{
				Debug.LogError("MOVE HAS NO DEATH RESULT: " + move.name, move);
				// Pauses the editor, then the character still dies without a death move.
				Debug.Break();
			}

			this.Die(true);
			yield break;
		}

		// When hit normally.
		if (move.hitResult.Length > 0)
		{
			Move hitMove = move.GetHitResult(this);
			if (this.debug)
				this.Log("Hit result is " + hitMove.name);
			// If any hitResultIgnoreStates is present, the reaction plays effects-only and leaves
			// the current move running.
			bool effectsOnly = this.state.Any(move.hitResultIgnoreStates);
			this.StartCoroutine(this.DoMove(hitMove, null, effectsOnly));
		}

		// Only normal hits reach this point. Blocks and kills return earlier.
		this.gameObject.SendMessage("OnHitBy", move, SendMessageOptions.DontRequireReceiver);
	}

	public void Die(bool bake = true)
	{
		// Baking leaves a static copy in the scene before the character itself is released.
		if (bake)
			this.Bake();

		ObjectPoolController.Destroy(this.gameObject);
	}

	public void HitOpponent(Move move)
	{
		gameObject.SendMessage("OnHitOpponent", move, SendMessageOptions.DontRequireReceiver);
	}

	public void AddHostility(float change)
	{
		this.hostility += change;
		// Floored at -1. FixedUpdate then drifts the value back toward 0.
		if (this.hostility < -1)
			this.hostility = -1;
	}

	/// <summary>
	/// Builds an unparented object holding a baked mesh and material copy for each skinned mesh,
	/// plus a duplicate of each gear clone. Meshes are freed by DeleteMeshOnDestroy.
	/// </summary>
	public GameObject Bake()
	{
		GameObject r = new GameObject("Baked: " + this.name);

		foreach (SkinnedMeshRenderer smr in this.gameObject.GetComponentsInChildren<SkinnedMeshRenderer>())
		{
			GameObject g = new GameObject("Baked: " + smr.name);
			GameObject.Destroy(g.GetComponent<Collider>());

			g.transform.position = smr.transform.position;
			g.transform.rotation = smr.transform.rotation;
			g.transform.parent = r.transform;

			MeshFilter filter = g.AddComponent<MeshFilter>();

			Mesh m = new Mesh();
			filter.mesh = m;

			g.AddComponent<MeshRenderer>();
			smr.BakeMesh(m);

			g.GetComponent<Renderer>().material = new Material(smr.sharedMaterial);
			g.AddComponent<DeleteMeshOnDestroy>().mesh = m;
		}

		foreach (CharacterHook hook in this.gear.hooks)
		{
			if (hook.clone)
			{
				GameObject g = MonoBehaviour.Instantiate(hook.clone.gameObject) as GameObject;
				g.transform.position = hook.clone.transform.position;
				g.transform.rotation = hook.clone.transform.rotation;
				g.name = "Baked: " + hook.clone.name;
				g.transform.parent = r.transform;
			}
		}

		foreach (Renderer renderer in r.GetComponentsInChildren<Renderer>())
		{
			// Unity appends " (Instance)" to the names of instantiated materials. Stripping it
			// lets the names match the keys built from the original materials.
			string name = renderer.material.name.Replace(" (Instance)", string.Empty).Replace(" (Instance)", string.Empty);
			if (this.deadMaterialsLookup.ContainsKey(name))
				renderer.material = new Material(this.deadMaterialsLookup[name]);
		}

		return r;
	}

	public void Disarm(string type = "")
	{
		foreach (CharacterHook hook in this.gear.hooks)
		{
			if (!hook.clone)
				continue;

			DisarmablePiece disarm = hook.clone.GetComponent<DisarmablePiece>();
			if (disarm && disarm.prefabReplacement)
			{
				// An empty type disarms every disarmable piece. Otherwise only pieces of that type
				// are disarmed.
				if (type == string.Empty || type == disarm.type)
				{
					Transform t = MonoBehaviour.Instantiate(disarm.prefabReplacement) as Transform;
					t.position = hook.clone.position;
					t.rotation = hook.clone.rotation;

					if (t.GetComponent<Rigidbody>())
					{
						// The dropped piece inherits 1.1 times the velocity of the nearest
						// RagdollPart above it, plus a random push and spin.
						RagdollPart part = Helpers.GetComponentUpwards(hook.clone.gameObject, typeof(RagdollPart)) as RagdollPart;
						if (part)
							t.GetComponent<Rigidbody>().AddForce(part.GetVelocity() * 1.1f, ForceMode.VelocityChange);

						t.GetComponent<Rigidbody>().AddForce(UnityEngine.Random.insideUnitSphere * 10, ForceMode.Acceleration);
						t.GetComponent<Rigidbody>().AddTorque(UnityEngine.Random.insideUnitSphere * 20, ForceMode.Acceleration);
					}

					ObjectPoolController.Destroy(hook.clone.gameObject);

					// The piece's state changes are applied only after the visible piece is
					// removed.
					foreach (string addState in disarm.addStates)
						this.state.Add(addState);

					foreach (string removeState in disarm.removeStates)
						this.state.Remove(removeState);
				}
			}
		}
	}

	public void TrackDetach(Detach detach)
	{
		// No duplicate check is made, so registering the same Detach twice tracks it twice.
		this.detached.Add(detach);
	}
	
	private int lastFrame = 0;
	/// <summary>
	/// With sameFrameError set, a second call in the same fixed-update frame logs an error. Only
	/// these calls update lastFrame.
	/// </summary>
	public void Log(string info, bool sameFrameError = false, UnityEngine.Object obj = null)
	{
		Debug.Log(this.name + " - " + info + " (" + Time.time + ", " + MonoGlobal<Global>.use.frameFixedUpdate + ")", obj);
		if (sameFrameError)
		{
			if (this.lastFrame == MonoGlobal<Global>.use.frameFixedUpdate)
				Debug.LogError("SAME FRAME!");
	
			this.lastFrame = MonoGlobal<Global>.use.frameFixedUpdate;
		}
	}
}

/// <summary>
/// Pairs a live material with the material Bake swaps in. The pair is matched by the live
/// material's name.
/// </summary>
[Serializable]
public class CharacterDeathMaterial
{
	public Material material;
	public Material deadVersion;
}
