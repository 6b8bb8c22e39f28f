/*
 * Wires the pause and level-complete buttons. The pause button and Escape toggle a pause overlay
 * that sets Time.timeScale to 0. The menu, replay and next buttons reset the time scale to 1 and
 * ask GameplayManager to show an ad for the scene to load.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PauseButton : MonoBehaviour {

	public GameObject panelOverlay;
	public GameObject panelPause;
	public GameObject panelCompleted;
	public Button buttonMenu;
	public Button buttonReplay;
	public Button buttonContinue;
	public Button completedMenu;
	public Button completedReplay;
	public Button completedNext;

	private GameplayManager gameManager;

	void Awake()
	{
		gameManager = FindObjectOfType<GameplayManager> ();

		// All panels start hidden, and panelOverlay's active state serves as the paused flag in
		// TogglePanelOverlay.
		panelPause.SetActive (false);
		panelOverlay.SetActive (false);
		panelCompleted.SetActive (false);

		GetComponent<Button> ().onClick.AddListener (() => 
			{
				PauseButtonClicked();
				TogglePanelOverlay();
				SoundManager.instance.PlayButtonSound();
			});

		buttonMenu.onClick.AddListener (() => 
			{
				// Time scale is restored before leaving so the next scene does not start frozen.
				Time.timeScale = 1f;
				SoundManager.instance.PlayButtonSound();
				Resources.UnloadUnusedAssets();
				gameManager.ShowAd("LevelSelect");
				} );

		completedMenu.onClick.AddListener (() => 
			{
				Time.timeScale = 1f;
				SoundManager.instance.PlayButtonSound();
				gameManager.ShowAd("LevelSelect");
				} );

		buttonReplay.onClick.AddListener (() => 
			{
				Time.timeScale = 1f;
				SoundManager.instance.PlayButtonSound();
				gameManager.ShowAd(SceneManager.GetActiveScene().name);
				} );

		completedReplay.onClick.AddListener (() => 
			{
				Time.timeScale = 1f;
				SoundManager.instance.PlayButtonSound();
				gameManager.ShowAd(SceneManager.GetActiveScene().name);
			} );

		buttonContinue.onClick.AddListener (() => 
			{
				SoundManager.instance.PlayButtonSound();
				TogglePanelOverlay();
			} );

		completedNext.onClick.AddListener (() => 
			{
				Time.timeScale = 1f;
				SoundManager.instance.PlayButtonSound();
				Scene currentScene = SceneManager.GetActiveScene();
				// A name ending in 9 returns to level select; otherwise the last character must be
				// a digit, which is increased by one.
				if(currentScene.name.EndsWith("9"))
				{
					gameManager.ShowAd("LevelSelect");
				}
				else
				{
					string sceneName = currentScene.name;
					int num = int.Parse(sceneName.Substring(sceneName.Length-1)) + 1;
					// Replace swaps every occurrence of that digit, so "Level3" becomes "Level4".
					sceneName = sceneName.Replace((num-1).ToString(), num.ToString());
					gameManager.ShowAd(sceneName);
				}
			} );
	}

	void Update ()
	{
		// Escape toggles the overlay both ways, pausing or resuming.
		if (Input.GetKeyDown (KeyCode.Escape)) 
		{
			SoundManager.instance.PlayButtonSound();
			TogglePanelOverlay ();
		}
	}

	public void TogglePanelOverlay()
	{
		if (!panelOverlay.activeSelf) 
		{
			Time.timeScale = 0f;
			panelOverlay.SetActive (true);
			panelPause.SetActive (true);
			panelPause.GetComponent<Animator> ().Play (0);
		} 
		else
		{
			Time.timeScale = 1f;
			panelOverlay.SetActive (false);
			panelPause.SetActive (false);
		}
	}

	public void PauseButtonClicked()
	{

	}
}
