/// <summary>
/// Holds a move and a key name for debugging an enemy.
/// </summary>
public class EnemyDebugAI : MonoComponent
{
  public Move move;
  public string key = "n";
}
