/// <summary>
/// Fog-of-war states for a location: hidden, stale, or currently visible.
/// </summary>
public enum FOWVisibility
{
	Hidden,
	Stale,
	Visible
}
