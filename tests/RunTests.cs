/*
 * Covers a run from the start panel onward: panel and music switching, forward speed, steering,
 * distance and score, death and lives, the save panel and its price ladder, pause, and the time
 * readouts. Each test starts a fresh game with Game.Start and a string of saved values, drives it
 * with Game.Do commands, and checks static GameManager and SavePanel state along with named scene
 * objects. Many waits are chosen to land just before or just after one of the game's timers, so
 * their lengths are part of what is tested.
 */
using UnityEngine;
using Xunit;

public class RunTests
{
	[Fact]
	public void PlayStartsARunThatRunsSteersFallsCountsAndDiesOnAnObstacle()
	{
		Game.Start();
		Game.Play();
		Assert.True(GameManager.ingame);
		Assert.True(Game.Find("GamePanel").active);
		Assert.False(Game.Find("StartPanel").active);
		Assert.True(Game.Find("bgmusic").audio.isPlaying);
		Assert.False(Game.Find("mainmenumusic").audio.isPlaying);
		Game.Do("wait 1");
		Assert.Equal(-100, Game.Runner.y, 2);
		// After one second the runner has taken 51 steps of 8 units from z = -145, reaching 263.
		// This matches the 1.02 s of playtime at 0.02 s per step.
		Assert.Equal(-145 + 51 * 8, Game.Runner.z, 2);
		// Distance is (z + 145) / 20, truncated: (263 + 145) / 20 = 20.4, which becomes 20. The
		// score matches the distance while no coins have been taken.
		Assert.Equal((int)(Game.Runner.z + 145) / 20, GameManager.distance);
		Assert.Equal(GameManager.distance, GameManager.score);
		Assert.Equal(1.02, GameManager.playtime, 2);
		// A steer right followed by a tilt left leaves the runner at x = 4.
		Game.Do("steer 1", "steer 0", "tilt -1", "tilt 0");
		Assert.Equal(4, Game.Runner.x);
		// The cut button's state keeps the one cut clip that it picked.
		GameManager.animstate = AnimState.cut;
		string cut = null;
		// The first clip name seen is kept, and each of the 20 steps must still be playing that
		// same clip.
		for (int frame = 0; frame < 20; frame++)
		{
			Engine.Step();
			cut = cut ?? Engine.Playing(UserController._this.anim);
			Assert.Equal(cut, Engine.Playing(UserController._this.anim));
		}
		Assert.StartsWith("Cut", cut);
		GameManager.animstate = AnimState.run;
		// Steering right for 0.6 s puts the runner on a line where it dies between z 2560 and
		// 2580, and the boy's death sound plays.
		Game.Do("steer 1", "wait 0.6", "steer 0");
		Game.Until(() => GameManager.animstate == AnimState.die);
		Assert.InRange(Game.Runner.z, 2560, 2580);
		Assert.True(Game.Find("boydie").audio.isPlaying);
		Game.Do("key Escape");
		Assert.True(Engine.QuitCalled);
	}

	[Fact]
	public void DeathWithLivesLeftRespawnsOnThePieceAfterThreeTwoOne()
	{
		// Index 4 selects girl1, who starts with 3 lives and plays the girl's death sound.
		Game.Start("passed=1 selectedcharacterindex=4");
		Game.Play();
		Assert.Equal(3, GameManager.life);
		Game.Crash();
		Assert.Equal(2, GameManager.life);
		Assert.True(Game.Find("girldie").audio.isPlaying);
		// 1.1 s after the crash, the runner is placed 3 up and 115 ahead of the start of
		// zhulinobj[1]. The count shows 3, with the jump button and the energy bar's collider
		// switched off.
		Game.Do("wait 1.1");
		Transform piece = LevelMap._this.zhulinobj[1];
		Game.Near(piece.FindChild("start").position + new Vector3(0, 3, 115), Game.Runner);
		Assert.Equal("3", Game.Text("label_321"));
		Assert.False(Game.Find("button_jump").active);
		Assert.False(Game.Find("filled_energy").collider.enabled);
		Game.Do("wait 1");
		Assert.Equal("2", Game.Text("label_321"));
		// Once the count is over, running resumes under the saved flag and the controls are back.
		Game.Do("wait 2");
		Assert.Equal(AnimState.run, GameManager.animstate);
		Assert.True(GameManager.issaved);
		Assert.True(Game.Find("button_jump").active);
		Assert.True(Game.Find("filled_energy").collider.enabled);
		Assert.False(Game.Find("SavePanel").active);
	}

