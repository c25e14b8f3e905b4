/*
 * While enabled, listens for the blood-charged message and plays the configured sound, skipping
 * playback when the sound name is empty.
 */
using UnityEngine;

public class CombatSounds : MonoComponent
{
	public string soundBloodCharged = string.Empty;
	
	void OnEnable()
	{
		Messenger.use.Listen<MessageCombatBloodCharged>(_CombatBloodCharged);
	}
	
	void OnDisable()
	{
		Messenger.use.Stop<MessageCombatBloodCharged>(_CombatBloodCharged);
	}

	private void _CombatBloodCharged(MessageCombatBloodCharged msg)
	{
		if (this.soundBloodCharged != string.Empty)
		{
			AudioController.Play(this.soundBloodCharged);
		}
	}
}
