/*
 * Holds a car index from 0 to 9 and a list of cars.
 */
using UnityEngine;

public class StartPoint : MonoBehaviour {

	[Range(0,9)]
	public int carNumberToInstantiate;
	public GameObject[] cars;
	
	void Awake()
	{
	
	}
}
