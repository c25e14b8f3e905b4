/*
 * Serializable holder for a single state name.
 */
using System;

[Serializable]
public class StateString
{
    public string name;
}
