/*
 * On entering a CoinTrigger, reports its position and tag to the parent CoinManager, then destroys
 * itself.
 */
using UnityEngine;

public class Coin : MonoBehaviour
{   
    private void OnTriggerEnter2D(Collider2D other) {
        if(other.tag == "CoinTrigger") {
            GetComponentInParent<CoinManager>().CoinCollected(gameObject.transform.position, this.gameObject.tag);
            Destroy(gameObject);
        }
    }
}
