using UnityEngine;

/// <summary>
/// Yield instructions cached so coroutines do not allocate one on every wait.
/// </summary>
public static class Yielders
{
	public static readonly WaitForFixedUpdate FixedUpdate = new WaitForFixedUpdate();
}
