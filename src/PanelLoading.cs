/*
 * Counts down two seconds of scaled time, then loads the scene name passed to SceneToLoad.
 * SceneToLoad also shows an interstitial ad after 0.1 seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PanelLoading : MonoBehaviour {

	private string sceneToLoad;
	private float timer = 2f;
	
	void Update ()
	{
		timer -= Time.deltaTime;

		if (timer <= 0f) 
		{
			SceneManager.LoadScene (sceneToLoad);
		}
	}

	public void SceneToLoad(string sceneName)
	{
		sceneToLoad = sceneName;
		StartCoroutine (PlayAd ());
	}

	IEnumerator PlayAd()
	{
		yield return new WaitForSeconds (0.1f);
		Ads.instance.PlayInterstitialAd ();
	}
}
