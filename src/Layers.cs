/// <summary>
/// The physics layer numbers the game uses. The host names them in the same order.
/// </summary>
public static class Layers
{
	public const int Default = 0;
	public const int Player = 8;
	public const int Enemy = 9;
	public const int PlayerAttack = 10;
	public const int EnemyAttack = 11;
	public const int PlayerNoCollide = 12;
	public const int EnemyNoCollide = 13;
	public const int Ground = 14;
	public const int Wall = 15;
	// Found by name ("BloodParticle") by ParticleRender.
	public const int BloodParticle = 16;

	/// <summary>
	/// A mask with the bits of the given layers set.
	/// </summary>
	public static int CreateInclusiveMask(params int[] layers)
	{
		int mask = 0;
		foreach(int layer in layers) {
			mask |= 1 << layer;
		}
		return mask;
	}
}
