/// <summary>
/// Ties an attack to its enemy and AI so a chooser can later fire it through DoSpecificAttack.
/// </summary>
public struct EnemyAttackPair
{
  public Enemy enemy;
  public EnemyAttack attack;
  public EnemyAI ai;

  public EnemyAttackPair(Enemy enemy, EnemyAttack attack, EnemyAI ai)
  {
    this.enemy = enemy;
    this.attack = attack;
    this.ai = ai;
  }

  public void DoAttack()
  {
    this.ai.DoSpecificAttack(this.attack);
  }
}
