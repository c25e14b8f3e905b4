using UnityEngine;

/// <summary>
/// Runs one fight: announces it when the scene starts, counts kills and hits taken, and ends it
/// once, won when the field is cleared or lost when the player dies. Its clock is a child
/// FightTriggerTime.
/// </summary>
public class FightDirector : MonoSingleton<FightDirector>
{
	public Fight fight;
	public bool isOver;

	private float timeBegin;
	private int enemiesKilled;
	private int hitsTaken;

	void OnEnable()
	{
		Messenger.use.Listen<MessageCombatKilled>(_CombatKilled);
		Messenger.use.Listen<MessageCombatMoveHit>(_CombatMoveHit);
		Messenger.use.Listen<MessageCombatPlayerDied>(_CombatPlayerDied);
	}

	void OnDisable()
	{
		Messenger.use.Stop<MessageCombatKilled>(_CombatKilled);
		Messenger.use.Stop<MessageCombatMoveHit>(_CombatMoveHit);
		Messenger.use.Stop<MessageCombatPlayerDied>(_CombatPlayerDied);
	}

	/// <summary>
	/// The fight is the one set here, else one below or anywhere in the loaded scenes.
	/// </summary>
	void Start()
	{
		if (!this.fight)
			this.fight = this.GetComponentInChildren<Fight>();
		if (!this.fight)
			this.fight = FindObjectOfType(typeof(Fight)) as Fight;

		this.timeBegin = Time.time;
		Debug.Log("Fight begins: " + (this.fight ? this.fight.name : "no fight"));
		new MessageFightBegin(this.fight);
	}

	void _CombatKilled(MessageCombatKilled msg)
	{
		if (!this.isOver && msg.victim && msg.victim.GetComponent<Enemy>())
			this.enemiesKilled++;
	}

	void _CombatMoveHit(MessageCombatMoveHit msg)
	{
		Player player = MonoSingleton<CombatDirector>.use.player;
		if (!this.isOver && player && msg.victim == player.character && msg.type == MoveHitType.Landed)
			this.hitsTaken++;
	}

	void _CombatPlayerDied(MessageCombatPlayerDied msg)
	{
		this.End(FightResult.Lose);
	}

	/// <summary>
	/// The field is clear: the fight is won, unless a clock that ends it after a clear is still
	/// running, in which case that clock ends it when it runs out.
	/// </summary>
	public void Cleared()
	{
		foreach (FightTriggerTime clock in this.GetComponentsInChildren<FightTriggerTime>())
		{
			if (clock.end == FightEndTrigger.EndAfterClear && !clock.isDone)
				return;
		}
		this.End(FightResult.Win);
	}

	/// <summary>
	/// Ends the fight once: shows the end prefab (success unless lost) and, unless the player died
	/// (their death shows it already), the demo-over screen with the results; then sends them.
	/// </summary>
	public void End(FightResult result)
	{
		if (this.isOver)
			return;
		this.isOver = true;

		Player player = MonoSingleton<CombatDirector>.use.player;
		DataFightResult data = new DataFightResult();
		data.result = result;
		data.time = Time.time - this.timeBegin;
		data.enemiesKilled = this.enemiesKilled;
		data.playerHealth = player ? player.character.GetHealthPercent() : 0.0f;
		data.hitsTaken = this.hitsTaken;
		string text = this.Describe(data);
		Debug.Log("Fight over: " + text.Replace("\n", ", "));

		CombatGUI gui = MonoSingleton<CombatGUI>.use;
		if (gui)
		{
			Transform prefab = result == FightResult.Lose ? gui.prefabEndFailure : gui.prefabEndSuccess;
			if (prefab)
			{
				Transform end = MonoComponent.Instantiate<Transform>(prefab);
				Helpers.SetParentAndPosition(end, gui.spawnPoint);
			}
			if (result != FightResult.Lose)
				gui.DemoOver(text);
		}

		new MessageCombatDemoResults(data);
	}

	private string Describe(DataFightResult data)
	{
		int time = Mathf.FloorToInt(data.time);
		return data.result.ToString().ToUpper() +
			"\nTime " + (time / 60) + ":" + (time % 60).ToString("00") +
			"\nKills " + data.enemiesKilled +
			"\nHits taken " + data.hitsTaken +
			"\nHealth " + Mathf.RoundToInt(data.playerHealth * 100.0f) + "%";
	}
}
