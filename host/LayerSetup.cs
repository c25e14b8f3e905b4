// Unity's tag and layer settings and its physics layer collision matrix, as the game's Layers class numbers them.
using UnityEngine;
using UnityEngine.Hosting;

public static class LayerSetup
{
	public static void Apply()
	{
		Engine.SetLayerName(Layers.Player, "Player");
		Engine.SetLayerName(Layers.Enemy, "Enemy");
		Engine.SetLayerName(Layers.PlayerAttack, "PlayerAttack");
		Engine.SetLayerName(Layers.EnemyAttack, "EnemyAttack");
		Engine.SetLayerName(Layers.PlayerNoCollide, "PlayerNoCollide");
		Engine.SetLayerName(Layers.EnemyNoCollide, "EnemyNoCollide");
		Engine.SetLayerName(Layers.Ground, "Ground");
		Engine.SetLayerName(Layers.Wall, "Wall");
		Engine.SetLayerName(Layers.BloodParticle, "BloodParticle");

		// Attacks reach the other side's bodies and attacks (parries), never their own side or the level; a side's
		// no-collide layer passes through the other side's bodies; enemies pass through each other.
		Ignore(Layers.PlayerAttack, Layers.Player, Layers.PlayerNoCollide, Layers.PlayerAttack, Layers.Ground, Layers.Wall);
		Ignore(Layers.EnemyAttack, Layers.Enemy, Layers.EnemyNoCollide, Layers.EnemyAttack, Layers.Ground, Layers.Wall);
		Ignore(Layers.PlayerNoCollide, Layers.Enemy, Layers.EnemyNoCollide);
		Ignore(Layers.EnemyNoCollide, Layers.Player, Layers.Enemy, Layers.EnemyNoCollide);
		Ignore(Layers.Enemy, Layers.Enemy);
		for (int layer = 0; layer < 32; layer++)
			Physics.IgnoreLayerCollision(Layers.BloodParticle, layer);
	}

	static void Ignore(int layer, params int[] others)
	{
		foreach (int other in others)
			Physics.IgnoreLayerCollision(layer, other);
	}
}
