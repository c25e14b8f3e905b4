/// <summary>
/// Equipment slot kinds, from None through body gear, weapon, shield, helmet and standard.
/// </summary>
public enum GearType
{
	None,
	Loincloth,
	Bicep,
	Wrist,
	Weapon,
	Shield,
	Helmet,
	Standard
}
