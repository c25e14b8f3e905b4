using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An on-screen watch list. Values are filed under the current target object, else under the open
/// group, else under "Global", and each Add replaces the last value of its label.
/// </summary>
public static class DebugWatch
{
	/// <summary>
	/// The latest values: heading, then label, then value.
	/// </summary>
	public static readonly Dictionary<string, Dictionary<string, object>> values = new Dictionary<string, Dictionary<string, object>>();

	static string group;
	static GameObject target;

	/// <summary>
	/// Files the following values under group until End.
	/// </summary>
	public static void Begin(string name)
	{
		group = name;
	}

	public static void End()
	{
		group = null;
	}

	/// <summary>
	/// Files the following values under this object's name; null stops it.
	/// </summary>
	public static void Target(GameObject obj)
	{
		target = obj;
	}

	public static void Add(string label, object value)
	{
		string heading = "Global";
		if(target != null) {
			heading = target.name;
		}
		else if(group != null) {
			heading = group;
		}

		Dictionary<string, object> list;
		if(!values.TryGetValue(heading, out list)) {
			list = new Dictionary<string, object>();
			values[heading] = list;
		}
		list[label] = value;
	}
}
