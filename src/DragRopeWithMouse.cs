using UnityEngine;

public class DragRopeWithMouse : MonoBehaviour
{
    public Rope rope;

    // The first segment of the rope.
    private Transform firstSegment;

    private void Start()
    {
        // The lookup happens only when no rope was assigned beforehand.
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
        // Runs every frame while a rope exists; converting to Vector2 drops the z of the world
        // point.
        if (rope)
        {
            // Get the mouse position on the world.
            Vector2 mousePositionOnWorld =
                Camera.main.ScreenToWorldPoint(Input.mousePosition);

            // Move the first segment to the mouse position on the world.
            firstSegment.GetComponent<Rigidbody2D>().MovePosition(mousePositionOnWorld);
        }
    }
}
