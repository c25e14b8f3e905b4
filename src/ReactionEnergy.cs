/*
 * Plain settings holders. One holds an energy reaction's type, amount, seed, particle prefab and
 * controller; the other holds a cleanup controller reference.
 */
using UnityEngine;

public class ReactionEnergy : MonoComponent {

	public bool on = true;
	public EnergyType type = EnergyType.Population;
	public int amount = 1;
	public int randomSeed = 1;
	public ParticleSystem prefabParticleSystem;
	public ReactionEnergyController controller;

}

public class EditorReactionCleanup : MonoComponent {
	public ReactionEnergyController controller;
}
