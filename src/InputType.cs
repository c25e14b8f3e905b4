/// <summary>
/// Base move input that never triggers; Move.CanPerformBy also requires the character to hold every
/// requiredStates entry.
/// </summary>
public class InputType : MonoComponent
{
  public string[] requiredStates;

  public virtual bool TriggerDown() => false;
}
