/// <summary>
/// What happened when a move connected: it landed, was blocked, or was parried.
/// </summary>
public enum MoveHitType
{
    Landed,
    Blocked,
    Parried
}
