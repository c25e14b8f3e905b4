/*
 * Weapon definition data: opening moves, animation setups, hook replacements, movement speeds, the
 * moves for dashing, grabbing and blocking on ground and in air, move overrides and an interface
 * sprite.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class DataWeapon
{
  public string name;
  public CharacterHookReplace[] hookReplace;
  public Move[] openingMoves;
  public CharacterAnimationSetup[] animations;
  public float runSpeed;
  public float blockParryWindow = 0.1f;
  public float airSpeed;
  public bool alwaysDashForward;
  public Move dashForwardGround;
  public Move dashBackwardGround;
  public Move dashForwardAir;
  public Move dashBackwardAir;
  public Move moveGrabbing;
  public Move moveBlockGrounded;
  public Move moveBlockAirborne;
  public Move moveBlockGroundedStruck;
  public Move moveBlockAirborneStruck;
  public Sprite uiSpriteWeapon;
  public List<MoveOverride> moveOverrides = new List<MoveOverride>();
}
