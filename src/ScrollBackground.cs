/*
 * Moves the sprite sideways against the player body's horizontal velocity, scaled by speed, for a
 * parallax effect.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class ScrollBackground : MonoBehaviour {

	public Rigidbody2D target;
	public float speed;
	
	private float initPos;
	private float targetVelocity;
	private float width;
	private float velocityY;

	// Use this for initialization
	void Start () 
	{
		initPos = transform.localPosition.x;
		// Overrides any inspector target with the object tagged PlayerBody.
		target = GameObject.FindGameObjectWithTag ("PlayerBody").GetComponent<Rigidbody2D> ();
	}
	
	//moving Background along with player's horizontal velocity
	void LateUpdate () 
	{
		targetVelocity =  target.velocity.x;
		velocityY = target.velocity.y;
		
		// Example: speed 0.1, velocity 10 and a 0.02 second frame move it 0.02 units left.
		transform.Translate(new Vector3(-speed*targetVelocity*Time.deltaTime,0,0));
	}
	
	float GetWidth()
	{
		if (GetComponent<BoxCollider2D>() != null)
		{
			return GetComponent<BoxCollider2D>().bounds.size.x;
		}
		else 
		{
			return GetComponent<SpriteRenderer>().bounds.size.x;
		}
	}

}
