using System;
using System.IO;
using UnityEngine;

public static class BrickUtils {
	private const string COINS_KEY = "coins";
	private const string SOUND_KEY = "sound";

	/// <summary>
	/// File names begin with "/" and lie under Application.persistentDataPath.
	/// </summary>
	public static bool fileExisted(string fileName){
		return File.Exists (Application.persistentDataPath + fileName);
	}

	public static void SaveBall(BallData ball, string fileName){
		int[] slots = new int[5]{ball.isActived, ball.type, ball.isUsing, ball.level, ball.coinUpNextLevel};
		File.WriteAllText (Application.persistentDataPath + fileName, string.Join (",", slots));
	}

	public static BallData LoadBall(string name, string fileName){
		string[] slots = File.ReadAllText (Application.persistentDataPath + fileName).Split (',');
		return new BallData (Array.ConvertAll (slots, int.Parse), name);
	}

	public static int GetCoins(){
		return PlayerPrefs.GetInt (COINS_KEY, 0);
	}

	/// <summary>
	/// value is negative when an upgrade pays.
	/// </summary>
	public static void AddCoins(int value){
		PlayerPrefs.SetInt (COINS_KEY, GetCoins () + value);
	}

	/// <summary>
	/// 1 is on, and is the setting until one is saved.
	/// </summary>
	public static int GetSoundStatus(){
		return PlayerPrefs.GetInt (SOUND_KEY, 1);
	}
}
