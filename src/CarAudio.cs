using UnityEngine;

public class CarAudio : MonoBehaviour {
	
	// The car's engine sound. Plays the AudioSource on this game object while this script is enabled.
	
	void OnEnable () {
		GetComponent<AudioSource>().Play();
	}
	
	void OnDisable () {
		GetComponent<AudioSource>().Stop();
	}
	
}
