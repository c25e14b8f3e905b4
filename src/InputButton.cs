/// <summary>
/// Triggers only while DirectionHeld is true for every listed direction, then by the button's held
/// test when checkHeldButton is set, else by its press.
/// </summary>
public class InputButton : InputType
{
  public Button button;
  public InputDirection[] heldDirection;
  public bool checkHeldButton;

  public override bool TriggerDown()
  {
    foreach (InputDirection direction in this.heldDirection)
    {
      if (!MonoGlobal<Game>.use.input.DirectionHeld(direction))
        return false;
    }
    return this.checkHeldButton ? MonoGlobal<Game>.use.input.TestButton(this.button) : MonoGlobal<Game>.use.input.TestButtonDown(this.button);
  }
}
