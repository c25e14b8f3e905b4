/*
 * Keeps a public list of offers, each tying a city to an energy type, an amount and a price.
 */
using System.Collections.Generic;
using UnityEngine;

public class Market : MonoSingleton<Market> {

	public DebugTickLog debugLog; 

	public List<MarketOffer> offers = new List<MarketOffer>();

	/// <summary>
	/// Drops all stored offers, so none from before this call remain.
	/// </summary>
	public void TurnBegin() {
		offers.Clear();
	}

}

[System.Serializable]
public class MarketOffer {

	public City city;
	public EnergyType type;
	public int amount;
	public float price;
}
