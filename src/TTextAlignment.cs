/// <summary>
/// Left is zero, so unset alignment reads as Left.
/// </summary>
public enum TTextAlignment
{
	Left,
	Center,
	Right
}
