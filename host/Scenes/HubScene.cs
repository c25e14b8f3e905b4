// Scene builder (placeholder until written).
public static class HubScene
{
	public static void Build() { }
}
