using UnityEngine;
using UnityEngine.SceneManagement;

public class PanelCompletedBackButton : MonoBehaviour {

	// Update is called once per frame
	void Update () {
		// The Escape key is the Android back button, returning to level select.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			SceneManager.LoadScene ("LevelSelect");
		}
	}
}
