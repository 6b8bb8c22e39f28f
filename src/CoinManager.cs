/*
 * Keeps the saved coin total and animates collected coins into the counter. Awake finds the
 * canvas, target and label by tag and loads the saved total. CoinCollected and BaloonPopped each
 * spawn a UI coin that tweens to the target, and only when that move completes does
 * UpdateCoinCount add to the totals, save them and remove the coin.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CoinManager : MonoBehaviour
{
    private Canvas canvas;
    private Transform coinCollector;
    private Text coinCount;
    private int numberOfCoins;
    public int coinsCollected;
    private GameObject[] coinAnimations;

    void Awake()
    {
        canvas = GameObject.FindGameObjectWithTag("Canvas").GetComponent<Canvas>();
        coinCollector = GameObject.FindGameObjectWithTag("CoinTween").transform;
        coinCount = GameObject.FindGameObjectWithTag("CoinCount").GetComponent<Text>();
        coinAnimations = GameObject.FindGameObjectsWithTag("CoinAnimation");
        // GetInt returns 0 when the key has never been saved.
        numberOfCoins = PlayerPrefs.GetInt("CoinCount");
        coinCount.text = string.Empty + numberOfCoins;
    }

    public  void CoinCollected(Vector2 pos, string tag) {
        // The UI coin starts at the coin's screen spot.
        var screenPos = Camera.main.WorldToScreenPoint(pos);
        // The coin's tag picks the prefab, so a coin tagged X loads Resources/Coins/XUI.
        GameObject coinUI = Instantiate(Resources.Load("Coins/" + tag + "UI")) as GameObject;
        coinUI.transform.SetParent(canvas.transform, false);
        coinUI.transform.position = screenPos;
        if(SoundManager.instance != null) {
            SoundManager.instance.PlayCoinSound();
        }
        coinUI.transform.DOMove(coinCollector.position, .7f).SetEase(Ease.OutExpo).OnComplete(() => UpdateCoinCount(coinUI));
        coinUI.transform.DOScale(new Vector3(0.5f, 0.5f, 1), .7f);
        // The fade starts at 0.3 s and lasts 0.3 s, so the coin is invisible by 0.6 s, just before
        // the 0.7 s move ends.
        coinUI.GetComponent<Image>().DOColor(new Color(1, 1, 1, 0), .3f).SetDelay(0.3f).SetEase(Ease.OutExpo);
    }
    public void BaloonPopped(Vector2 pos) { 
        GameObject newcoinUI = Instantiate(Resources.Load("Prefabs/Coins/Coin1UI")) as GameObject;
        newcoinUI.transform.SetParent(canvas.transform, false);
        // Here pos is used as a canvas anchored position, not a world point.
        newcoinUI.GetComponent<RectTransform>().anchoredPosition = pos;
        SoundManager.instance.PlayCoinSound();
        newcoinUI.transform.DOMove(coinCollector.position, .7f).SetEase(Ease.OutExpo).OnComplete(() => UpdateCoinCount(newcoinUI));
        newcoinUI.GetComponent<Image>().DOColor(new Color(1, 1, 1, 0), .3f).SetDelay(0.3f).SetEase(Ease.OutExpo);
    }

    public void UpdateCoinCount(GameObject coinUI) {
        coinsCollected++;
        numberOfCoins++;
        coinCount.text = string.Empty + numberOfCoins;
        PlayerPrefs.SetInt("CoinCount", numberOfCoins);
        Destroy(coinUI);
    }
}
