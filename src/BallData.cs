public class BallData {
	public string name;
	public int isActived;
	public int type; //BALLTYPE number
	public int isUsing;
	public int level;
	public int coinUpNextLevel;

	/// <summary>
	/// The slots are isActived, type, isUsing, level and coinUpNextLevel, in the order they are saved.
	/// </summary>
	public BallData(int[] slots, string name){
		this.name = name;
		isActived = slots [0];
		type = slots [1];
		isUsing = slots [2];
		level = slots [3];
		coinUpNextLevel = slots [4];
	}

	public void SetData(BallData data){
		name = data.name;
		isActived = data.isActived;
		type = data.type;
		isUsing = data.isUsing;
		level = data.level;
		coinUpNextLevel = data.coinUpNextLevel;
	}
}
