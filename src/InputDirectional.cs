/// <summary>
/// Triggers only while all listed directions are held; an empty list never triggers.
/// </summary>
public class InputDirectional : InputType
{
  public InputDirection[] direction;

  public override bool TriggerDown()
  {
    if (this.direction.Length == 0)
      return false;
    foreach (InputDirection direction in this.direction)
    {
      if (!MonoGlobal<Game>.use.input.DirectionHeld(direction))
        return false;
    }
    return true;
  }
}
