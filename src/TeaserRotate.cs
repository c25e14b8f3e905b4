using UnityEngine;

public class TeaserRotate : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// A slow sine mapped into 0..1, used to ease the sway speed between 5 and 8.
		float param = Mathf.Sin(Time.time*0.5f)*0.5f+0.5f;
		param = Mathfx.EaseInOutExpo(5f,8f,param);

		Vector3 angle = new Vector3(
			0f,
			0f,
			Mathfx.EaseInOutExpo(-1f,1f,Mathf.Sin(Time.time*param)*0.5f+0.5f)*1.3f
			);
		transform.eulerAngles = angle;
	}
}
