/*
 * Shows a level indicator by disabling all five children of childrenGlow and then enabling the
 * first level of them; DisplayEffect toggles the whole glow.
 */
using UnityEngine;

public class BallEffectManager : MonoBehaviour
{
    [SerializeField] private Transform childrenGlow;

    /// <summary>
    /// Level 0 leaves every marker off; level 3 enables children 0 to 2.
    /// </summary>
    public void SetDataEffect(int level)
    {
        ResetDisplayEffectByLevels();
        DisplayEffectByLevels(level);
    }

    private void DisplayEffectByLevels(int level)
    {
        ResetDisplayEffectByLevels();
        for (int i = 0; i < level; i++)
        {
            childrenGlow.GetChild(i).gameObject.SetActive(true);
        }
    }

    private void ResetDisplayEffectByLevels()
    {
        for (int i = 0; i < 5; i++)
        {
            childrenGlow.GetChild(i).gameObject.SetActive(false);
        }
    }

    public void DisplayEffect(bool isShown)
    {
        childrenGlow.gameObject.SetActive(isShown);
    }
}
