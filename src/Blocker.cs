using UnityEngine;

public class Blocker : MonoComponent
{
	[InspectorNote("Attacker Settings", "Things that happen to our assailant")]
	public bool noteAttacker;
		public bool cancelAttackerHitbox;
		public bool playAttackerReaction;
		public Move attackerReactionOverride;
		public StateCheck doNotBlockAttackerStates; // If we have these states while being attacked, prevent blocking
	[InspectorNote("Our Settings", "Our state requirements, struck moves, etc")]
	public bool noteResponse;
		public StateCheck statesRequiredForBlock;
		public StateCheck doNotBlockDuringStates;
		public Move moveBlockGroundedStruck;
		public Move moveBlockAirborneStruck;

	private Character character;
	
	void Awake()
	{
		this.character = this.GetComponentUpwards<Character>();
	}
	
	/// <summary>
	/// Checks run in order: blockable, attacker's state, our required states, our forbidden states.
	/// Empty lists pass the required check and never forbid.
	/// </summary>
	public bool BlocksAgainst(MoveHitbox hitbox)
	{
		if (!hitbox.blockable) { return false; } // Must be hitting something unblockable, no dice
		if (this.doNotBlockAttackerStates.Check(hitbox.move.character.state, false)) { return false; } // Hitting someone in a state which we can not block
		if (!this.statesRequiredForBlock.Check(this.character.state, true)) { return false; } // We're missing the right states to block, no can do
		if (this.doNotBlockDuringStates.Check(this.character.state, false)) { return false; } // We're in states which prohibit blocking change, no can do
		return true;
	}

	/// <summary>
	/// True only when our own states would allow the block but the attacker's state forbids it.
	/// </summary>
	public bool DidAttackerBreakBlock(MoveHitbox hitbox)
	{
		bool didBlock = true;
		if (!this.statesRequiredForBlock.Check(this.character.state, true)) { didBlock = false; }
		if (this.doNotBlockDuringStates.Check(this.character.state, false)) { didBlock = false; }

		if (didBlock && this.doNotBlockAttackerStates.Check(hitbox.move.character.state, false))
		{
			return true;
		}
		return false;
	}
}
