/*
 * When LeafCollision calls ChildCollision, it plays the child particles and an optional sound,
 * then blocks repeats for three seconds while Update counts timer down.
 */
using UnityEngine;

public class PalmTree : MonoBehaviour {

	float timer;

	void Update(){
		timer -= Time.deltaTime;
	}
	
	public void ChildCollision () {
		if (timer < 0) {
			timer = 3f;
			GetComponentInChildren<ParticleSystem> ().Play ();
			if (GetComponent<AudioSource> () != null) {
				GetComponent<AudioSource> ().Play ();
			}
		}
	}
}
