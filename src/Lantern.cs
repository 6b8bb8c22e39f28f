/*
 * Plays a particle effect and a sound when the car body or a wheel hits this object, then stops
 * the particles two seconds later through a coroutine.
 */
using UnityEngine;
using System.Collections;

public class Lantern : MonoBehaviour {

	public ParticleSystem particleEffect;
	bool isPlaying = false;

	void Start(){
		// The effect is optional; with none assigned, collisions do nothing.
		if(particleEffect != null){
			particleEffect.Stop ();
		}
	}

	IEnumerator stopParticles(){
		yield return new WaitForSeconds (2f);
		particleEffect.Stop ();
		isPlaying = false;
	}

	void OnCollisionEnter2D(Collision2D other){
		if (other.gameObject.tag == "PlayerBody" || other.gameObject.tag == "Wheel") {
			// isPlaying blocks replays until the coroutine stops the particles two seconds later.
			if (!isPlaying && particleEffect != null) {
				particleEffect.Play ();
				GetComponent<AudioSource> ().Play ();
				StartCoroutine (stopParticles ());
				isPlaying = true;
			}
		}
	}
}
