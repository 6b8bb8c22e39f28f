/*
 * Turns a trigger area into water: Wheel-tagged bodies inside get gravity scale 0.1 and drag 3.5,
 * which reset to the fixed values 1 and 0 on exit. While the drive wheel spins faster than 200
 * degrees per second inside it, a spray plays at the wheel's position.
 */
using UnityEngine;

public class Water : MonoBehaviour {

	private Rigidbody2D wheel;
	public ParticleSystem waterParticles;

	void Start () 
	{
		if (waterParticles == null) 
		{
			waterParticles = gameObject.GetComponentInChildren<ParticleSystem> ();
		}

		if (waterParticles != null)
		{
			waterParticles.Stop ();
		}

		// The drive wheel's spin drives the spray.
		wheel = GameObject.Find ("Drive_Wheel").GetComponent<Rigidbody2D> ();
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.tag == "Wheel") 
		{
			other.GetComponent<Rigidbody2D> ().gravityScale = 0.1f;
			other.GetComponent<Rigidbody2D> ().drag = 3.5f;
		}
	}

	void OnTriggerStay2D(Collider2D other)
	{
		if (other.tag == "Wheel") 
		{
			if (other.name == "Drive_Wheel") 
			{
				if (waterParticles != null && Mathf.Abs(wheel.angularVelocity) > 200) 
				{
					if (wheel.angularVelocity > 0) 
					{
						// Positive angular velocity is counterclockwise, so the spray is mirrored
						// on x to point the other way.
						waterParticles.transform.localScale = new Vector3 (-1, 1, 1);
					} 
					else 
					{
						waterParticles.transform.localScale = new Vector3 (1, 1, 1);
					}

					waterParticles.Play();
					waterParticles.transform.position = other.transform.position;
				} 
				else if (waterParticles != null) 
				{
					// Below the speed threshold the spray stops.
					waterParticles.Stop();
				}
			}
		}
	}

	void OnTriggerExit2D(Collider2D other)
	{
		if (other.tag == "Wheel") 
		{
			other.GetComponent<Rigidbody2D> ().gravityScale = 1;
			other.GetComponent<Rigidbody2D> ().drag = 0f;

			if (waterParticles != null)
			{
				waterParticles.Stop ();
			}
		}
	}
}
