/*
 * Kicks any Wheel-tagged body that hits it upward by 6 and sideways by a random 0 to 1.
 */
using UnityEngine;

public class Umbrella : MonoBehaviour {

	void OnCollisionEnter2D(Collision2D other)
	{
		if (other.transform.tag == "Wheel") 
		{
			other.gameObject.GetComponent<Rigidbody2D> ().AddForce (new Vector2 (Random.Range (0f, 1f), 6), ForceMode2D.Impulse);
		}
	}
}
