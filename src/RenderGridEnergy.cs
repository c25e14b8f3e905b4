/*
 * Draws each cell's energy as particles every frame. For each shown item, the cell's energy of
 * that type at the current playhead tick is scaled, clamped and emitted as that many particles.
 * Particle spots come from a shared table of random points in a disc of radius 0.5, built on
 * enable. The table is indexed per cell and per item, so cells and items start at different spots.
 */
using UnityEngine;

public class RenderGridEnergy : MonoComponent {
	public float yOffset;
	public RenderGridEnergyItem[] items;
	public float particleSize = 1;

	Vector3[] positions;

	//
	//
	//
	void OnEnable() {
		var count = 1000;
		positions = new Vector3[count];
		for (int i = 0; i < count; i++) {
			var v = UnityEngine.Random.insideUnitCircle * .5f;
			positions[i] = new Vector3(v.x, 0, v.y);
		}
	}
	
	//
	//
	//
	void Update() {
		// Adding 0.001 keeps each particle alive slightly longer than the last frame, so it lasts
		// until the next Update emits its replacement.
		var deltaTime = Time.deltaTime + .001f;
		var tick = (int)EmpireSimulation.use.playhead;

		var grid = Grid.use;
		for (int cellIndex = 0; cellIndex < grid.allCells.Length; cellIndex++) {
			var cell = grid.allCells[cellIndex];
			var cellPos = cell.position;
			
			// Example: cell 21 starts at 1050 % 1000 = 50 in the table. Item 2 adds another 50,
			// and each further particle moves one entry on, wrapping at 1000.
			int offset = cellIndex*50;					// just a magic number. Randomize position in circle.
			offset %= positions.Length;
			for (int itemIndex = 0; itemIndex < items.Length; itemIndex++) {
				var item = items[itemIndex];
				if (!item.show) continue;
				var value = cell.energy.Get(item.type, tick);
				value = (int)(value * item.multiply);
				// Example: energy 7 with multiply 2 gives 14, which the default clamp of 10 cuts
				// to 10 particles.
				value = Mathf.Clamp(value, 0, item.clamp);

				var itemOffset = itemIndex*25;			// just a magic number. Randomize position in circle.
				for (int count = 0; count < value; count++) {
					var positionIndex = offset+itemOffset+count;
					positionIndex %= positions.Length;
					var pos = cellPos + positions[positionIndex] + new Vector3(0, yOffset, 0);
					particleSystem.Emit(pos, Vector3.zero, particleSize, deltaTime, item.color);
				}
			}
		}
	}

	//
	//
	//
	void OnDrawGizmos() {
		Gizmos.color = Color.black;
		Gizmos.matrix = transform.localToWorldMatrix;
		// Draws a hexagon one unit wide in the object's local space.
		Gizmos.DrawLine(new Vector3(.275f,0,.475f), new Vector3(.5f,0,0));
		Gizmos.DrawLine(new Vector3(.5f,0,0), new Vector3(.275f,0,-.475f));
		Gizmos.DrawLine(new Vector3(.275f,0,-.475f), new Vector3(-.275f,0,-.475f));
		Gizmos.DrawLine(new Vector3(-.275f,0,-.475f), new Vector3(-.5f,0,0));
		Gizmos.DrawLine(new Vector3(-.5f,0,0), new Vector3(-.275f,0,.475f));
		Gizmos.DrawLine(new Vector3(-.275f,0,.475f), new Vector3(.275f,0,.475f));

		// Each item is previewed as a cube of its colour at its offset, sized like a particle.
		foreach (var item in items) {
			Gizmos.color = item.color;
			Gizmos.DrawCube(item.offset, Vector3.one * particleSize);
		}
	}
}

/// <summary>
/// Display settings for one energy type. The value is multiplied by multiply, truncated to an int
/// and then capped at clamp.
/// </summary>
[System.Serializable]
public class RenderGridEnergyItem {
	public EnergyType type;
	public Color color;
	public Vector3 offset;
	public int clamp = 10;
	public float multiply = 1;
	public bool show = true;
}
