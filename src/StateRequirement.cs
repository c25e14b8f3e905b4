/// <summary>
/// All is zero, the default for an unset requirement.
/// </summary>
public enum StateRequirement
{
	All,
	Any
}
