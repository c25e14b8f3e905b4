/*
 * Serializable pairing of one mission with a list of cells.
 */
using UnityEngine;

[System.Serializable]
public class DataPossibleMission {
  public Mission mission;
  public CellList cells;
}
