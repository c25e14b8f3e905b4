// Fight scenes "Fight Raid" (10) and "Fight Ambush" (11), the location "Location Village" (20) the empire's missions
// load with them, and what every fight scene (and the Hub) holds.
using System;
using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.UI;
using static CombatPrefabs;

public static class FightScenes
{
	public static void Register()
	{
		// Raid: a 120 s clock that ends at once with a loss, and three grunts. Ambush: 30 s, ends
		// after the grunts are cleared, a win, and four grunts.
		Engine.RegisterScene("Fight Raid", 10, () => Fight("Raid", 120f, FightEndTrigger.EndImmediately, FightResult.Lose, 3));
		Engine.RegisterScene("Fight Ambush", 11, () => Fight("Ambush", 30f, FightEndTrigger.EndAfterClear, FightResult.Win, 4));
		// Id 20 builds only the ground, the walls and the spawn point, with no directors.
		Engine.RegisterScene("Location Village", 20, Location);
	}

	static void Fight(string name, float seconds, FightEndTrigger end, FightResult result, int enemies)
	{
		// Grunts alternate sides and move 1 m further out each time: i = 0, 1, 2, 3 give x = 4,
		// -5, 6, -7. All of them land inside the walls, whose inner faces are at x = ±14.
		for (int i = 0; i < enemies; i++)
			Place((i % 2 == 0 ? 1 : -1) * (4f + i));
		// Combat comes after the grunts, as Place asks.
		Combat(name, seconds, end, result);
	}

	// The ground, the walls at both ends, the player's spawn point.
	public static void Location()
	{
		// A 40 by 1 by 10 box centred at y -0.5, so its top face is at y 0; grunts and the player
		// start 0.05 m above it.
		Block("Ground", Layers.Ground, new Vector3(0f, -0.5f, 0f), new Vector3(40f, 1f, 10f));
		// Walls 1 m thick at x ±14.5, standing from y 0 to y 10.
		Block("Wall Left", Layers.Wall, new Vector3(-14.5f, 5f, 0f), new Vector3(1f, 10f, 10f));
		Block("Wall Right", Layers.Wall, new Vector3(14.5f, 5f, 0f), new Vector3(1f, 10f, 10f));
		Go("Player Spawn Point", null, typeof(PlayerSpawnPoint)).transform.position = new Vector3(0f, 0.05f, 0f);
	}

	static void Block(string name, int layer, Vector3 at, Vector3 size)
	{
		var go = Go(name, null, typeof(BoxCollider));
		go.layer = layer;
		go.transform.position = at;
		// The default BoxCollider is a unit cube, so the scale is the block's size in metres.
		go.transform.localScale = size;
	}

	// A grunt placed in the scene (before the directors, so it has announced itself when the last-hit monitor starts).
	public static void Place(float x)
	{
		Ensure();
		// Instantiate names the copy after the prefab with "(Clone)" added, so the name is set
		// back to the prefab's own.
		UnityEngine.Object.Instantiate(grunt, new Vector3(x, 0.05f, 0f), Quaternion.identity).name = grunt.name;
	}

