/// <summary>
/// Input device families, with Unknown as the first and default value.
/// </summary>
public enum ControllerType
{
	Unknown,
	KeyboardMouse,
	Xbox360,
	XboxOne,
	PS4
}
