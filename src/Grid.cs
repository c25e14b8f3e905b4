using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text;
using System.Linq;
using Gamelogic.Grids;

/// <summary>
/// Singleton that owns the hex map; other code should wait for isReady before reading allCells, the
/// lookups or calling path and line queries.
/// </summary>
public class Grid : MonoSingleton<Grid> {
	public bool debug;
	
	// Main grid to address cells
	FlatHexGrid<Cell> grid;
	IMap3D<FlatHexPoint> map;	// Vector3 <-> hex-coordinates

	public Tile tilePrefabLand;		// The instance that's used everywhere in editor
	public Tile tilePrefabWater;	// The instance that's used everywhere in editor

	public Cell[] allCells = new Cell[0];			// Array of all cells
	Dictionary<CellType,List<Cell>> cellTypes = new Dictionary<CellType, List<Cell>>(CellTypeComparer.Instance);  // Look up by cell type
	Dictionary<string, List<Marker>> markerTypes = new Dictionary<string, List<Marker>>();  // Look up by marker type
	public Dictionary<string, Cell> lookupCellByName = new Dictionary<string, Cell>();
	public static bool isReady = false;

	//
	// Called when the grid is first created.
	//
	public override void Init() {
		// Cleared here and set only after Build finishes, so readers can tell a half-built grid
		// from a finished one.
		isReady = false;
		StartCoroutine(Build());
	}

	//
	// Create the grid
	//
	IEnumerator Build() {
		// 60 by 45 gives 2700 cells; at 300 per frame Build spreads creation over nine frames.
		grid = FlatHexGrid<Cell>.Rectangle(60, 45);
		// The 0.866025 height is sqrt(3)/2 of the width, the ratio of a regular flat-topped hex.
		map = new FlatHexMap(new Vector2(1,.866025f)).WithWindow(new Rect()).AlignMiddleCenter(grid).To3DXZ();

		int perFrame = 300;
		int count = 0;
		var sb = new StringBuilder();
		foreach (var point in grid) {
			Vector3 worldPoint = map[point];
			// The builder is reused for every cell; clearing its length avoids a new allocation
			// per name.
			sb.Length = 0;
			sb.Append("(").Append(point.X).Append(", ").Append(point.Y).Append(")");
			
			// The name "(x, y)" is the key for lookupCellByName and for saved marker paths, so its
			// format must stay stable.
			var cell = new Cell(sb.ToString(), worldPoint);
			grid[point] = cell;
			count++;
			if (count >= perFrame) {
				count = 0;
				yield return null;
			}
		}

		// Runs only after every cell exists, because neighbour lists read grid slots that must
		// already be filled.
		InitGrid();
		isReady = true;
	}

	//
	// Debug key: add a random state to a random cell
	//
	void Update () {
		if (Input.GetKeyDown("c")) {
			// Throws if pressed before the grid is built, since allCells is empty until then.
			var cell = allCells[UnityEngine.Random.Range(0, allCells.Length)];
			cell.state.Add("Brains " + UnityEngine.Random.Range(0, 9999));

		}
	}

	//
	// Convert world coordinates to the cell it contains. Returns null if not a valid cell.
	//
	public Cell WorldToCell(Vector3 position) {
		// A position off the map still maps to a hex point, so the Contains check is what yields
		// null.
		var point = map[position];
		if (!grid.Contains(point)) return null;
		return grid[point];
	}

	//
	// Convert cell to Vector3 position
	//
	public Vector3 CellToWorld(Cell cell) {
		return cell.position;
	}

	//
	// Setup remaining cell data
	//
	void InitGrid() {

		var all = new List<Cell>();
		foreach (var point in grid) {
			Cell cell = grid[point];
			all.Add(cell);
		}
		allCells = all.ToArray();

		// Every enum value gets a list first so CellChangeType can index cellTypes without a
		// missing key.
		foreach (CellType type in Enum.GetValues(typeof(CellType))) {
			cellTypes[type] = new List<Cell>();
		}
		
		foreach (var cell in allCells) {
			// Each cell's current type list is in place, so this moves every cell into the Land
			// list.
			CellChangeType(cell, CellType.Land);
			cell.neighbors = new CellList(GetNeighbors(cell));
			// nearby is the neighbours plus the cell itself, copied so adding the cell leaves
			// neighbors unchanged.
			cell.nearby = new CellList(cell.neighbors);
			cell.nearby.Add(cell);
			lookupCellByName[cell.name] = cell;
		}
	}

