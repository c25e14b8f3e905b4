using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Compares CityType values without boxing, using the enum's int value as its hash.
/// </summary>
class CityTypeComparer : IEqualityComparer<CityType> {
  // Tiny optimization to instantiate only one instance of the comparer
  public static readonly CityTypeComparer Instance = new CityTypeComparer();

  public bool Equals(CityType x, CityType y) {
    // Enum is int under the hood so compare like an int
    return x == y;
  }

  public int GetHashCode(CityType obj) {
    // Again, Enum is an int, so cast to that to determine hash code
    return ((int) obj);
  }

}
