/// <summary>
/// City allegiance categories: neutral, dissenting, empire, or Tenochtitlan.
/// </summary>
public enum CityType
{
	Neutral,
	Dissenting,
	Empire,
	Tenochtitlan
}
