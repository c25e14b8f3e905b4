/// <summary>
/// How a health check for a mode change is made: none, absolute, or relative.
/// </summary>
public enum ModeTransitionHealthType
{
	NoCheck,
	Absolute,
	Relative
}
