/// <summary>
/// Distinguishes whether an input check looks for a button press or a button release.
/// </summary>
public enum ButtonDetect
{
	ButtonDown,
	ButtonUp
}
