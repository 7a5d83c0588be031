/*
 * Covers the title screen and the panels reached from it: restoring the chosen character and owned
 * slots, title animation events, the exit dialog and what its Yes writes to the prefs file, the
 * character carousel, the shop's levels and prices, and the stats panel. Relaunch checks save
 * through ExitPanel's Yes, then pass the prefs file's text to Game.Start with newlines turned into
 * spaces. Coins are given up front so each price can be read off the change in allcoin.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class TitleTests
{
	[Fact]
	public void TitleRestoresTheSavedCharacterAndOwnedSlots()
	{
		// Saved characterownedN matches slot selectN+1: characterowned2 makes select3 offer its
		// select button while select2 does not. Index 4 shows girl1 in select5 as already
		// selected.
		Game.Start("selectedcharacterindex=4 characterowned2=2");
		Assert.True(Game.Find("anchor/girl1").active);
		Assert.False(Game.Find("anchor/boy11").active);
		Assert.Equal("UIIdle", Engine.Playing(Game.Find("anchor/girl1").animation));
		Assert.Equal(CharacterType.girl1, CharacterManager.selectedcharacter);
		Game.Do("hide StartPanel", "show SelectPanel");
		Assert.True(Game.Find("select3/button_select").active);
		Assert.False(Game.Find("select2/button_select").active);
		Assert.True(Game.Find("select5/button_selected").active);
	}

	[Fact]
	public void TitleAnimationEventsJumpPlayTheSoundAndDropTheBackgroundCollider()
	{
		Game.Start();
		// OnStatsShow plays UIJump and the zhujianmusic sound, and idling resumes within a second.
		Game.Do("send boy11 OnStatsShow");
		Assert.Equal("UIJump", Engine.Playing(Game.Find("anchor/boy11").animation));
		Assert.True(Game.Find("zhujianmusic").audio.isPlaying);
		Game.Do("wait 1");
		Assert.Equal("UIIdle", Engine.Playing(Game.Find("anchor/boy11").animation));
		Assert.True(Game.Find("bgcollider").collider.enabled);
		Game.Do("send boy11 OnGamenameShow");
		Assert.False(Game.Find("bgcollider").collider.enabled);
	}

	[Fact]
	public void ExitDialogOpensAndNoSlidesItBack()
	{
		Game.Start("selectedcharacterindex=1");
		// Opening the exit dialog closes the ad banner and hides the shown character. 0.5 s later
		// the panel has slid in to x = 0.
		Game.Do("send StartPanel OnExitPlay");
		Assert.True(Adunion4Unity.Instance.bannerclosed);
		Assert.False(Game.Find("anchor/boy12").active);
		Game.Do("wait 0.5");
		Assert.Equal(0, Game.Find("ExitPanel").transform.localPosition.x);
		// No slides the panel back out to -480, hides it, brings the character back and does not
		// quit.
		Game.Do("send ExitPanel OnNoClick", "wait 0.5");
		Assert.True(Game.Find("anchor/boy12").active);
		Assert.False(Game.Find("ExitPanel").active);
		Assert.Equal(-480, Game.Find("ExitPanel").transform.localPosition.x);
		Assert.False(Engine.QuitCalled);
	}

	[Fact]
	public void ExitYesSavesWhatTheNextStartRestoresAndWipesWhenAskedTo()
	{
		Game.Start("allcoin=3500 maxscore=90");
		// The select4 character costs 3000 of the 3500 coins, leaving 500. Selecting it saves
		// index 3 and sets characterowned3 to 3.
		Game.Do("hide StartPanel", "show SelectPanel", "send select4 OnBuyClick", "send select4 OnSelectClick", "hide SelectPanel", "show StartPanel");
		Game.Do("send StartPanel OnExitPlay", "send ExitPanel OnYesClick");
		Assert.True(Engine.QuitCalled);
		Assert.Equal(500, Game.Saved("allcoin"));
		Assert.Equal(90, Game.Saved("maxscore"));
		Assert.Equal(3, Game.Saved("characterowned3"));
		Assert.Equal(3, Game.Saved("selectedcharacterindex"));
		// Relaunches from the saved file, which restores the character, its ownership and the best
		// score.
		Game.Start(System.IO.File.ReadAllText(Game.Prefs).Replace('\n', ' '));
		Assert.True(Game.Find("anchor/boy22").active);
		Assert.Equal(CharacterType.boy22, CharacterManager.characterowned[3]);
		Assert.Equal(90, GameManager.maxscore);
		// With isdelete set, Yes leaves the prefs file empty.
		Game.Find("ExitPanel").GetComponent<ExitPanel>().isdelete = true;
		Game.Do("send StartPanel OnExitPlay", "send ExitPanel OnYesClick");
		Assert.Equal("", System.IO.File.ReadAllText(Game.Prefs));
	}

	[Fact]
	public void CharacterSelectSwipesBuysAndSelects()
	{
		Game.Start("allcoin=6000");
		Transform carousel = Game.Find("Selectjuanzhou").transform;
		// A drag of -30 moves the carousel a page to -368, a drag of 4 is too short to move it,
		// and a drag of +30 brings it back to 0.
		Game.Do("hide StartPanel", "show SelectPanel", "drag DragRoles -30", "wait 0.6");
		Assert.Equal(-368, carousel.localPosition.x);
		Game.Do("drag DragRoles 4", "wait 0.6");
		Assert.Equal(-368, carousel.localPosition.x);
		Game.Do("drag DragRoles 30", "wait 0.6");
		Assert.Equal(0, carousel.localPosition.x);
		// girl1 costs 5000 of the 6000 coins, leaving 1000. Selecting it clears select1's selected
		// mark.
		Game.Do("send select5 OnBuyClick");
		Assert.True(Game.Find("select5/button_select").active);
		Assert.Equal("1000", Game.Text("SelectPanel/label_coin"));
		Assert.Equal(CharacterType.girl1, CharacterManager.characterowned[4]);
		Game.Do("send select5 OnSelectClick");
		Assert.Equal(CharacterType.girl1, CharacterManager.selectedcharacter);
		Assert.False(Game.Find("select1/button_selected").active);
		Assert.True(Game.Find("select1/button_select").active);
		Game.Do("hide SelectPanel", "show StartPanel");
		Assert.True(Game.Find("anchor/girl1").active);
	}

	[Fact]
	public void ShopSellsHeadStartsRevivesAndFiveLevelsOfEachPowerUp()
	{
		Game.Start("allcoin=200000");
		// One head start and one revive cost 1500 together (200000 to 198500), and each count goes
		// from 1 to 2.
		Game.Do("show ShopPanel", "send ShopPanel OnHeadstartBuy", "send ShopPanel OnReviveBuy");
		Assert.Equal("2", Game.Text("label_headstartnum"));
		Assert.Equal("2", Game.Text("label_revivenum"));
		Assert.Equal("198500", Game.Text("ShopPanel/label_coin"));
		foreach (string kind in new[] { "Invisible", "AttractCoin", "DoubleCoin" })
		{
			List<string> prices = new List<string>();
			// Each label is read before its press. The five levels cost 1000, 5000, 10000, 15000
			// and 20000, for 51000 in total. The sixth press still shows 20000 but buys nothing,
			// as the final coin total shows.
			for (int i = 0; i < 6; i++)
			{
				prices.Add(Game.Text("label_" + kind.ToLower() + "price"));
				Game.Do("send ShopPanel On" + kind + "Buy");
			}
			Assert.Equal(new[] { "1000", "5000", "10000", "15000", "20000", "20000" }, prices);
			// The invisible power-up's bars are named invisibleratebarN, not after the whole kind.
			for (int bar = 1; bar <= 5; bar++) Assert.True(Game.Find((kind == "Invisible" ? "invisible" : kind.ToLower()) + "ratebar" + bar).active);
		}
		Assert.Equal(200000 - 1500 - 3 * 51000, GameManager.allcoin);
		Assert.Equal(5, ShopPanel.invisibleandspeedrate);
	}

	[Fact]
	public void ShopLevelsHoldAfterARelaunchThatSkipsTheShop()
	{
		Game.Start("invisiblerate=5 attractcoinrate=1 doublecoinrate=2 allcoin=60000 passed=1");
		Game.Do("send StartPanel OnExitPlay", "send ExitPanel OnYesClick");
		Assert.Equal(new[] { 5, 1, 2 }, new[] { Game.Saved("invisiblerate"), Game.Saved("attractcoinrate"), Game.Saved("doublecoinrate") });
		Game.Start(System.IO.File.ReadAllText(Game.Prefs).Replace('\n', ' '));
		Game.Play();
		GameManager.isattractcoin = true;
		GameManager.attractcoinstarttime = Time.time;
		// Attract at level 1 lasts 6 s, so the level loaded from the prefs is used without the
		// shop being opened.
		Assert.InRange(Game.Until(() => !GameManager.isattractcoin), 6, 6.05);
		// Invisible is already at level 5, so another buy takes no coins.
		Game.Do("show ShopPanel", "send ShopPanel OnInvisibleBuy");
		Assert.Equal(60000, GameManager.allcoin);
		Assert.Equal(5, ShopPanel.invisibleandspeedrate);
	}

	[Fact]
	public void TooFewCoinsBuyNothing()
	{
		// 4 coins are below every price tried here, including the first save at 5.
		Game.Start("allcoin=4 passed=1");
		Game.Do("show ShopPanel", "send ShopPanel OnHeadstartBuy", "send ShopPanel OnReviveBuy", "send ShopPanel OnDoubleCoinBuy");
		Assert.Equal("1", Game.Text("label_headstartnum"));
		Assert.Equal("1", Game.Text("label_revivenum"));
		Assert.False(Game.Find("doublecoinratebar1").active);
		Game.Do("hide ShopPanel", "hide StartPanel", "show SelectPanel", "send select2 OnBuyClick");
		Assert.False(Game.Find("select2/button_select").active);
		Game.Do("hide SelectPanel", "show StartPanel");
		Game.Play();
		Game.Crash();
		// The save purchase also fails: the panel stays open and no life, coin or save count
		// changes.
		Game.Do("wait 0.1", "send SavePanel OnBuyClick");
		Assert.True(Game.Find("SavePanel").active);
		Assert.Equal(0, GameManager.life);
		Assert.Equal(4, GameManager.allcoin);
		Assert.Equal(0, SavePanel.savetimes);
	}

	[Fact]
	public void StatsShowTheLargerBestAndTheLastRun()
	{
		Game.Start("maxscore=500 maxdistance=20 maxcoin=7");
		// Set after launch above the saved 20, this 80 is what the panel shows as the longest run.
		// The last-run fields show the current score, distance and coins.
		GameManager.maxdistance = 80;
		GameManager.score = 12;
		GameManager.distance = 34;
		GameManager.coin = 5;
		Game.Do("show StatsPanel");
		Assert.Equal(new[] { "500", "80", "7", "12", "34", "5" }, new[] { "highscore", "longestrun", "mostcoins", "lasthighscore", "lastlongestrun", "lastmostcoins" }.Select(l => Game.Text("StatsPanel/" + l)));
	}

	[Fact]
	public void DebugOverlaysDrawTheirButtonsAndAnswerThem()
	{
		Game.Start();
		// Exit, Resume and Android are drawn before any run begins.
		Assert.Equal(new[] { "Exit", "Resume", "Android" }, Engine.Drawn);
		Game.Play();
		float z = Game.Runner.z;
		// Answering Resume leaves the runner 200 to 210 units further on.
		Game.Do("gui Resume");
		Assert.InRange(Game.Runner.z - z, 200, 210);
		Game.Do("gui Exit");
		Assert.True(Engine.QuitCalled);
	}
}
