/*
 * Pairs a candidate move with the link that offered it; sorting puts higher priority first.
 */
using System;

public struct MoveLinkPair : IComparable<MoveLinkPair>
{
  public Move move;
  public MoveLink link;

  public MoveLinkPair(Move move, MoveLink link)
  {
    this.move = move;
    this.link = link;
  }

  public int CompareTo(MoveLinkPair other) => other.move.priority - this.move.priority;
}
