/*
 * Spawns the player's car at this object's position on Awake and handles scene changes that may
 * pass through an interstitial ad. The car comes from Resources: an OldCars prefab when the spin
 * wheel was used, otherwise one picked by the SelectedCar number. ShowAd either passes the scene
 * to the loading panel or loads it directly.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameplayManager : MonoBehaviour {

	GameObject playerCar;
	GameObject panelLoading;

	void Awake(){
		panelLoading = GameObject.FindGameObjectWithTag ("PanelLoading");
		// The panel is found while it is still active, because tag lookup finds only active
		// objects, and then hidden until ShowAd needs it.
		panelLoading.SetActive (false);
		if (PlayerPrefs.GetInt ("SpinWheelUsed") == 1) {
			playerCar = Instantiate (Resources.Load ("OldCars/" + PlayerPrefs.GetString ("OldCarSelected") + "Car")) as GameObject;
		} else {
			// SelectedCar defaults to 1. A value outside 1 to 11 leaves playerCar null, so no car
			// is placed and no ad is requested.
			switch (PlayerPrefs.GetInt ("SelectedCar", 1)) {
			case 1:
				playerCar = Instantiate (Resources.Load ("HelloKittyCars/HelloKitty")) as GameObject;
				break;
			case 2:
				playerCar = Instantiate (Resources.Load ("HelloKittyCars/Chokocat")) as GameObject;
				break;
			case 3:
				playerCar = Instantiate (Resources.Load ("HelloKittyCars/Pompompurin")) as GameObject;
				break;
			case 4:
				playerCar = Instantiate (Resources.Load ("HelloKittyCars/Keroppi")) as GameObject;
				break;
			case 5:
				playerCar = Instantiate (Resources.Load ("HelloKittyCars/Gudetama")) as GameObject;
				break;
			case 6:
				playerCar = Instantiate (Resources.Load ("HelloKittyCars/LittleTwinStars")) as GameObject;
				break;
			case 7:
				playerCar = Instantiate (Resources.Load ("HelloKittyCars/Cinnamoroll")) as GameObject;
				break;
			case 8:
				playerCar = Instantiate (Resources.Load ("HelloKittyCars/Kuromi")) as GameObject;
				break;
			case 9:
				playerCar = Instantiate (Resources.Load ("HelloKittyCars/Tuxedosam")) as GameObject;
				break;
			case 10:
				playerCar = Instantiate (Resources.Load ("HelloKittyCars/BadBatz")) as GameObject;
				break;
			case 11:
				playerCar = Instantiate (Resources.Load ("HelloKittyCars/MyMelody")) as GameObject;
				break;
			}
		}
		if (playerCar != null) {
			playerCar.transform.position = transform.position;
			SetupMobileAds ();
		}
	}

	public void SetupMobileAds(){
		Ads.instance.RequestInterstitialAd ();
	}

	public void ShowAd (string sceneName) {
		// The ad path is skipped for the USA theme or once a PurchaseMade key exists, and it falls
		// back to a direct load when no interstitial is ready.
		if (PlayerPrefs.GetString ("SelectedTheme") != "USA" && !PlayerPrefs.HasKey ("PurchaseMade")) {
			if (Ads.instance.HasInterstitialAd ()) {
				panelLoading.SetActive (true);
				panelLoading.GetComponent<PanelLoading> ().SceneToLoad (sceneName);
			} else {
				SceneManager.LoadScene (sceneName);
			}
		} else {
			SceneManager.LoadScene (sceneName);
		}
	}


}
