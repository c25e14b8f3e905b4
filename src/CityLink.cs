using UnityEngine;

[System.Serializable]
public class CityLink {
  public string name;
  public City other;
  public float distance;
  public CellList path;

  /// <summary>
  /// Builds the reverse link, back to `from`, the city that owns this link. Distance is measured
  /// between the transforms, not the cells.
  /// </summary>
  public CityLink CopyAndReverse(City from) {
    var copy = new CityLink();
    copy.name = from.name;
    copy.other = from;
    copy.distance = Vector3.Distance(from.transform.position, other.transform.position);
    copy.path = path.Copy();
    copy.path.Reverse();
    return copy;
  }

  public static CityLink CreateFromData(DataSaveCityLink dataLink) {
    var link = new CityLink();
    link.path = new CellList(dataLink.path.cells);
    // Assumes the last path cell holds a City marker. Otherwise indexing [0] throws.
    link.other = link.path.Last.GetMarkersWithType<City>()[0];
    link.name = link.other.name;
    link.distance = dataLink.distance;
    return link;
  }
}
