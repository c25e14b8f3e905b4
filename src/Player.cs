/*
 * Drives the player's movement each physics step: running, air control, jumping, dashing, facing,
 * animation cross-fades and the friction material, and it sets and clears named flags on
 * character.state that the rest of the code reads. FixedUpdate takes the step in order. It records
 * jump presses, flags "Opponent Nearby", runs DashChecks, and works out the horizontal input in
 * effect. It then pushes x velocity toward a target, applies any move translation, picks
 * animations and material, and last may start DoJump. isGrounded comes from ground-layer collision
 * callbacks and is cleared at the end of every FixedUpdate. "Blood Charged" follows combat
 * messages while the component is enabled.
 */
using UnityEngine;
using System.Collections;
using InControl;

public class Player : MonoComponent {
	public bool debug = false;
	
	[InspectorNote("Death","Move played upon death if killing blow has no Death Result")]
	public bool noteDeath = false;
	/// <summary>
	/// Played by OnBroken when the killing move's GetDeathResult returns null.
	/// </summary>
	public Move moveDefaultDeath;
	
	[InspectorNote("Speed Tuning", "Speed control in various states")]
	public bool noteSpeed = false;
	[Tooltip("Maximum speed on the ground")]
	public float runSpeed = 20.0f;
	
	[Tooltip("Maximum speed in the air")]
	public float airSpeed = 5.0f;
	
	[InspectorNote("Jump Settings", "")]
	public bool noteJump = false;
	/// <summary>
	/// Horizontal speed cap applied once at the start of DoJump.
	/// </summary>
	public float clipSpeedAtJump = 4.0f;
 	/// <summary>
 	/// While Airborne, x speed above maxAirSpeedX is eased back toward it at maxAirSpeedDampen
 	/// times deltaTime per step.
 	/// </summary>
 	public float maxAirSpeedX = 4.0f;
 	public float maxAirSpeedDampen = 1.0f;
	/// <summary>
	/// groundControl is the fraction of the velocity gap closed per step when fully grounded. In
	/// the air, airControlSpeedUp is used when the target x speed is larger than the current one,
	/// and airControlSlowDown otherwise.
	/// </summary>
	public float groundControl = 0.9f;
	public float airControlSpeedUp = 0.01f;
	public float airControlSlowDown = 0.1f;
	public float jumpStrength = 10.0f;
	/// <summary>
	/// One of the two delays is copied into jumpDelay on each press, chosen by the active device's
	/// name. DoJump and SlowBeforeJump both wait that long.
	/// </summary>
	public float jumpDelayJoystick;
	public float jumpDelayKeyboard = 0.125f;
	private float jumpDelay = 0.0f;
	/// <summary>
	/// How long SetLowAirborne keeps "Low Airborne" set.
	/// </summary>
	public float timeLowAirborneWindow = 0.1f;
	public GameObject prefabJumpEffect;
	
	[InspectorNote("Input Override","")]
	public bool noteInput = false;
	/// <summary>
	/// When false, facing only follows input while no move runs. When true, it also follows input
	/// during moves that have allowDuringMove.
	/// </summary>
	public bool allowDirectionChangeAnytime = false;
	/// <summary>
	/// Rate at which inputMovement decays to zero during a move whose own inputOverrideStrength is
	/// negative.
	/// </summary>
	public float moveInputOverrideStrength = 8.0f;
	/// <summary>
	/// Input above movementDeadZone counts as movement for facing, cancels and the run clip. Input
	/// below idleThreshold counts as idle.
	/// </summary>
	public float movementDeadZone = 0.2f;
	public float idleThreshold = 0.1f;
	
	[InspectorNote("Animation Speeds","")]
	public bool noteAnimation = false;
	public float crossFadeIdle = 0.1f;
	public float crossFadeRun = 0.2f;
	public float crossFadeFall = 0.2f;
	public float crossFadeJump = 0.1f;
	/// <summary>
	/// Clip names passed to animator.CrossFade.
	/// </summary>
	private string animationRun = "Run";
	private string animationFall = "Fall";
	private string animationJump = "Jump";
	private string animationIdle = "Idle";
	
