/*
 * Turns one typed line into an action on the running scene and returns text to print. Run splits
 * the line into at most three words, finds the target object with Find where the command names
 * one, acts on it or on Engine, and then advances one frame with Engine.Step. Look builds a text
 * picture of the screen by walking the UI panels, the OnGUI buttons drawn, the runner's state,
 * track objects ahead and playing audio. Each result that is an error returns at once, before the
 * frame is stepped, so a bad command leaves the game where it was.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// The typed commands, one a line, each followed by one frame (wait: as many as its seconds take).
/// </summary>
public static class Commands
{
	public const string Help = "commands: send OBJECT MESSAGE | show OBJECT | hide OBJECT | drag OBJECT DX | key KEYCODE | steer X | tilt Y | gui LABEL | wait SECONDS | look";

	static readonly string[] Structure = { "start", "end", "shui", "floor", "wall", "trigger", "leftstart" };

	/// <summary>Runs one command line and returns what it prints.</summary>
	public static string Run(string line)
	{
		// At most three words are kept, so the third holds the whole rest of the line: "send
		// Player OnHit extra" gives the message name "OnHit extra".
		string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return "";
		string output = "";
		float number = 0;
		// Only the last word is tried as a number, in invariant culture, so "drag DragRoles -120"
		// gives -120 whatever the machine's locale.
		bool numeric = words.Length > 1 && float.TryParse(words[words.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out number);
		GameObject target = null;
		switch (words[0])
		{
			case "look":
				output = Look();
				break;
			case "send":
			case "show":
			case "hide":
			case "drag":
				if (words.Length > 1) target = Find(words[1]);
				// The target is null both when no name was given and when no scene object matches
				// it.
				if (target == null) return "no object " + (words.Length > 1 ? words[1] : "named") + "; " + Help;
				// Only send and drag refuse a hidden object; show and hide work on it either way.
				if ((words[0] == "send" || words[0] == "drag") && !target.active) return target.name + " is not shown";
				// A send with no message name falls through to the final else and is reported as a
				// bad command.
				if (words[0] == "send" && words.Length == 3) target.SendMessage(words[2]);
				else if (words[0] == "show") target.SetActiveRecursively(true);
				else if (words[0] == "hide") target.SetActiveRecursively(false);
				else if (words[0] == "drag" && words.Length == 3 && numeric)
				{
					// A drag is a press followed by one horizontal drag of DX, with no vertical
					// movement.
					target.SendMessage("OnPress", true);
					target.SendMessage("OnDrag", new Vector2(number, 0));
				}
				else return "bad command: " + line + "; " + Help;
				break;
			case "key":
				KeyCode key;
				// The key name is matched without regard to case, so "space" finds KeyCode.Space;
				// on failure every KeyCode name is listed.
				if (words.Length != 2 || !Enum.TryParse(words[1], true, out key)) return "bad key: " + line + "; keys: " + string.Join(" ", Enum.GetNames(typeof(KeyCode)));
				Engine.Key(key);
				break;
			case "steer":
			case "tilt":
			case "wait":
				if (words.Length != 2 || !numeric) return "bad command: " + line + "; " + Help;
				if (words[0] == "steer") Engine.Axis = number;
				else if (words[0] == "tilt") Engine.Tilt = number;
				else
				{
					// The loop starts at 1 because the Engine.Step after the switch adds the last
					// frame: with a frame time of 0.02 s, "wait 1" steps 49 times here and once
					// below, 50 frames in all. It stops early once the game has quit.
					for (int i = 1; i < Math.Round(number / Time.deltaTime) && !Engine.QuitCalled; i++) Engine.Step();
				}
				break;
			case "gui":
				if (words.Length < 2) return "bad command: " + line + "; " + Help;
				// The label is taken from the trimmed line after the four characters "gui ", so a
				// label with spaces such as "gui Start game" stays whole.
				Engine.Click(line.Trim().Substring(4).Trim());
				break;
			default:
				return "bad command: " + line + "; " + Help;
		}
		// Every command that got this far costs exactly one more frame.
		Engine.Step();
		return Engine.QuitCalled ? (output + "\nthe game quit").Trim() : output;
	}

	/// <summary>A scene object by name, or by path of names such as Player/girl1; the first made wins.</summary>
	public static GameObject Find(string path)
	{
		// The names are matched from the last one upward through the parents, so the path need not
		// start at a root: "girl1" matches any object of that name, and "Player/girl1" only one
		// whose parent is named Player.
		string[] names = path.Split('/');
		foreach (GameObject go in Engine.Scene)
		{
			Transform t = go.transform;
			bool match = true;
			// t becomes null once the walk passes a root, and a name still left to match then
			// fails the match instead of throwing.
			for (int i = names.Length - 1; i >= 0 && match; i--, t = t == null ? null : t.parent)
				match = t != null && t.name == names[i];
			if (match) return go;
		}
		return null;
	}

	/// <summary>
	/// Numbers print with up to two decimals and a dot: 1.234 gives "1.23", 0.5 gives "0.5", 2
	/// gives "2".
	/// </summary>
	static string F(float f) { return f.ToString("0.##", CultureInfo.InvariantCulture); }

	/// <summary>The screen as text: panels shown, OnGUI buttons, the runner, the piece and what stands ahead, audio.</summary>
	public static string Look()
	{
		StringBuilder text = new StringBuilder();
		foreach (Transform panel in Find("UI Root").transform)
		{
			// Skipped are hidden panels, children of the UI root that carry no script, and the
			// debug overlay, recognised by its UIEvent.
			if (!panel.gameObject.active || panel.GetComponent<MonoBehaviour>() == null || panel.GetComponent<UIEvent>() != null) continue;
			text.AppendLine("panel " + panel.name + " at " + panel.localPosition);
			List<GameObject> shown = new List<GameObject>();
			Collect(panel, shown);
			foreach (GameObject go in shown)
			{
				UILabel label = go.GetComponent<UILabel>();
				UIFilledSprite bar = go.GetComponent<UIFilledSprite>();
				Animation animation = go.GetComponent<Animation>();
				// An object nested deeper than the panel's own children is shown with its parent's
				// name in front, such as "select1/label_price".
				string name = "  " + (go.transform.parent == panel ? "" : go.transform.parent.name + "/") + go.name;
				if (label != null) text.AppendLine(name + ": " + label.text);
				else if (bar != null) text.AppendLine(name + ": " + F(bar.fillAmount));
				else if (animation != null) text.AppendLine(name + " (" + Engine.Playing(animation) + ")");
				else if (go.GetComponent<TweenPosition>() != null) text.AppendLine(name + " at " + go.transform.localPosition);
				else if (go.transform.childCount == 0) text.AppendLine(name);
			}
		}
		// Distinct drops buttons drawn more than once in the frame.
		text.AppendLine("gui: " + string.Join(", ", Engine.Drawn.Distinct()));
		UserController user = UserController._this;
		Vector3 at = user.transform.position;
		text.AppendLine("runner " + user.anim.name + " at " + at + ", " + Engine.Playing(user.anim) + ", " + GameManager.animstate
			+ (GameManager.ingame ? "" : ", not in a run") + (GameManager.ispaused ? ", paused" : "")
			+ "; life " + GameManager.life + ", score " + GameManager.score + ", distance " + GameManager.distance + ", coins " + GameManager.coin + "/" + GameManager.allcoin);
		LevelMap level = LevelMap._this;
		if (LevelMap.curmap != null) text.AppendLine("piece " + LevelMap.curmap.name + " (" + LevelMap.curmap.tag + "), map " + level.curmaptype + ", count " + level.mapcount);
		List<KeyValuePair<int, string>> ahead = new List<KeyValuePair<int, string>>();
		// Pieces of every map type are scanned; hidden pieces are skipped inside the loop.
		foreach (Transform piece in level.zhulinobj.Concat(level.muqiaoobj).Concat(level.hangdaoobj).Concat(level.shuimianobj))
		{
			if (!piece.gameObject.active) continue;
			foreach (Transform thing in piece)
			{
				float dz = thing.position.z - at.z;
				// Markers, floors, walls and triggers are left out, and so is anything more than
				// 20 behind the runner or more than 1500 ahead of it.
				if (!thing.gameObject.active || Structure.Contains(thing.name) || dz < -20 || dz > 1500) continue;
				// The lane reported is that of the first collider tagged zhangai under the thing,
				// if there is one, since that is the part that stands in the way.
				Collider solid = thing.GetComponentsInChildren<Collider>().FirstOrDefault(c => c.tag == "zhangai");
				string x = solid != null ? F(solid.transform.position.x) : F(thing.position.x);
				ahead.Add(new KeyValuePair<int, string>((int)dz, (int)dz + ": " + thing.name + " x " + x + (solid != null && solid.isTrigger ? " (passable)" : "")));
			}
		}
		// Things are listed nearest first, sorted by their whole-number distance.
		text.AppendLine("ahead: " + string.Join("; ", ahead.OrderBy(a => a.Key).Select(a => a.Value)));
		text.Append("audio: " + string.Join(", ", Engine.Scene.Where(go => go.active && go.audio != null && go.audio.isPlaying).Select(go => go.name)));
		return text.ToString();
	}

	/// <summary>
	/// Depth first and in child order; a hidden object is left out together with everything under
	/// it.
	/// </summary>
	static void Collect(Transform parent, List<GameObject> shown)
	{
		foreach (Transform child in parent)
		{
			if (!child.gameObject.active) continue;
			shown.Add(child.gameObject);
			Collect(child, shown);
		}
	}
}
