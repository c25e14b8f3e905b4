/*
 * Listens for hit, miss and kill messages while enabled and turns them into a running score, a
 * streak count and per-event bonus counts. Each landed player hit raises count and refills the
 * countdown that Update drains every frame. Being hit, missing or the countdown reaching zero all
 * end the streak through EndStreak. Both combo UI objects are spawned together on a streak's first
 * hit and dropped when it ends.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Scores the player's landed hits. Hits close together make a streak: each adds pointsPerHit
/// times the streak's count and keeps it alive for comboTime seconds. A streak ended by a miss or
/// by time banks its bonuses; one ended because the player was hit loses them.
/// </summary>
public class CombatScoreDirector : MonoSingleton<CombatScoreDirector>
{
	public int score;
	public int pointsPerHit = 10;
	public int pointsPerBonus = 50;
	public float comboTime = 2.0f;
	public Vector3 labelOffset = new Vector3(0.0f, 2.5f, 0.0f);
	public DataComboEvent[] events;

	/// <summary>
	/// Hits in the current streak. A value of 0 means no streak is running, and Update, kill
	/// bonuses, ComboAddTime and EndStreak all do nothing then.
	/// </summary>
	private int count;
	private float timeLeft;
	private UIComboGlobal uiGlobal;
	private UIComboBonus uiBonus;
	/// <summary>
	/// Counts per event id for this streak, compared ordinally, so events that share an id share a
	/// count.
	/// </summary>
	private Dictionary<string, int> eventCounts = new Dictionary<string, int>(StringComparer.Ordinal);

	void OnEnable()
	{
		Messenger.use.Listen<MessageCombatMoveHit>(_CombatMoveHit);
		Messenger.use.Listen<MessageCombatMoveMissed>(_CombatMoveMissed);
		Messenger.use.Listen<MessageCombatKilled>(_CombatKilled);
	}

	void OnDisable()
	{
		Messenger.use.Stop<MessageCombatMoveHit>(_CombatMoveHit);
		Messenger.use.Stop<MessageCombatMoveMissed>(_CombatMoveMissed);
		Messenger.use.Stop<MessageCombatKilled>(_CombatKilled);
	}

	private Character GetPlayer()
	{
		if (!MonoSingleton<CombatDirector>.exists || !MonoSingleton<CombatDirector>.use.player)
			return null;
		return MonoSingleton<CombatDirector>.use.player.character;
	}

	void _CombatMoveHit(MessageCombatMoveHit msg)
	{
		Character player = this.GetPlayer();
		// Only landed hits matter, and with no player every message is ignored.
		if (!player || msg.type != MoveHitType.Landed)
			return;

		if (msg.victim == player)
		{
			this.EndStreak("hit");
			return;
		}
		if (msg.attacker != player)
			return;

		this.count++;
		this.timeLeft = this.comboTime;
		// Each hit is worth more than the last: with pointsPerHit 10, the third hit adds 30, so
		// the streak's hits total 10+20+30=60.
		int points = this.pointsPerHit * this.count;
		this.score += points;

		// A missing global UI marks a new streak, so both UI objects are spawned here.
		if (!this.uiGlobal)
		{
			this.uiGlobal = MonoSingleton<CombatGUI>.use.SpawnGlobalCombo();
			this.uiBonus = MonoSingleton<CombatGUI>.use.SpawnComboBonus();
		}
		this.uiGlobal.SetCount(this.count);
		MonoSingleton<CombatGUI>.use.SpawnCharacterCombo(msg.victim.transform, this.labelOffset, "+" + points, true);

		// One hit can count several Player and Enemy entries. Bonus entries are left to kills.
		foreach (DataComboEvent e in this.events)
		{
			if (e.type == ComboEventType.Player && player.state.Is(e.id))
				this.CountEvent(e);
			if (e.type == ComboEventType.Enemy && msg.victim.state.Is(e.id))
				this.CountEvent(e);
		}
	}

	void _CombatKilled(MessageCombatKilled msg)
	{
		Character player = this.GetPlayer();
		// Kills count bonuses only inside a streak that a player hit has already started.
		if (!player || msg.attacker != player || this.count == 0)
			return;

		foreach (DataComboEvent e in this.events)
		{
			if (e.type == ComboEventType.Bonus && (e.id == string.Empty || msg.victim.state.Is(e.id)))
				this.CountEvent(e);
		}
	}

	void _CombatMoveMissed(MessageCombatMoveMissed msg)
	{
		Character player = this.GetPlayer();
		if (player && msg.character == player)
			this.EndStreak("missed");
	}

	private void CountEvent(DataComboEvent e)
	{
		int value;
		// TryGetValue leaves value at 0 for an unseen id, so the first stored count is 1.
		this.eventCounts.TryGetValue(e.id, out value);
		this.eventCounts[e.id] = value + 1;
		if (this.uiBonus)
			this.uiBonus.Bonus(e, value + 1);
	}

	/// <summary>
	/// Adds seconds to a running streak, up to a full comboTime.
	/// </summary>
	public void ComboAddTime(float seconds)
	{
		if (this.count > 0)
			this.timeLeft = Mathf.Min(this.comboTime, this.timeLeft + seconds);
	}

	void Update()
	{
		if (this.count == 0)
			return;

		this.timeLeft -= Time.deltaTime;
		if (this.uiGlobal)
			this.uiGlobal.SetTime(Mathf.Clamp01(this.timeLeft / this.comboTime));
		if (this.timeLeft <= 0.0f)
			this.EndStreak("time");
	}

	/// <summary>
	/// The reason is "hit", "missed" or "time", as the combo UI expects.
	/// </summary>
	private void EndStreak(string reason)
	{
		if (this.count == 0)
			return;

		// Read from the UI before it is ended, then added only if the player was not hit.
		int bonus = this.uiBonus ? this.uiBonus.GetBonusCount() * this.pointsPerBonus : 0;
		if (reason != "hit")
			this.score += bonus;
		Debug.Log("Streak of " + this.count + " ended (" + reason + "), bonus " + (reason != "hit" ? bonus : 0) + ", score " + this.score);

		if (this.uiGlobal)
			this.uiGlobal.End(reason);
		if (this.uiBonus)
			this.uiBonus.End(reason);

		Character player = this.GetPlayer();
		if (player && reason == "hit")
			MonoSingleton<CombatGUI>.use.SpawnStreakHit(player.transform, this.labelOffset);
		else if (player && reason == "missed")
			MonoSingleton<CombatGUI>.use.SpawnStreakMiss(player.transform, this.labelOffset);
		else if (player)
			MonoSingleton<CombatGUI>.use.SpawnStreakTime(player.transform, this.labelOffset);

		// Clearing this and the UI lets the next hit start a fresh streak. The next hit also
		// overwrites the stale timeLeft.
		this.count = 0;
		this.uiGlobal = null;
		this.uiBonus = null;
		this.eventCounts.Clear();
	}
}
