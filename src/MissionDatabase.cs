using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Every mission prefab that may be placed on the map.
/// </summary>
[Serializable]
public class MissionDatabase
{
	public List<Mission> all = new List<Mission>();

	/// <summary>
	/// A new list of the mission prefabs, each with cacheCriteria filled from its Criteria
	/// components, lowest GetSort first.
	/// </summary>
	public List<Mission> GetCopyOfAllMissions()
	{
		var copy = new List<Mission>();
		foreach(var mission in all) {
			if(mission == null) continue;
			mission.cacheCriteria = mission.GetComponents<Criteria>().OrderBy(crit => crit.GetSort()).ToArray();
			copy.Add(mission);
		}
		return copy;
	}
}
