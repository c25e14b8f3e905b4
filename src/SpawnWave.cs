/// <summary>
/// All is zero, so Wave1 is 1 and each WaveN equals N.
/// </summary>
public enum SpawnWave
{
	All,
	Wave1,
	Wave2,
	Wave3,
	Wave4,
	Wave5
}
