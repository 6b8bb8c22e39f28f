/*
 * Forwards any collision except with Ground to the parent PalmTree's ChildCollision by message.
 */
using UnityEngine;

public class LeafCollision : MonoBehaviour {

	public PalmTree parent;
	
	void OnCollisionEnter2D (Collision2D other){
		if (other.gameObject.tag != "Ground") {
			parent.SendMessage ("ChildCollision");
		}
	}
}
