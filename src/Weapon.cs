/// <summary>
/// Weapon choices, with Default and None listed before the named weapons.
/// </summary>
public enum Weapon
{
	Default,
	None,
	Sword,
	Club,
	Spear,
	Knife,
	Rifle,
	Claws,
	Fists
}
