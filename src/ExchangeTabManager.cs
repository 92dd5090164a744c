using UnityEngine;
using UnityEngine.UI;

public class ExchangeTabManager : MonoBehaviour {
	[SerializeField]
	Player player;
	[SerializeField]
	Text hudCoins;
	[SerializeField]
	AudioSource source;
	[SerializeField]
	AudioClip upgradeSound;

	/// <summary>
	/// Each exchange needs strictly more balls than it trades, so at least one ball always remains.
	/// For example, trading 5 needs 6 or more.
	/// </summary>
	public void Exchange1_1Clicked(){
		if (player.BallCount () > 1) {
			ExchangeClicked (1);
		}
	}
	public void Exchange5_5Clicked(){
		if (player.BallCount () > 5) {
			ExchangeClicked (5);
		}
	}
	public void Exchange10_10Clicked(){
		if (player.BallCount () > 10) {
			ExchangeClicked (10);
		}
	}

	/// <summary>
	/// count is both the number of coins granted and the number of balls removed, so one ball trades
	/// for one coin.
	/// </summary>
	private void ExchangeClicked(int count){
		if (!player.isRunningBallForRestartGame ()) {
			if (BrickUtils.GetSoundStatus () == 1) {
				source.PlayOneShot (upgradeSound);
			}
			BrickUtils.AddCoins (count);
			hudCoins.text = BrickUtils.GetCoins ().ToString ();
			player.ClearBalls (count);
		}
	}
}