	[InspectorNote("Dash Moves", "")]
	public bool noteDash = false;
	public bool alwaysDashForward = false;
	public Move dashForwardGround;
	public Move dashBackwardGround;
	public Move dashForwardAir;
	public Move dashBackwardAir;
	
	[InspectorNote("Physics Settings", "")]
	public bool notePhysics = false;
	/// <summary>
	/// Still is used only when the freeze test in FixedUpdate passes. Moving is used otherwise.
	/// </summary>
	public PhysicMaterial physicsPlayerStill;
	public PhysicMaterial physicsPlayerMoving;
	
	/// <summary>
	/// Upward acceleration applied while Grabbing and moving, but only once groundPressJumpWindow
	/// seconds have passed since the last jump press.
	/// </summary>
	public float groundPressStrength = 40.0f;
	public float groundPressJumpWindow = 0.2f;
	
	/// <summary>
	/// isGrounded is set by OnCollisionStay and reset at the end of each FixedUpdate.
	/// isGroundedSensor copies the "Grounded" state at the start of each step.
	/// </summary>
	private bool isGrounded = false;
	private bool isGroundedSensor = false;
	
	/// <summary>
	/// One-shot flag set on a press and consumed by JumpDown.
	/// </summary>
	private bool justPressedJump = false;
	private float timePressedJump = 0.0f;
	/// <summary>
	/// Horizontal input actually applied this step. It is the raw input when no move runs, and
	/// decays toward zero during a move.
	/// </summary>
	private float inputMovement;
	
	private Animation characterAnimation;
	private CharacterAnimator animator;
	[HideInInspector]
	public Character character;
	
	private bool blockDirectionUpdate;
	
	private CrowdController [] crowdControllers;
	
	/// <summary>
	/// Subscriptions are paired with the Stop calls in OnDisable, so the handlers only run while
	/// enabled.
	/// </summary>
	void OnEnable() {
		Messenger.use.Listen<MessageCombatBloodCharged>(_CombatBloodCharged);
		Messenger.use.Listen<MessageCombatBloodUsed>(_CombatBloodUsed);
	}
	
	void OnDisable() {
		Messenger.use.Stop<MessageCombatBloodCharged>(_CombatBloodCharged);
		Messenger.use.Stop<MessageCombatBloodUsed>(_CombatBloodUsed);
	}
	
	private void _CombatBloodCharged(MessageCombatBloodCharged msg) {
		character.state.Add("Blood Charged");
	}

	private void _CombatBloodUsed(MessageCombatBloodUsed msg) {
		character.state.Remove("Blood Charged");
	}

	void Awake() {
		characterAnimation = GetComponentInChildren<Animation>();
		animator = GetComponentInChildren<CharacterAnimator>();
		character = GetComponent<Character>();
		crowdControllers = GetComponentsInChildren<CrowdController>();
	}
	
	/// <summary>
	/// Any hit ends parrying.
	/// </summary>
	private void OnHitBy(Move move) {
		character.state.Remove("Parrying");
	}
	
