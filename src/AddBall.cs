/*
 * Shows one ball pickup and reports when it is hit. SetTypeActive picks which glow group is
 * visible, and SetBallData then lights that group's level markers. A trigger by a ball-tagged or
 * floor-tagged collider raises the matching callback, then the object destroys itself.
 * SetTypeActive should run before SetBallData, because the markers are looked up under
 * childrenGlows[typeActive].
 */
using UnityEngine;

public class AddBall : MonoBehaviour
{
    [SerializeField] private Transform border;
    public System.Action<AddBall> OnCollision;
    public System.Action<AddBall> OnCollisionHitFloor;
    private Vector3 startScale;

    private BallData ballData;

    [SerializeField] private Transform[] childrenGlows;
    private int typeActive;

    /// <summary>
    /// Only the glow at index typeActive stays enabled; with three glows and a value of 1, glows 0
    /// and 2 are disabled.
    /// </summary>
    public void SetTypeActive(int typeActive)
    {
        this.typeActive = typeActive;
        for (int i = 0; i < childrenGlows.Length; i++)
        {
            if (i == typeActive)
            {
                childrenGlows[i].gameObject.SetActive(true);
            }
            else
            {
                childrenGlows[i].gameObject.SetActive(false);
            }
        }
    }

    public void SetBallData(BallData ballData)
    {
        this.ballData = ballData;
        ResetDisplayEffectByLevels();
        DisplayEffectByLevels();  
    }

    /// <summary>
    /// Turns on the first ballData.level children of the active glow, so that glow needs at least
    /// that many children.
    /// </summary>
    public void DisplayEffectByLevels()
    {
        for (int i = 0; i < ballData.level; i++)
        {
            childrenGlows[typeActive].GetChild(i).gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Clears exactly five markers, so the active glow must have at least five children.
    /// </summary>
    public void ResetDisplayEffectByLevels()
    {
        childrenGlows[typeActive].GetChild(0).gameObject.SetActive(false);
        childrenGlows[typeActive].GetChild(1).gameObject.SetActive(false);
        childrenGlows[typeActive].GetChild(2).gameObject.SetActive(false);
        childrenGlows[typeActive].GetChild(3).gameObject.SetActive(false);
        childrenGlows[typeActive].GetChild(4).gameObject.SetActive(false);
    }

    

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
