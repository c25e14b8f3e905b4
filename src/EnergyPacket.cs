/*
 * While enabled, on each empire tick it adds amount single units of its energy type to the cells
 * under random points in the ring between the two radii. Each unit is recorded at the message's
 * tick.
 */
using UnityEngine;

public class EnergyPacket : MonoComponent {

	public EnergyType energy;
	public float outerRadius = 1;
	public float innerRadius = 0.9f;
	public int amount = 10;

	void OnEnable() {
		Messenger.use.Listen<MessageEmpireTick>(_EmpireTick);
	}

	void OnDisable() {
		Messenger.use.Stop<MessageEmpireTick>(_EmpireTick);
	}

	void _EmpireTick(MessageEmpireTick msg) {
		for (int i=0 ; i<amount ; i++) {
			var pos = Helpers.GetUnitOncircle() * Random.Range(innerRadius, outerRadius) + transform.position;
			// Zeroing y makes the cell lookup ignore the object's height.
			pos.y = 0;
			Cell cell = Grid.use.WorldToCell(pos);
			if (cell != null) cell.energy.Add(energy, 1, msg.thisTick);
		}
	}

	void OnDrawGizmos() {
		DebugExtension.DrawCircle(transform.position, Color.white, outerRadius);
		DebugExtension.DrawCircle(transform.position, Color.gray, innerRadius);
	}
}
