/*
 * Sends the ball flying when the car body or a wheel hits it. It turns dynamic, gets an
 * up-and-right impulse, becomes a trigger so it stops colliding, and a coroutine destroys it three
 * seconds later.
 */
using System.Collections;
using UnityEngine;

public class BeachBall : MonoBehaviour
{
    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.transform.tag == "PlayerBody" || other.transform.tag == "Wheel")
        {
            GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
            GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(7.0f, 10.0f), Random.Range(7.0f, 15.0f)), ForceMode2D.Impulse);
            GetComponent<CircleCollider2D>().isTrigger = true;
            StartCoroutine(DestroyAfterTime());
        }
    }

    IEnumerator DestroyAfterTime()
    {
        yield return new WaitForSeconds(3.0f);
        Destroy(gameObject);
        yield return null;
    }
}
