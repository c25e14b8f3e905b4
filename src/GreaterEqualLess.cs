/// <summary>
/// Comparison operators, ordered from greater than down to less than.
/// </summary>
public enum GreaterEqualLess
{
	GreaterThan,
	GreaterOrEqual,
	EqualTo,
	LessOrEqual,
	LessThan
}
