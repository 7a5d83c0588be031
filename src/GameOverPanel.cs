/*
 * Ends a run when the game-over panel is enabled. It leaves the in-game state, swaps the
 * background music for the menu music and folds the run's coin, score and distance into the
 * GameManager maxima. It then fills the result labels. Getformattime must run before the time
 * labels are set, because it fills the three string fields they read.
 */
using UnityEngine;

public class GameOverPanel : MonoBehaviour
{
	public GameObject StartPanel;

	public UILabel yourscore;

	public UILabel highscore;

	public UILabel label_hour;

	public UILabel label_minute;

	public UILabel label_second;

	private string hourstr;

	private string minutestr;

	private string secondstr;

	public UILabel distance;

	public UILabel coin;

	private void OnEnable()
	{
		UserController._this.anim.Play("Jump");
		GameManager.ingame = false;
		GameObject.FindWithTag("bgmusic").GetComponent<AudioSource>().Stop();
		GameObject.FindWithTag("mainmenumusic").GetComponent<AudioSource>().Play();
		if (GameManager.coin > GameManager.maxcoin)
		{
			GameManager.maxcoin = GameManager.coin;
		}
		if (GameManager.score > GameManager.maxscore)
		{
			GameManager.maxscore = GameManager.score;
		}
		if (GameManager.distance > GameManager.maxdistance)
		{
			GameManager.maxdistance = GameManager.distance;
		}
		this.Getformattime();
		this.label_hour.text = this.hourstr;
		this.label_minute.text = this.minutestr;
		this.label_second.text = this.secondstr;
		this.yourscore.text = GameManager.score.ToString();
		// The larger of the saved best and the session maximum is shown, so a best saved earlier
		// still appears after a weaker run.
		this.highscore.text = Mathf.Max(PlayerPrefs.GetInt("maxscore"), GameManager.maxscore).ToString();
		this.distance.text = GameManager.distance.ToString();
		this.coin.text = GameManager.coin.ToString();
	}

	private void Getformattime()
	{
		// Whole seconds since the run began, split into hours, minutes and seconds. Example: 3725
		// s gives 1 h, 2 min, 5 s.
		int tempsecond = (int)(Time.time - GameManager.gamestarttime);
		int h = tempsecond / 3600;
		int min = tempsecond % 3600 / 60;
		int s = tempsecond % 3600 % 60;
		// Values under 10 get a leading zero, so the example shows 01, 02 and 05. Hours of 10 or
		// more print in full.
		if (h < 10)
		{
			this.hourstr = "0" + h;
		}
		else
		{
			this.hourstr = h.ToString();
		}
		if (min < 10)
		{
			this.minutestr = "0" + min;
		}
		else
		{
			this.minutestr = min.ToString();
		}
		if (s < 10)
		{
			this.secondstr = "0" + s;
		}
		else
		{
			this.secondstr = s.ToString();
		}
	}
}
