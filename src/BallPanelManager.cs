/*
 * Fills a ball's shop panel from a BallData record: name, level text, glow markers, upgrade price
 * and button states, and the active-button sprite. UpdatePanel is the refresh path after a change,
 * and it plays the upgrade sound before repainting when sound is on.
 */
using UnityEngine;
using UnityEngine.UI;

public class BallPanelManager : MonoBehaviour
{
    [SerializeField] private Text ballName;
    [SerializeField] private Text ballLevel;
    [SerializeField] private BallEffectManager ballEffect;
    [SerializeField] private Sprite btnActivedSprite;
    [SerializeField] private Sprite btnInActivedSprite;
    [SerializeField] private Image activeBtnImage;
    [SerializeField] private Button btnActive;
    [SerializeField] private Text coinUpgradeTXT;
    [SerializeField] private Button btnUpgrade;
    [SerializeField] private AudioSource source;
    [SerializeField] private AudioClip upgradeSound;
    private BallData ballData;
    public void SetBallData(BallData value)
    {
        ballData = value;
        SetBallName(ballData.name);
        // An inactive ball shows an empty level label, and its active button is disabled further
        // down.
        if(ballData.isActived == 0)
        {
            SetBallLevel(string.Empty);
        }
        else
        {
            SetBallLevel("Level " + ballData.level);
        }
        
        ballEffect.SetDataEffect(ballData.level);


        // Level 5 is the cap and shows Max. Below it, the button is enabled only when the stored
        // coins cover coinUpNextLevel, so 120 coins against a cost of 150 disables it. A level
        // above 5 matches neither branch and leaves the text and button as they were.
        if(ballData.level == 5)
        {
            SetCoinUpgrade("Max");
            EnableButtonUpgrade(false);
        }
        else if(ballData.level < 5)
        {
            if(BrickUtils.GetCoins() >= ballData.coinUpNextLevel)
            {
                EnableButtonUpgrade(true);
            }
            else
            { 
                EnableButtonUpgrade(false);
            }
            SetCoinUpgrade(ballData.coinUpNextLevel.ToString());
        }

        if(ballData.isActived == 0)
        {
            EnableButtonActive(false);
        }
        else
        {
            EnableButtonActive(true);
        }

        SetButtonActiveSprite(ballData.isUsing);

    }

    private void SetCoinUpgrade(string value)
    {
        coinUpgradeTXT.text = value;
    }

    /// <summary>
    /// Plays only when the saved sound status is 1.
    /// </summary>
    void PlayOnShotSound()
    {
        if (BrickUtils.GetSoundStatus() == 1)
        {
            source.PlayOneShot(upgradeSound);
        }
    }

    private void SetBallName(string name)
    {
        ballName.text = name;
    }

    private void SetBallLevel(string level)
    {
        ballLevel.text = level;
    }

    public void EnableButtonUpgrade(bool value = false)
    {
        btnUpgrade.interactable = value;
    }

    void EnableButtonActive(bool value = false)
    {
        btnActive.interactable = value;
    }

    /// <summary>
    /// Values other than 0 or 1 keep the current sprite.
    /// </summary>
    public void SetButtonActiveSprite(int isUsing)
    {
        if(isUsing == 0)
        {
            activeBtnImage.sprite = btnInActivedSprite;
        }
        else if(isUsing == 1)
        {
            activeBtnImage.sprite = btnActivedSprite;
        }
    }

    public void UpdatePanel(BallData value)
    {
        PlayOnShotSound();
        SetBallData(value);
    }
}
