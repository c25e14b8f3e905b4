/// <summary>
/// Stick directions in screen terms, in facing-relative terms, and neutral.
/// </summary>
public enum InputDirection
{
	Up,
	Down,
	Left,
	Right,
	Forward,
	Backward,
	Neutral
}
