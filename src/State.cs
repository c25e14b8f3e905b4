/*
 * Component holding a set of string state flags for its object, queried with Is, All and Any and
 * changed with Add, Remove, prefix removal and timed adds. Named triggers from the inspector are
 * indexed in Awake, so Trigger finds nothing before Awake has run. Every change refreshes
 * debugStates with a copy of the set. StateCheck tests a State or a StateObject against a list of
 * names with All or Any logic, with a chosen result when the list is empty.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using System;

public class State : MonoComponent
{
    public bool debug; //Loud conversation about this state being accessed machine
    /// <summary>
    /// Array copy of current, refreshed after every Add, Remove and RemoveBeginsWith call.
    /// </summary>
    public string[] debugStates;

    public StateTrigger[] triggers = new StateTrigger[0];

    public HashSet<string> current = new HashSet<string>();
    /// <summary>
    /// Triggers indexed by exact name; when names repeat, the later trigger wins.
    /// </summary>
    private Dictionary<string, StateTrigger> lookup = new Dictionary<string, StateTrigger>(StringComparer.Ordinal);

	void Awake()
	{
        foreach (StateTrigger trigger in this.triggers)
        {
            this.lookup[trigger.name] = trigger;
        }
    }

    public string[] ToArray()
    {
        string[] stateArray = new string[this.current.Count];
        this.current.CopyTo(stateArray);
        return stateArray;
    }

    /// <summary>
    /// States starting with '_' are left out of the saved list.
    /// </summary>
    public string[] ToArrayForSave()
    {
        List<string> stateList = new List<string>();
        foreach (string state in this.current)
        {
            if (state[0] != '_')
            {
                stateList.Add(state);
            }
        }
        return stateList.ToArray();
    }

    /// <summary>
    /// Unknown names are ignored; removals run before additions, so a state in both lists ends up
    /// present.
    /// </summary>
    public void Trigger(string name)
    {
        if (!this.lookup.ContainsKey(name)) { return; }

        StateTrigger trigger = this.lookup[name];

        foreach (string state in trigger.removeStates)
        {
            this.Remove(state);
        }

        foreach (string state in trigger.addStates)
        {
            this.Add(state);
        }
    }

    /// <summary>
    /// The log line and the _OnStateRemoved message happen only when debug is on and the state was
    /// present.
    /// </summary>
    public void Remove(string state)
    {
        if (this.current.Contains(state))
        {
            this.current.Remove(state);

            if (this.debug)
            {
                Debug.Log(this.name + " state REMOVE: " + state + " (" + Time.time + ")");
				this.gameObject.SendMessage("_OnStateRemoved", state, SendMessageOptions.DontRequireReceiver);
            }
        }
        this.DebugUpdate();
	}

    /// <summary>
    /// Adding a state that is already present changes nothing; the log and _OnStateAdded message
    /// follow the same debug rule as Remove.
    /// </summary>
    public void Add(string state)
    {
        if (!this.current.Contains(state))
        {
            this.current.Add(state);

            if (this.debug)
            {
                Debug.Log(this.name + " state ADD: " + state + " (" + Time.time + ")" );
				this.gameObject.SendMessage("_OnStateAdded", state, SendMessageOptions.DontRequireReceiver);
            }
        }
        this.DebugUpdate();
    }

    private void DebugUpdate()
    {
        this.debugStates = this.ToArray();
    }

	/// <summary>
	/// Adds the state now and removes it after the scaled-time wait, even if something else added
	/// it in the meantime; disabling the object stops the coroutine.
	/// </summary>
	public void AddTemporary(string state, float seconds)
	{
		StartCoroutine(this.AddTemporaryInternal(state, seconds));
	}

	private IEnumerator AddTemporaryInternal(string state, float seconds)
	{
		this.Add(state);
		yield return new WaitForSeconds(seconds);
		this.Remove(state);
	}

    public bool Is(string state)
    {
        return this.current.Contains(state);
    }

    /// <summary>
    /// An empty array passes All and fails Any.
    /// </summary>
    public bool All(string[] states)
    {
        for (int i = 0; i < states.Length; i++)
        {
            if (!this.Is(states[i])) { return false; }
        }
        return true;
    }

    public bool Any(string[] states)
    {
        for (int i = 0; i < states.Length; i++)
        {
            if (this.Is(states[i])) { return true; }
        }
        return false;
    }

	/// <summary>
	/// The char overload tests only the first character; the string overload compares a whole
	/// prefix ordinally.
	/// </summary>
	public void RemoveBeginsWith(char prefix)
	{
		this.current.RemoveWhere(
			delegate(string x)
			{
	            if (x[0] == prefix) { return true; }
		        return false;
			}
		);
        this.DebugUpdate();
    }

	public void RemoveBeginsWith(string prefix)
	{
		this.current.RemoveWhere(
			delegate(string x)
			{
	            if (x.StartsWith(prefix, StringComparison.Ordinal)) { return true; }
		        return false;
			}
		);
        this.DebugUpdate();
    }
}

[Serializable]
public class StateAndSeconds
{
	public string state;
	public float seconds;
}

/// <summary>
/// Pairs a list of state names with All or Any logic.
/// </summary>
[Serializable]
public class StateCheck
{
	public StateRequirement requirement;
	public string[] states;

	/// <summary>
	/// An empty list returns defaultReturn. Blocker passes false for prohibition lists, so an empty
	/// one prohibits nothing, and true for required lists. A requirement other than All or Any
	/// returns false.
	/// </summary>
	public bool Check(State state, bool defaultReturn=true)
	{
		if (this.states.Length == 0 ) {  return defaultReturn; } //no states to check, we'll legitimately say, "YEAH DUDE THAT'S COOL"
		
		bool isPassed = false;
		if (this.requirement == StateRequirement.All)
		{
			if (state.All(this.states))
			{
				isPassed = true;
			}
		}
		else if (this.requirement == StateRequirement.Any)
		{
			if (state.Any(this.states))
			{
				isPassed = true;
			}
		}
		return isPassed;
	}

	/// <summary>
	/// Same rules as the State overload, applied to a StateObject.
	/// </summary>
	public bool Check(StateObject state, bool defaultReturn=true)
	{
		if (this.states.Length == 0 ) {  return defaultReturn; } //no states to check, we'll legitimately say, "YEAH DUDE THAT'S COOL"
		
		bool isPassed = false;
		if (this.requirement == StateRequirement.All)
		{
			if (state.All(this.states))
			{
				isPassed = true;
			}
		}
		else if (this.requirement == StateRequirement.Any)
		{
			if (state.Any(this.states))
			{
				isPassed = true;
			}
		}
		return isPassed;
	}
}

/// <summary>
/// Named trigger whose states are removed, and then added, by State.Trigger.
/// </summary>
[Serializable]
public class StateTrigger
{
    public string name;
    public string[] addStates;
    public string[] removeStates;
}
