/*
 * Only logs an error on Awake, asking for HostilityModify to be used instead.
 */
using UnityEngine;

public class ConfidenceModify : MonoComponent
{
		void Awake()
		{
				Debug.LogError("ConfidenceModify has been removed.  Replace with HostilityModify!");
		}
}
