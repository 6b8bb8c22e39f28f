using UnityEngine;

public class RopeSlefMovementControl : MonoBehaviour
{
    public Rope rope;

    // The first segment of the rope.
    private Transform firstSegment;

    float elapsedTime;

    private void Start()
    {
        if (!rope)
        {
            rope = GetComponent<Rope>();
        }
        if (rope)
        {
            // Cache the first segment of the rope.
            firstSegment = rope.transform.GetChild(0);

            // Make sure the first segment is kinematic for movement via script (not via forces).
            firstSegment.GetComponent<Rigidbody2D>().isKinematic = true;
        }
    }

    private void Update()
    {
        // Time keeps accumulating even while no rope is present.
        elapsedTime += Time.deltaTime;
        // A velocity of 2·sin(t) ranges from -2 to 2 units/s over a period of about 6.28 s, so the
        // segment travels about 4 units end to end.
        if (rope)
        {

            // Swing the first segment back and forth horizontally.
            firstSegment.GetComponent<Rigidbody2D>().velocity = new Vector2(2 * Mathf.Sin(elapsedTime), 0);
        }
    }
}
