/*
 * Emits one particle per cell each frame, coloured by the cell's type and faded by camera height.
 * The colors array is indexed by the numeric CellType value.
 */
using UnityEngine;

public class RenderGridType : MonoComponent {
	public Color[] colors;
	public float yOffset;
	public float particleSize = 1;
	public float cameraLow = 2;
	public float cameraHigh = 8;
	public float alphaLow = .8f;
	public float alphaHigh = .1f;

	//
	//
	//
	void Update() {
		var deltaTime = Time.deltaTime + .001f;
		var alpha = 1f;
		if (EmpireCamera.exists) {
			// Maps the camera height between cameraLow and cameraHigh onto an alpha between
			// alphaLow and alphaHigh.
			alpha = Helpers.RemapRange(EmpireCamera.use.transform.position.y, cameraLow, cameraHigh, alphaLow, alphaHigh);
		}
		// A negative alpha skips drawing for the whole frame.
		if (alpha < 0) return;

		var grid = Grid.use;
		for (int cellIndex = 0; cellIndex < grid.allCells.Length; cellIndex++) {
			var cell = grid.allCells[cellIndex];
			var cellPos = cell.position + new Vector3(0, yOffset, 0);
			var color = colors[(int)cell.cellType];
			particleSystem.Emit(cellPos, Vector3.zero, particleSize, deltaTime, color.SetAlpha(alpha));
		}
	}
}
