/*
 * On a collision with anything but Ground, plays the child particles, an optional sound and the
 * car's hit sprite change, at most once every three seconds.
 */
using UnityEngine;

public class ObstacleWithParticles : MonoBehaviour {

	float timer;
	AudioSource audioSource;
	CarController carController;

	// Use this for initialization
	void Start () {
		carController = GameObject.FindGameObjectWithTag ("PlayerBody").GetComponent<CarController> ();
		audioSource = GetComponent<AudioSource> ();
	}
	
	// Update is called once per frame
	void Update () {
		// timer starts at 0 and keeps falling, so a hit after the first frame already qualifies.
		timer -= Time.deltaTime;	
	}

	void OnCollisionEnter2D (Collision2D other){
		if(other.gameObject.tag != "Ground" && timer < 0){
				timer = 3f;
				GetComponentInChildren<ParticleSystem> ().Play ();
			if(audioSource != null){
					audioSource.Play ();
				}
				StartCoroutine (carController.ChangeSpriteHit ());
			}
		}
	}
