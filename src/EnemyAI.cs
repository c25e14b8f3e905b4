/*
 * Runs an enemy's attack choices. Each attack keeps its own check timer, and when the timer
 * elapses the AI rolls a chance scaled by the character's hostility. CanDoAttack then applies
 * count, placement, sight, state and cooldown limits, and TryAttack optionally waits for
 * positioning before starting the move. The tryingMove flag keeps attempts to one at a time, and
 * the recorded use times feed later cooldown checks. Other code can drive it through
 * DoRandomAttack, DoSpecificAttack or AddValidAttacksToList.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyAI : MonoComponent
{
  public bool debugDisableAttacks;
  public EnemyAttack[] attacks;
  [HideInInspector]
  public bool tryingOK;
  private bool tryingMove;
  private Character character;
  private Enemy enemy;

  private void Awake()
  {
    this.character = this.GetComponentUpwards<Character>();
    this.enemy = this.GetComponentUpwards<Enemy>();
    foreach (EnemyAttack attack in this.attacks)
    {
      // Starting timers between -1 and 0 and scaling each interval by 0.9 to 1.1 staggers the
      // checks, so attacks do not all roll on the same step.
      attack.timeCheck = Random.Range(-1f, 0.0f);
      attack.checkEverySeconds *= Random.Range(0.9f, 1.1f);
    }
  }

  // Only the AI of the enemy's active mode is its activeAI, so an inactive one is never asked to attack.
  private void OnEnable() => this.enemy.activeAI = this;

  private void OnDisable()
  {
    if (this.enemy.activeAI == this)
      this.enemy.activeAI = null;
  }

  private void FixedUpdate()
  {
    // A dizzy character runs no timers and rolls nothing, not even forced debug fires.
    if (this.character.state.Is("Dizzy"))
      return;
    foreach (EnemyAttack attack in this.attacks)
    {
      if (attack.debugForceFire)
      {
        attack.debugForceFire = false;
        this.character.DoMoveInterrupt(attack.move, false);
      }
      else
      {
        attack.timeCheck += Time.deltaTime;
        // The timer resets at every check, even when a running move or attempt skips the roll.
        if (attack.timeCheck > attack.checkEverySeconds)
        {
          attack.timeCheck = 0.0f;
          if (!this.tryingMove && !this.character.currentMove)
          {
            // Example: chanceOfAttack 0.5, hostilityModifier -0.5 and hostility 0.4 give 0.3, so a
            // roll of 0.25 passes and 0.35 fails.
            float chance = attack.chanceOfAttack + attack.hostilityModifier * this.character.hostility;
            if (attack.debugConsole)
              Debug.Log(attack.name + " chance: " + chance);
            float random = Random.Range(0.0f, 1f);
            if (attack.debugConsole)
              Debug.Log(attack.name + " roll: " + random);
            bool rollPassed = random < chance;
            if (rollPassed && this.CanDoAttack(attack))
              this.StartCoroutine(this.TryAttack(attack));
          }
        }
      }
    }
  }

  private bool CanDoAttack(EnemyAttack attack)
  {
    if (this.debugDisableAttacks)
      return false;
    if (!this.VerifyCounts(attack))
    {
      if (attack.debugConsole)
        Debug.Log(attack.name + " can't attack due to VerifyCounts");
      return false;
    }
    // Placement bounds are inclusive: with minimum 0 and maximum 3, orders 0 to 3 may attack.
    if (this.enemy.order < attack.minimumPlacement || this.enemy.order > attack.maximumPlacement)
    {
      if (attack.debugConsole)
        Debug.Log(attack.name + " can't attack due to placement");
      return false;
    }
    if (attack.mustSeePlayer && !this.enemy.player)
    {
      if (attack.debugConsole)
        Debug.Log(attack.name + " can't attack due to can't see player");
      return false;
    }
    // Inputs are skipped, so only the move's state and opponent requirements apply to the AI.
    if (!attack.move.CanPerformBy(this.character, false))
    {
      if (attack.debugConsole)
        Debug.Log(attack.name + " can't attack due character state limits");
      return false;
    }
    float sinceLastUse = Time.time - attack.timeOfLastUse;
    float sinceGlobalUse = Time.time - MonoSingleton<CombatDirector>.use.GetLastMoveTime(attack.move);
    if (sinceLastUse < attack.timeCooldown)
    {
      if (attack.debugConsole)
        Debug.Log(attack.name + " can't attack due to local cooldown");
      return false;
    }
    if (sinceGlobalUse < attack.timeGlobalCooldown)
    {
      if (attack.debugConsole)
        Debug.Log(attack.name + " can't attack due to global cooldown");
      return false;
    }
    // The repeat cooldown applies only while no other attack of this AI has fired since this one.
    // For example, last use 10, other 8, now 11 and repeat cooldown 3 blocks; another attack at
    // 10.5 lifts it.
    if (sinceLastUse < attack.timeRepeatCooldown && attack.timeOfLastOther < attack.timeOfLastUse)
    {
      if (attack.debugConsole)
        Debug.Log(attack.name + " can't attack due to repeat cooldown");
      return false;
    }
    return true;
  }

  /// <summary>
  /// Fails if any limited move type already has at least its amount active, or if any required type
  /// has fewer than its amount; empty lists pass.
  /// </summary>
  private bool VerifyCounts(EnemyAttack attack)
  {
    bool countsPass = true;
    foreach (PairTypeAmount maximumActiveMoveType in attack.maximumActiveMoveTypes)
    {
      if (MonoSingleton<CombatDirector>.use.GetActiveTypeAI(maximumActiveMoveType.name) >= maximumActiveMoveType.amount)
        countsPass = false;
    }
    foreach (PairTypeAmount requiredActiveMoveType in attack.requiredActiveMoveTypes)
    {
      if (MonoSingleton<CombatDirector>.use.GetActiveTypeAI(requiredActiveMoveType.name) < requiredActiveMoveType.amount)
        countsPass = false;
    }
    return countsPass;
  }

  private IEnumerator TryAttack(EnemyAttack attack)
  {
    this.tryingMove = true;
    if (attack.move.cachePosition)
    {
      PositionForMove positionForMove = this.character.gameObject.AddComponent<PositionForMove>();
      positionForMove.move = attack.move;
      positionForMove.ai = this;
      positionForMove.attack = attack;
      this.character.moveStatus = CharacterMoveStatus.Positioning;
      // Waits one frame at a time until the PositionForMove component is gone; the outcome is read
      // from tryingOK afterwards.
      while (positionForMove)
        yield return 0;
    }
    else
      this.tryingOK = true;
    // Sight is checked again because positioning can take many frames.
    if (attack.mustSeePlayer && !this.enemy.player)
      this.tryingOK = false;
    if (this.tryingOK && !this.character.currentMove)
    {
      attack.timeOfLastUse = Time.time;
      this.character.FaceDirection(MonoSingleton<CombatDirector>.use.player.transform.position - this.transform.position);
      MonoSingleton<CombatDirector>.use.SetLastMoveTime(attack.move);
      // Marks that another attack happened, which lifts the repeat cooldown on every other attack
      // of this AI.
      foreach (EnemyAttack otherAttack in this.attacks)
      {
        if (otherAttack != attack)
          otherAttack.timeOfLastOther = Time.time;
      }
      this.character.StartCoroutine(this.character.DoMove(attack.move, false));
    }
    this.tryingMove = false;
  }

  public void DoRandomAttack()
  {
    if (this.attacks.Length == 0)
      return;
    List<EnemyAttack> enemyAttackList = new List<EnemyAttack>();
    foreach (EnemyAttack attack in this.attacks)
    {
      if (this.CanDoAttack(attack))
        enemyAttackList.Add(attack);
    }
    if (enemyAttackList.Count <= 0)
      return;
    // Unlike the timed path, this skips the chance roll and picks uniformly among the attacks that
    // pass CanDoAttack.
    this.StartCoroutine(this.TryAttack(enemyAttackList.GetRandom<EnemyAttack>()));
  }

  /// <summary>
  /// Skips CanDoAttack entirely; only TryAttack's sight and current-move checks remain.
  /// </summary>
  public void DoSpecificAttack(EnemyAttack attack)
  {
    this.StartCoroutine(this.TryAttack(attack));
  }

  public void AddValidAttacksToList(ref List<EnemyAttackPair> possible)
  {
    foreach (EnemyAttack attack in this.attacks)
    {
      if (this.CanDoAttack(attack))
        possible.Add(new EnemyAttackPair(this.enemy, attack, this));
    }
  }
}