	// Game links, save manager, the time, fight (its clock, last-hit monitor and Fight below it), combat and score
	// directors, the camera rig and the combat GUI.
	public static void Combat(string fight, float seconds, FightEndTrigger end, FightResult result)
	{
		Ensure();
		Go<Game>("Game", null).prefabDefaultAvatar = player;
		// The run log sits on the save manager's object and listens only while that object is
		// enabled.
		Go("Save Manager", null, typeof(SaveManager), typeof(CombatLog));
		var time = Go<TimeDirector>("Time Director", null);
		// For example, Kill slows time to 0.3 for 0.4 s. Blood Suck runs at 0.6 for 60 s, which is
		// longer than the Ambush clock.
		time.events = new[] { Slow("Kill", 0.3f, 0.4f), Slow("Parry", 0.2f, 0.6f), Slow("Blood Burst", 0.2f, 0.8f), Slow("Blood Suck", 0.6f, 60f) };
		time.characterEvents = new[] { new CharacterTimeEvent { name = "Hit Pause", timeScale = 0.05f, duration = 0.06f } };
		var director = Go<FightDirector>("Fight Director", null);
		// The clock, the last-hit monitor and the Fight are created in this order as children of
		// the fight director.
		var clock = Go<FightTriggerTime>("Clock", director.transform);
		clock.seconds = seconds;
		clock.end = end;
		clock.result = result;
		Go("Last Hit Monitor", director.transform, typeof(LastHitMonitor));
		Go("Fight " + fight, director.transform, typeof(Fight));
		var combat = Go("Combat Director", null, typeof(CombatDirector), typeof(CombatMinimumAttackFrequency), typeof(CombatSounds)).GetComponent<CombatDirector>();
		combat.weapons = weapons;
		combat.bloodFull = 20;
		combat.debugKillAll = killAll;
		// Four loadout slots, the last one empty, to match the four slots of the weapon wheel.
		combat.weaponLoadout = new WeaponLoadout { slot1 = Weapon.Sword, slot2 = Weapon.Club, slot3 = Weapon.Spear, slot4 = Weapon.None };
		combat.GetComponent<CombatSounds>().soundBloodCharged = "Blood Charged";
		Go<CombatScoreDirector>("Score Director", null).events = new[] {
			new DataComboEvent { id = "Airborne", text = "AIR x{0}" },
			new DataComboEvent { id = "Dizzy", type = ComboEventType.Enemy, text = "DIZZY x{0}" },
			new DataComboEvent { id = "", type = ComboEventType.Bonus, text = "KILL x{0}" } };
		var rig = Go("Camera Rig", null, typeof(CombatCamera));
		// The MainCamera tag lets Camera.main find this camera, and CameraShake.AddShakeMain uses
		// that to reach the CameraShake on it.
		Go("Main Camera", rig.transform, typeof(Camera), typeof(CameraShake)).tag = "MainCamera";
		Gui();
	}

	static TimeEvent Slow(string name, float scale, float seconds)
	{
		// Only the scale and the length vary from event to event; every slow-down eases in over
		// 0.05 s and out over 0.2 s.
		return new TimeEvent { name = name, timeScale = scale, duration = seconds, transitionInTime = 0.05f, transitionOutTime = 0.2f };
	}

	static void Gui()
	{
		var gui = Go<CombatGUI>("Combat GUI", null);
		gui.worldCanvas = Go<Canvas>("World Canvas", gui.transform);
		var overlay = Go("UI - Combat Overlay", gui.transform, typeof(Canvas), typeof(CanvasGroup)).transform;
		gui.groupAllOverlay = overlay.GetComponent<CanvasGroup>();
		gui.textScore = Txt("Score", overlay, "0");
		gui.textBlood = Txt("Blood", overlay, "0");
		gui.textClock = Txt("Clock", overlay, "");
		// The clock group is the clock text itself, hidden from the start.
		gui.groupClock = gui.textClock.rectTransform;
		gui.groupClock.gameObject.SetActive(false);
		// One Image for each name, in list order; the indices below depend on that order, so the
		// two must change together.
		Image[] images = Array.ConvertAll(new[] { "Health", "Blood Splat", "Blood Level", "Blood Spec", "Blood Frame", "Blood Frame Blurred" }, n => Go<Image>(n, overlay));
		gui.meterHealth = images[0]; gui.meterBloodSplat = images[1]; gui.bloodLevel = images[2];
		gui.bloodSpec = images[3]; gui.bloodFrame = images[4]; gui.bloodFrameBlurred = images[5];
		gui.groupGod = Go<CanvasGroup>("God", overlay);
		gui.spawnPoint = Go("Spawn Point", overlay).transform;
		var wheel = gui.weaponUI = Go<WeaponUI>("Weapon Wheel", overlay);
		wheel.rotator = Go<RectTransform>("Rotator", wheel.transform);
		wheel.imageSplat = Go<Image>("Splat", wheel.transform);
		wheel.slots = new WeaponSlotUI[4];
		for (int i = 0; i < 4; i++)
		{
			// Slots are named "Slot 1" to "Slot 4" and sit under the rotator; each slot's group is
			// the CanvasGroup on that same object.
			var slot = wheel.slots[i] = Go("Slot " + (i + 1), wheel.rotator, typeof(CanvasGroup), typeof(WeaponSlotUI)).GetComponent<WeaponSlotUI>();
			slot.groupSlot = slot.GetComponent<CanvasGroup>();
			slot.imageActive = Go<Image>("Active", slot.transform);
			slot.imageWeapon = Go<Image>("Weapon", slot.transform);
		}
		// Every GUI prefab comes from CombatPrefabs.
		gui.prefabComboGlobal = comboGlobal;
		gui.prefabComboCharacter = comboCharacter;
		gui.prefabComboBonus = comboBonus;
		gui.prefabStreakMiss = streakMiss;
		gui.prefabStreakHit = streakHit;
		gui.prefabStreakTime = streakTime;
		gui.prefabDemoOver = demoOver;
		gui.prefabLastHitNormal = lastHitNormal;
		gui.prefabLastHitSacrifice = lastHitSacrifice;
		gui.prefabEndSuccess = endSuccess;
		gui.prefabEndFailure = endFailure;
	}
}

