/*
 * Checks each timed power-up within one run: how long it lasts, the look it gives the effect or
 * player model, and what it leaves behind when it ends. Lasts sets a power-up's flag and start
 * time, waits 0.3 s so the look can be checked mid-effect, then waits for the flag to clear. The
 * total is compared against a window just above the expected seconds. The same run is reused, so
 * each power-up starts only after the one before it has ended.
 */
using System;
using UnityEngine;
using Xunit;

public class PowerUpTests
{
	// Starts a power-up as its pickup or button would; returns how long it lasts after a look at 0.3 s, when no earlier blink is left.
	static float Lasts(Action start, Func<bool> on, Action look)
	{
		start();
		Game.Do("wait 0.3");
		look();
		// Adds back the 0.3 s already waited, so the result counts from start(). For example, a
		// flag that clears 5.7 s after the look gives 6.0, inside a 6 to 6.05 window.
		return Game.Until(() => !on()) + 0.3f;
	}

	[Fact]
	public void PowerUpsLastTheirTimesAndChangeTheLooks()
	{
		Game.Start("passed=1");
		Game.Play();
		GameManager manager = GameManager._this;
		GameObject effect = Game.Find("MagnetEffect");
		SkinnedMeshRenderer model = Game.Find("Player/boy11").GetComponent<SkinnedMeshRenderer>();
		GameObject pit = Game.Find("zhulin1/kengfloor");
		// These shop levels are static and are set before any power-up starts. The expected
		// durations below depend on them: 8 s for attract at level 3, 6 s for double coin at level
		// 1 and 7 s for invisible-and-speed at level 2.
		ShopPanel.attractcoinrate = 3;
		ShopPanel.doublecoinrate = 1;
		ShopPanel.invisibleandspeedrate = 2;
		float from = 0;
		// Double coin also records the runner's z as its start position, and from keeps that z so
		// the doubled stretch can be measured once it ends.
		Assert.InRange(Lasts(() => { GameManager.isdoublecoin = true; GameManager.doublecoinstarttime = Time.time; GameManager.doublecoinstartpos = from = Game.Runner.z; },
			() => GameManager.isdoublecoin,
			() => Assert.Equal(Color.cyan, effect.renderer.material.GetColor("_TintColor"))), 6, 6.05);
		// The stretch run while doubled, less 8 units. Distance counts this stretch twice, so it
		// is added once more to the expected value.
		float doubled = Game.Runner.z - 8 - from;
		Game.Do("wait 0.1");
		// Normal distance (z + 145) / 20 with the doubled stretch counted a second time, allowing
		// one unit of slack either way.
		Assert.InRange(GameManager.distance, (int)(Game.Runner.z + 145 + doubled) / 20 - 1, (int)(Game.Runner.z + 145 + doubled) / 20 + 1);
		Assert.False(effect.GetComponent<ParticleSystem>().enableEmission);
		// A new run in the same session counts its distance afresh.
		Game.Do("show StartPanel");
		Game.Play();
		Game.Do("wait 1");
		// For example, z = 255 gives (255 + 145) / 20 = 20.
		Assert.Equal((int)(Game.Runner.z + 145) / 20, GameManager.distance);
		Assert.InRange(Lasts(() => { GameManager.isattractcoin = true; GameManager.attractcoinstarttime = Time.time; },
			() => GameManager.isattractcoin,
			() => Assert.Equal(new Color(1, 0.8f, 0, 1), effect.renderer.material.GetColor("_TintColor"))), 8, 8.05);
		Assert.False(effect.GetComponent<ParticleSystem>().enableEmission);
		// This power-up raises speed to 800 at its start. The checks after it expect speed back at
		// 400 and the visible material on the model.
		Assert.InRange(Lasts(() => { GameManager.isinvisibleandspeed = true; GameManager.invisibleandspeedstarttime = Time.time; UserController._this.speed = 800; },
			() => GameManager.isinvisibleandspeed,
			() => Assert.Equal(manager.invisiblematerial, model.material)), 7, 7.05);
		Game.Do("wait 0.1");
		Assert.Equal(400, UserController._this.speed);
		Assert.Equal(manager.visiblematerial, model.material);
		// While saved is set, the pit floor's collider is solid (isTrigger false).
		Assert.InRange(Lasts(() => { GameManager.issaved = true; GameManager.savedstarttime = Time.time; },
			() => GameManager.issaved,
			() => Assert.False(pit.collider.isTrigger)), 3, 3.05);
		// Head start also runs at 800 and swaps in its own material. Once it ends, speed returns
		// to 400 and the pit floor becomes a trigger again.
		Assert.InRange(Lasts(() => { GameManager.isheadstart = true; GameManager.headstartstarttime = Time.time; UserController._this.speed = 800; },
			() => GameManager.isheadstart,
			() => Assert.Equal(manager.invisiblematerial1, model.material)), 8, 8.05);
		Game.Do("wait 0.1");
		Assert.Equal(400, UserController._this.speed);
		Assert.True(pit.collider.isTrigger);
		Assert.InRange(Lasts(() => { GameManager.isrevive = true; GameManager.revivestarttime = Time.time; },
			() => GameManager.isrevive,
			() => Assert.Equal(manager.invisiblematerial2, model.material)), 15, 15.05);
		Assert.InRange(Lasts(() => { GameManager.isenergy = true; GameManager.energystarttime = Time.time; },
			() => GameManager.isenergy,
			() => Assert.Equal(manager.invisiblematerial, model.material)), 5, 5.05);
		Game.Do("wait 0.1");
		Assert.Equal(manager.visiblematerial, model.material);
		// With every effect over, the visible material is back and the runner is in the run state.
		Assert.Equal(AnimState.run, GameManager.animstate);
	}
}
