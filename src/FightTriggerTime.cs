using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The fight's clock: seconds left, counted down and shown on the combat GUI's clock. When it runs
/// out it acts as end says: EndImmediately kills the enemies still standing and ends the fight
/// with result; EndAfterClear lets the director end it at the next clear (or now, if the field is
/// clear already); None only stops the clock.
/// </summary>
public class FightTriggerTime : MonoComponent
{
	public float seconds = 60.0f;
	public FightEndTrigger end;
	public FightResult result;
	[HideInInspector]
	public bool isDone;

	private int shown = -1;

	void Start()
	{
		CombatGUI gui = MonoSingleton<CombatGUI>.use;
		if (gui && gui.groupClock)
			gui.groupClock.gameObject.SetActive(true);
	}

	void Update()
	{
		FightDirector director = MonoSingleton<FightDirector>.use;
		if (this.isDone || (director && director.isOver))
			return;

		this.seconds = Mathf.Max(0.0f, this.seconds - Time.deltaTime);
		this.ShowClock();

		if (this.seconds <= 0.0f)
			this.RunOut(director);
	}

	/// <summary>
	/// The text changes only when the whole second shown changes.
	/// </summary>
	private void ShowClock()
	{
		int whole = Mathf.CeilToInt(this.seconds);
		CombatGUI gui = MonoSingleton<CombatGUI>.use;
		if (whole == this.shown || !gui || !gui.textClock)
			return;
		this.shown = whole;
		gui.textClock.text = (whole / 60) + ":" + (whole % 60).ToString("00");
	}

	private void RunOut(FightDirector director)
	{
		this.isDone = true;
		Debug.Log("Fight clock ran out (" + this.end + ")");
		if (!director)
			return;

		CombatDirector combat = MonoSingleton<CombatDirector>.use;
		if (this.end == FightEndTrigger.EndImmediately)
		{
			// Leaving the list first, as a kill would, so nothing reads the dying enemies.
			foreach (Enemy enemy in new List<Enemy>(combat.activeEnemies))
			{
				combat.activeEnemies.Remove(enemy);
				if (enemy)
					enemy.DoMissionOverDeath();
			}
			director.End(this.result);
		}
		else if (this.end == FightEndTrigger.EndAfterClear && combat.activeEnemies.Count == 0)
		{
			director.Cleared();
		}
	}
}
