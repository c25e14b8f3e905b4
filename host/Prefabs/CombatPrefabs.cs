// Combat prefabs as the editor keeps them, built as assets once per boot: the helpers, the player, its moves and weapons.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.Hosting;

public static partial class CombatPrefabs
{
	/// <summary>
	/// Set during Ensure. player is assigned in BuildPlayer and doubles as the built-once flag.
	/// </summary>
	public static Player player;
	public static DataWeapon[] weapons;
	public static Move killAll;
	/// <summary>
	/// One particle prefab shared by the blood spawner of every hitbox Attack creates.
	/// </summary>
	static GameObject blood;
	/// <summary>
	/// One Standard-shader material shared by every renderer these helpers make.
	/// </summary>
	static Material blank;
	/// <summary>
	/// Six locomotion setups shared by every fighter's CharacterAnimator and by every weapon.
	/// </summary>
	static CharacterAnimationSetup[] loco;
	/// <summary>
	/// Shorthand for the grounded state that many moves require.
	/// </summary>
	const string G = "Grounded";

	public static void Ensure()
	{
		// Unity's == treats a destroyed object as null, so the set is rebuilt once the player
		// asset has been destroyed.
		if (player != null) return;
		// Every prefab below is created inside the scope that Engine.Assets returns, which is
		// disposed when building ends.
		using (Engine.Assets())
		{
			blank = new Material(Shader.Find("Standard"));
			// Each name gets an empty AnimationClip with the same name.
			loco = Array.ConvertAll(S("Idle", "Run", "Jump", "Fall", "Crab Walk", "Backwards Trot"), n => new CharacterAnimationSetup { name = n, clip = new AnimationClip { name = n } });
			blood = Go("Blood", null, typeof(ParticleSystem));
			blood.tag = "Blood";
			var ps = blood.GetComponent<ParticleSystem>();
			// A single 0.1-second burst at 1000 per second gives about 100 droplets, each living 4
			// seconds in world space.
			ps.loop = false; ps.duration = 0.1f; ps.emissionRate = 1000f; ps.startSpeed = 3f; ps.startLifetime = 4f;
			ps.startSize = 0.1f; ps.gravityModifier = 0.2f; ps.simulationSpace = ParticleSystemSimulationSpace.World;
			// BuildEnemies comes first because BuildPlayer's attacks use its reactions. BuildGui
			// depends on neither.
			BuildEnemies();
			BuildPlayer();
			BuildGui();
		}
	}

	public static GameObject Go(string name, Transform parent, params Type[] types)
	{
		var go = new GameObject(name, types);
		// Passing false keeps the child's local values, so localPosition set afterwards is
		// relative to the parent.
		if (parent != null) go.transform.SetParent(parent, false);
		return go;
	}

	// UI graphics get a RectTransform, as the editor gives them.
	public static T Go<T>(string name, Transform parent) where T : Component
	{
		// Putting RectTransform first among the types makes the new object use it in place of a
		// plain Transform.
		bool ui = typeof(UnityEngine.UI.Graphic).IsAssignableFrom(typeof(T));
		return Go(name, parent, ui ? new[] { typeof(RectTransform), typeof(T) } : new[] { typeof(T) }).GetComponent<T>();
	}

	/// <summary>
	/// Returns the params array itself, so S() is an empty array.
	/// </summary>
	static string[] S(params string[] s) { return s; }

