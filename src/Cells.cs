/*
 * Holds the data for one grid cell: its type, shown tile, per-tick energy, markers, state tags and
 * a fog-of-war revealer. CalculateStates rewrites the "_Cell" state tags from the fog system.
 * RefreshTile reads those tags to choose a tile prefab from the database. It then hands the choice
 * to SetTileFromPrefab, which places the tile and calls SetHeight. SetVisibility and
 * IncreaseVisibility drive the cell's revealer. CellList wraps an ordered list of cells with
 * wrap-around indexing, type filters and debug drawing of the list as a path.
 */
using System.Collections.Generic;
using UnityEngine;

public class Cell {
	public string name;
	public Vector3 position;
	public int height = 0;

	public CellType cellType;
	public City city;

	public CellList neighbors;
	public CellList nearby;

	public City nearestCity;
	public Cell toNearestCity;
	public bool isRoad;

	public float visibility = 0.0f;
	public bool modified;

	public  DebugTickLog	debugLog;
	private FOWSystem.Revealer	revealer;

	public Tile tile;
	public EnergyStore energy = new EnergyStore();
	public List<Marker> markers = new List<Marker>();
	public StateObject state = new StateObject();

	public Cell(string name, Vector3 position) {
		this.position = position;
		this.name = name;

		// The revealer starts inactive with zero radius, so a new cell reveals nothing until
		// SetVisibility gets a nonzero range.
		revealer = FOWSystem.CreateRevealer();
		revealer.isActive = false;
		revealer.inner = 0;
		revealer.outer = 0;
		revealer.pos = position;
		revealer.los = FOWSystem.LOSChecks.NONE;
	}

	/// <summary>
	/// A rotation of -1 leaves the choice to the prefab: randomRotate tiles roll one of six
	/// 60-degree steps, others keep their own rotation, so rotation 2 becomes 120 degrees about Y.
	/// </summary>
	public void SetTileFromPrefab(Tile prefab, int rotation = -1) {
		if (tile != null)
			GameObject.Destroy(tile.gameObject);

		tile = MonoComponent.Instantiate(prefab);
		tile.originalPrefab = prefab;

		tile.transform.position = position;
		tile.transform.parent = Grid.use.transform;
		tile.name = name + ": " + prefab.name;

		if (rotation >= 0) {
			tile.rotation = rotation;
		}
		else if (tile.randomRotate) {
			tile.rotation = Random.Range(0, 6);
		}
		tile.transform.localEulerAngles = new Vector3(0, tile.rotation*60, 0);

		// Called without an argument, so the stored height is reapplied to the new tile object.
		SetHeight();
	}

	/// <summary>
	/// Keeps only tiles of this cell's type whose required states, excluded states and every energy
	/// criterion pass. A failed energy test still lets the loop finish, but the tile is skipped.
	/// </summary>
	public void RefreshTile() {
		List<Tile> options = new List<Tile>();

		for (int i=0 ; i<Database.use.tiles.all.Count ; i++) {
			Tile t = Database.use.tiles.all[i];
			if (t.cellType != cellType) continue;
			if (!t.statesRequired.Check(state)) continue;
			if (t.notInStates.Check(state, false)) continue;

			bool failedEnergy = false;
			for (int ii=0 ; ii<t.energyRequired.Length ; ii++) {
				TestCriteriaEnergy te = t.energyRequired[ii];
				if (!te.Against(this))
					failedEnergy = true;
			}
			if (failedEnergy) continue;

			// A tile with randomWeight 3 is added three times, so it is more likely to come first
			// among entries the sorter ranks equal. A weight of 0 leaves it out.
			for (int count=0 ; count<t.randomWeight ; count++) {
				options.Add(t);
			}
		}

		// Shuffling before the priority sort varies which of the equally ranked entries ends up
		// first.
		options.ShuffleBetterButSlower();
		options.Sort(new SortTilesByPriority());

		if (options.Count == 0) {
			Debug.LogError("Cell can't find a tile to display: " + name);
			return;
		}

		// The current tile is replaced only when there is none, when it is outranked by a higher
		// priority, or when its prefab is no longer among the options. Otherwise a refresh would
		// rebuild the tile and reroll its rotation.
		Tile decision = options[0];
		if (tile == null) {
			SetTileFromPrefab(decision);
		}
		else if (decision.priority > tile.priority) {
			SetTileFromPrefab(decision);
		}
		else if (options.Contains(tile.originalPrefab) == false) {
			SetTileFromPrefab(decision);
		}
	}

