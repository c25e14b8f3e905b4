/*
 * Caches every value of the CellType and EnergyType enums once, in static constructors. Shared
 * comparer instances give equality by value and use the enum's integer as its hash, for
 * collections keyed by these enums.
 */
using System.Collections.Generic;

public static class CellTypes {
	public static CellType[] all;
	static CellTypes() {
		all = (CellType[])System.Enum.GetValues(typeof(CellType));
	}
}
class CellTypeComparer : IEqualityComparer<CellType> {
	public bool Equals(CellType x, CellType y) { return x == y; }
	public int GetHashCode(CellType obj) { return (int)obj; }
	public static readonly CellTypeComparer Instance = new CellTypeComparer();
}

public static class EnergyTypes {
	public static EnergyType[] all;
	static EnergyTypes() {
		all = (EnergyType[])System.Enum.GetValues(typeof(EnergyType));
	}
}

class EnergyTypeComparer : IEqualityComparer<EnergyType> {
	public bool Equals(EnergyType x, EnergyType y) { return x == y; }
	public int GetHashCode(EnergyType obj) { return (int)obj; }
	public static readonly EnergyTypeComparer Instance = new EnergyTypeComparer();
}
