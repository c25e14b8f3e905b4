/// <summary>
/// Triggers whenever the input's TestButton returns false for the button.
/// </summary>
public class InputButtonNotHeld : InputType
{
  public Button button;

  public override bool TriggerDown()
  {
    return !MonoGlobal<Game>.use.input.TestButton(this.button);
  }
}
