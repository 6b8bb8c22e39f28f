/*
 * Reacts to the first hit from the car body or a wheel. It plays its own AudioSource if it has
 * one, otherwise the shared obstacle sound, and starts the car's hit sprite change. The hit flag
 * keeps later contacts silent.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour {

	bool hit = false;
	CarController carController;
	AudioSource audioSource;

	// Use this for initialization
	void Start () {
		carController = GameObject.FindGameObjectWithTag ("PlayerBody").GetComponent<CarController> ();
		audioSource = GetComponent<AudioSource> ();
	}
	
	void OnCollisionEnter2D (Collision2D other){
		if (other.gameObject.tag == "PlayerBody" || other. gameObject.tag == "Wheel") {
			if (!hit && audioSource == null) {
				hit = true;
				SoundManager.instance.PlayObstacleSound ();
				StartCoroutine (carController.ChangeSpriteHit ());
				return;
			}
		}
		if (other.gameObject.tag == "PlayerBody" || other.gameObject.tag == "Wheel") {
			if (!hit && audioSource != null) {
				hit = true;
				audioSource.Play ();
				StartCoroutine (carController.ChangeSpriteHit ());
			}
		}
	}


}
