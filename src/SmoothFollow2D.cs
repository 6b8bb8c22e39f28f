using UnityEngine;
/// <summary>
/// Follows the player from ahead, and the camera pulls back along z as speed rises.
/// </summary>
public class SmoothFollow2D : MonoBehaviour 
{
	public Transform target;
	private float targetSpeed;
	private Rigidbody2D targetBody;
	private float lastCameraX;
	private float lastCameraY;
	private float cameraSpeed = 4.0f;
	private float moveAhead = 11.0f;
	private float zoomFactor = 0.6f;
	private float minZoom = 18;
	
	// Use this for initialization
	void Start () 
	{
		target = GameObject.FindGameObjectWithTag("PlayerBody").transform;
		targetBody = target.GetComponent<Rigidbody2D>();
		
		// Starts at z = -18 * 0.6 = -10.8, the closest zoom allowed.
		transform.position = new Vector3(target.position.x, target.position.y - 4, -minZoom * zoomFactor); 
		
		// Narrower screens (aspect below 1.4) use less look-ahead and a farther minimum zoom of
		// -12.
		if (Camera.main.aspect < 1.4) 
		{
			moveAhead = 8;
			minZoom = 20;
			zoomFactor = 0.6f;
		}
	}
	
	// Camera runs after all Update methods
	void LateUpdate()
	{	
		targetSpeed = targetBody.velocity.magnitude;
		
		if( Camera.main.aspect < 1.4)
		{
			targetSpeed *= 1.45f;
		}
		
		if (targetSpeed >= 0) 
		{
			// A magnitude is never negative, so this branch always runs: the target z is the more
			// distant of -speed and the minimum zoom.
			targetSpeed = Mathf.Min (-targetSpeed, -minZoom * zoomFactor);
		} 
		else
		{
			targetSpeed = Mathf.Min (targetBody.velocity.magnitude, -minZoom * zoomFactor);
		}

		// Lerp the Z position of the camera smoothly with the calculated target speed
		float z = Mathf.Lerp(transform.position.z, Mathf.Max ((-30 * zoomFactor), Mathf.Min(-minZoom * zoomFactor, targetSpeed)), (Time.deltaTime * cameraSpeed));
		
		// Set the position of the camera on x, y, z.
		transform.position = Vector3.Lerp(transform.position, new Vector3(target.position.x + (moveAhead * zoomFactor), target.position.y, z), Time.deltaTime * 10);
	}
}