	[Fact]
	public void LivesAreSpentOnlyOnceTheGameIsPassedAndTheLastOneOpensTheSavePanel()
	{
		// With passed 0 the crash spends no life, so life stays 1 and no save panel opens. With
		// passed 1 the single life drops to 0 and the save panel opens.
		foreach (int passed in new[] { 0, 1 })
		{
			Game.Start("passed=" + passed);
			Game.Play();
			Game.Crash();
			Game.Do("wait 0.1");
			Assert.Equal(1 - passed, GameManager.life);
			Assert.Equal(passed == 1, Game.Find("SavePanel").active);
		}
	}

	[Fact]
	public void ARevivePowerUpOnlyUsesItselfUp()
	{
		Game.Start("passed=1");
		Game.Play();
		// A revive that is active absorbs the crash on its own: life stays 1, the flag clears and
		// the save panel stays shut.
		GameManager.isrevive = true;
		GameManager.revivestarttime = Time.time;
		Game.Crash();
		Game.Do("wait 0.1");
		Assert.Equal(1, GameManager.life);
		Assert.False(GameManager.isrevive);
		Assert.False(Game.Find("SavePanel").active);
		Game.Do("wait 4.1");
		Assert.Equal(AnimState.run, GameManager.animstate);
	}

	[Fact]
	public void SavePanelSellsGoingOnAtARisingPriceOrRunsOutIntoGameOver()
	{
		Game.Start("passed=1 allcoin=20");
		Game.Play();
		Game.Crash();
		// 4.9 s after the crash the save panel is still open at the first price, 5.
		Game.Do("wait 4.9");
		Assert.Equal("5", Game.Text("SavePanel/label_price"));
		Game.Do("send SavePanel OnBuyClick");
		// Buying spends the 5 coins (20 to 15) and restores one life.
		Assert.Equal(15, GameManager.allcoin);
		Assert.Equal(1, GameManager.life);
		Assert.True(Game.Find("playmusic").audio.isPlaying);
		// Bought with the bar nearly empty: the slide-out doesn't run into the game-over panel.
		Game.Do("wait 0.6");
		Assert.False(Game.Find("GameOverPanel").active);
		Assert.True(Game.Find("GamePanel").active);
		// The save panel is closed by the time the revived runner crashes again.
		Game.Do("wait 5.9");
		Assert.False(Game.Find("SavePanel").active);
		Game.Crash();
		Game.Do("wait 0.1");
		// The second save costs 10 coins.
		Assert.Equal("10", Game.Text("SavePanel/label_price"));
		Game.Do("wait 4.9");
		Assert.True(Game.Find("SavePanel").active);
		// Left unbought, the bar empties about 5 s after the crash. Game over then replaces both
		// the save panel and the game panel.
		Game.Do("wait 0.2");
		Assert.Equal(0, Game.Find("filled_savebar").GetComponent<UIFilledSprite>().fillAmount);
		Assert.True(Game.Find("GameOverPanel").active);
		Assert.False(Game.Find("SavePanel").active);
		Assert.False(Game.Find("GamePanel").active);
	}

	[Fact]
	public void SavePricesRiseWithEachRevive()
	{
		Game.Start();
		string prices = "";
		// Setting savetimes from 0 to 6 gives prices 5, 10, 20, 30, 40, 50, 50. From the third
		// save the price rises by 10, and it stops at 50.
		for (int times = 0; times <= 6; times++)
		{
			SavePanel.savetimes = times;
			Game.Do("show SavePanel");
			prices += Game.Text("SavePanel/label_price") + " ";
			Game.Do("hide SavePanel");
		}
		Assert.Equal("5 10 20 30 40 50 50 ", prices);
	}