	/// <summary>
	/// A height of -1 keeps the stored height. Noise is added only when a positive height is
	/// passed. Example: height 2 with Random energy 64 gives 0.38 + (0.25 - 0.1) = 0.53. Negative
	/// results clamp to 0.
	/// </summary>
	public void SetHeight(int height = -1) {
		if (height >= 0)
			this.height = height;
		// With no tile yet, the stored height takes effect later, when SetTileFromPrefab calls
		// this.
		if (!tile)
			return;

		float noise = 0;
		if (height > 0) {
			noise = energy.Get(EnergyType.Random) / 256f;
			noise -= 0.1f; // Height changes are slight
		}

		var newHeight = (this.height*0.19f) + noise;
		if (newHeight < 0) newHeight = 0;
		tile.transform.localPosition = tile.transform.localPosition.SetY(newHeight);
	}

	public void CalculateStates() {
		// Each call rebuilds the "_Cell" tags: one tag from each visible and explored pair, plus
		// the type tag. Without a FOWSystem, the cell counts as not visible and not explored.
		state.RemoveBeginsWith("_Cell");

		if (FOWSystem.exists == true && FOWSystem.use.IsVisible(position)) {
			state.Add("_Cell Visible");
		}
		else {
			state.Add("_Cell Not Visible");
		}

		if (FOWSystem.exists == true && FOWSystem.use.IsExplored(position)) {
			state.Add("_Cell Explored");
		}
		else {
			state.Add("_Cell Not Explored");
		}

		state.Add("_Cell Type " + cellType);
	}

	/// <summary>
	/// Zero switches the revealer off. Any other range is raised to at least 0.65 and becomes both
	/// inner and outer radius. Each change clears the cached buffer.
	/// </summary>
	public void SetVisibility(float range) {
		if (Mathf.Approximately(range, visibility)) return;
		visibility = range;

		if (Mathf.Approximately(visibility, 0)) {
			revealer.isActive = false;
			revealer.inner = 0;
			revealer.outer = 0;
			revealer.cachedBuffer = null;
		}
		else {
			if (visibility < 0.65f)
				visibility = 0.65f;

			revealer.isActive = true;
			revealer.inner = visibility;
			revealer.outer = visibility;
			revealer.cachedBuffer = null;
		}
	}

	/// <summary>
	/// Only ever widens the range, so several sources can call it and the largest wins.
	/// </summary>
	public void IncreaseVisibility(float range) {
		if (range > visibility) {
			SetVisibility(range);
		}
	}

	/// <summary>
	/// The old type tag is removed while cellType still holds the old type; the new tag is added
	/// after the grid call.
	/// </summary>
	public void ChangeType(CellType newType) {
		state.Remove("_Cell Type " + cellType);
		Grid.use.CellChangeType(this, newType);
		state.Add("_Cell Type " + newType);
	}

	/// <summary>
	/// Follows marker order and skips markers without a T component.
	/// </summary>
	public List<T> GetMarkersWithType<T>() where T : Component {
		var returnComponents = new List<T>();

		foreach (Marker m in markers) {
			var component = m.GetComponent<T>();
			if (component)
				returnComponents.Add(component);
		}

		return returnComponents;
	}

	public int CountMarkerTypes(string type) {
		int count = 0;
		foreach (Marker m in markers) {
			if (m.type == type)
				count++;
		}
		return count;
	}
}

[System.Serializable]
public class CellList {
	public List<Cell>	_cells = new List<Cell>();

	public List<Cell> Cells { get {
		return _cells;
	} }

	public int Count { get {
		return _cells.Count;
	} }

	public Cell Random { get {
		return _cells.Count > 0 ? _cells[UnityEngine.Random.Range(0, _cells.Count)] : null;
	} }

	public Cell First { get {
		return _cells.Count > 0 ? _cells[0] : null;
	} }

	public Cell Last { get {
		return _cells.Count > 0 ? _cells[_cells.Count-1] : null;
	} }

	/// <summary>
	/// Keeps this list's order. The i-- after RemoveAt rechecks the element that shifted into slot
	/// i.
	/// </summary>
	public void Intersect(CellList other) {
		for (int i=0 ; i<_cells.Count ; i++) {
			if (!other._cells.Contains(_cells[i])) {
				_cells.RemoveAt(i--);
			}
		}
	}

	/// <summary>
	/// Indexes wrap both ways: with 5 cells, -2 gives 3 and 7 gives 2. An empty list gives null.
	/// </summary>
	public Cell GetCell(int index) {
		if (_cells.Count == 0)
			return null;
		while(index < 0) {
			index += _cells.Count;
		}
		return _cells[index % _cells.Count];
	}

