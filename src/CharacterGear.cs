/*
 * Holds a character's gear hooks as an array edited in the Inspector.
 */
using UnityEngine;

public class CharacterGear : MonoComponent
{
		public CharacterHook[] hooks;
}
