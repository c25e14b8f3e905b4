using UnityEngine;

public class MessageCombatWeaponSwitched : Message {
	public Character character;
	public string weaponFrom;
	public string weaponTo;

	/// <summary>
	/// Sent before the character's current weapon changes, with both names.
	/// </summary>
	public MessageCombatWeaponSwitched(Character character, string weaponFrom, string weaponTo) {
		this.character = character;
		this.weaponFrom = weaponFrom;
		this.weaponTo = weaponTo;
		Send();
	}
}
