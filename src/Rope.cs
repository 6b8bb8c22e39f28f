using UnityEngine;

/// <summary>
/// Builds the rope's chain: segment children, each hinged to the one before it, the first at the
/// rope's origin.
/// </summary>
public class Rope : MonoBehaviour {

	public int segmentCount = 8;
	public float segmentLength = 0.25f;

	void Awake () {
		Rigidbody2D previous = null;
		for (int i = 0; i < segmentCount; i++) {
			GameObject segment = new GameObject ("Segment" + i);
			segment.transform.SetParent (transform, false);
			segment.transform.localPosition = new Vector3 (0, -segmentLength * i, 0);
			Rigidbody2D body = segment.AddComponent<Rigidbody2D> ();
			segment.AddComponent<HingeJoint2D> ().connectedBody = previous;
			previous = body;
		}
	}
}
