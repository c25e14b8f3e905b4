/*
 * Pushes the rigidbody every physics step with a force whose x, y and z parts are each drawn fresh
 * between their own min and max.
 */
using UnityEngine;

public class BackgroundWind : MonoComponent
{
	public float xMinWindPower;
	public float xMaxWindPower;
	public float yMinWindPower;
	public float yMaxWindPower;
	public float zMinWindPower;
	public float zMaxWindPower;
	
	void FixedUpdate()
	{
		this.rigidbody.AddForce(Random.Range(this.xMinWindPower, this.xMaxWindPower), Random.Range(this.yMinWindPower, this.yMaxWindPower), Random.Range(this.zMinWindPower, this.zMaxWindPower));
	}
}
