/*
 * Reports ground contact to the assigned CarController: isGrounded is set true on each physics
 * step that a Ground-tagged collider stays in this trigger and false when it leaves, and entering
 * also calls UnlockRotation.
 */
using UnityEngine;

public class GroundedChecker : MonoBehaviour {

	public CarController carController;

	void Awake(){
		if (carController == null) {
			Debug.LogError ("Assign car controller to GroundedChecker.cs");
		}
	}

	void OnTriggerStay2D (Collider2D other){
		if (other.tag == "Ground") {
			carController.isGrounded = true;
		}
	}

	void OnTriggerEnter2D (Collider2D other) {
		if (other.tag == "Ground") {
			carController.UnlockRotation (); 
		}
	}

	void OnTriggerExit2D (Collider2D other){
		if (other.tag == "Ground") {
			carController.isGrounded = false;
		}
	}

}
