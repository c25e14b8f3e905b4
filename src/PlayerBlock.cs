/*
 * Holds a block move while the Block button is held and cancels it on release, running once per
 * physics step. It also tracks time spent in and out of "Blocking" to manage "Parrying".
 * "Parrying" is added to the block move when Blocking begins after more than blockParryWindow
 * seconds unblocked. It is removed once blocking lasts past that window, or on release.
 */
using UnityEngine;

public class PlayerBlock : MonoComponent {
	
	[InspectorNote("Warning","Block Parry Window is overriden by weapon settings")]
	public bool noteWarning = false;
	
	public float blockParryWindow = 0.1f;
	private Move blocking;
	private float timeBlocking = 0.0f;
	private float timeNotBlocking = 0.0f;
	
	private Character character;
	private Combatant combatant;
	
	void Awake() {
		character = GetComponent<Character>();
		combatant = GetComponent<Combatant>();
	}
	
	void FixedUpdate() {
		BlockInputCheck();
	}
	
	void LateUpdate() {
	}
	
	public void BlockInputCheck() {
		
		// Sampled before a block move may start below, so the later test can tell whether Blocking
		// began this step.
		var isBlocking = character.state.Is("Blocking");
		
		if (!isBlocking) {
			timeNotBlocking += Time.deltaTime;
		}
		
		if (isBlocking) {
			timeNotBlocking = 0.0f;
			timeBlocking += Time.deltaTime;
			
			if (timeBlocking>blockParryWindow) {
				character.state.Remove("Parrying");
			}
		}
		
		if (MonoGlobal<Game>.use.input.TestButton(Button.Block)&&!character.state.Is("Grabbing")) {
			// Uses the airborne or grounded block move according to state.
			var useMove = character.state.Is("Airborne") ? combatant.moveBlockAirborne : combatant.moveBlockGrounded;
			if (useMove) {
				// Only acts when no block is tracked or the tracked block came from a different
				// prefab.
				if (!blocking||blocking.prefab!=useMove) {
					
					// If the block is already the current move, it is adopted rather than
					// restarted.
					if (character.currentMove && character.currentMove.prefab == useMove) {
						blocking = character.currentMove;
					}
					else if (useMove.CanPerformBy(character,true)) {
					    character.StartCoroutine(character.DoMove(useMove,false));
				    	blocking = character.currentMove;
					}
			    }
			}
		}
		
		if (!isBlocking && character.state.Is("Blocking")) {
			timeBlocking = 0.0f;
			
			// A quick re-block, within blockParryWindow of the last one, gets no parry.
			if (timeNotBlocking>blockParryWindow) {
				blocking.AddState("Parrying");
			}
		}
		
		// Release cancels only if the tracked block is still the current move.
		if (!MonoGlobal<Game>.use.input.TestButton(Button.Block) && blocking == character.currentMove) {
			character.CancelCurrentMove();
			blocking = null;
			timeBlocking = 0.0f;
			character.state.Remove("Parrying");
		}
	}
}
