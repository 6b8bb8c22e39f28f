/*
 * Shows the level-complete results: an entry point picked by star count stores the coins and
 * finish time, fills the time and coin labels, and starts the star reveal. Each revealed star
 * fires a coin burst. Its coins fly to a target point, raising the on-screen count as each lands
 * and a total saved in PlayerPrefs. Balloons and then the buttons follow.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PanelCompletedManager : MonoBehaviour {

	public GameObject[] stars;
	public GameObject[] buttons;

	public Text timeText;
	public Text coinsText;
	public Transform coinTweenLocation;
	public GameObject baloons;
	public GameObject coinsUI;

	private int coinsCollected;
	private int timeFinish;
	private int totalNumberOfCoins;

	private string timeTextString = "Your Time: 0:99\n3 Stars at: 0:99";


	void Awake()
	{
		// Loads the saved total so each burst adds to it.
		totalNumberOfCoins = PlayerPrefs.GetInt ("CoinCount", 0);
	}
		
	public void OneStar(int finishTime, int coins, int threeStarsTime)
	{
		coinsCollected = coins;
		timeFinish = finishTime;
		StartCoroutine (AnimateStars (1));
		
		// A finishTime of 75 gives "1" and "15", shown as 1:15.
		string minutes = (finishTime / 60).ToString();
		string seconds = (finishTime%60).ToString("00");
		timeText.text = string.Format("Your Time: {0}:{1}\n3 Stars at 0:{2}", minutes, seconds, threeStarsTime);
		coinsText.text = "x " + coins;
	}

	public void TwoStars(int finishTime, int coins, int threeStarsTime)
	{
		coinsCollected = coins;
		timeFinish = finishTime;
		StartCoroutine (AnimateStars (2));
		
		string minutes = (finishTime / 60).ToString();
		string seconds = (finishTime%60).ToString("00");
		timeText.text = string.Format("Your Time: {0}:{1}\n3 Stars at 0:{2}", minutes, seconds, threeStarsTime);
		coinsText.text = "x " + coins;

	}

	public void ThreeStars(int finishTime, int coins, int threeStarsTime)
	{
		coinsCollected = coins;
		timeFinish = finishTime;
		StartCoroutine (AnimateStars (3));

		string minutes = (finishTime / 60).ToString();
		string seconds = (finishTime%60).ToString("00");
		timeText.text = string.Format("Your Time: {0}:{1}\n3 Stars at 0:{2}", minutes, seconds, threeStarsTime);
		coinsText.text = "x " + coins;
	}

	/// <summary>
	/// Uses scaled time, so it halts while Time.timeScale is 0. With three stars they appear at
	/// about 0, 1.25 and 2.5 seconds, balloons at 3.5 and buttons at 9.0.
	/// </summary>
	IEnumerator AnimateStars(int num)
	{
		yield return null;

		SoundManager.instance.PlayClappingSound ();

		stars [0].SetActive (true);
		StartCoroutine(GenerateCoins(stars[0].transform));
		yield return new WaitForSeconds(0.5f);
		if (num > 1) 
		{
			yield return new WaitForSeconds(0.75f);
			stars [1].SetActive (true);
			StartCoroutine(GenerateCoins(stars[1].transform));
			yield return new WaitForSeconds(0.5f);
		}
		if (num > 2) 
		{
			yield return new WaitForSeconds(0.75f);
			stars [2].SetActive (true);
			StartCoroutine(GenerateCoins(stars[2].transform));
			yield return new WaitForSeconds(0.5f);
		}

		yield return new WaitForSeconds(0.5f);
		baloons.SetActive (true);
		yield return new WaitForSeconds(5.5f);

		for (int i = 0; i < buttons.Length; i++) 
		{
			buttons [i].SetActive (true);
		}

		// When the SpinWheelUsed flag is 1 the second and third buttons are hidden again, so
		// buttons needs at least three entries.
		if (PlayerPrefs.GetInt ("SpinWheelUsed") == 1) 
		{
			buttons [1].SetActive (false);
			buttons [2].SetActive (false);
		}


 	}

	IEnumerator GenerateCoins(Transform startPoint)
	{
		yield return null;

		yield return new WaitForSeconds (0.5f);

		// Every burst reuses the same coinsUI children, moving the container to this star first.
		coinsUI.transform.position = startPoint.position;

		for (int i = 0; i < coinsUI.transform.childCount; i++) 
		{
			GameObject coinUI = coinsUI.transform.GetChild (i).gameObject;

			coinUI.SetActive (true);
			coinUI.transform.DOMove (coinTweenLocation.position, 0.7f).SetEase (Ease.OutExpo).OnComplete( () => CoinArrived(coinUI));
		
			// The saved total grows by one per launched coin and is written after the burst ends.
			totalNumberOfCoins++;
		
			SoundManager.instance.PlayCoinSound ();

			yield return new WaitForSeconds (0.1f);
		}
		PlayerPrefs.SetInt ("CoinCount", totalNumberOfCoins);
	}

	void CoinArrived(GameObject coin)
	{
		coinsCollected++;
		coinsText.text = "x " + coinsCollected;
		coin.transform.localPosition = Vector3.zero;
		coin.SetActive (false);
	}


}
