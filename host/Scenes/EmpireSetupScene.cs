// Scene builder (placeholder until written).
public static class EmpireSetupScene
{
	public static void Build() { }
}
