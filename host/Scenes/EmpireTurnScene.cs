// Scene builder (placeholder until written).
public static class EmpireTurnScene
{
	public static void Build() { }
}
