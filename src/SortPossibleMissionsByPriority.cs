/*
 * Orders possible missions highest priority first; b minus a puts priority 5 ahead of 2.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

class SortPossibleMissionsByPriority : IComparer<DataPossibleMission> {
  public int Compare(DataPossibleMission a, DataPossibleMission b) {
    return b.mission.priority - a.mission.priority;
  }
}
