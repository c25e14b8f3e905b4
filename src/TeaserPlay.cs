/*
 * Plays a movie texture and its audio from the start, showing a button prompt from 9.5 to 43.2
 * seconds and loading level 3 once the movie's duration has passed. Pressing Action1 at any time
 * loads level 0.
 */
using UnityEngine;
using System.Collections;
using InControl;

public class TeaserPlay : MonoBehaviour {
	public MovieTexture movTexture;
	public GameObject buttonNotice;

	// Use this for initialization
	IEnumerator Start () {
		GetComponent<Renderer>().material.mainTexture=movTexture;
		GetComponent<AudioSource>().clip=movTexture.audioClip;
		Time.timeScale = 1f;

		while(true) {
			Play();
			
			Invoke("ShowPressA",9.5f);
			Invoke("HidePressA",43.2f);
			yield return new WaitForSeconds(movTexture.duration);
			Application.LoadLevel(3);
		}
	}

	void ShowPressA(){
		buttonNotice.SetActive(true);
	}

	void HidePressA(){
		buttonNotice.SetActive(false);
	}

	void Play(){
		Debug.Log("playing trailer");
		movTexture.Stop();
		movTexture.Play();
		GetComponent<AudioSource>().time=0;
		GetComponent<AudioSource>().Play();
	}

	void FixedUpdate(){
		if (InputManager.ActiveDevice.Action1.IsPressed)
			Application.LoadLevel(0);	
	}
}
