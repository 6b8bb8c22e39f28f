// Stand-in for the ad service: a request loads one interstitial, with no network; playing it prints a
// line and uses it up. It keeps no purchase state.
using UnityEngine;

public class Ads : MonoBehaviour {

	public static Ads instance;

	bool interstitialLoaded;

	void Awake () {
		instance = this;
		DontDestroyOnLoad (gameObject);
	}

	public void RequestInterstitialAd () {
		interstitialLoaded = true;
	}

	public bool HasInterstitialAd () {
		return interstitialLoaded;
	}

	public void PlayInterstitialAd () {
		if (interstitialLoaded) {
			interstitialLoaded = false;
			Debug.Log ("Interstitial ad shown");
		}
	}
}
