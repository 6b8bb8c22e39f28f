/*
 * Plays a spray particle effect while the drive wheel touches this collider, moving it to the
 * wheel each physics step. It stops the spray when any Wheel-tagged object leaves.
 */
using UnityEngine;

public class Rainbow : MonoBehaviour {

	private Rigidbody2D wheel;
	public ParticleSystem waterParticles;

	void Start () 
	{
		if (waterParticles == null) 
		{
			// Falls back to a child particle system and stops it so nothing plays before contact.
			waterParticles = gameObject.GetComponentInChildren<ParticleSystem> ();
		}

		if (waterParticles != null)
		{
			waterParticles.Stop ();
		}

		Debug.Log ("waterParticles" + waterParticles);
		// Needs an object tagged Wheel with a Rigidbody2D.
		wheel = GameObject.FindGameObjectWithTag ("Wheel").GetComponent<Rigidbody2D> ();
	}

	void OnCollisionEnter2D(Collision2D other)
	{
		if (other.gameObject.tag == "Wheel") 
		{
			if (other.gameObject.name == "Drive_Wheel") 
			{
				if (waterParticles != null) 
				{
					waterParticles.Play();
				} 
			}
		}
	}

	void OnCollisionStay2D(Collision2D other)
	{
		if (other.gameObject.tag == "Wheel") 
		{
			if (other.gameObject.name == "Drive_Wheel") 
			{
				if (waterParticles != null) 
				{
					waterParticles.transform.position = other.transform.position;
				} 
			}
		}
	}
	void OnCollisionExit2D(Collision2D other)
	{
		if ((other.gameObject.tag == "Wheel") && (waterParticles != null))
		{
			waterParticles.Stop ();
		}
	}
}
