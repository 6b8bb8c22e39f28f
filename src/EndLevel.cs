/*
 * Runs the end-of-level sequence when an object tagged Player enters this trigger. Start caches
 * the car body, wheels, wheel joints, UI buttons and the completion panels held by PauseButton.
 * The trigger handler turns off pause and gameplay input once, then hands the car to the
 * LevelFinished coroutine. That coroutine stops the car, plays fireworks, the flag animation and
 * applause, makes the car jump twice with sprite swaps, then shows the completion panel with the
 * coin count and unlocks progress.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class EndLevel : MonoBehaviour {

	Rigidbody2D carBody;
	GameObject[] wheels;
	GameObject[] gameplayButtons;
	GameObject panelOverlay;
	GameObject panelCompleted;
	Canvas canvas;
	PauseButton pauseButton;
	Rigidbody2D tempBody;
	WheelJoint2D[] wheelJoints;

	bool finished = false;
	public ParticleSystem fireworks;
	public Animator flagAnimation;

	// Use this for initialization
	void Start () {
		flagAnimation.enabled = false;
		carBody = GameObject.FindGameObjectWithTag ("PlayerBody").GetComponent<Rigidbody2D> ();
		wheels = GameObject.FindGameObjectsWithTag ("Wheel");
		canvas = FindObjectOfType<Canvas> ();
		pauseButton = FindObjectOfType<PauseButton> ();
		gameplayButtons = GameObject.FindGameObjectsWithTag ("ButtonGameplay");
		panelOverlay = pauseButton.panelOverlay;
		panelCompleted = pauseButton.panelCompleted;
		wheelJoints = carBody.GetComponents<WheelJoint2D> ();
		string levelName = SceneManager.GetActiveScene ().name;
		// The last character of the scene name is used as the level number, so a scene named
		// Level3 shows 3.
		GameObject.FindGameObjectWithTag ("LevelText").GetComponent<Text> ().text = "关卡 " + levelName.Substring(levelName.Length - 1);
	}
	
	void OnTriggerEnter2D (Collider2D other){
		if (other.tag == "Player" && !finished) {
			finished = true;
			pauseButton.enabled = false;
			pauseButton.gameObject.GetComponent<Button>().enabled = false;
			for (int i = 0; i < gameplayButtons.Length; i++) {
				gameplayButtons [i].GetComponent<Button> ().enabled = false;
				// Both the Button and its EventTrigger are switched off, so no input from these
				// controls reaches gameplay.
				Destroy (gameplayButtons [i].GetComponent<EventTrigger> ());
			}
			// Releases any gas or brake still held, since the controls that would release it have
			// just been disabled.
			canvas.GetComponent<CarInput> ().ReleaseGasBrake ();
			StartCoroutine (LevelFinished (other.gameObject));
		}
	}

	IEnumerator LevelFinished (GameObject player){
		string levelName = SceneManager.GetActiveScene ().name;
		// This is a zero-based index from the scene's last character: Level3 gives 2, which is
		// passed to UnlockLevel.
		int level = int.Parse(levelName.Substring(levelName.Length - 1)) - 1;
		CarController controller = player.GetComponentInParent<CarController> ();
		controller.gameObject.GetComponent<AudioSource> ().enabled = false;
		controller.enabled = false;
		// Waits one frame after the controller is disabled, before the car is frozen.
		yield return null;
		fireworks.gameObject.SetActive (true);
		flagAnimation.enabled = true;
		SoundManager.instance.PlayClappingSound ();
		// The body is made kinematic with zero velocity, and each wheel loses its motor and has
		// all motion frozen. wheels and wheelJoints are paired by index, so there must be at least
		// as many joints as Wheel-tagged objects.
		carBody.isKinematic = true;
		carBody.velocity = Vector3.zero;
		carBody.angularVelocity = 0f;
		for (int i = 0; i < wheels.Length; i++) {
			tempBody = wheels [i].GetComponent<Rigidbody2D> ();
			wheelJoints [i].useMotor = false;
			tempBody.velocity = Vector3.zero;
			tempBody.angularVelocity = 0f;
			tempBody.constraints = RigidbodyConstraints2D.FreezeAll;
		}
		yield return new WaitForSeconds (0.3f);
		// After 0.3 s the body is dynamic again so the coming jumps can move it, while the wheels
		// stay frozen.
		carBody.isKinematic = false;
		yield return new WaitForSeconds (2f);
		//car jump
		controller.CarJump ();
		// carSprites index 1 is shown during each jump and index 2 after it.
		controller.gameObject.GetComponentInChildren<SpriteRenderer> ().sprite = controller.carSprites [1];
		yield return new WaitForSeconds (0.8f);
		controller.gameObject.GetComponentInChildren<SpriteRenderer> ().sprite = controller.carSprites [2];
		yield return new WaitForSeconds (2f);
		controller.CarJump ();
		controller.gameObject.GetComponentInChildren<SpriteRenderer> ().sprite = controller.carSprites [1];
		yield return new WaitForSeconds (0.8f);
		controller.gameObject.GetComponentInChildren<SpriteRenderer> ().sprite = controller.carSprites [2];
		yield return new WaitForSeconds (3f);
		panelOverlay.SetActive (true);
		panelCompleted.SetActive (true);
		panelCompleted.GetComponent<Animator> ().Play (0);
		panelCompleted.GetComponentInChildren<Text> ().text = "x " + FindObjectOfType<CoinManager> ().coinsCollected;
		// Progress is unlocked only when the spin wheel was not used.
		if (PlayerPrefs.GetInt ("SpinWheelUsed") != 1) { 
			UserData.instance.UnlockLevel (PlayerPrefs.GetString ("SelectedTheme"), level);
		}
		Resources.UnloadUnusedAssets (); 
	}


}
