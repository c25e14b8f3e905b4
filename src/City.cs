/*
 * Places a city on the grid and turns its type and size into an influence area, road links to
 * nearby cities and "_City" state tags on each influenced cell. Awake adds the Marker whose cell
 * anchors all of this. EmpireSetup must call ChangeSize before CalculateCityLinks and
 * CalculateStates, because links start from marker.cell and states walk the influence list. Saving
 * snapshots the city into DataSaveCity. Load start rebuilds influence and links from that
 * snapshot, then registers the city with EmpireGame.
 */
using UnityEngine;
using System.Collections.Generic;

public class City : MonoComponent {
  [InspectorNote("Initial Settings", "Can be set in prefab")]

  public bool        noteInitial;
  [Save]
  public string      cityName;
  [Save]
  public CityType    type;
  [SceneLocation("Event Locations")]
  public string      location;
  public string[]    initialStates;

  [InspectorNote("Currently", "Set by game logic")]
  public bool        noteCurrent;
  [Save]
  public int         currentLevel;
  [Save]
  public int         size;
  [Save]
  public int         population;
  [Save]
  public float       visibility;

  public EnergyStore energy;

  public CellList    influence;
  public DebugTickLog debugLog;

  [HideInInspector]
  public Marker marker;
  public List<CityLink> links = new List<CityLink>();

  /// <summary>
  /// Filled by OnSave and read back by OnLoadStart for its link data.
  /// </summary>
  DataSaveCity save;

  public bool test;


  void Awake() {
    // Every later calculation reads marker.cell, so the marker has to exist before setup or
    // loading.
    this.marker = this.gameObject.AddComponent<Marker>();
  }


  private void OnSave(DataSaveObject data) {
    save = new DataSaveCity(this);
  }


  private void OnLoadStart(DataSaveObject data) {
    // Re-derives the influence area from the loaded size and points those cells back at this city.
    ChangeSize(size);
    foreach (var dataLink in save.links) {
      var link = CityLink.CreateFromData(dataLink);
      links.Add(link);
    }
    // For debugging, helps render the paths
    foreach (var link in links) link.path.DebugRenderCreate();
    MonoSingleton<EmpireGame>.use.CityAdd(this);
  }


  public void EmpireSetup() {
    // Size is the neighbor radius handed to GetNeighbors, so Tenochtitlan claims a wider ring of
    // cells than any other type.
    if (type == CityType.Tenochtitlan) {
      ChangeSize(2);
    }
    else {
      ChangeSize(1);
    }


    // Links only need the marker, but states walk the influence list that ChangeSize has just
    // rebuilt.
    CalculateCityLinks();
    CalculateVisibility();
    CalculateStates();

    foreach(var state in initialStates) {
      marker.cell.state.Add(state);
    }

    // The integer Random.Range excludes its upper bound, so population is 2 to 5.
    population = Random.Range(2, 6);
  }


  void CalculateVisibility() {
    // Tenochtitlan gets 2.5, Empire 1.5 and any other type 0; unlike ChangeVisibility, this does
    // not notify EmpireGame.
    float range = 0;
    if (type == CityType.Tenochtitlan) { range = 2.5f; }
    if (type == CityType.Empire) { range = 1.5f; }
    visibility = range;
  }


  public void ChangeVisibility(float range) {
    this.visibility = range;
    MonoSingleton<EmpireGame>.use.DirtyCityVisibility();
  }


  public void ChangeSize(int newSize) {
    this.size = newSize;
    CalculateCellInfluence();
  }


  public void ChangeType(CityType newType) {
    // Only the field changes; influence, visibility and cell states keep their old values until
    // they are recalculated.
    if (newType == type) return;
    type = newType;
  }


  public void TurnBegin() {

  }


  public void TurnAfterTicks() {
  }


  public CityLink GetLinkForCity(City other) {
    foreach (var link in this.links) {
      if (link.other == other) return link;
    }
    return null;
  }


  void CalculateCellInfluence() {
    // Unclaims the old area first, so cells that fall outside a smaller area stop pointing at this
    // city.
    if (influence != null) {
      foreach (var cell in influence.Cells) {
        cell.city = null;
      }
    }

    this.influence = new CellList(MonoSingleton<Grid>.use.GetNeighbors(marker.cell, this.size));
    // The center cell is added explicitly so the marker's own cell always counts as influenced.
    this.influence.Add(marker.cell);

    foreach (var cell in influence.Cells) {
      cell.city = this;
    }
  }


  void CalculateCityLinks() {
    // Clearing first keeps repeated setups from stacking duplicate links.
    links.Clear();
    float range = 20f;
    var markers = MonoSingleton<Grid>.use.GetNearestMarkers("City", this.marker.cell.position, 0);
    foreach (var other in markers) {
      if (other == marker) continue;
      float dist = Vector3.Distance(other.cell.position, this.marker.cell.position);
      // There are two limits: a straight-line distance under 20 and a path of at most 14 cells.
      // For example, a city 18 units away whose path is 15 cells long gets no link and no road.
      if (dist < range) {
        CellList path = MonoSingleton<Grid>.use.GetPath(this.marker.cell, other.cell, true);
        if (path.Count > 14) continue;
        foreach (var cell in path.Cells) {
          cell.isRoad = true;
        }
        var city = other.GetComponent<City>();
        // When the other city already links here, its path is reused in reverse, so both cities
        // share the same road cells.
        var linkBack = city.GetLinkForCity(this);
        if (linkBack == null) {
          var link = new CityLink {
            name = city.name,
            other = city,
            distance = dist,
            path = path,
          };
          links.Add(link);
        } else {
          links.Add(linkBack.CopyAndReverse(city));
        }
      }
    }
  }


  public void CalculateStates() {
    int visible = 0;
    int explored = 0;
    foreach (var cell in influence.Cells) {
      // Without a FOWSystem both counts stay 0, which tags every cell "None".
      if (MonoSingleton<FOWSystem>.exists && MonoSingleton<FOWSystem>.use.IsVisible(cell.position, false)) {
        visible++;
      }
      if (MonoSingleton<FOWSystem>.exists && MonoSingleton<FOWSystem>.use.IsExplored(cell.position, false)) {
        explored++;
      }
    }
    for(int i = 0; i < influence.Cells.Count; i++) {
      var cell = influence.Cells[i];
      var state = cell.state;
      // Old tags are stripped first so that recalculating does not leave stale sizes or counts.
      state.RemoveBeginsWith("_City");
      if (cell == marker.cell) {
        state.Add("_City Center");
      }
      state.Add("_City");
      state.Add("_City Type " + this.type);
      state.Add("_City Size " + this.size);
      state.Add("_City Visible " + visible);
      state.Add("_City Explored " + explored);

      // For example, 3 of 7 influenced cells visible yields "_City Visible 3" plus "_City Visible
      // Partial".
      if (visible == 0) {
        state.Add("_City Visible None");
      } else if (visible == influence.Count) {
        state.Add("_City Visible Full");
      } else {
        state.Add("_City Visible Partial");
      }

      if (explored == 0) {
        state.Add("_City Explored None");
      } else if (explored == influence.Count) {
        state.Add("_City Explored Full");
      } else {
        state.Add("_City Explored Partial");
      }

    }
  }

  void OnDrawGizmos() {
    Gizmos.color = Color.blue.SetAlpha(0.8f);
    if (influence != null) {
      foreach (var cell in this.influence.Cells) {
        Gizmos.DrawSphere(cell.position, 0.1f);
      }
    }

    foreach(var link in this.links) {
      link.path.DebugGizmos();
    }
  }


}
