/*
 * Serializable pair of a name and a piece transform for the Inspector.
 */
using UnityEngine;
using System;

[Serializable]
public class CharacterHookReplace
{
		public string name;
		public Transform piece;
}
