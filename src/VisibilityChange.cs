/// <summary>
/// Records one fog-of-war visibility change from one FOWVisibility state to another, plus an
/// initial flag.
/// </summary>
public struct VisibilityChange
{
    public FOWVisibility from;
    public FOWVisibility to;
    public bool initial;
}
