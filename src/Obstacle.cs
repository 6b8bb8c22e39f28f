using UnityEngine;

public class Obstacle : MonoBehaviour {

	bool flag = false;
	CarController carController;
	AudioSource audioSource;

	// Use this for initialization
	void Start () {
		carController = GameObject.FindGameObjectWithTag ("PlayerBody").GetComponent<CarController> ();
		audioSource = GetComponent<AudioSource> ();
	}
	
	void OnCollisionEnter2D (Collision2D other){
		if (other.gameObject.tag == "PlayerBody" || other. gameObject.tag == "Wheel") {
			// Obstacles without their own AudioSource play the shared obstacle sound; either path
			// reacts only once.
			if (!flag && audioSource == null) {
				flag = true;
				SoundManager.instance.PlayObstacleSound ();
				StartCoroutine (carController.ChangeSpriteHit ());
				return;
			}
		}
		if (other.gameObject.tag == "PlayerBody" || other.gameObject.tag == "Wheel") {
			if (!flag && audioSource != null) {
				flag = true;
				audioSource.Play ();
				StartCoroutine (carController.ChangeSpriteHit ());
			}
		}
	}


}
