/*
 * Forwards on-screen button presses to the first CarController found at Start, starting the
 * matching sprite coroutine on this component before each action; gas and brake share one sprite.
 */
using UnityEngine;

public class CarInput : MonoBehaviour
{
    [HideInInspector]
	public CarController carController;

    // Start is called before the first frame update
    void Start()
    {
        carController = FindObjectOfType<CarController>(); 
    }

	public void Gas() {
		StartCoroutine(carController.ChangeSpriteAccSpd());
		carController.Acceleration();
	}

	public void Brake() {
		StartCoroutine(carController.ChangeSpriteAccSpd());
		carController.Brake();
	}

	public void ReleaseGasBrake() {
		carController.GasBrakeRelease();
	}

	public void Jump() {
		StartCoroutine(carController.ChangeSpriteJump());
		carController.CarJump();
	}
}
