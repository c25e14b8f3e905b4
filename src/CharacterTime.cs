/*
 * Builds one child handler per time event listed by the TimeDirector, then on each physics step
 * sets the character's scale to the smallest handler value, capped at 1, times its fastness.
 * Animation state speeds are rewritten only when that scale changes.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterTime : MonoComponent
{
    private Character character;

	private CharacterTimeHandler[] handlers;
	[HideInInspector] public float scale;
	private float lastScale;

	private Dictionary<string, CharacterTimeHandler> lookupHandler = new Dictionary<string, CharacterTimeHandler>();

	private void Awake()
	{
        this.character = GetComponent<Character>();
	}

	private void Start()
	{
		this.handlers = new CharacterTimeHandler[MonoSingleton<TimeDirector>.use.characterEvents.Length];
		int index = 0;
		foreach (CharacterTimeEvent characterTimeEvent in MonoSingleton<TimeDirector>.use.characterEvents)
		{
			GameObject gameObject = new GameObject(characterTimeEvent.name);
			gameObject.transform.parent = this.transform;
			CharacterTimeHandler characterTimeHandler = gameObject.AddComponent<CharacterTimeHandler>();
			characterTimeHandler.timeEvent = characterTimeEvent;
			this.handlers[index++] = characterTimeHandler;
			// A duplicate event name overwrites this entry, so Trigger reaches only the last
			// handler with that name, though all of them stay in the array.
			this.lookupHandler[characterTimeEvent.name] = characterTimeHandler;
		}
	}

	public void FixedUpdate()
	{
		// Starting at 1 caps the result, so handlers at 0.5 and 1.5 give 0.5.
		float lowest = 1f;
		foreach (CharacterTimeHandler characterTimeHandler in this.handlers)
		{
			if (characterTimeHandler.current < lowest)
			{
				lowest = characterTimeHandler.current;
			}
		}
		this.scale = lowest * this.character.fastness;
		if (!Mathf.Approximately(this.scale, this.lastScale))
		{
			foreach (AnimationState animationState in this.character.animator.animation)
			{
				animationState.speed = this.scale;
			}
			if (this.character.currentMove)
			{
				foreach (AnimationState animationState in this.character.currentMove.animation)
				{
					animationState.speed = this.scale;
				}
			}
		}
		// This is updated every step so that the comparison above sees the previous scale.
		this.lastScale = this.scale;
	}

	public void Trigger(string name)
	{
		// Unknown names are ignored.
		if (this.lookupHandler.ContainsKey(name))
		{
			this.lookupHandler[name].Trigger();
		}
	}
}
