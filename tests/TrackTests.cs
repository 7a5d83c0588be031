/*
 * Drives one level through its map types, zhulin, then muqiao, then hangdao and shuimian. It
 * checks how LevelMap moves and refills its pieces, when it hands over from one type to the next,
 * and events along the way such as traps, the barrel, the training hint and boosts. Kind reduces
 * object names so that numbered copies count as one kind. Watch collects those kinds from the
 * given pieces on each wait step until its condition holds or the time runs out.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class TrackTests
{
	/// <summary>
	/// Keeps the text before the first underscore and strips trailing digits: "bamboo3_left" gives
	/// "bamboo", and "gunshi2" gives "gunshi".
	/// </summary>
	static string Kind(string name) { return name.Split('_')[0].TrimEnd("0123456789".ToCharArray()); }

	// Runs until done, noting the kinds of things that stood on the given pieces.
	static HashSet<string> Watch(Transform[] pieces, System.Func<bool> done, float seconds)
	{
		HashSet<string> seen = new HashSet<string>();
		Game.Until(() =>
		{
			foreach (Transform piece in pieces) foreach (Transform thing in piece) seen.Add(Kind(thing.name));
			return done();
		}, seconds);
		return seen;
	}

	[Fact]
	public void ForestRecyclesItsPiecesAheadFillsThemAndHandsOverToTheTunnel()
	{
		Game.Start();
		Game.Play();
		LevelMap level = LevelMap._this;
		Game.Until(() => level.maptofollow == level.zhulinobj[0]);
		// The recycled first piece now starts where zhulinobj[3] ends, more than 2000 units ahead
		// of the runner.
		Game.Near(level.zhulinobj[3].FindChild("end").position, level.zhulinobj[0].FindChild("start").position);
		Assert.True(level.zhulinobj[0].position.z > Game.Runner.z + 2000);
		bool fired = false;
		HashSet<string> seen = Watch(level.zhulinobj, () =>
		{
			foreach (GameObject trap in GameObject.FindGameObjectsWithTag("zhujian0").Concat(GameObject.FindGameObjectsWithTag("zhujian1")))
				fired |= Engine.Playing(trap.animation) == "Take 001" && trap.GetComponentsInChildren<Renderer>().All(r => r.enabled);
			return level.curmaptype == Maptype.hangdao;
		}, 40);
		Assert.Superset(new HashSet<string> { "bamboo", "zhujian", "guangquan", "prop", "door" }, seen);
		Assert.True(fired);
		Assert.True(Game.Find("zhujianmusic").audio.isPlaying);
		Assert.True(level.muqiaoobj[0].gameObject.active);
		// The pieces chain end to start: last zhulin to muqiao, then muqiao to the first hangdao,
		// after which hangdaoobj[1] is followed.
		Game.Near(level.zhulinobj[0].FindChild("end").position, level.muqiaoobj[0].FindChild("start").position);
		Game.Near(level.muqiaoobj[0].FindChild("end").position, level.hangdaoobj[0].FindChild("start").position);
		Assert.Equal(level.hangdaoobj[1], level.maptofollow);
	}

	[Fact]
	public void TunnelAlternatesObstaclesAndStonesThenHandsOverToTheWaterTown()
	{
		Game.Start();
		Game.Play();
		LevelMap level = LevelMap._this;
		Game.Until(() => level.curmaptype == Maptype.hangdao, 40);
		List<string> spawned = new List<string>();
		HashSet<Transform> known = new HashSet<Transform>();
		Game.Until(() =>
		{
			foreach (Transform piece in level.hangdaoobj)
				foreach (Transform thing in piece)
					if (known.Add(thing) && (thing.name.StartsWith("hangdaozhangai") || thing.name.StartsWith("gunshi") || thing.name == "door"))
						spawned.Add(thing.name == "gunshi2" ? thing.name : Kind(thing.name));
			return level.curmaptype == Maptype.shuimian;
		}, 30);
		Assert.Equal(new[] { "hangdaozhangai", "hangdaozhangai", "hangdaozhangai", "hangdaozhangai", "gunshi", "gunshi", "gunshi2", "door" }, spawned);
		Assert.False(level.muqiaoobj[0].gameObject.active);
		Game.Near(level.hangdaoobj[0].FindChild("end").position, level.shuimianobj[0].FindChild("start").position);
		Assert.True(level.shuimianobj.All(s => s.gameObject.active));
	}

	[Fact]
	public void WaterTownRecyclesItsSegmentsAndEndsTheLevelAsPassed()
	{
		Game.Start();
		Game.Play();
		LevelMap level = LevelMap._this;
		// Listed against their update order, every segment still refills on the way in.
		System.Array.Reverse(level.shuimianobj);
		Game.Until(() => level.curmaptype == Maptype.shuimian, 60);
		// Every segment but the first holds an obstacle, and the first holds the guodutiaoban.
		Assert.All(level.shuimianobj.Skip(1), s => Assert.Contains(s.Cast<Transform>(), t => Kind(t.name) == "shuimianzhangai"));
		Assert.Contains(level.shuimianobj[0].Cast<Transform>(), t => t.name == "guodutiaoban");
		bool ripples = false;
		int moves = 0;
		float z = level.shuimianobj[1].position.z;
		HashSet<string> seen = Watch(level.shuimianobj, () =>
		{
			ripples |= Game.Find("ripple").GetComponent<ParticleSystem>().enableEmission;
			// Counts the steps in which shuimianobj[1] changes z. It moves exactly twice before
			// the level ends.
			if (level.shuimianobj[1].position.z != z) moves++;
			z = level.shuimianobj[1].position.z;
			return Game.Find("GameOverPanel").active;
		}, 80);
		Assert.Superset(new HashSet<string> { "tiaoban", "guodutiaoban", "roofgold", "shuimianzhangai", "guangquan", "door" }, seen);
		Assert.True(ripples);
		Assert.Equal(2, moves);
		// The level counts one segment more than shuimianmax, then marks itself passed and ends
		// the run.
		Assert.Equal(level.shuimianmax + 1, level.mapcount);
		Assert.True(GameManager.ispassed);
		Assert.False(level.hangdaoobj[0].gameObject.active);
		Assert.False(GameManager.ingame);
	}

	[Fact]
	public void RunningIntoTheBarrelExplodesItShakesTheCameraAndRemovesIt()
	{
		Game.Start();
		Game.Play();
		GameObject barrel = Game.Find("barrel");
		GameObject explosion = Game.Find("barrel/explosion");
		Transform camera = Game.Find("MainCamera").transform;
		Vector3 still = camera.position;
		Assert.False(explosion.active);
		// The bucket sound marks the hit. The explosion shows and the camera is already off its
		// rest position.
		Game.Until(() => Game.Find("bucketmusic").audio.isPlaying, 10);
		Assert.True(explosion.active);
		Assert.NotEqual(still, camera.position);
		Game.Do("wait 0.3");
		// Unity's == reports null for a destroyed object, so this checks the barrel has been
		// removed.
		Assert.True(barrel == null);
		Game.Do("wait 1");
		// After another second the camera is back exactly where it started.
		Assert.Equal(still, camera.position);
	}

	[Fact]
	public void TrainingHintShowsInsideItsZoneUntilPassed()
	{
		Game.Start();
		Game.Play();
		GameObject mobile = Game.Find("GamePanel/mobile");
		Assert.False(mobile.active);
		// Without passed, the hint shows from about 0.5 s to 1.2 s into the run. With passed it
		// never shows.
		Game.Do("wait 0.5");
		Assert.True(mobile.active);
		Game.Do("wait 0.7");
		Assert.False(mobile.active);
		Game.Start("passed=1");
		Game.Play();
		Game.Do("wait 0.5");
		Assert.False(Game.Find("GamePanel/mobile").active);
	}

	[Fact]
	public void BoostsMakeObstaclesPassableAndPitFloorsSolid()
	{
		Game.Start("passed=1");
		Game.Play();
		GameObject pit = Game.Find("zhulin1/kengfloor");
		Assert.True(pit.collider.isTrigger);
		Assert.False(pit.renderer.enabled);
		// Head start turns the pit floor solid and visible and makes every zhangai obstacle a
		// trigger.
		GameManager.isheadstart = true;
		GameManager.headstartstarttime = Time.time;
		Game.Do("wait 0.1");
		Assert.False(pit.collider.isTrigger);
		Assert.True(pit.renderer.enabled);
		Assert.All(GameObject.FindGameObjectsWithTag("zhangai"), z => Assert.True(z.collider.isTrigger));
		// Steering left into obstacles for 0.6 s does not stop the run: the runner stays at ground
		// level y = -100 and passes z = 1050.
		Game.Do("steer -1", "wait 0.6", "steer 0", "wait 2.5");
		Assert.Equal(AnimState.run, GameManager.animstate);
		Assert.Equal(-100, Game.Runner.y, 2);
		Assert.True(Game.Runner.z > 1050);
		Game.Until(() => !GameManager.isheadstart);
		Game.Do("wait 0.1");
		// Once head start ends, the pit floor is a trigger again and the obstacles are solid.
		Assert.True(pit.collider.isTrigger);
		Assert.All(GameObject.FindGameObjectsWithTag("zhangai"), z => Assert.False(z.collider.isTrigger));
	}
}
