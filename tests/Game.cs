using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The game keeps its state in statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the host does, on a fresh scene with its own saved preferences and seed, and reads
/// what it shows and keeps.
/// </summary>
static class Game
{
	public static string Prefs;

	/// <summary>Preferences as "key=value key=value".</summary>
	public static void Start(string prefs = "", int seed = 7)
	{
		GameManager.ingame = GameManager.ispaused = GameManager.istrainingpaused = GameManager.isrestart = false;
		GameManager.isattractcoin = GameManager.isdoublecoin = GameManager.isinvisibleandspeed = GameManager.issaved = false;
		GameManager.isheadstart = GameManager.isrevive = GameManager.isenergy = GameManager.iswarning = false;
		GameManager.attractcoincleared = GameManager.doublecoincleared = GameManager.invisiblecleared = GameManager.savedcleared = GameManager.headstartcleared = GameManager.revivecleared = GameManager.energycleared = 0;
		GameManager.animstate = AnimState.idle;
		GameManager.score = GameManager.distance = GameManager.coin = 0;
		ShopPanel.invisibleandspeedrate = ShopPanel.attractcoinrate = ShopPanel.doublecoinrate = 0;
		SavePanel.savetimes = 0;
		zhulintrigger.proppiece = 0;
		GamePanel._this = null;
		Adunion4Unity.Instance.bannerclosed = false;
		UnityEngine.Random.seed = seed;
		if (Prefs != null) File.Delete(Prefs);
		Prefs = Path.GetTempFileName();
		File.WriteAllText(Prefs, prefs.Replace(' ', '\n'));
		Scene.Build(Prefs);
	}

	public static string Do(params string[] lines) { return string.Join("\n", lines.Select(Commands.Run)); }

	public static void Play() { Do("send StartPanel OnPlayClick"); }

	public static GameObject Find(string path) { return Commands.Find(path); }

	public static string Text(string path) { return Find(path).GetComponent<UILabel>().text; }

	public static Vector3 Runner { get { return UserController._this.transform.position; } }

	public static int Saved(string key)
	{
		return File.ReadAllLines(Prefs).Where(l => l.StartsWith(key + "=")).Select(l => int.Parse(l.Substring(key.Length + 1))).Single();
	}

	/// <summary>Runs frames until done, at most for the given seconds; returns the seconds run.</summary>
	public static float Until(Func<bool> done, float seconds = 20)
	{
		float begin = Time.time;
		while (!done() && Time.time - begin < seconds) Engine.Step();
		Assert.True(done(), "not reached in " + seconds + " s");
		return Time.time - begin;
	}

	/// <summary>Steers into the left lane, where the next pit or obstacle stops the runner.</summary>
	public static void Crash()
	{
		Do("steer -1", "wait 0.6", "steer 0");
		Until(() => GameManager.animstate == AnimState.die);
	}

	public static void Near(Vector3 expected, Vector3 actual)
	{
		Assert.Equal(expected.x, actual.x, 2);
		Assert.Equal(expected.y, actual.y, 2);
		Assert.Equal(expected.z, actual.z, 2);
	}
}