	/// <summary>
	/// Does nothing under "Stop Input". A dash starts only if the current move allows dash-cancel,
	/// the character is not Blocking, and the chosen move passes CanPerformBy.
	/// </summary>
	private void DashChecks() {
		if (character.state.Is("Stop Input")) {
			return;
		}
		
		// Either dash button triggers a dash. The button against the facing picks the backward
		// dash, and the Grounded state the ground or air one.
		bool dashDown = MonoGlobal<Game>.use.input.TestButtonDown(Button.DashLeft) || MonoGlobal<Game>.use.input.TestButtonDown(Button.DashRight);
		
		if (dashDown) {
			
			bool canDash = true;
			
			if (character.currentMove && !character.currentMove.dashWillCancel) {
				canDash = false;
			}
			
			if (character.state.Is("Blocking")) {
				canDash = false;
			}
			
			if (canDash) {
				// alwaysDashForward keeps to the forward dashes whichever button is pressed.
				bool backward = MonoGlobal<Game>.use.input.TestButtonDown(character.isReversed ? Button.DashRight : Button.DashLeft);
				var move = character.state.Is("Grounded") ? (backward ? dashBackwardGround : dashForwardGround) : (backward ? dashBackwardAir : dashForwardAir);
				
				if (alwaysDashForward) {
					move = character.state.Is("Grounded") ? dashForwardGround : dashForwardAir;
				}

				if (move && move.CanPerformBy(character, false)) {
				
					if (character.currentMove) {
						character.CancelCurrentMove();
					}
					
					// Horizontal speed is zeroed so the dash starts from a standstill rather than
					// adding to run speed.
					var velocity = rigidbody.velocity;
					velocity.x = 0.0f;
					rigidbody.velocity = velocity;
					
					character.StartCoroutine(character.DoMove(move,false));
				}
			}
		}
	}

	/// <summary>
	/// Returns true once per recorded press, then clears the flag.
	/// </summary>
	private bool JumpDown() {
		if (justPressedJump) {
			justPressedJump = false;
			return true;
		}
		return false;
	}
	
	IEnumerator LateFixedUpdateCoroutine() {
		while (true) {
			LateFixedUpdate();
			yield return Yielders.FixedUpdate;
		}
	}
	
	void LateFixedUpdate() {
	}
	
