/*
 * A coin pickup that reports a touch by a ball-tagged collider through OnCollision, or by a
 * floor-tagged one through OnCollisionHitFloor, and destroys itself in either case.
 */
using UnityEngine;

public class AddCoin : MonoBehaviour
{

    public System.Action<AddCoin> OnCollision;
    public System.Action<AddCoin> OnCollisionHitFloor;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag(Constants.BALL_TAG))
        {
            if (OnCollision != null)
                OnCollision(this);

            Destroy(gameObject);
        }

        if (other.CompareTag(Constants.FLOOR_TAG))
        {
            if (OnCollisionHitFloor != null)
                OnCollisionHitFloor(this);

            Destroy(gameObject);
        }
    }
}
