using UnityEngine;

public class FXSound : MonoBehaviour {

	bool flag = false;


	void OnTriggerEnter2D (Collider2D other){
		// Plays the clip once per scene load.
		if (!flag && other.tag == "Player") {
			flag = true;
			GetComponent<AudioSource> ().Play ();
		}
	}
}
