/*
 * Data kept across campaigns in the global file.
 */
using UnityEngine;

[System.Serializable]
public class DataSaveGlobal : DataSave
{
	/// <summary>
	/// Left at 1 unless changed, so it is always written even though default values are skipped.
	/// </summary>
	public int version = 1;
}
