/*
 * Halves the car's top speed while any object tagged Wheel touches this surface and restores the
 * original value on exit; the speedChanged flag keeps repeated contacts from lowering or restoring
 * it twice.
 */
using UnityEngine;

public class DesertRoad : MonoBehaviour {

	bool speedChanged = false;

	float carMaxSpeed;
	float maxSpeedReduced;
	CarController carController;

	// Use this for initialization
	void Start () {
		carController = FindObjectOfType<CarController> ();
		carMaxSpeed = carController.maxSpeed;
		// Example: a maxSpeed of 20 gives 20 - 10 = 10 here.
		maxSpeedReduced = carMaxSpeed - (carMaxSpeed /2);
	}
	
	void OnCollisionEnter2D (Collision2D other){

		if(other.gameObject.tag == "Wheel"){
			if(!speedChanged){
				speedChanged = true;
				carController.maxSpeed = maxSpeedReduced;
			}
		}
	}

	void OnCollisionExit2D (Collision2D other){
		if(other.gameObject.tag == "Wheel"){
			if(speedChanged){
				speedChanged = false;
				carController.maxSpeed = carMaxSpeed;
			}
		}
	}



}
