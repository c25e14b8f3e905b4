// Fight and location scenes (placeholder until written).
public static class FightScenes
{
	public static void Register() { }
}
