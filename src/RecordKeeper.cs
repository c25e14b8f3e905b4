using System;
using System.Collections.Generic;

/// <summary>
/// Running totals kept across scenes, such as "Blood Collected".
/// </summary>
public class RecordKeeper : MonoGlobal<RecordKeeper>
{
	public Dictionary<string, float> totals = new Dictionary<string, float>(StringComparer.Ordinal);

	public void AddTo(string key, float amount)
	{
		float total;
		this.totals.TryGetValue(key, out total);
		this.totals[key] = total + amount;
	}
}
