/*
 * Data component naming a replacement prefab, a type, and states to add and remove.
 */
using UnityEngine;

public class DisarmablePiece : MonoComponent
{
		public Transform prefabReplacement;
		public string type;
		public string[] addStates;
		public string[] removeStates;
}
