/*
 * Settings and runtime timing for one enemy attack: the move, its chance and check interval,
 * placement range, active move type limits, cooldowns and sight requirement.
 */
using System;
using UnityEngine;

[Serializable]
public class EnemyAttack
{
  public string name;
  public Move move;
  [InspectorNote("Debug", "Editor-only debug stuff")]
  public bool noteDebug;
  public bool debugConsole;
  [NonSerialized]
  public bool debugForceFire;
  public string debugKey = string.Empty;
  [InspectorNote("Start and Stop", "Options for starting/stopping.")]
  public bool noteFiring;
  [InspectorSpace(16)]
  public bool noteSpace;
  public bool cancelIfWallTouch = true;
  [InspectorNote("State of Mind", "Chances based on our confidence.")]
  public bool noteAI;
  [Range(0.0f, 1f)]
  [UnityEngine.Serialization.FormerlySerializedAs("chanceLowConfidence")]
  public float chanceOfAttack = 0.5f;
  public float checkEverySeconds = 1f;
  [Range(-2f, 2f)]
  public float hostilityModifier;
  [InspectorNote("Stacking Order", "Required # in enemy stack (0=closest)")]
  public bool notePlacement;
  public int minimumPlacement;
  public int maximumPlacement = 3;
  [InspectorNote("Limitations", "Maximum/required other moves happening.")]
  public bool noteTypes;
  [InspectorText("enemycooldowns.txt", false)]
  public bool noteCooldown;
  public float timeCooldown;
  public float timeGlobalCooldown;
  public float timeRepeatCooldown;
  /// <summary>
  /// Use and other-attack times start at -1000, so every cooldown has already passed at the first
  /// check.
  /// </summary>
  [NonSerialized]
  public float timeOfLastUse = -1000f;
  [NonSerialized]
  public float timeOfLastOther = -1000f;
  public PairTypeAmount[] maximumActiveMoveTypes;
  public PairTypeAmount[] requiredActiveMoveTypes;
  [InspectorNote("Player Relationship", "Requirements related to player")]
  public bool notePlayer;
  public bool mustSeePlayer = true;
  /// <summary>
  /// Seconds since the last check; EnemyAI starts it between -1 and 0 and resets it to 0 at each
  /// check.
  /// </summary>
  [NonSerialized]
  public float timeCheck;
}
