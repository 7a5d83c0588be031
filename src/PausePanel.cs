/*
 * Flags the game as paused and stamps GameManager.pausedtime when the panel is shown, then fills
 * the labels with the run's score, distance, coins and elapsed time; hiding it clears the flag.
 * Getformattime has to run after the timestamp, because it measures from gamestarttime to that
 * moment.
 */
using UnityEngine;

public class PausePanel : MonoBehaviour {
	
	public UILabel label_score;
	public UILabel label_distance;
	public UILabel label_coin;
	public UILabel label_hour;
	public UILabel label_minute;
	public UILabel label_second;
	/// <summary>
	/// 暂停的时间
	/// </summary>
	public float pausedtime;
	public GameObject startpanel;
	public GameObject gamepanel;
	private string hourstr;
	private string minutestr;
	private string secondstr;


	void OnEnable(){
		GameManager.ispaused=true;
		GameManager.pausedtime=Time.time;
		Getformattime();
		label_score.text=GameManager.score.ToString();
		label_distance.text=GameManager.distance.ToString();
		label_coin.text=GameManager.coin.ToString();
		label_hour.text=hourstr;
		label_minute.text=minutestr;
		label_second.text=secondstr;
		
	}
	void OnDisable(){
		GameManager.ispaused=false;
	}
	void Getformattime(){
		// The int cast drops the fraction of a second; for example 3725 seconds gives h=1,
		// min=125/60=2 and s=125%60=5, shown as 01:02:05.
		int tempsecond=(int)(GameManager.pausedtime-GameManager.gamestarttime);
		int h=tempsecond/3600;
		int min=tempsecond%3600/60;
		int s=tempsecond%3600%60;
		if(h<10)
		{
			hourstr="0"+h;
		}else{
			hourstr=h.ToString();
		}
		if(min<10)
		{
			minutestr="0"+min;
		}else{
			minutestr=min.ToString();
		}
		if(s<10)
		{
			secondstr="0"+s;
		}else{
			secondstr=s.ToString();
		}
		
	}
}
