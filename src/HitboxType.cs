/// <summary>
/// Kinds of hitbox: a hit, a parry, or a grab.
/// </summary>
public enum HitboxType
{
	Hit,
	Parry,
	Grab
}
