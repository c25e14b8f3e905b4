// Scene builder (placeholder until written).
public static class TitleScene
{
	public static void Build() { }
}