	/// <summary>
	/// Throws KeyNotFoundException for an unknown name rather than returning null.
	/// </summary>
	public Cell GetCellByName(string path) {
		return lookupCellByName[path];
	}


	//
	// Return a list of the neighbors for a cell
	//
	public List<Cell> GetNeighbors(Cell cell) {

		// Only logs; the next read of cell.position still throws on null.
		if (cell == null) {
			Debug.LogError("Trying to GetNeighbors on a null cell!");
		}

		var list = new List<Cell>();
		var p = map[cell.position];
		var neighbors = grid.GetNeighbors(p);
		foreach (var n in neighbors) {
			list.Add(grid[n]);
		}
		return list;
	}

	//
	// Return a list of the neighbors for a cell, within a distance
	//
	public List<Cell> GetNeighbors(Cell cell, int distance) {

		var list = new List<Cell>();
		// Scans every grid point, so cost grows with map size rather than radius; the cell itself
		// is included at distance 0.
		var neighbors = grid.Where(p => p.DistanceFrom(map[cell.position]) <= distance);
		foreach (var n in neighbors) {
			list.Add(grid[n]);
		}
		return list;
	}

	//
	// Return a list of the cells at exactly the given distance from a cell
	//
	public List<Cell> GetNeighborsRing(Cell cell, int distance) {

		var list = new List<Cell>();
		// Distance 0 returns just the cell itself.
		var neighbors = grid.Where(p => p.DistanceFrom(map[cell.position]) == distance);
		foreach (var n in neighbors) {
			list.Add(grid[n]);
		}
		return list;
	}


	//
	// Find distance between two cells, in a straight line
	//
	float EuclideanDistance(FlatHexPoint p, FlatHexPoint q) {
		return (map[p] - map[q]).magnitude;
	}

	//
	//
	//
	float DistanceWithRoadBonus(FlatHexPoint p, FlatHexPoint q) {
		float dist = (map[p] - map[q]).magnitude;
		
		if (grid[p].isRoad && grid[q].isRoad) {
			dist *= .2f;	// roads are fast
		}

		if (grid[p].cellType == CellType.Water || grid[q].cellType == CellType.Water) {
			dist *= 2.0f;	// water is slow!
		}
		return dist;
	}

	//
	//
	//
	public void CellChangeType(Cell cell, CellType newType) {
		cellTypes[cell.cellType].Remove(cell);
		cellTypes[newType].Add(cell);
		cell.cellType = newType;
	}

	public Cell GetRandomCell(CellType type) {
		var cells = GetCells(type);

		// Returns null when no cell has the type.
		return cells.Count > 0 ? cells[UnityEngine.Random.Range(0, cells.Count)] : null;
	}

	/// <summary>
	/// Returns the live list, so callers that change it change the index.
	/// </summary>
	public List<Cell> GetCells(CellType type) {
		return cellTypes[type];
	}

	public void RegisterMarker(Marker marker) {
		List<Marker> markers;
		if (!markerTypes.TryGetValue(marker.type, out markers)) {
			markers = new List<Marker>();
			markerTypes[marker.type] = markers;
		}
		// Registering the same marker twice keeps one entry.
		if (!markers.Contains(marker)) {
			markers.Add(marker);
		}
	}

	/// <summary>
	/// Throws if no marker of this type was ever registered.
	/// </summary>
	public void RemoveMarker(Marker marker) {
		markerTypes[marker.type].Remove(marker);
	}

	public List<Marker> GetMarkersOfType(string type) {
		List<Marker> markers;
		// An unknown type gets a fresh empty list that is not stored.
		if (!markerTypes.TryGetValue(type, out markers)) {
			markers = new List<Marker>();
		}
		return markers;
	}

	public Marker GetNearestMarker(string type, Vector3 position) {
		var markers = GetNearestMarkers(type, position);
		return markers.Count > 0 ? markers[0] : null;
	}

