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
	}
}
