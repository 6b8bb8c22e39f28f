/*
 * Launches a set of UI balloon images upward with a random sprite, lift, spin and push when the
 * object wakes. After that, each new touch raycasts through the current EventSystem, and every hit
 * tagged Baloon plays a sound and is destroyed, so one touch can pop overlapping balloons.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class Baloon : MonoBehaviour
{
    public GameObject[] baloons;
    public Sprite[] baloonSprites;
	private int fingerID = -1;

    void Awake()
    {
		fingerID = 0;
		for(int i = 0; i < baloons.Length; i++) {
			// Integer Random.Range excludes its max, so indices 0 to 5 are picked and
			// baloonSprites needs at least six entries.
			baloons[i].GetComponent<UnityEngine.UI.Image>().sprite = baloonSprites[UnityEngine.Random.Range(0, 6)];
			baloons[i].GetComponent<ConstantForce2D>().force = new Vector2(0, UnityEngine.Random.Range(4.0f, 6.0f));
			float rndValue = Random.Range(200.0f, 400.0f);
			// Values 1 to 9 come back, so 4 of the 9 outcomes flip the spin to the other
			// direction.
			if(UnityEngine.Random.Range(1, 10) < 5) {
				rndValue = -rndValue;
			}
			baloons[i].GetComponent<Rigidbody2D>().AddTorque(rndValue * 2.5f, ForceMode2D.Impulse );
			baloons[i].GetComponent<Rigidbody2D>().AddForce( new Vector2 (Random.Range(-6, 6), Random.Range(30, 40)) , ForceMode2D.Impulse );
			baloons[i].GetComponent<Rigidbody2D>().gravityScale = UnityEngine.Random.Range(-0.75f, -2f);
		}
    }

    // Update is called once per frame
    void Update()
    {
		for(int fc = 0; fc < Input.touchCount; fc++) {
			Touch touch = Input.GetTouch(fc);
			if(touch.phase == TouchPhase.Began) {
				PointerEventData pointerData = new PointerEventData(EventSystem.current);
				pointerData.position = Input.GetTouch(fc).position;
				List<RaycastResult> results = new List<RaycastResult>();
				EventSystem.current.RaycastAll(pointerData, results);
				if(results.Count > 0) {
					foreach(RaycastResult result in results) {
						if(result.gameObject.tag == "Baloon") {
							SoundManager.instance.PlayBaloonSound();
							Destroy(result.gameObject);
						}
					}
				}
			}
		}
    }
}