	void FixedUpdate() {
		
		if (debug) {
			DebugWatch.Begin("Player");
			DebugWatch.Add("X Velocity",rigidbody.velocity.x);
		}
		// Records the press time that the ground-press window measures from.
		if (MonoGlobal<Game>.use.input.TestButtonDown(Button.Jump)) {
			timePressedJump = Time.time;
			justPressedJump = true;
			
			if (InputManager.ActiveDevice.Name == "Keyboard") {
				jumpDelay = jumpDelayKeyboard;
			}
			else {
				jumpDelay = jumpDelayJoystick;
			}
		}
		
		bool opponentNearby = false;
		// Strict less-than: an enemy at 1.5 units sets the flag, and one at exactly 2.0 does not.
		for (int c = 0; c < crowdControllers.Length; c++) {
			var crowdController = crowdControllers[c];
			for (int e = 0; e < crowdController.enemies.Count; e++) {
				var enemy = crowdController.enemies[e];
				
				if (enemy == null) {
					continue;
				}
				
				var enemyDistance = Vector3.Distance(transform.position, enemy.transform.position);
				
				if (enemyDistance < 2.0f) {
					opponentNearby = true;
				}
			}
		}
		
		if (opponentNearby) {
			character.state.Add("Opponent Nearby");
		}
		else {
			character.state.Remove("Opponent Nearby");
		}
		
		// Keeps the body from sleeping so the forces below take effect while standing still.
		rigidbody.WakeUp();
		
		isGroundedSensor = character.state.Is("Grounded");
		// Landing after the "Just Jumped" window clears both airborne flags.
		if (isGroundedSensor && !character.state.Is("Just Jumped")) {
			character.state.Remove("Fresh Airborne");
			character.state.Remove("Low Airborne");
		}
		
		if (debug) {
			DebugWatch.Add("Grounded",isGrounded);
		}
		
		DashChecks();
		
		if (character.currentMove) {
			if (character.currentMove.movementWillCancel && Mathf.Abs(MonoGlobal<Game>.use.input.Horizontal())>movementDeadZone) {
				character.CancelCurrentMove();
			}
			else if (character.currentMove.neutralWillCancel && MonoGlobal<Game>.use.input.DirectionHeld(InputDirection.Neutral)) {
				character.CancelCurrentMove();
			}
			else {
				// A negative strength on the move means use the component default. For example,
				// strength 8 and a 0.02 step give t=0.16, so inputMovement 1 becomes 0.84.
				var overrideStrength = (character.currentMove.inputOverrideStrength>=0.0f)?character.currentMove.inputOverrideStrength:moveInputOverrideStrength;
				inputMovement = Mathf.Lerp(inputMovement,0.0f,overrideStrength*Time.deltaTime);
			}
		}
		else {
			inputMovement = MonoGlobal<Game>.use.input.Horizontal();
			
			if (!allowDirectionChangeAnytime) {
				UpdateDirection();
			}
		}
		
		// Applied after the direction logic, so facing can still change this step while the
		// applied input is zero.
		if (character.state.Is("Stop Input")) {
			inputMovement = 0.0f;
		}
		
		if (allowDirectionChangeAnytime) {
			if (character.currentMove) {
				if (character.currentMove.allowDuringMove) {
					UpdateDirection();
				}
			}
			else {
				UpdateDirection();
			}
		}

		if (debug) {
			DebugWatch.Add("H.Input",inputMovement);
			
		}
		
		// "Just Jumped" counts as airborne, so air speed and air control apply from the moment a
		// jump starts.
		bool fullyGrounded = isGroundedSensor && !character.state.Is("Just Jumped");

		float currentSpeed = fullyGrounded ? runSpeed : airSpeed;
		var baseVelocity = rigidbody.velocity;
		var targetVelocity = Vector3.right*inputMovement*currentSpeed*character.time.scale;
		
		if (character.state.Is("Stop Input")) {
			targetVelocity = Vector3.zero;
		}
		
		float airControl = Mathf.Abs(targetVelocity.x) > Mathf.Abs(baseVelocity.x) ? airControlSpeedUp : airControlSlowDown;
		
		if (debug) {
			DebugWatch.Add("Air Control",airControl);
		}
		
		float currentControl = fullyGrounded ? groundControl : airControl;

		// Dividing by deltaTime in Acceleration mode makes the step's velocity change equal this
		// value. For example, runSpeed 20, input 1, scale 1, current x 10 and groundControl 0.9
		// give a change of 9 this step.
		Vector3 velocityChangeNeeded = (targetVelocity - baseVelocity) * currentControl;
		
		// Only x is steered; vertical motion is left to gravity and jumps.
		velocityChangeNeeded.y = 0.0f;
		velocityChangeNeeded.z = 0.0f;
		
		rigidbody.AddForce(velocityChangeNeeded / Time.deltaTime, ForceMode.Acceleration);
		
		if (character.state.Is("Airborne")) {
			var currentVelocity = rigidbody.velocity;
			// Example: cap 4, dampen 1, step 0.02, x velocity 10 gives 10+(4-10)*0.02=9.88, so the
			// speed bleeds off gradually.
			if (Mathf.Abs(currentVelocity.x)>maxAirSpeedX) {
				currentVelocity.x = Mathf.Lerp(currentVelocity.x,maxAirSpeedX*Mathf.Sign(currentVelocity.x),maxAirSpeedDampen*Time.deltaTime);
				rigidbody.velocity = currentVelocity;
			}
		}

		if (character.state.Is("Grabbing") && !character.state.Is("Just Jumped") && (Time.time-timePressedJump)>groundPressJumpWindow) {
			if (Mathf.Abs(inputMovement)>0.1f) {
				rigidbody.AddForce(new Vector3(0.0f,groundPressStrength,0.0f),ForceMode.Acceleration);
			}
		}

		Vector3 translateDelta = Vector3.zero;
		// The move's translate component supplies a local offset. TransformPoint turns it into the
		// world position that MovePosition moves to.
		if (character.currentMove) {
			var translate = character.currentMove.cacheTranslate;
			if (translate) {
				translateDelta += translate.OnMove();
				
				// Zeroing y every step stops gravity from acting while the move translates.
				if (translate.overrideGravity) {
					var velocity = rigidbody.velocity;
					velocity.y = 0.0f;
					rigidbody.velocity = velocity;
				}
			}
		}
		
		rigidbody.MovePosition(
			transform.TransformPoint(translateDelta)
		);
		
		
		// The run and idle clips use the collision-based isGrounded. CrossFade ignores both while
		// a move runs.
		if (isGrounded&&Mathf.Abs(inputMovement)>movementDeadZone) {
			CrossFade(animationRun,crossFadeRun);
		}
		
		if (Mathf.Abs(inputMovement)<idleThreshold&&isGrounded&&character.state.Is("Alive")) {
			CrossFade(animationIdle,crossFadeIdle);
		}
		
		// The still material is used only when all five conditions hold: idle input, Grounded, no
		// move, and both "No Movement" states.
		bool freeze = true;
		
		freeze = freeze && Mathf.Abs(inputMovement) < idleThreshold;
		freeze = freeze && character.state.Is("Grounded");
		freeze = freeze && !character.currentMove;
		freeze = freeze && character.state.Is("No Movement X");
		freeze = freeze && character.state.Is("No Movement Y");
		
		if (freeze) {
			collider.material = physicsPlayerStill;
		} 
		else {
			collider.material = physicsPlayerMoving;
		}
		
		if (debug) {
			DebugWatch.Add("Friction",collider.material.staticFriction);
		}
		
		// A jump needs a collision-grounded body, a cancellable or absent move, and neither "Just
		// Jumped" nor "Stop Input".
		if (JumpDown()) {
			if (isGrounded) {
				
				bool canJump = true;
				
				if (character.currentMove && !character.currentMove.jumpWillCancel) {
					canJump = false;
				}
				if (character.state.Is("Just Jumped")) {
					canJump = false;
				}
				if (character.state.Is("Stop Input")) {
					canJump = false;
				}
				
				if (canJump) {
					if (character.currentMove) {
						character.CancelCurrentMove();
					}
					StartCoroutine(DoJump());
				}
			}
		}
		
		// Falling downward outside the jump window shows the fall clip; otherwise the jump clip is
		// shown.
		if (!isGroundedSensor||character.state.Is("Just Jumped")) {
			
			if (baseVelocity.y < 0&&!character.state.Is("Just Jumped")&&character.state.Is("Alive")) {
				CrossFade(animationFall,crossFadeFall);
			}
			else if (character.state.Is("Alive")) {
				CrossFade(animationJump,crossFadeJump);
			}
		}
		
		// OnCollisionStay must set this again before the next FixedUpdate reads it.
		isGrounded = false;
		
		if (debug) {
			DebugWatch.End();
		}
	}
	
