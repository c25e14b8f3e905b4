/*
 * Plain object version of State: a set of string flags with the same Is, All, Any, Add, Remove,
 * save filtering and prefix removal, but with no triggers, timed states, logging or messages. It
 * needs no GameObject, so StateCheck can test it directly. Every change refreshes debugStates with
 * an array copy of the set.
 */
using System.Collections.Generic;
using System;

public class StateObject
{
    public bool debug; //Loud conversation about this state being accessed machine
    public string[] debugStates;

    public HashSet<string> current = new HashSet<string>();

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
    /// Remove and Add do nothing for absent or already-present states but always refresh
    /// debugStates.
    /// </summary>
    public void Remove(string state)
    {
        if (this.current.Contains(state))
        {
            this.current.Remove(state);
        }
        this.DebugUpdate();
    }

    public void Add(string state)
    {
        if (!this.current.Contains(state))
        {
            this.current.Add(state);
        }
        this.DebugUpdate();
    }

    private void DebugUpdate()
    {
        this.debugStates = this.ToArray();
    }

	public bool Is(string state)
	{
		return this.current.Contains(state);
    }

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
	/// The char overload matches only the first character; the string overload matches an ordinal
	/// prefix.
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