	// A move with its own Animation playing its clip: the length, then events "time Function argument".
	static Move Mv(string name, float length, params string[] events)
	{
		var clip = new AnimationClip { name = name };
		// The first event has no function and marks the move's length.
		clip.AddEvent(new AnimationEvent { time = length });
		foreach (string e in events)
		{
			// The string is split into at most three parts, so the argument may contain spaces.
			// "0.2 TimeEvent Blood Burst" gives time 0.2, function TimeEvent and argument "Blood
			// Burst"; a two-part string gets "" as its argument.
			string[] p = e.Split(new[] { ' ' }, 3);
			// Invariant culture makes "0.45" parse the same way under any locale.
			clip.AddEvent(new AnimationEvent { time = float.Parse(p[0], CultureInfo.InvariantCulture), functionName = p[1], stringParameter = p.Length > 2 ? p[2] : "" });
		}
		var m = Go<Move>(name, null);
		// The Animation sits on the move's root, so curve paths such as "Hitbox" or "Translate"
		// name its children.
		m.gameObject.AddComponent<Animation>().clip = clip;
		// clips[0] is where On and Slide write their curves, so Mv must create the move before
		// either is called.
		m.clips = new[] { clip };
		return m;
	}

	// A child whose "on" the move's clip switches on from..to (from < 0: on all along).
	static T On<T>(Move m, string name, float from, float to) where T : Component
	{
		var c = Go<T>(name, m.transform);
		// The step keys 0.001 either side make "on" jump between 0 and 1. For from 0.12 and to
		// 0.22, it is 0 until 0.119, 1 from 0.12 to 0.22, and 0 from 0.221.
		if (from >= 0f)
			m.clips[0].SetCurve(name, typeof(T), "on", new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(from - 0.001f, 0f), new Keyframe(from, 1f), new Keyframe(to, 1f), new Keyframe(to + 0.001f, 0f)));
		return c;
	}

	static MoveHitbox Hitbox(Move m, float from, float to, Vector3 at, Vector3 size, HitboxType kind = HitboxType.Hit)
	{
		var box = On<MoveHitbox>(m, "Hitbox", from, to);
		// A hitbox without a curve (from < 0) starts on and stays on. A curve-driven one starts
		// off until its window opens.
		box.on = from < 0f;
		box.hitboxType = kind;
		box.transform.localPosition = at;
		box.transform.localScale = size;
		return box;
	}

	static MoveLink Link(Move m, Move to, float from, float until)
	{
		// The child is named after the target move, so each link on a move has its own curve path.
		var link = On<MoveLink>(m, "Link " + to.name, from, until);
		link.move = to;
		link.on = from < 0f;
		return link;
	}

	// The move carries its character forward by distance (facing space) between from and to.
	static void Slide(Move m, float distance, float from, float to, bool noGravity = false)
	{
		// noGravity is passed to the translate's overrideGravity; the dash uses it.
		Go<MoveTranslate>("Translate", m.transform).overrideGravity = noGravity;
		// Animates the Translate child's local x linearly, from 0 at from to distance at to. The
		// dash goes 0 to 3.5 over 0–0.25.
		m.clips[0].SetCurve("Translate", typeof(Transform), "m_LocalPosition.x", new AnimationCurve(new Keyframe(from, 0f), new Keyframe(to, distance)));
	}

	static void Press(Move m, Button button, bool held = false)
	{
		var input = m.gameObject.AddComponent<InputButton>();
		input.button = button;
		// held sets the InputButton to check for a held button, as block and absorb do.
		input.checkHeldButton = held;
	}

	// An attack: one hitbox reaching `reach` in front, opened from..to, with blood spawned on its first connect.
	static Move Attack(string name, float length, float damage, float from, float to, float reach, Move hit, Move kill, params string[] events)
	{
		var m = Mv(name, length, events);
		m.damage = damage;
		m.type = S("Attack");
		// The target plays hit on a non-lethal connect and kill on a lethal one.
		m.hitResult = new[] { hit };
		m.deathResult = new[] { kill };
		// The box's near edge sits 0.3 in front and it reaches reach beyond that. With reach 1.5,
		// the centre is at 1.05 and the box spans 0.3 to 1.8, 1.4 high and 1.5 deep, centred 1 up.
		var box = Hitbox(m, from, to, new Vector3(0.3f + reach * 0.5f, 1f, 0f), new Vector3(reach, 1.4f, 1.5f));
		box.type = S("Slash");
		box.timeEventOpponent = "Hit Pause";
		// The blood spawner is a child of the hitbox and spawns the shared blood prefab.
		Go<SpawnAndDetach>("Blood", box.transform).prefab = blood;
		return m;
	}

	static GameObject Box(string name, Transform parent, Vector3 at, Vector3 size, params Type[] types)
	{
		// A trigger BoxCollider whose size is on the collider and whose offset is the object's
		// local position.
		var go = Go(name, parent, types);
		var box = go.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = size;
		go.transform.localPosition = at;
		return go;
	}

	static Transform Bone(string name, Transform parent, float y)
	{
		// Each bone is a BodyPart placed y above its parent.
		var t = Go<BodyPart>(name, parent).transform;
		t.localPosition = new Vector3(0f, y, 0f);
		return t;
	}

	static Transform Piece(string name)
	{
		// A renderer with the blank material and no parent. Used as weapons, both held and as
		// weapon replacements.
		var go = Go(name, null, typeof(MeshRenderer));
		go.GetComponent<MeshRenderer>().sharedMaterial = blank;
		return go.transform;
	}

	// A fighter: body and capsule, the shared scripts, a model with its animator and four ragdoll bones (a hand hook for
	// weapons), and the ground and wall sensors.
	static Character Fighter(string name, int layer, float health, params Type[] types)
	{
		// The ten shared components every fighter gets. Extra types go on the same root.
		var go = Go(name, null, typeof(Rigidbody), typeof(CapsuleCollider), typeof(State), typeof(Character), typeof(Combatant),
			typeof(CharacterTime), typeof(Grapple), typeof(OnHitFlash), typeof(Ragdoll), typeof(Biped));
		foreach (Type t in types) go.AddComponent(t);
		go.layer = layer;
		// The body cannot tip over and stays on the z = 0 plane, so fights run in x and y.
		go.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ;
		var capsule = go.GetComponent<CapsuleCollider>();
		capsule.center = Vector3.up;
		capsule.radius = 0.35f;
		var model = Go("Model", go.transform, typeof(Animation), typeof(CharacterAnimator), typeof(SkinnedMeshRenderer));
		model.GetComponent<SkinnedMeshRenderer>().sharedMaterial = blank;
		model.GetComponent<CharacterAnimator>().animations = loco;
		// In model space: hips at 1, spine at 1.4, head at 1.9, and the hand at 1.6 under the
		// spine.
		var hips = Bone("Hips", model.transform, 1f);
		var spine = Bone("Spine", hips, 0.4f);
		Bone("Head", spine, 0.5f);
		var c = go.GetComponent<Character>();
		c.health = health;
		// The hook name "Hand" matches the weapons' hookReplace name and the hook Foe fills at
		// index 0.
		c.hooks = new[] { new CharacterHook { name = "Hand", parent = Bone("Hand", spine, 0.2f) } };
		go.GetComponent<Ragdoll>().hipsBodyPart = hips.GetComponent<BodyPart>();
		go.GetComponent<OnHitFlash>().end = Color.red;
		var grip = Go("Grab Point", go.transform).transform;
		// Grabbed opponents are held 0.7 in front.
		grip.localPosition = new Vector3(0.7f, 0f, 0f);
		go.GetComponent<Grapple>().grabPosition = grip;
		Box("Sensor Ground", go.transform, Vector3.zero, new Vector3(0.5f, 0.2f, 0.5f), typeof(SensorGround));
		// The wall sensor sits 0.4 in front. Its child, 0.8 back, mirrors it at 0.4 behind and has
		// only a trigger collider.
		var wall = Box("Sensor Wall", go.transform, new Vector3(0.4f, 1f, 0f), new Vector3(0.3f, 1f, 0.5f), typeof(SensorWall));
		Box("Sensor Wall Right", wall.transform, new Vector3(-0.8f, 0f, 0f), new Vector3(0.3f, 1f, 0.5f));
		return c;
	}

	static void BuildPlayer()
	{
		var blockStruck = Mv("Block Struck", 0.3f);
		blockStruck.addStates = S("Block Stun");
		Slide(blockStruck, -0.5f, 0f, 0.2f);
		// A 30-second move that lasts while Block is held. "Block Stun" from blockStruck keeps it
		// from starting again.
		var block = Mv("Block", 30f);
		block.type = S("Block");
		block.addStates = S("Blocking");
		block.notInStates = S("Block Stun");
		Press(block, Button.Block, true);
		// Always open, covering 0 to 1.4 in front. It acts only while the character is "Parrying",
		// and it cannot itself be blocked or parried.
		var parry = Hitbox(block, -1f, 0f, new Vector3(0.7f, 1f, 0f), new Vector3(1.4f, 1.8f, 1.5f), HitboxType.Parry);
		parry.blockable = parry.parryable = false;
		parry.stateCheckCharacter.states = S("Parrying");

		var dash = Mv("Dash", 0.3f);
		dash.type = S("Dash");
		dash.addStates = S("Ignoring Hits");
		// Moves 3.5 in 0.25 with gravity overridden, while "Ignoring Hits" makes the dasher
		// untouchable. The same move fills all four dash slots of every weapon.
		Slide(dash, 3.5f, 0f, 0.25f, true);

		var throwMove = Attack("Throw", 0.6f, 15f, 0.1f, 0.3f, 1.2f, knockdown, death, "0.1 PlaySound Throw");
		Press(throwMove, Button.Attack);
		throwMove.addStates = S("Grabbing");
		// A connect frees the grabbed opponent, who then takes knockdown or death.
		throwMove.GetComponentInChildren<MoveHitbox>().breaksGrapple = true;
		var hold = Mv("Hold", 2f);
		hold.addStates = S("Grabbing");
		// The link is on for the whole hold, so pressing Attack while holding leads into the
		// throw.
		Link(hold, throwMove, -1f, 0f);
		var grab = Mv("Grab", 0.4f);
		grab.requiredStates = S(G);
		// A grabbed target plays held, the looping "Grabbed" move from BuildEnemies.
		grab.hitResult = new[] { held };
		Press(grab, Button.Grab);
		Hitbox(grab, 0.1f, 0.25f, new Vector3(1f, 1f, 0f), new Vector3(1.4f, 1.4f, 1.5f), HitboxType.Grab);

		var absorbEnd = Mv("Absorb End", 0.1f);
		// Absorbing loops until Blood is released. The always-on link then leads into absorbEnd.
		absorbEnd.gameObject.AddComponent<InputButtonNotHeld>().button = Button.Blood;
		var absorb = Mv("Absorb", 0.5f);
		absorb.loop = true;
		absorb.requiredStates = S(G);
		absorb.addStates = S("Blood Sucking");
		Press(absorb, Button.Blood, true);
		Link(absorb, absorbEnd, -1f, 0f);
		var burst = Attack("Blood Burst", 0.8f, 50f, 0.2f, 0.4f, 8f, launched, death, "0.2 TimeEvent Blood Burst");
		burst.deathBlow = true;
		burst.priority = 10;
		burst.requiredStates = S("Blood Charged");
		Press(burst, Button.Blood);
		burst.gameObject.AddComponent<BloodMove>();
		burst.gameObject.AddComponent<TriggerCameraShake>().initialDelay = 0.2f;
		// Moving the box to the character's centre makes the 8-wide burst reach 4 on both sides,
		// not just in front. It needs "Blood Charged" and has priority 10.
		burst.GetComponentInChildren<MoveHitbox>().transform.localPosition = Vector3.up;

		// 9999 damage and reach 60, re-centred so it covers 30 to each side. It gets no button
		// here and is exposed through the public field.
		killAll = Attack("Kill All", 0.3f, 9999f, 0.05f, 0.15f, 60f, enemyHit, death);
		killAll.deathBlow = true;
		var killBox = killAll.GetComponentInChildren<MoveHitbox>();
		killBox.transform.localPosition = Vector3.up;
		killBox.blockable = killBox.parryable = false;

		// The sword's chain (slash, slash, finisher; back out by holding back), with the other weapons' replacements, and
		// an uppercut on attack with up held that launches the opponent into a ragdoll.
		var backstep = Mv("Backstep", 0.3f);
		backstep.gameObject.AddComponent<InputDirectional>().direction = new[] { InputDirection.Backward };
		Slide(backstep, -2f, 0f, 0.2f);
		var uppercut = Attack("Uppercut", 0.6f, 12f, 0.15f, 0.3f, 1.4f, launched, death);
		uppercut.priority = 1;
		uppercut.requiredStates = S(G);
		Press(uppercut, Button.Attack);
		uppercut.GetComponent<InputButton>().heldDirection = new[] { InputDirection.Up };
		var finisher = Attack("Finisher", 0.7f, 20f, 0.2f, 0.32f, 1.6f, knockdown, death, "0.15 PlaySound Swing");
		var slash2 = Attack("Slash 2", 0.5f, 12f, 0.12f, 0.22f, 1.5f, enemyHit, death, "0.1 PlaySound Swing");
		// Slash 2 can go into the finisher from 0.2 to 0.5, and slash 1 into slash 2 from 0.15 to
		// 0.45. Backstep is open late in slash 1 and the finisher.
		Link(slash2, finisher, 0.2f, 0.5f);
		var slash1 = Attack("Slash 1", 0.45f, 10f, 0.12f, 0.22f, 1.5f, enemyHit, death, "0.1 PlaySound Swing");
		slash1.requiredStates = S(G);
		Link(slash1, slash2, 0.15f, 0.45f);
		Link(slash1, backstep, 0.25f, 0.45f);
		Link(finisher, backstep, 0.35f, 0.7f);
		// The thrust, stab and club slam are reached only as weapon overrides. The thrust and stab
		// link on as the moves they replace do.
		var thrust = Attack("Thrust", 0.5f, 12f, 0.15f, 0.25f, 2.2f, enemyHit, death);
		Link(thrust, slash2, 0.2f, 0.5f);
		var stab = Attack("Stab", 0.3f, 8f, 0.08f, 0.15f, 0.9f, enemyHit, death);
		Link(stab, finisher, 0.1f, 0.3f);
		var slam = Attack("Club Slam", 0.8f, 25f, 0.3f, 0.4f, 1.5f, launched, death);
		var airSlash = Attack("Air Slash", 0.4f, 8f, 0.1f, 0.25f, 1.2f, enemyHit, death);
		airSlash.requiredStates = S("Airborne");
		airSlash.stopCharacterVelocityY = true;
		foreach (Move m in new[] { slash1, slash2, finisher, airSlash })
			Press(m, Button.Attack);
		slash1.gameObject.AddComponent<InputDebugKey>().key = "x"; // debug key

		// These arrays are indexed together: Sword 6, Club 5, Spear 5.5, Knife 7. The club
		// replaces the finisher with the slam, the spear replaces slash 1 with the thrust, and the
		// knife replaces slash 2 with the stab.
		string[] names = { "Sword", "Club", "Spear", "Knife" };
		float[] speeds = { 6f, 5f, 5.5f, 7f };
		Move[][] overrides = { new Move[0], new[] { finisher, slam }, new[] { slash1, thrust }, new[] { slash2, stab } };
		// Slots 0–4 are basics, 5–8 the weapon switches, and 9 the uppercut. All four weapons
		// share this one array.
		var opening = new Move[10];
		opening[0] = slash1; opening[1] = airSlash; opening[2] = grab; opening[3] = absorb; opening[4] = burst; opening[9] = uppercut;
		for (int i = 0; i < 4; i++)
		{
			var change = Mv("Switch " + names[i], 0.2f, "0.05 ChangeWeapon " + names[i]);
			change.priority = 5;
			// Looks up WeaponSword, WeaponClub and so on. Enum.Parse throws ArgumentException if a
			// name has no Button member.
			Press(change, (Button)Enum.Parse(typeof(Button), "Weapon" + names[i]));
			opening[5 + i] = change;
		}
		weapons = new DataWeapon[4];
		for (int i = 0; i < 4; i++)
		{
			var w = weapons[i] = new DataWeapon
			{
				name = names[i], openingMoves = opening, animations = loco, runSpeed = speeds[i], airSpeed = 4f, blockParryWindow = 0.2f,
				dashForwardGround = dash, dashBackwardGround = dash, dashForwardAir = dash, dashBackwardAir = dash, moveGrabbing = hold,
				moveBlockGrounded = block, moveBlockAirborne = block, moveBlockGroundedStruck = blockStruck, moveBlockAirborneStruck = blockStruck,
				hookReplace = new[] { new CharacterHookReplace { name = "Hand", piece = Piece(names[i]) } }
			};
			if (overrides[i].Length > 0)
				w.moveOverrides.Add(new MoveOverride { moveOriginal = overrides[i][0], moveOverride = overrides[i][1], stateCheck = new StateCheck { states = S() } });
		}

		var c = Fighter("Player", Layers.Player, 100f, typeof(Player), typeof(PlayerBlock), typeof(CharacterCombat));
		c.control = CharacterControl.Player;
		c.GetComponent<Grapple>().debug = true; // g grabs the first enemy
		player = c.GetComponent<Player>();
		player.moveDefaultDeath = playerDeath;
		// Full friction while still and none while moving; Minimum combine keeps the moving
		// material at zero against any surface.
		player.physicsPlayerStill = new PhysicMaterial("Still") { staticFriction = 1f, dynamicFriction = 1f };
		player.physicsPlayerMoving = new PhysicMaterial("Moving") { staticFriction = 0f, dynamicFriction = 0f, frictionCombine = PhysicMaterialCombine.Minimum };
		Go<CrowdController>("Crowd Right", c.transform);
		Go<CrowdController>("Crowd Left", c.transform).direction = Vector3.left;
		Go<PlayerJumpClear>("Jump Clear", c.transform);
		var blocker = Go<Blocker>("Blocker", c.transform);
		// Blocks only while in "Blocking", which the block move adds, and never against
		// "Unblockable" attackers such as the lunge.
		blocker.statesRequiredForBlock.states = S("Blocking");
		blocker.doNotBlockAttackerStates.states = S("Unblockable");
		blocker.cancelAttackerHitbox = blocker.playAttackerReaction = true;
		blocker.moveBlockGroundedStruck = blocker.moveBlockAirborneStruck = blockStruck;

		// Blood is pulled into two streams and scored through the reaction system.
		var vacuum = Go<BloodVacuum>("Blood Vacuum", c.transform);
		vacuum.transform.localPosition = Vector3.up;
		// The same helper builds both streams and the reaction system. Only the first stream gets
		// the ShurikenDampen.
		vacuum.systems = new[] { Stream("Stream 1", vacuum), Stream("Stream 2", vacuum) };
		vacuum.reaction = Stream("Reaction", vacuum);
		vacuum.dampen = vacuum.systems[0].gameObject.AddComponent<ShurikenDampen>();
	}

	static ParticleSystem Stream(string name, BloodVacuum vacuum)
	{
		// A silent world-space system: it does not play on awake and emits nothing by rate, with a
		// lifetime of 0.5.
		var ps = Go<ParticleSystem>(name, vacuum.transform);
		ps.playOnAwake = false;
		ps.emissionRate = 0f;
		ps.startLifetime = 0.5f;
		ps.simulationSpace = ParticleSystemSimulationSpace.World;
		return ps;
	}
}
