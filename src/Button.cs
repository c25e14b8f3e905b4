/// <summary>
/// Lists input actions: combat moves, two dashes, named weapons, nine weapon placeholders, four
/// weapon slots, then None.
/// </summary>
public enum Button
{
	Attack,
	Jump,
	Defense,
	Grab,
	DashLeft,
	DashRight,
	Block,
	Blood,
	WeaponSword,
	WeaponClub,
	WeaponSpear,
	WeaponKnife,
	WeaponClaws,
	WeaponRifle,
	WeaponFists,
	WeaponPlaceholder1,
	WeaponPlaceholder2,
	WeaponPlaceholder3,
	WeaponPlaceholder4,
	WeaponPlaceholder5,
	WeaponPlaceholder6,
	WeaponPlaceholder7,
	WeaponPlaceholder8,
	WeaponPlaceholder9,
	WeaponSlot1,
	WeaponSlot2,
	WeaponSlot3,
	WeaponSlot4,
	None
}