	/// <summary>
	/// Skipped while a move runs, so a move's own animation is not overridden.
	/// </summary>
	private void CrossFade(string clip, float speed) {
		if (character.currentMove!=null) {
			return;
		}
		
		animator.CrossFade(clip,speed);
	}
	
	/// <summary>
	/// Marks death, replaces byMove's hit result with the single death move, stops the current
	/// animation, spawns the demo-over prefab and creates a MessageCombatPlayerDied for this
	/// player.
	/// </summary>
	private void OnBroken(Move byMove) {
		character.state.Add("Dead");
		character.state.Add("Stop Input");
		character.state.Add("Ignoring Opponents");
		character.state.Remove("Alive");
		
		var deathResult = byMove.GetDeathResult(character);
		if (deathResult==null) {
			deathResult = moveDefaultDeath;
		}
		
		characterAnimation.Stop();
		
		byMove.hitResult = new Move[] { deathResult };
		
		Instantiate(MonoSingleton<CombatGUI>.use.prefabDemoOver);
		new MessageCombatPlayerDied(this);
	}

	void OnDoMove(Move move) {
		// Re-faces toward input when the move allows it, or when it allows retries and the last
		// move missed.
		if (move.allowDirectionChange || (move.allowIfPreviousMissed && character.state.Is("Last Move Missed"))) {
			UpdateDirection();
		}
	}
	
