/*
 * Holds one AudioSource per shared game sound and plays it on request. Awake stores the newest
 * instance in the static field and keeps the object across scene loads, so other scripts reach the
 * sounds through instance.
 */
using UnityEngine;

/// <summary>
/// Plays the game's shared sounds, one AudioSource each; it lives on across scene loads.
/// </summary>
public class SoundManager : MonoBehaviour {

	public static SoundManager instance;

	public AudioSource baloonSound;
	public AudioSource buttonSound;
	public AudioSource clappingSound;
	public AudioSource coinSound;
	public AudioSource fallSound;
	public AudioSource jumpSound;
	public AudioSource obstacleSound;

	void Awake () {
		instance = this;
		DontDestroyOnLoad (gameObject);
	}

	public void PlayBaloonSound () {
		baloonSound.Play ();
	}

	public void PlayButtonSound () {
		buttonSound.Play ();
	}

	public void PlayClappingSound () {
		clappingSound.Play ();
	}

	public void PlayCoinSound () {
		coinSound.Play ();
	}

	public void PlayFallSound (float pitch) {
		// The pitch is set before Play and stays on the source for later plays.
		fallSound.pitch = pitch;
		fallSound.Play ();
	}

	public void PlayJumpSound () {
		jumpSound.Play ();
	}

	public void PlayObstacleSound () {
		obstacleSound.Play ();
	}
}