// Host-side run log, not part of the game: one line per move, hit, break, kill, blood and weapon message, so a run's output
// shows what the fight did.
public class CombatLog : MonoBehaviour
{
	void OnEnable()
	{
		// Each Listen here has a matching Stop in OnDisable with the same handler, so a disabled
		// or destroyed log leaves no handlers behind.
		Messenger.use.Listen<MessageCombatMoveHit>(Hit);
		Messenger.use.Listen<MessageCombatBroken>(Broken);
		Messenger.use.Listen<MessageCombatKilled>(Killed);
		Messenger.use.Listen<MessageCombatBloodCharged>(Charged);
		Messenger.use.Listen<MessageCombatBloodUsed>(Used);
		Messenger.use.Listen<MessageCombatWeaponSwitched>(Switched);
		Messenger.use.Listen<MessageCombatMoveTriggered>(Triggered);
	}

	void OnDisable()
	{
		Messenger.use.Stop<MessageCombatMoveHit>(Hit);
		Messenger.use.Stop<MessageCombatBroken>(Broken);
		Messenger.use.Stop<MessageCombatKilled>(Killed);
		Messenger.use.Stop<MessageCombatBloodCharged>(Charged);
		Messenger.use.Stop<MessageCombatBloodUsed>(Used);
		Messenger.use.Stop<MessageCombatWeaponSwitched>(Switched);
		Messenger.use.Stop<MessageCombatMoveTriggered>(Triggered);
	}

	/// <summary>
	/// Unity's bool test treats a missing or destroyed component as false, so such a component
	/// prints "-".
	/// </summary>
	static string Name(Component c) { return c ? c.name : "-"; }

	void Hit(MessageCombatMoveHit m)
	{
		Debug.Log("Hit " + m.type + ": " + Name(m.attacker) + " " + Name(m.move) + " -> " + Name(m.victim) + ", damage " + m.move.damage + ", health " + m.victim.health);
	}

	void Triggered(MessageCombatMoveTriggered m) { Debug.Log("Move: " + Name(m.character) + " " + Name(m.move)); }
	void Broken(MessageCombatBroken m) { Debug.Log("Broken: " + Name(m.victim)); }
	void Killed(MessageCombatKilled m) { Debug.Log("Killed: " + Name(m.victim) + " by " + Name(m.attacker) + " " + Name(m.move)); }
	/// <summary>
	/// Reads the director's blood count when the message arrives; the message itself carries no
	/// value.
	/// </summary>
	void Charged(MessageCombatBloodCharged m) { Debug.Log("Blood charged: " + CombatDirector.use.bloodCount); }
	void Used(MessageCombatBloodUsed m) { Debug.Log("Blood used"); }
	void Switched(MessageCombatWeaponSwitched m) { Debug.Log("Weapon: " + Name(m.character) + " " + m.weaponFrom + " -> " + m.weaponTo); }
}
