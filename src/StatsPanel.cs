/*
 * Shows best and last-run results. Each best value is the larger of the in-memory GameManager
 * record and the value saved in PlayerPrefs, and each last value is the current run's score,
 * distance or coins. Start only logs the saved records.
 */
using UnityEngine;

public class StatsPanel : MonoBehaviour {

	//记录游戏中最高的分数
	public UILabel highscore;
	//游戏中跑过的最长距离
	public UILabel longestrun;
	//游戏中最多的金币
	public UILabel mostcoins;
	//上一次记录的分数
	public UILabel lasthighscore;
	//上一次记录的距离
	public UILabel lastlongestrun;
	//上一次记录的金币
	public UILabel lastmostcoins;
	
	// Use this for initialization
	void Start () {
		Debug.Log(PlayerPrefs.GetInt("maxscore"));
		Debug.Log(PlayerPrefs.GetInt("maxdistance"));
		Debug.Log(PlayerPrefs.GetInt("maxcoin"));
	}
	
	void OnEnable(){
		// A key that was never saved reads as 0, so the in-memory record wins until a value is
		// stored.
		highscore.text = Mathf.Max(GameManager.maxscore,PlayerPrefs.GetInt("maxscore")).ToString();
		longestrun.text= Mathf.Max(GameManager.maxdistance,PlayerPrefs.GetInt("maxdistance")).ToString();
		mostcoins.text=Mathf.Max(GameManager.maxcoin,PlayerPrefs.GetInt("maxcoin")).ToString();
		
		lasthighscore.text =GameManager.score.ToString();
		lastlongestrun.text=GameManager.distance.ToString();
		lastmostcoins.text=GameManager.coin.ToString();
	}
	
	void Update () {
		
	}
}
