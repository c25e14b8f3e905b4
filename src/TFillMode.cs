/// <summary>
/// SingleColor is zero, the default for an unset fill mode.
/// </summary>
public enum TFillMode
{
	SingleColor,
	VerticalGradient,
	HorizontalGradient,
	QuadGradient,
	ProjectedTexture,
	StretchedTexture
}
