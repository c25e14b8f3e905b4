// Scene builder (placeholder until written).
public static class TeaserScene
{
	public static void Build() { }
}
