/*
 * Ends the level when a collider tagged CoinTrigger enters. Awake finds the completion panels by
 * tag, hides them and writes the level label. The first trigger turns off pause and gameplay
 * buttons, then a coroutine freezes the car and two wheels, makes them kinematic briefly, waits,
 * shows the completion panel and unlocks progress.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class LevelEnd : MonoBehaviour {

	GameObject panelOverlay;
	GameObject panelCompleted;
	Canvas canvas;
	bool finished = false;
	PauseButton pauseButton;
	GameObject[] gameplayButtons;
	public GameObject baloons;
	public ParticleSystem fireworks;

	void Awake(){
		canvas = FindObjectOfType<Canvas> ();
		pauseButton = FindObjectOfType<PauseButton> ();
		gameplayButtons = GameObject.FindGameObjectsWithTag ("ButtonGameplay");
		// The panels must be active when this runs, since tag lookup finds only active objects;
		// they are hidden right after.
		panelOverlay = GameObject.FindGameObjectWithTag ("PanelOverlay");
		panelCompleted = GameObject.FindGameObjectWithTag ("PanelCompleted");
		panelOverlay.SetActive (false);
		panelCompleted.SetActive (false);
		string levelName = SceneManager.GetActiveScene ().name;
		GameObject.FindGameObjectWithTag ("LevelText").GetComponent<Text> ().text = "关卡 " + levelName.Substring (levelName.Length - 1);
	}


	void OnTriggerEnter2D (Collider2D other){
		if (other.tag == "CoinTrigger" && !finished) {
			finished = true;
			pauseButton.enabled = false;
			pauseButton.gameObject.GetComponent<Button>().enabled = false;
			for (int i = 0; i < gameplayButtons.Length; i++) {
				gameplayButtons [i].GetComponent<Button> ().enabled = false;
				Destroy (gameplayButtons [i].GetComponent<EventTrigger> ());
			}
			StartCoroutine (LevelCompletedAnimation (other.gameObject));
		}
	}

	IEnumerator LevelCompletedAnimation(GameObject player){
		// The trigger collider belongs to the car, so the controller, audio and body are looked up
		// on it or its parents.
		CarController controller = player.GetComponentInParent<CarController> ();
		controller.enabled = false;
		player.GetComponentInParent<AudioSource> ().enabled = false;

		Rigidbody2D carBody = player.GetComponentInParent<Rigidbody2D> ();
		GameObject[] wheels = GameObject.FindGameObjectsWithTag ("Wheel");
		// Only the first two Wheel-tagged objects are frozen, and at least two must exist.
		Rigidbody2D wheel1 = wheels [0].GetComponent<Rigidbody2D> ();
		Rigidbody2D wheel2 = wheels [1].GetComponent<Rigidbody2D> ();

		carBody.velocity = Vector2.zero;
		wheel1.velocity = Vector2.zero;
		wheel2.velocity = Vector2.zero;

		carBody.constraints = RigidbodyConstraints2D.FreezeAll;
		wheel1.constraints = RigidbodyConstraints2D.FreezeAll;
		wheel2.constraints = RigidbodyConstraints2D.FreezeAll;

		carBody.isKinematic = true;
		wheel1.isKinematic = true;
		wheel2.isKinematic = true;
		// The bodies stay kinematic for 0.3 s. Afterwards they are dynamic again but still held in
		// place by FreezeAll.
		yield return new WaitForSeconds (0.3f);
		carBody.isKinematic = false;
		wheel1.isKinematic = false;
		wheel2.isKinematic = false;
		yield return new WaitForSeconds (3.5f);
		panelOverlay.SetActive (true);
		panelCompleted.SetActive (true);
		// Only the "x " prefix is written here, with no coin count.
		panelCompleted.GetComponentInChildren<Text> ().text = "x ";
		panelCompleted.GetComponent<Animator> ().Play (0);

		string levelName = SceneManager.GetActiveScene ().name;
		// Scene Level4 gives index 3 for UnlockLevel. This is skipped when the spin wheel was
		// used.
		int level = int.Parse(levelName.Substring(levelName.Length - 1)) - 1;
		if (PlayerPrefs.GetInt ("SpinWheelUsed") != 1) {
			UserData.instance.UnlockLevel (PlayerPrefs.GetString ("SelectedTheme"), level);
		}
		Resources.UnloadUnusedAssets (); 
	}

}
