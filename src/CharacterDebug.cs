/*
 * Shows a character's debug readouts when its debug flag is set. It draws a health ray and a text
 * label as scene gizmos. Each physics step it pushes Health, Move and numbered States entries to
 * DebugWatch. It also draws an on-screen box of health, move, status and hostility that follows
 * the character.
 */
using UnityEngine;

public class CharacterDebug : MonoComponent
{
		Character character;
		int friendCount;
		public bool useGizmos = true;
	
		void Start()
		{
				character = GetComponent<Character>();
				
				// Characters without debug enabled lose this component right away, so the other
				// callbacks keep running only for debug characters.
				if (!character.debug) {
						Destroy(this);
				}
		}
	
		void OnDrawGizmos()
		{
				// The character is only looked up in Start, so before play begins the gizmo draws
				// nothing.
				if (!useGizmos || !character)
						return;
			
				Gizmos.color = Color.red;
				// The ray points along negative z with length health times 0.02, so 100 health
				// draws a 2 unit ray.
				Gizmos.DrawRay(transform.position, Vector3.forward * -1 * character.health * 0.02f);
			
				TextGizmo.Instance.DrawText(Camera.main, this.transform.position, string.Format("h:{1:0.0} s:{0:0.0}", character.hostility, character.health));
		}
	
		void FixedUpdate()
		{
				DebugWatch.Target(gameObject);
				DebugWatch.Add("Health", character.health);
				DebugWatch.Add("Move", character.currentMove ? character.currentMove.name : "None");
			
				int number = 0;
				// Each state gets its own numbered line, so two states A and B build "\n1: A\n2:
				// B\n".
				string str = "\n";
				foreach (string state in character.state.current) {
						++number;
						str += number + ": " + state + "\n";
				}
				DebugWatch.Add("States", str);
			
				DebugWatch.Target(null);
		}

		void OnGUI()
		{
				Vector3 screenPoint = Camera.main.WorldToScreenPoint(character.transform.position);
				// Screen coordinates count y up from the bottom while GUI space counts down from
				// the top, so y is flipped here.
				screenPoint.y = Screen.height - screenPoint.y;
				float w = 300;
				float h = 145;
				float offset = 10;
				// The 300 by 145 box is centred on the character's screen point and then pushed 10
				// pixels lower.
				GUILayout.BeginArea(new Rect (screenPoint.x - w / 2,
				                              screenPoint.y - h / 2 + offset,
				                              w,
				                              h),
				                    string.Empty, "box");
			
				GUILayout.Label(string.Format("Health: {0:0}", character.health));
				GUILayout.Label("Move: " + (character.currentMove ? character.currentMove.name : "N/A"));
				GUILayout.Label("Status: " + character.moveStatus);
				GUILayout.Label("Hostility: " + character.hostility);

				GUILayout.EndArea();
		}
}
