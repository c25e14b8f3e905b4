/*
 * Stores energy per type per tick as bytes in one flat array. Each tick owns 10 consecutive slots.
 * When tick is -1, the current simulated tick is used, or 0 without a simulation. Add reads,
 * changes and writes back through Set, which raises negatives to 0. Save and load move only the
 * current tick's ten slots.
 */
using UnityEngine;

[System.Serializable]
public class EnergyStore {
	public EnergyType debugShow = EnergyType.Random;
	public float debug = 0;

	/// <summary>
	/// At 10 slots per tick, 10000 bytes cover ticks 0 to 999.
	/// </summary>
	private byte[] store = new byte[10000];
	[System.NonSerialized]
	public int tickFrom = 0;
	[System.NonSerialized]
	public int tickTo = 100;

	public int Set(EnergyType type, int amount, int tick = -1) {
		if (tick == -1) {
			tick = EmpireSimulation.exists ? EmpireSimulation.use.tickSimulated : 0;
		}
		if (amount < 0)
			amount = 0;
		// Slot index is tick*10 + type: tick 3, Devotion(3) is slot 33.
		store[((int)type) + (tick*10)] = (byte)amount;
		return amount;
	}

	public int Add(EnergyType type, int change, int tick = -1) {
		if (tick == -1) {
			tick = EmpireSimulation.use ? EmpireSimulation.use.tickSimulated : 0;
		}
		int amount = Get(type, tick);
		amount += change;
		return Set(type, amount, tick);
	}

	public int Get(EnergyType type, int tick = -1) {
		if (tick == -1) {
			tick = EmpireSimulation.use ? EmpireSimulation.use.tickSimulated : 0;
		}

		return store[(tick * 10) + (int)type];
	}

	/// <summary>
	/// Interpolates between neighbouring ticks: at tick 2.25, with 8 at tick 2 and 12 at tick 3, it
	/// returns 9. A whole tick reads one slot.
	/// </summary>
	public int Get(EnergyType type, float tick) {
		int from = Get(type, Mathf.FloorToInt(tick));
		int to	 = Get(type, Mathf.CeilToInt(tick));

		return Mathf.RoundToInt( Mathf.Lerp(from, to, tick - Mathf.Floor(tick)) );
	}

	/// <summary>
	/// Copies every energy type, overwriting the target tick.
	/// </summary>
	public void DuplicateTick(int fromTick, int toTick) {
		foreach (var t in EnergyTypes.all) {
			Set(t, Get(t, fromTick), toTick);
		}
	}

	public void Clear(int tick) {
		foreach (var t in EnergyTypes.all) {
			Set(t, 0, tick);
		}
	}

	/// <summary>
	/// Both stores are read and written at the same tick.
	/// </summary>
	public void AddAllFrom(EnergyStore from, int tick = -1) {
		if (tick == -1) {
			tick = EmpireSimulation.use ? EmpireSimulation.use.tickSimulated : 0;
		}
		foreach (var type in EnergyTypes.all) {
			Add(type, from.Get(type, tick), tick);
		}
	}

	public byte[] SaveBytes() {
		var bytes = new byte[10];
		var offset = EmpireSimulation.use.tickSimulated * 10;
		for (int i=0 ; i<10 ; i++) {
			bytes[i] = store[offset + i];
		}
		return bytes;
	}

	/// <summary>
	/// Allocating a fresh array drops every tick but the current one. tickTo ends up tickFrom +
	/// 1000.
	/// </summary>
	public void LoadBytes(byte[] bytes) {
		store = new byte[10000];
		var offset = EmpireSimulation.use.tickSimulated * 10;
		for (int i=0 ; i<10 ; i++) {
			store[offset + i] = bytes[i];
		}
		tickFrom = EmpireSimulation.use.tickLoaded;
		tickTo = tickFrom + store.Length/10;
	}

	public int[] SaveInt() {
		var ints = new int[10];
		var offset = EmpireSimulation.use.tickSimulated * 10;
		for (int i=0 ; i<10 ; i++) {
			ints[i] = store[offset + i];
		}
		return ints;
	}

	public void LoadInt(int[] value) {
		store = new byte[10000];
		var offset = EmpireSimulation.use.tickSimulated * 10;
		for (int i=0 ; i<10 ; i++) {
			store[offset + i] = (byte)value[i];
		}
		tickFrom = EmpireSimulation.use.tickLoaded;
		tickTo = tickFrom + store.Length/10;
	}
}