	/// <summary>
	/// Returns the last matching index, or -1. For a cell not in the list, GetAdjacent with offset
	/// 1 therefore yields the first cell.
	/// </summary>
	public int GetIndex(Cell cell) {
		int index = -1;
		for (int i=0 ; i<_cells.Count ; i++) {
			if (_cells[i] == cell) index = i;
		}
		return index;
	}

	public Cell GetAdjacent(Cell cell, int offset) {
		return GetAdjacent(GetIndex(cell), offset);
	}

	public Cell GetAdjacent(int index, int offset) {
		return GetCell(index + offset);
	}

	public void RemoveType(CellType type) {
		_cells.RemoveAll(delegate(Cell o) { return o.cellType == type; });
	}

	public void FilterType(CellType type) {
		_cells.RemoveAll(delegate(Cell o) { return o.cellType != type; });
	}

	public int CountType(CellType type) {
		int total = 0;
		for (int i=0 ; i<_cells.Count ; i++) {
			if (_cells[i].cellType == type)
				total++;
		}
		return total;
	}

	public void Add(Cell cell) {
		_cells.Add(cell);
	}

	public void Remove(Cell cell) {
		_cells.Remove(cell);
	}

	public CellList() { }

	public CellList(Cell cell) {
		_cells.Add(cell);
	}

	public CellList(List<Cell> list) {
		foreach (Cell cell in list)
			_cells.Add(cell);
	}

	public CellList(CellList list) {
		foreach (Cell cell in list._cells)
			_cells.Add(cell);
	}

	/// <summary>
	/// Names that GetCellByName cannot resolve are skipped, so Count can be smaller than
	/// paths.Count.
	/// </summary>
	public CellList(List<string> paths) {
		var cells = new List<Cell>();
		foreach (string path in paths) {
			Cell cell = Grid.use.GetCellByName(path);
			if (cell != null)
				cells.Add(cell);
		}

		foreach (Cell cell in cells)
			_cells.Add(cell);
	}

	/// <summary>
	/// Shallow: the copy holds the same Cell objects.
	/// </summary>
	public CellList Copy() {
		return new CellList(this);
	}

	public void Reverse() {
		_cells.Reverse();
	}

	private Spline _debugSpline;
	private List<Transform> _debugLineRender = new List<Transform>();
	/// <summary>
	/// Replaces any earlier spline with one that starts at the first cell and adds one node and one
	/// segment per cell, all hidden from the hierarchy.
	/// </summary>
	public void DebugRenderCreate() {
		DebugRenderDelete();
		if (_cells.Count == 0)
			return;
		_debugSpline = Object.Instantiate(EmpireGUI.use.prefabSpline);
		_debugSpline.transform.position = _cells[0].position;
		_debugSpline.gameObject.hideFlags = HideFlags.HideInHierarchy;

		foreach (var cell in _cells) {
			GameObject node = _debugSpline.AddSplineNode();
			node.transform.position = cell.position;
			node.name = "z Spline Node";
			node.hideFlags = HideFlags.HideInHierarchy;
			_debugSpline.GetComponent<SplineMesh>().segmentCount += 1;
		}
	}

	public void DebugRenderDelete() {
		if (_debugSpline != null)
			Object.Destroy(_debugSpline.gameObject);

		foreach(var line in _debugLineRender) {
			Object.Destroy(line.gameObject);
		}
		_debugLineRender.Clear();
	}

	/// <summary>
	/// The first cell gets a green downward ray and the last a red upward one; a single cell gets
	/// both. The other cells point blue toward the next cell. Rays last 2 seconds.
	/// </summary>
	public void DebugRays() {
		for (int i=0 ; i<_cells.Count ; i++) {
			if (i == 0) {
				Debug.DrawRay(_cells[i].position, Vector3.down, Color.green, 2f);
			}
			if (i == _cells.Count-1) {
				Debug.DrawRay(_cells[i].position, Vector3.up, Color.red, 2f);
			}
			else {
				Debug.DrawRay(_cells[i].position, (_cells[i+1].position - _cells[i].position), Color.blue, 2f);
			}
		}
	}

	/// <summary>
	/// Uses Gizmos, so it draws only when called from a gizmo-drawing callback such as
	/// OnDrawGizmos.
	/// </summary>
	public void DebugGizmos() {
		for (int i=0 ; i<_cells.Count ; i++) {
			if (i == 0) {
				Gizmos.color = Color.green;
				Gizmos.DrawRay(_cells[i].position, Vector3.down);
			}
			if (i == _cells.Count-1) {
				Gizmos.color = Color.red;
				Gizmos.DrawRay(_cells[i].position, Vector3.up);
			}
			else {
				Gizmos.color = Color.blue;
				Gizmos.DrawRay(_cells[i].position, (_cells[i+1].position - _cells[i].position));
			}
		}
	}
}