	/// <summary>
	/// A maxDistance of 0 means no limit; results are sorted nearest first.
	/// </summary>
	public List<Marker> GetNearestMarkers(string type, Vector3 position, float maxDistance = 0) {
		var markers = GetMarkersOfType(type);
		var list = new List<Marker>();
		foreach (var marker in markers) {
			// Distance is stored on the marker for the sort, so overlapping calls overwrite each
			// other's values.
			marker.tempFloat = (position - marker.cell.position).magnitude;
			if (!Mathf.Approximately(maxDistance, 0) && marker.tempFloat > maxDistance) continue;
			list.Add(marker);
		}
		list.Sort(Marker.FloatCompare);
		return list;
	}

	//
	//
	//
	float VisibilityCost(FlatHexPoint p, FlatHexPoint q) {
		float dist = 1;
		
		if (grid[p].isRoad && grid[q].isRoad) {
			dist *= .2f;	// roads are easy to see along
		}

		if (grid[p].cellType == CellType.Water && grid[q].cellType == CellType.Water) {
			dist *= .4f;	// sight carries over water
		}

		if (grid[p].cellType == CellType.Mountain && grid[q].cellType == CellType.Mountain) {
			dist *= 3f;	// mountains hinder sight
		}

		// A city other than Empire or Tenochtitlan sets the cost to 100, which ends sight at that
		// cell for any ordinary range.
		if (grid[q].city && grid[q].city.type != CityType.Empire && grid[q].city.type != CityType.Tenochtitlan) {
			dist = 100;	// cities block sight
		}

		return dist;
	}

	public void CalculateReveal(Vector3 start, float distance) {
		// A zero sight range reveals nothing.
		if (Mathf.Approximately(distance, 0)) return;
		var pointsInRange = Algorithms.GetPointsInRangeCost(grid, map[start], c => true, VisibilityCost, distance);
		foreach (var point in pointsInRange.Keys) {
			// Visibility is the range left over plus a small random share; with range 5, cost 2
			// and Random energy 64 it adds 3.5.
			grid[point].IncreaseVisibility(distance - pointsInRange[point] + grid[point].energy.Get(EnergyType.Random) / 128f);
		}
	}

	//
	// Calculate path
	//
	public CellList GetPath(Vector3 start, Vector3 goal, bool crossWater = false) {
		// Without crossWater only land is walkable; mountains are never walkable. Returns null
		// when there is no route.
		var path = Algorithms.AStar(grid, map[start], map[goal], DistanceWithRoadBonus, c => (crossWater || c.cellType == CellType.Land) && c.cellType != CellType.Mountain, DistanceWithRoadBonus);
		if (path == null) return null;
		var list = new CellList();
		foreach (var point in path) {
			list.Add(grid[point]);
		}
		return list;
	}
	public CellList GetPath(Cell start, Cell goal, bool crossWater = false) {
		return GetPath(start.position, goal.position, crossWater);
	}

	//
	// Calculate FlatHexPoints along straight line between two cells
	//
	public CellList GetLine(Vector3 start, Vector3 end) {
		FlatHexPoint p = map[start];
		FlatHexPoint q = map[end];
		int distance = p.DistanceFrom(q);

		var list = new CellList();
		if (distance == 0) {
			list.Add(grid[p]);
			return list;
		}

		// Samples distance+1 evenly spaced points between the two centres and snaps each to a hex,
		// so the list runs from start to end.
		for (int count=0; count<=distance; count++) {
			float blend = count / (float) distance;
			var pos = map[p] * (1 - blend) + map[q] * blend;
			var hex = map[pos];
			// Sampled hexes with no cell are skipped, so the line can have gaps.
			if (grid[hex] != null)
				list.Add(grid[hex]);
		}
		return list;
	}
	public CellList GetLine(Cell start, Cell end) {
		return GetLine(start.position, end.position);
	}

	//
	// Hack to ensure that GridExtensions is always compiled into AOT assembly, for iOS.
	//
	public static bool __CompilerHint__FlatHex_Cell() {
		var g = new FlatHexGrid<Cell>(1, 1);
		IGrid<bool, FlatHexPoint> p = g.CloneStructure<bool>();
		var storageInfo = new ShapeStorageInfo<FlatHexPoint>(default(IntRect), pt => true);
		var shapeInfo = new FlatHexShapeInfo<Cell>(storageInfo);
		return g[g.First()] == null || shapeInfo.Translate(FlatHexPoint.Zero) != null ||  p.First() == new FlatHexPoint(0, 0);
	}

}
