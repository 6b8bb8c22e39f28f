using UnityEngine;

public class FXSound : MonoBehaviour {

	bool played = false;


	void OnTriggerEnter2D (Collider2D other){
		// Plays the clip once per scene load.
		if (!played && other.tag == "Player") {
			played = true;
			GetComponent<AudioSource> ().Play ();
		}
	}
}
