/*
 * Picks at most one move for the character on each physics step. While no move runs, candidates
 * are the opening moves that pass CanPerformBy; triggered links registered through LinkerBegin and
 * LinkerEnd add their moves at any time. The candidates are sorted by descending priority and the
 * first is started. Starting it clears every link, so the next choice needs fresh ones. The static
 * use field points at the most recently awakened instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterCombat : MonoComponent
{
  public Move[] openingMoves;
  private Character character;
  public static CharacterCombat use;
  private List<MoveLink> linkerMoves = new List<MoveLink>();
  private List<MoveLinkPair> validMoves = new List<MoveLinkPair>();

  private void Awake()
  {
    this.character = this.GetComponent<Character>();
    CharacterCombat.use = this;
  }

  private void FixedUpdate()
  {
    this.validMoves.Clear();
    // A running move marked absorbWillCancel is cancelled when the Blood button tests true, before
    // new candidates are gathered.
    if (this.character.currentMove && this.character.currentMove.absorbWillCancel && MonoGlobal<Game>.use.input.TestButton(Button.Blood))
      this.character.CancelCurrentMove();
    if (!this.character.currentMove)
    {
      for (int index = 0; index < this.openingMoves.Length; ++index)
      {
        Move openingMove = this.openingMoves[index];
        if (openingMove.CanPerformBy(this.character))
          this.validMoves.Add(new MoveLinkPair(openingMove, null));
      }
    }
    for (int index = 0; index < this.linkerMoves.Count; ++index)
    {
      MoveLink linkerMove = this.linkerMoves[index];
      if (linkerMove.isTriggered && linkerMove.send)
        this.validMoves.Add(new MoveLinkPair(linkerMove.move, linkerMove));
    }
    // MoveLinkPair sorts higher priority first, so index 0 is the winner; for example, priorities
    // 2, 5 and 3 sort to 5, 3, 2.
    this.validMoves.Sort();
    if (this.validMoves.Count <= 0)
      return;
    MoveLinkPair validMove = this.validMoves[0];
    // Opening moves carry a null link, so they play without an override clip.
    this.DoMove(validMove.move, !validMove.link ? null : validMove.link.overrideMoveAnimation);
  }

  public void LinkerBegin(MoveLink link)
  {
    if (this.linkerMoves.Contains(link))
      return;
    this.linkerMoves.Add(link);
  }

  public void LinkerEnd(MoveLink link) => this.linkerMoves.Remove(link);

  private void DoMove(Move move, AnimationClip clip)
  {
    this.linkerMoves.Clear();
    Character component = this.GetComponent<Character>();
    component.StartCoroutine(component.DoMove(move, clip, false));
  }
}
