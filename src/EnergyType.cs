/// <summary>
/// Energy categories, including None, Random, and ones tied to population, devotion, dissent,
/// terrain.
/// </summary>
public enum EnergyType
{
	None,
	Random,
	Population,
	Devotion,
	Dissent,
	Terrain
}
