using UnityEngine;

public class Player : MonoBehaviour {
	[SerializeField]
	int ballCount;
	// One glow per BALLTYPE, in its order.
	[SerializeField]
	BallEffectManager[] ballEffects;

	private int typeActive;
	private bool runningBallForRestartGame = false;

	public int BallCount(){
		return ballCount;
	}

	public void ClearBalls(int count){
		ballCount -= count;
	}

	public bool isRunningBallForRestartGame(){
		return runningBallForRestartGame;
	}

	/// <summary>
	/// Shows only the glow at index type. Call this before SetBallData, like AddBall.
	/// </summary>
	public void SetTypeActive(int type){
		typeActive = type;
		for (int i = 0; i < ballEffects.Length; i++) {
			ballEffects [i].DisplayEffect (i == type);
		}
	}

	public void SetBallData(BallData data){
		ballEffects [typeActive].SetDataEffect (data.level);
	}
}
