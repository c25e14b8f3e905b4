/*
 * Central combat singleton that tracks the player, live enemies, moves in progress, per-type
 * counts of AI moves, the blood meter and the weapon loadout. Messages keep the enemy list and the
 * current fight up to date, and moves report in through MoveBegin and MoveEnd. Start finds or
 * spawns the player, applies the loadout and equips the weapon in the first slot. Update measures
 * time since the last enemy attack, which CombatMinimumAttackFrequency reads before calling
 * DoRandomEnemyAttack. AddBlood fills the meter and sends the charged message once, until a
 * blood-used message empties it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class CombatDirector : MonoSingleton<CombatDirector>
{
    [InspectorNote("Config", "Settings on prefab")]
    public bool noteConfig;
    public GameObject prefabAudioDirector;
    /// <summary>
    /// Blood threshold; the meter counts as charged only once bloodCount goes strictly above it.
    /// </summary>
    public int bloodFull = 2000;
    public string defaultStartWeapon = "Sword";
    public DataWeapon[] weapons;

    [InspectorNote("Runtime", "Current settings in the game")]
    public bool noteRuntime;
	public WeaponLoadout weaponLoadout;

    [InspectorNote("Internal", "")]
	public bool noteInternal;
    public Move debugKillAll;
    public bool debugKeysEnabled = true;
    /// <summary>
    /// Seconds that enemies have been present since an AI attack move last began.
    /// </summary>
    public float timeSinceEnemyAttack;

	public int bloodCount;
    public Player player;
    public Fight activeMission;
	/// <summary>
	/// Keeps the charged message to one send per fill; it is cleared only by a blood-used message.
	/// </summary>
	private bool isBloodCharged;

    public List<Move> activeMoves = new List<Move>();
	/// <summary>
	/// Number of AI moves currently running for each move type, with "*" counting all AI moves.
	/// </summary>
	public Dictionary<string, int> activeTypesAI = new Dictionary<string, int>(StringComparer.Ordinal);
    public List<Enemy> activeEnemies = new List<Enemy>();

	private int _count = 0;
	
	/// <summary>
	/// Each read returns the current value and then increments it, so successive reads give 0, 1,
	/// 2.
	/// </summary>
	public int count
	{
		get
		{
			return this._count++;
		}
	}

    void OnEnable()
    {
        // Every listener added here is removed in OnDisable with the same handler, so callbacks
        // never outlive the enabled period.
        Messenger.use.Listen<MessageFightBegin>(_MissionBegin);
        Messenger.use.Listen<MessageCombatEnemySpawned>(_CombatEnemySpawned);
        Messenger.use.Listen<MessageCombatKilled>(_CombatKilled);
        Messenger.use.Listen<MessageCombatBloodUsed>(_CombatBloodUsed);
    }

    void OnDisable()
    {
        Messenger.use.Stop<MessageFightBegin>(_MissionBegin);
        Messenger.use.Stop<MessageCombatEnemySpawned>(_CombatEnemySpawned);
        Messenger.use.Stop<MessageCombatKilled>(_CombatKilled);
        Messenger.use.Stop<MessageCombatBloodUsed>(_CombatBloodUsed);
    }

	void Awake()
	{
		// The audio director prefab is instantiated only when no AudioController instance exists
		// yet.
		if (this.prefabAudioDirector && !AudioController.DoesInstanceExist())
		{
			Instantiate(this.prefabAudioDirector);
		}

		if (SaveManager.exists)
		{
			// A saved loadout replaces the inspector value only when a save manager exists and it
			// returns a non-null loadout.
			WeaponLoadout newLoadout = SaveManager.use.LoadWeaponLoadout();
			if (newLoadout != null)
			{
				this.weaponLoadout = newLoadout;
			}
		}
	}

    private void _MissionBegin(MessageFightBegin msg)
    {
        this.activeMission = msg.fight;
    }

    private void _CombatEnemySpawned(MessageCombatEnemySpawned msg)
    {
        this.activeEnemies.Add(msg.enemy);
    }

    private void _CombatKilled(MessageCombatKilled msg)
    {
        Enemy enemy = msg.victim.GetComponent<Enemy>();
        // Victims without an Enemy component leave the list unchanged.
        if (enemy != null)
        {
            this.activeEnemies.Remove(enemy);
        }
    }

    private void _CombatBloodUsed(MessageCombatBloodUsed msg)
    {
        this.bloodCount = 0;
		this.isBloodCharged = false;
    }

	void Start()
	{
		if (ReplayPlayback.use) { return; } // Replay System has their own setup

		// Find player, if they're not loaded yet then spawn in a new one at first spawn point
		this.player = FindObjectOfType(typeof(Player)) as Player;
		if (!this.player)
		{
			// Fallback spawn at the first PlayerSpawnPoint found, or at the origin if there are
			// none.
			Vector3 position = Vector3.zero;
			PlayerSpawnPoint[] spawnPoints = (PlayerSpawnPoint[])FindObjectsOfType(typeof(PlayerSpawnPoint));
			if (spawnPoints.Length > 0) { position = spawnPoints[0].transform.position; }
			this.player = Player.Instantiate<Player>(Game.use.prefabDefaultAvatar, position, Quaternion.identity);
		}
		// The spawn message goes out before the loadout is applied and a weapon is equipped.
		new MessageCombatPlayerSpawned(this.player);

        this.SetWeaponLoadout(this.weaponLoadout);
        // Equips the first slot's weapon by its ToString name, so weaponLoadout must be non-null
        // by this point.
        this.player.character.ChangeToWeapon(this.weaponLoadout.GetWeaponForSlotZeroIndex(0).ToString());
	}

    public void SetWeaponLoadout(WeaponLoadout loadout)
		{
			// The loadout is stored first, then input is rebound and the weapon UI is refreshed
			// from it.
			this.weaponLoadout = loadout;

			//repair input according to amount of weapons
			Game.use.input.Bind();

			//update UI
			CombatGUI.use.weaponUI.SetLoadout(loadout);
		}

		/// <summary>
		/// Merges into the current loadout object in place: only slots that are not None in the
		/// incoming loadout overwrite ours.
		/// </summary>
		public void IncludeWeaponLoadout(WeaponLoadout loadout)
		{
			if (loadout.slot1 != Weapon.None)
			{
				this.weaponLoadout.slot1 = loadout.slot1;
			}
			if (loadout.slot2 != Weapon.None)
			{
				this.weaponLoadout.slot2 = loadout.slot2;
			}
			if (loadout.slot3 != Weapon.None)
			{
				this.weaponLoadout.slot3 = loadout.slot3;
			}
			if (loadout.slot4 != Weapon.None)
			{
				this.weaponLoadout.slot4 = loadout.slot4;
			}
		}

	public void AddBlood(int amount)
	{
        this.bloodCount += amount;

        RecordKeeper.use.AddTo("Blood Collected", (float)amount);

		// With bloodFull at 2000, a count of 1995 plus 10 reaches 2005 and charges, while exactly
		// 2000 does not.
		if (!this.isBloodCharged && this.bloodCount > this.bloodFull)
		{
			this.isBloodCharged = true;
			new MessageCombatBloodCharged();
		}
	}

    public float GetBloodPercent()
    {
        // The ratio is not clamped, so 3000 of 2000 returns 1.5.
        return (float)this.bloodCount / (float)this.bloodFull;
    }

    void Update()
    {
        // The timer runs only while enemies exist and resets to zero when none remain; MoveBegin
        // also resets it when an AI attack starts.
        if (this.activeEnemies.Count > 0)
        {
            this.timeSinceEnemyAttack += Time.deltaTime;
        }
        else if (this.activeEnemies.Count == 0)
        {
            this.timeSinceEnemyAttack = 0.0f;
        }

        // Debug keys: Shift+K makes the player perform debugKillAll, and Shift+L makes the first
        // listed enemy perform it.
        if (this.debugKeysEnabled && Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.K))
        {
            this.player.character.DoMoveInterrupt(this.debugKillAll, false);
        }

        if (this.debugKeysEnabled && Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.L) && this.activeEnemies.Count > 0)
        {
            this.activeEnemies[0].character.DoMoveInterrupt(this.debugKillAll, false);
        }
    }

    public int GetActiveTypeAI(string type)
    {
        // Types that have never been tracked report 0.
        return this.activeTypesAI.ContainsKey(type) ? this.activeTypesAI[type] : 0;
    }

	/// <summary>
	/// Time.time at which each move was last recorded through SetLastMoveTime.
	/// </summary>
	private Dictionary<Move, float> lastMoveTime = new Dictionary<Move, float>();

	/// <summary>
	/// Records now and returns the seconds since the previous record; an unseen move counts from
	/// -1000, so a first call at time 5 returns 1005.
	/// </summary>
	public float SetLastMoveTime(Move move)
	{
		float now = Time.time;
		float lastTime = this.GetLastMoveTime(move);
		this.lastMoveTime[move] = now;
		return now - lastTime;
	}

	public float GetLastMoveTime(Move move)
	{
		if (this.lastMoveTime.ContainsKey(move))
		{
			return this.lastMoveTime[move];
		}
		return -1000.0f;
	}

    public void MoveBegin(Move move)
    {
        this.activeMoves.Add(move);

        // Only AI moves are counted by type, and only AI attacks reset the attack timer.
        if (move.character.control == CharacterControl.AI)
        {
            foreach (string type in move.type)
            {
                this.TrackTypeAI(type, 1);
            }

            this.TrackTypeAI("*", 1);

            if (move.isAttack)
            {
                this.timeSinceEnemyAttack = 0.0f;
            }
        }
    }

    public int CountActiveEnemyType(string type)
    {
		// Linear scan comparing each enemy's type string.
		int count = 0;
		foreach (Enemy enemy in this.activeEnemies)
		{
			if (enemy.type == type) { count += 1; }
		}
		return count;
    }

    private void TrackTypeAI(string type, int change)
    {
        // Adds change to the stored count; a key seen for the first time is set to 1.
        this.activeTypesAI[type] = this.activeTypesAI.ContainsKey(type) ? this.activeTypesAI[type] + change : 1;
    }

    public void MoveEnd(Move move)
    {
        // The move leaves activeMoves even when its character is gone; type counts are decremented
        // only for a live AI character.
        this.activeMoves.Remove(move);

        if (move.character && move.character.control == CharacterControl.AI)
        {
            foreach (string type in move.type)
            {
                this.TrackTypeAI(type, -1);
            }

            this.TrackTypeAI("*", -1);
        }
    }

    private List<EnemyAttackPair> possibleRandomAttacks = new List<EnemyAttackPair>();

    /// <summary>
    /// Only idle enemies contribute: no current move, status None, and an active AI. An enemy with
    /// more valid attacks in the list is more likely to be picked.
    /// </summary>
    public void DoRandomEnemyAttack()
    {
        if (this.activeEnemies.Count == 0) { return; }

        // Ask enemies for moves
		this.possibleRandomAttacks.Clear();

        foreach (Enemy enemy in this.activeEnemies)
        {
			if (enemy.character.currentMove == null &&
				enemy.character.moveStatus == CharacterMoveStatus.None &&
				enemy.activeAI != null)
           {
                enemy.activeAI.AddValidAttacksToList(ref this.possibleRandomAttacks);
            }
        }

        // Choose an enemy and tell them to go
        if (this.possibleRandomAttacks.Count > 0)
        {
            // Picks uniformly over the collected pairs, not over enemies.
            EnemyAttackPair dart = this.possibleRandomAttacks[UnityEngine.Random.Range(0, this.possibleRandomAttacks.Count)];
            dart.DoAttack();
        }
    }

    /// <summary>
    /// Maps attack layers to each other and combatant layers, including NoCollide variants, to the
    /// other side's main layer; anything else logs a warning and returns the input layer.
    /// </summary>
    public int GetOpponentLayer(int layer)
    {
		if (layer == Layers.PlayerAttack)
		{
			return Layers.EnemyAttack;
		}
		else if (layer == Layers.EnemyAttack)
		{
			return Layers.PlayerAttack;
		}
		else if (layer == Layers.Player || layer == Layers.PlayerNoCollide)
		{
			return Layers.Enemy;
		}
		else if (layer == Layers.Enemy || layer == Layers.EnemyNoCollide)
		{
			return Layers.Player;
		}
		Debug.LogWarning("No opposite layer found: " + LayerMask.LayerToName(layer));
		return layer;
	}

	/// <summary>
	/// True only when the hitbox is on the attack layer of the combatant's own side.
	/// </summary>
	public bool IsAttackLayer(int layerCombatant, int layerHitbox)
	{
		if (layerCombatant == Layers.Player || layerCombatant == Layers.PlayerNoCollide)
		{
			if (layerHitbox == Layers.PlayerAttack) { return true; }
		}
		if (layerCombatant == Layers.Enemy || layerCombatant == Layers.EnemyNoCollide)
		{
			if (layerHitbox == Layers.EnemyAttack) { return true; }
		}
		return false;
	}

    /// <summary>
    /// Linear search by name; returns null when no weapon matches.
    /// </summary>
    public DataWeapon GetWeaponByName(string name)
    {
        foreach (DataWeapon weapon in this.weapons)
        {
            if (weapon.name == name)
            {
                return weapon;
            }
        }
        return null;
    }
}

/// <summary>
/// Four weapon slots; the zero-index accessors map 0 to 3 onto slot1 to slot4.
/// </summary>
[Serializable]
public class WeaponLoadout
{
	public Weapon slot1;
	public Weapon slot2;
	public Weapon slot3;
	public Weapon slot4;

	/// <summary>
	/// Out-of-range indices return Weapon.None.
	/// </summary>
	public Weapon GetWeaponForSlotZeroIndex(int slot)
	{
		if (slot == 0)
		{
			return this.slot1;
		}
		if (slot == 1)
		{
			return this.slot2;
		}
		if (slot == 2)
		{
			return this.slot3;
		}
		if (slot == 3)
		{
			return this.slot4;
		}
		return Weapon.None;
	}

	/// <summary>
	/// Out-of-range indices change nothing.
	/// </summary>
	public void SetWeaponForSlotZeroIndex(int slot, Weapon weapon)
	{
		if (slot == 0)
		{
			this.slot1 = weapon;
		}
		if (slot == 1)
		{
			this.slot2 = weapon;
		}
		if (slot == 2)
		{
			this.slot3 = weapon;
		}
		if (slot == 3)
		{
			this.slot4 = weapon;
		}
	}

	/// <summary>
	/// Checks all four slots, so Contains(Weapon.None) is true whenever any slot is empty.
	/// </summary>
	public bool Contains(Weapon weapon)
	{
		if (this.slot1 == weapon ||
			this.slot2 == weapon ||
			this.slot3 == weapon ||
			this.slot4 == weapon)
		{
			return true;
		}
		return false;
	}
}
