using UnityEngine;

public class TeaserScale : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Pulses scale by ±5% around 1, about 0.88 cycles per second.
		Vector3 scale = Vector3.one*((1f)+Mathf.Sin(Time.time*5.5f)*0.05f);
		transform.localScale = scale;
	}
}
