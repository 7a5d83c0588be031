/*
 * Builds the whole game scene in code and starts it at the title screen. Build resets the engine,
 * sets where preferences are saved, builds the UI tree and then the world (game manager, track,
 * player, camera and music objects), and only then loads the scene and runs one frame. Small
 * helpers make named objects under a parent, box colliders given by their bounds, labels bound to
 * script fields by reflection, and prefabs handed to Engine.Prefab for the level's triggers to
 * copy. Objects that start hidden are deactivated only after their children are built, so the
 * whole subtree starts inactive.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds the game's scene in code, as the editor would have saved it: every object the scripts look up by
/// tag or field, with its component and inspector values. Art is a blank placeholder.
/// </summary>
public static class Scene
{
	/// <summary>
	/// These must stay in the order and spelling of CharacterType: Game_UI.GetCharacterType casts a
	/// slot index to that enum, and Game_UI.InitGame picks the runner's model by comparing its name
	/// with the enum value's name.
	/// </summary>
	public static readonly string[] Characters = { "boy11", "boy12", "boy21", "boy22", "girl1", "girl2" };

	public static void Build(string prefsPath)
	{
		// The engine is reset before anything is built, so building twice does not leave the first
		// scene's objects behind.
		Engine.Reset();
		Engine.PrefsPath = prefsPath;
		GameObject gamepanel = Ui();
		World(gamepanel);
		// Everything is built before loading, so the scripts find every object and field filled in
		// when the engine starts them.
		Engine.Load();
		Engine.Step();
	}

	static GameObject Obj(string name, Transform parent, float x = 0, float y = 0, float z = 0, string tag = "Untagged")
	{
		GameObject go = new GameObject(name);
		go.tag = tag;
		// The parent is set first so that the position given is relative to that parent.
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static GameObject Art(GameObject go)
	{
		go.AddComponent<Renderer>();
		return go;
	}

	// A box from (x0, y0, z0) to (x1, y1, z1) in its parent's space.
	static GameObject Block(string name, Transform parent, float x0, float x1, float y0, float y1, float z0, float z1, bool trigger = false, string tag = "Untagged")
	{
		// The box is centred between the bounds and sized by their spans: x from -240 to 240 gives
		// a centre of 0 and a width of 480.
		GameObject go = Obj(name, parent, (x0 + x1) / 2, (y0 + y1) / 2, (z0 + z1) / 2, tag);
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(x1 - x0, y1 - y0, z1 - z0);
		box.isTrigger = trigger;
		return go;
	}

	static UILabel Label(string name, Transform parent, string text = "")
	{
		UILabel label = Obj(name, parent).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	// Gives the script's label fields labels of the same names.
	static void Labels(MonoBehaviour script, params string[] names)
	{
		// Each name must match a public field of the script's type, because GetField with a name
		// alone finds only public members; the label is made under the script's own object.
		foreach (string name in names) script.GetType().GetField(name).SetValue(script, Label(name, script.transform));
	}

	static GameObject Hidden(GameObject go)
	{
		go.SetActiveRecursively(false);
		return go;
	}

	static GameObject Ui()
	{
		Transform ui = Obj("UI Root", null, 0, 10000, 0).transform;
		GameObject start = Obj("StartPanel", ui);
		StartPanel startpanel = start.AddComponent<StartPanel>();
		startpanel.anchor = Obj("anchor", start.transform);
		Game_UI gameui = startpanel.anchor.AddComponent<Game_UI>();
		gameui.UIPlayers = Characters.Select((name, i) =>
		{
			// Only the first title character, boy11, is tagged uiplayer.
			GameObject uiplayer = Art(Obj(name, startpanel.anchor.transform, 0, 0, 0, i == 0 ? "uiplayer" : "Untagged"));
			Animation animation = uiplayer.AddComponent<Animation>();
			animation["UIIdle"].wrapMode = WrapMode.Loop;
			animation["UIJump"].length = 1f;
			uiplayer.AddComponent<UIAnimation>();
			return uiplayer;
		}).ToArray();
		// A full-screen collider behind the panels, tagged bgcollider.
		Block("bgcollider", ui, -240, 240, -160, 160, 0, 1, false, "bgcollider");
		// The exit panel is hidden before its script is added.
		startpanel.exitpanel = Hidden(Obj("ExitPanel", ui));
		startpanel.exitpanel.AddComponent<ExitPanel>();

		GameObject select = Obj("SelectPanel", ui);
		select.AddComponent<SelectPanel>();
		startpanel.selectpanel_bg = select;
		startpanel.selectpanel_clip = Obj("SelectClipPanel", select.transform);
		startpanel.selectpanel_clip.AddComponent<SelectClipPanel>();
		startpanel.selectpanel_clip.AddComponent<UIPanel>();
		GameObject carousel = Obj("Selectjuanzhou", startpanel.selectpanel_clip.transform);
		// The carousel's tween starts disabled, so it does not move until something starts it.
		carousel.AddComponent<TweenPosition>().enabled = false;
		carousel.AddComponent<EventReceiver>();
		// A full-screen drag area on the select panel, whose DragRoles script moves the carousel.
		GameObject drag = Block("DragRoles", select.transform, -240, 240, -160, 160, 0, 1);
		drag.AddComponent<DragRoles>().panel = carousel;
		UILabel coins = Label("label_coin", select.transform);
		// The six slot scripts are separate types, so they are filled through dynamic, which needs
		// each of them to have the five fields set below.
		Type[] slots = { typeof(select1), typeof(select2), typeof(select3), typeof(select4), typeof(select5), typeof(select6) };
		string[] prices = { "0", "1000", "2000", "3000", "5000", "8000" };
		for (int i = 0; i < slots.Length; i++)
		{
			// Slots sit 368 apart along x on the carousel: select1 at 0, select3 at 736.
			GameObject slot = Obj("select" + (i + 1), carousel.transform, 368 * i);
			dynamic script = slot.AddComponent(slots[i]);
			script.button_buy = Obj("button_buy", slot.transform);
			script.button_select = Obj("button_select", slot.transform);
			script.button_selected = Obj("button_selected", slot.transform);
			script.label_price = Label("label_price", slot.transform, prices[i]);
			// All six slots share the one coin label of the select panel.
			script.label_coin = coins;
		}
		Hidden(select);

		GameObject shop = Obj("ShopPanel", ui);
		ShopPanel shoppanel = shop.AddComponent<ShopPanel>();
		shop.AddComponent<UIPanel>();
		// The shop's eight labels are made and bound to its fields of the same names.
		Labels(shoppanel, "label_headstartprice", "label_reviveprice", "label_headstartnum", "label_revivenum", "label_coin", "label_invisibleprice", "label_attractcoinprice", "label_doublecoinprice");
		shoppanel.label_headstartprice.text = "500";
		shoppanel.label_reviveprice.text = "1000";
		shoppanel.label_invisibleprice.text = shoppanel.label_attractcoinprice.text = shoppanel.label_doublecoinprice.text = "20000";
		shoppanel.invisibleratebar = Bars("invisibleratebar", shop.transform);
		shoppanel.attractcoinratebar = Bars("attractcoinratebar", shop.transform);
		shoppanel.doublecoinratebar = Bars("doublecoinratebar", shop.transform);
		Hidden(shop);

		GameObject stats = Obj("StatsPanel", ui);
		Labels(stats.AddComponent<StatsPanel>(), "highscore", "longestrun", "mostcoins", "lasthighscore", "lastlongestrun", "lastmostcoins");
		Hidden(stats);

		GameObject game = Obj("GamePanel", ui);
		GamePanel gamepanel = game.AddComponent<GamePanel>();
		// The energy bar is given a collider.
		gamepanel.filled_energy = Block("filled_energy", game.transform, -100, 100, -10, 10, 0, 1).AddComponent<UIFilledSprite>();
		gamepanel.buttons = new[] { Obj("button_jump", game.transform), Obj("button_cut", game.transform), Obj("button_pause", game.transform) };
		gamepanel.mobile = Obj("mobile", game.transform);
		gamepanel.label_321 = Label("label_321", game.transform);
		// The panel is hidden only after all its children are made, so they start hidden too.
		startpanel.gamepanel = Hidden(game);

		GameObject pause = Obj("PausePanel", ui);
		PausePanel pausepanel = pause.AddComponent<PausePanel>();
		Labels(pausepanel, "label_score", "label_distance", "label_coin", "label_hour", "label_minute", "label_second");
		pausepanel.startpanel = start;
		pausepanel.gamepanel = game;
		Hidden(pause);

		GameObject over = Obj("GameOverPanel", ui);
		GameOverPanel gameoverpanel = over.AddComponent<GameOverPanel>();
		gameoverpanel.StartPanel = start;
		Labels(gameoverpanel, "yourscore", "highscore", "label_hour", "label_minute", "label_second", "distance", "coin");
		// The game-over panel is reached from both GamePanel and SavePanel.
		gamepanel.gameoverpanel = Hidden(over);

		GameObject save = Obj("SavePanel", ui);
		SavePanel savepanel = save.AddComponent<SavePanel>();
		savepanel.filled_savebar = Obj("filled_savebar", save.transform).AddComponent<UIFilledSprite>();
		Labels(savepanel, "label_price");
		savepanel.gameoverpanel = over;
		savepanel.gamepanel = game;
		gamepanel.savepanel = Hidden(save);

		// Look skips this overlay by its UIEvent component.
		GameObject overlay = Obj("debug", ui);
		overlay.AddComponent<UIEvent>();
		overlay.AddComponent<PlatformDefines>();
		overlay.AddComponent<TestResolution>();
		// The game panel object is handed back to Build, which passes it on to World.
		return game;
	}

	static GameObject[] Bars(string name, Transform parent)
	{
		// Five objects numbered from 1, such as invisibleratebar1 to invisibleratebar5.
		return Enumerable.Range(1, 5).Select(i => Obj(name + i, parent)).ToArray();
	}

	static void World(GameObject gamepanel)
	{
		GameObject gm = Obj("GameManager", null);
		GameManager manager = gm.AddComponent<GameManager>();
		manager.MagnetEffect = Art(Obj("MagnetEffect", gm.transform));
		manager.MagnetEffect.AddComponent<ParticleSystem>().enableEmission = false;
		manager.MagnetEffect.renderer.material = new Material("magnet");
		manager.MagnetEffect.renderer.material.SetColor("_TintColor", new Color(1, 0.8f, 0, 1));
		// The visible and origin materials are one and the same instance.
		manager.visiblematerial = manager.originmaterial = new Material("visible");
		manager.invisiblematerial = new Material("invisible");
		manager.invisiblematerial1 = new Material("invisible1");
		manager.invisiblematerial2 = new Material("invisible2");

		// The track is built before the player object.
		Track();

		// The runner starts at y -90, just above the level where every track piece puts its floor
		// top, y -110.
		GameObject player = Obj("Player", null, 0, -90, -145, "Player");
		CharacterController controller = player.AddComponent<CharacterController>();
		controller.radius = 5;
		controller.height = 20;
		UserController user = player.AddComponent<UserController>();
		user.speed = 400;
		user.turnspeed = 2;
		user.initspeed = 150;
		user.accelerate = 400;
		user.downspeed = 300;
		foreach (string name in Characters)
		{
			GameObject model = Obj(name, player.transform);
			Animation animation = model.AddComponent<Animation>();
			animation["Run"].wrapMode = WrapMode.Loop;
			animation["Idle"].wrapMode = WrapMode.Loop;
			model.AddComponent<SkinnedMeshRenderer>().material = manager.visiblematerial;
			// Only boy11 starts shown, carries its script and is the animation the runner uses;
			// Game_UI.InitGame later shows the selected model by name and swaps user.anim to it.
			if (name == "boy11")
			{
				model.AddComponent<boy11>();
				user.anim = animation;
			}
			else
			{
				Hidden(model);
			}
		}

		Obj("MainCamera", null, 0, 50, -300, "MainCamera").AddComponent<SC_shakeCamera>();
		user.ripple = Obj("ripple", null, 0, 0, 0, "ripple");
		user.ripple.AddComponent<ParticleSystem>().enableEmission = false;
		foreach (string music in new[] { "bgmusic", "mainmenumusic", "playmusic", "zhujianmusic", "bucketmusic", "girldie", "boydie" })
			Obj(music, null, 0, 0, 0, music).AddComponent<AudioSource>();
		// The title music plays from the start.
		GameObject.FindWithTag("mainmenumusic").audio.Play();
	}

	// Pieces run from 500 behind their origin to 500 ahead of it (water 1200), floor top at local y floor.
	// The centre lane stays free; obstacles stand in the side lanes at x = +-40 and pits in the left one.
	static void Track()
	{
		// The level's piece lists and prefabs live on the object tagged map.
		GameObject map = Obj("map", null, 0, 0, 0, "map");
		LevelMap level = map.AddComponent<LevelMap>();
		level.zhulinmax = 4;
		level.hangdaomax = 2;
		level.shuimianmax = 2;
		Transform t = map.transform;
		// The forest pieces are 1000 apart along z, the 500 behind plus the 500 ahead of each, so
		// each starts where the previous one ends.
		level.zhulinobj = new[]
		{
			Piece(t, "zhulin0", "zhulin_direct", -80, 300, 120, typeof(zhulintrigger)),
			Piece(t, "zhulin1", "zhulin_keng", 20, 1300, 120, typeof(zhulintrigger)),
			Piece(t, "zhulin2", "zhulin_direct", -80, 2300, 120, typeof(zhulintrigger)),
			Piece(t, "zhulin3", "zhulin_keng", 20, 3300, 120, typeof(zhulintrigger)),
		};
		// The training trigger covers the 300 of the first forest piece before its origin.
		Block("training", level.zhulinobj[0], -60, 60, -80, 120, -300, 0, true).AddComponent<trainingtrigger>();
		// The barrel stands in the third forest piece, 200 before its origin.
		GameObject barrel = Obj("barrel", level.zhulinobj[2], 0, -80, -200);
		Art(Block("bucket", barrel.transform, -15, 15, 0, 40, -15, 15, true)).AddComponent<BucketTrigger>();
		Art(Obj("explosion", barrel.transform)).AddComponent<explosion>();
		// The bridge and tunnel pieces sit at z 0 and are hidden below; LevelMap.guodu later moves
		// them behind the last piece.
		level.muqiaoobj = new[] { Piece(t, "muqiao0", "muqiao_keng", 0, 0, 120, null) };
		// A marker named leftstart in the left lane at the bridge's start.
		Obj("leftstart", level.muqiaoobj[0], -67, 10, -500);
		level.hangdaoobj = new[]
		{
			Piece(t, "hangdao0", "hangdao", -135, 0, 120, typeof(hangdaotrigger)),
			Piece(t, "hangdao1", "hangdao", -135, 0, 120, typeof(hangdaotrigger)),
		};
		level.shuimianobj = Enumerable.Range(0, 5).Select(i =>
		{
			// Odd-numbered water pieces are roof pieces with their floor at -75, the others floor
			// pieces at 290.
			bool roof = i % 2 == 1;
			float floor = roof ? -75 : 290;
			// Water pieces are wider (320) and run 1200 ahead of their origin.
			Transform piece = Piece(t, "shuimian" + i, roof ? "shuimian_roof" : "shuimian_floor", floor, 0, 320, typeof(shuimiantrigger), 1200);
			// Each water piece also has a start marker nested under an object named shui.
			Obj("start", Obj("shui", piece).transform, 0, floor + 10, -500);
			// Only the third water piece, index 2, gets water with a Ripple trigger.
			if (i == 2) Block("water", piece, -160, 160, floor, floor + 40, -200, 600, true).AddComponent<Ripple>();
			return piece;
		}).ToArray();
		// Only the forest pieces stay shown when the game loads.
		foreach (Transform piece in level.muqiaoobj.Concat(level.hangdaoobj).Concat(level.shuimianobj)) Hidden(piece.gameObject);

		level.door = Prefab("door");
		level.bambooarr = new[]
		{
			Obstacle("bamboo0", 37, 18), Obstacle("bamboo1", -41, 18), Obstacle("bamboo2", 41.3f, 18), Obstacle("bamboo3", -5.9f, 18),
			Obstacle("bamboo4", 31.8f, 18), Obstacle("bamboo5", -43.3f, 18), Obstacle("bamboo6", 36.1f, 18), Obstacle("bamboo7", 74.1f, 18),
		};
		level.zhujianarr = new[] { Spears("zhujian0"), Spears("zhujian1") };
		level.guangquan = Prefab("guangquan");
		level.proparr = new[] { Prefab("prop_magnet"), Prefab("prop_doublecoin"), Prefab("prop_invisible") };
		level.juanzhouarr = new[] { Prefab("juanzhou0"), Prefab("juanzhou1") };
		// The obstacle prefabs put their solid part in a side lane: x 40 or -40.
		level.gunshiarr = new[] { Obstacle("gunshi0", 40, -115, -200), Obstacle("gunshi1", -40, -115, 200), Obstacle("gunshi2", 40, -115) };
		level.hangdaozhangai = Obstacle("hangdaozhangai", -40, -115);
		level.shuimianzhangaiarr = new[] { Obstacle("shuimianzhangai0", 74.3f, 17.45f), Obstacle("shuimianzhangai1", -21.4f, -44.8f), Obstacle("shuimianzhangai2", 58.6f, -44.8f) };
		level.tiaoban = Prefab("tiaoban");
		level.guodutiaoban = Prefab("guodutiaoban");
		level.juanzhou = Prefab("juanzhou");
		level.roofgold = Prefab("roofgold");
	}

	static Transform Piece(Transform map, string name, string tag, float floor, float z, float width, Type trigger, float front = 500)
	{
		const float back = 500;
		// The piece is lowered by its floor height, so its floor top always lands at world y -110:
		// floor 290 gives a piece at y -400 with its floor top at -400 + 290.
		Transform piece = Obj(name, map, 0, -110 - floor, z, tag).transform;
		// The start and end markers sit 10 above the floor top, at its back and front edges;
		// LevelMap.guodu chains pieces by them.
		Obj("start", piece, 0, floor + 10, -back);
		Obj("end", piece, 0, floor + 10, front);
		float left = -width / 2, right = width / 2;
		// Two walls 10 thick and 100 high stand just outside the piece's width, from its back to
		// its front.
		Block("wall", piece, left - 10, left, floor, floor + 100, -back, front);
		Block("wall", piece, right, right + 10, floor, floor + 100, -back, front);
		if (tag.EndsWith("keng"))
		{
			// The pit: in the left lane, a floor 50 lower, and the pit floor that boosts make solid.
			Block("floor", piece, -20, right, floor - 100, floor, -back, front);
			Block("floor", piece, left, -20, floor - 100, floor, -back, -400);
			// From 400 to 250 behind the origin the left lane's floor top is 50 lower: that is the
			// pit.
			Block("floor", piece, left, -20, floor - 100, floor - 50, -400, -250);
			Block("floor", piece, left, -20, floor - 100, floor, -250, front);
			// A thin slab, level with the floor, over the pit as a trigger; its art is switched
			// off, so it is not seen.
			GameObject pit = Art(Block("kengfloor", piece, left, -20, floor - 10, floor, -400, -250, true, "kengfloor"));
			pit.renderer.enabled = false;
			pit.AddComponent<kengfloor>();
		}
		else
		{
			Block("floor", piece, left, right, floor - 100, floor, -back, front);
		}
		// The trigger spans the piece's full width and stands 100 deep just beyond its front end,
		// from 100 below the floor top to 300 above it.
		if (trigger != null) Block("trigger", piece, left, right, floor - 100, floor + 300, front, front + 100, true).AddComponent(trigger);
		return piece;
	}

	static Transform Prefab(string name)
	{
		// A prefab with blank art and nothing else, made outside the scene tree.
		return Engine.Prefab(Art(new GameObject(name))).transform;
	}

	// An obstacle whose solid part stands at (x, y, z) from where the triggers put the prefab.
	static Transform Obstacle(string name, float x, float y, float z = 0)
	{
		GameObject root = new GameObject(name);
		// The solid part is 36 wide, 40 high and 20 deep, centred at (x, y, z) under the prefab's
		// root.
		GameObject part = Art(Block("zhangai", root.transform, x - 18, x + 18, y - 20, y + 20, z - 10, z + 10, false, "zhangai"));
		part.AddComponent<zhangai>();
		return Engine.Prefab(root).transform;
	}

	static Transform Spears(string tag)
	{
		GameObject trap = new GameObject(tag);
		// The trap is tagged with its own name.
		trap.tag = tag;
		trap.AddComponent<Animation>()["Take 001"].length = 1.5f;
		trap.AddComponent<zhujian>();
		// Three spears 60 apart along z: at 0, 60 and 120.
		for (int i = 0; i < 3; i++) Art(Obj("spear" + i, trap.transform, 0, 0, 60 * i));
		return Engine.Prefab(trap).transform;
	}
}