	[Fact]
	public void GameOverShowsBestsScoreDistanceCoinsAndTime()
	{
		Game.Start("passed=1 maxscore=10 maxdistance=500");
		Game.Play();
		float begin = Time.time;
		Game.Crash();
		// Long enough for the unbought save panel to run out into game over.
		Game.Do("wait 5.2");
		Assert.True(Game.Find("GameOverPanel").active);
		Assert.False(GameManager.ingame);
		Assert.True(Game.Find("mainmenumusic").audio.isPlaying);
		Assert.False(Game.Find("bgmusic").audio.isPlaying);
		// The run's score beats the saved best of 10 and becomes the new best. The saved best
		// distance of 500 is not beaten, so it stays.
		Assert.InRange(GameManager.score, 11, 499);
		Assert.Equal(GameManager.score, GameManager.maxscore);
		Assert.Equal(500, GameManager.maxdistance);
		Assert.Equal(GameManager.score.ToString(), Game.Text("yourscore"));
		Assert.Equal(GameManager.score.ToString(), Game.Text("GameOverPanel/highscore"));
		Assert.Equal(GameManager.distance.ToString(), Game.Text("GameOverPanel/distance"));
		Assert.Equal("0", Game.Text("GameOverPanel/coin"));
		// Shows elapsed seconds less one 0.02 s step, truncated. Under 10 s this reads 00:00:0N.
		Assert.Equal("00:00:0" + (int)(Time.time - begin - 0.02f), Game.Text("GameOverPanel/label_hour") + ":" + Game.Text("GameOverPanel/label_minute") + ":" + Game.Text("GameOverPanel/label_second"));
	}

	[Fact]
	public void TimesShowAsTwoDigitHoursMinutesAndSeconds()
	{
		Game.Start();
		Game.Play();
		// 3725.5 s is 1 h 2 min 5.5 s, shown as 01:02:05. Below, 36611.5 s is 10 h 10 min 11.5 s,
		// shown as 10:10:11.
		GameManager.gamestarttime = Time.time - 3725.5f;
		Game.Do("show PausePanel");
		Assert.Equal("01:02:05", Game.Text("PausePanel/label_hour") + ":" + Game.Text("PausePanel/label_minute") + ":" + Game.Text("PausePanel/label_second"));
		GameManager.gamestarttime = Time.time - 36611.5f;
		Game.Do("show GameOverPanel");
		Assert.Equal("10:10:11", Game.Text("GameOverPanel/label_hour") + ":" + Game.Text("GameOverPanel/label_minute") + ":" + Game.Text("GameOverPanel/label_second"));
	}

	[Fact]
	public void PauseStopsTheRunAndShowsItsNumbers()
	{
		Game.Start();
		Game.Play();
		Game.Do("wait 3", "show PausePanel");
		Assert.True(GameManager.ispaused);
		Assert.Equal(GameManager.score.ToString(), Game.Text("PausePanel/label_score"));
		Assert.Equal(GameManager.distance.ToString(), Game.Text("PausePanel/label_distance"));
		Assert.Equal("00:00:03", Game.Text("PausePanel/label_hour") + ":" + Game.Text("PausePanel/label_minute") + ":" + Game.Text("PausePanel/label_second"));
		float z = Game.Runner.z;
		Game.Do("wait 1");
		// While paused, a further second of waiting leaves z where it was.
		Assert.Equal(z, Game.Runner.z);
		Game.Do("hide PausePanel", "wait 0.5");
		Assert.False(GameManager.ispaused);
		// Unpaused, the runner covers more than 190 units in 0.5 s.
		Assert.True(Game.Runner.z > z + 190);
	}
}
