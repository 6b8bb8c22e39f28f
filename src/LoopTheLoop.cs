/*
 * Swaps a loop's colliders when anything enters this trigger: the back pieces start disabled, and
 * on entry the front pieces are disabled and the back ones enabled, and nothing here reverses it.
 */
using UnityEngine;

public class LoopTheLoop : MonoBehaviour {

	public PolygonCollider2D[] frontPieces;
	public PolygonCollider2D[] backPieces;

	void Awake(){
		for(int i = 0; i < backPieces.Length; i++){
			backPieces [i].enabled = false;
		}
	}

	void OnTriggerEnter2D (Collider2D other){
		for(int i = 0; i < frontPieces.Length; i++){
			frontPieces [i].enabled = false;
		}
		for(int i = 0; i < backPieces.Length; i++){
			backPieces [i].enabled = true;
		}
	}
}