	/// <summary>
	/// Input inside the dead zone leaves facing unchanged.
	/// </summary>
	private void UpdateDirection() {
		if (character.state.Is("Stop Input")) {
			return;
		}
		
		if (blockDirectionUpdate) {
			return;
		}
		
		if (Mathf.Abs(MonoGlobal<Game>.use.input.Horizontal())>movementDeadZone) {
			character.FaceDirection(MonoGlobal<Game>.use.input.Horizontal());
		}
	}
	
	/// <summary>
	/// Waits two physics steps, then starts the low-airborne window and sets "Fresh Airborne".
	/// </summary>
	IEnumerator SetFreshAirborne() {
		yield return Yielders.FixedUpdate;
		yield return Yielders.FixedUpdate;
		StartCoroutine(SetLowAirborne());
		character.state.Add("Fresh Airborne");
	}
	
	/// <summary>
	/// With window 0.1 and a 0.02 fixed step, "Low Airborne" lasts about five steps.
	/// </summary>
	IEnumerator SetLowAirborne() {
		character.state.Add("Low Airborne");
		float delayed = 0.0f;
		while (delayed<timeLowAirborneWindow) {
			delayed += Time.fixedDeltaTime;
			yield return Yielders.FixedUpdate;
		}
		character.state.Remove("Low Airborne");
	}
	
	/// <summary>
	/// Before the delay, horizontal speed above clipSpeedAtJump is taken off. After the
	/// delay, vertical velocity is topped up to jumpStrength and never reduced. Example:
	/// jumpStrength 10 with current y 3 adds 7.
	/// </summary>
	IEnumerator DoJump() {
		// Held through the delay. It blocks a second jump and keeps fullyGrounded false.
		character.state.Add("Just Jumped");
		
		var velocity = rigidbody.velocity;
		Vector3 jumpVector = Vector3.zero;

		if (prefabJumpEffect) {
			var jumpEffect = Instantiate(prefabJumpEffect,transform.position,transform.rotation);
			jumpEffect.transform.parent = transform;
		}
		
		if (Mathf.Abs(velocity.x)>clipSpeedAtJump) {
			// Example: x velocity -7 with clip 4 gives (4-7)*-1=+3, so the speed drops to -4.
			jumpVector.x = (clipSpeedAtJump-Mathf.Abs(velocity.x))*Mathf.Sign(velocity.x);
		}
		
		rigidbody.AddForce(jumpVector,ForceMode.VelocityChange);
		
		StartCoroutine(SlowBeforeJump());
		yield return new WaitForSeconds(jumpDelay);
		
		// A move that started during the delay abandons the jump, and no upward impulse is
		// applied.
		if (character.currentMove) {
			character.state.Remove("Just Jumped");
			yield break;
		}

		StartCoroutine(SetFreshAirborne());
		
		velocity = rigidbody.velocity;
		
		var jumpForce = jumpStrength-velocity.y;
		
		if (jumpForce<0.0f) {
			jumpForce = 0.0f;
		}
		
		jumpVector = Vector3.up*jumpForce;
		
		rigidbody.AddForce(jumpVector,ForceMode.VelocityChange);
		
		// "Just Jumped" is kept one more step plus 0.1 s so the grounded check cannot clear the
		// airborne flags right after takeoff.
		yield return Yielders.FixedUpdate;
		yield return new WaitForSeconds(0.1f);
		character.state.Remove("Just Jumped");
	}
	
	IEnumerator SlowBeforeJump() {
		// Drag 2 during the jump delay, then set to 0 whatever it was before.
		rigidbody.drag = 2.0f;
		yield return new WaitForSeconds(jumpDelay);
		rigidbody.drag = 0.0f;
	}
	
	void OnCollisionStay(Collision col) {
		if (col.gameObject.layer==Layers.Ground) {
			isGrounded = true;
		}
	}
}
