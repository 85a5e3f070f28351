// The start: a console program that does the host's (Unity's) part and no more.
// It loads the scene, runs frames of 1/30 s and reads typed commands, one a line:
//   click NAME[#N] | press NAME | hold NAME [NAME...] SECONDS | wait SECONDS | show | message NAME METHOD [TEXT]
// and prints, after each frame, each active label whose text is new or changed, as `path: text`.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
	static readonly Dictionary<UILabel, string> shown = new Dictionary<UILabel, string>();
	static string screenSize;

	public static int Main(string[] args)
	{
		// Each flag takes the next argument as its value, so a flag in last place has no value and
		// is ignored.
		for (int i = 0; i + 1 < args.Length; i++)
		{
			if (args[i] == "--save") PlayerPrefs.FilePath = args[++i];
			else if (args[i] == "--seed") UnityEngine.Random.InitState(int.Parse(args[++i]));
		}
		// Whatever the game sends through DebugLog is dropped, so the output holds only echoed
		// commands, screen sizes and labels.
		Engine.DebugLog = s => { };
		Scene.Load();
		// One second of start-up is 30 frames at 1/30 s. The 0.0001 slack in Run keeps float drift
		// from adding a 31st frame.
		Run(1f);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			// Blank lines and lines starting with # are neither run nor echoed.
			if (words.Length == 0 || words[0].StartsWith("#")) continue;
			Console.WriteLine("> " + line.Trim());
			try
			{
				Command(words);
			}
			catch (Exception e)
			{
				Console.WriteLine("host: " + e.Message);
			}
		}
		return 0;
	}

	static void Command(string[] words)
	{
		switch (words[0])
		{
			case "click":
				// DontRequireReceiver lets a tap on an object with no OnClick handler pass
				// quietly. Run(0) still runs one frame.
				Tappable(Find(words[1])).SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
				Run(0);
				break;
			case "press":
				GameObject pressed = Tappable(Find(words[1]));
				// Down and up each get their own frame, so handlers see the press and the release
				// apart.
				pressed.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
				Run(0);
				pressed.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
				Run(0);
				break;
			case "hold":
				// Every word between the command and the last one is a name, and the last word is
				// the seconds. With no names, the frames run with no touches.
				GameObject[] held = words.Skip(1).Take(words.Length - 2).Select(Find).ToArray();
				float seconds = Seconds(words[words.Length - 1]);
				// Frames run until t reaches the seconds. For example, 0.5 s at 1/30 s is 15
				// frames.
				for (float t = 0; t < seconds; t += Engine.FrameTime)
				{
					Input.SetTouches(held.Select(h =>
					{
						// Touches are rebuilt every frame from the current world position, so an
						// object that moves is followed.
						Vector3 screen = Camera.main.WorldToScreenPoint(h.transform.position);
						return new Touch { position = new Vector2(screen.x, screen.y) };
					}).ToArray());
					Frame();
				}
				// All touches are cleared, then one frame runs so the release is seen.
				Input.SetTouches();
				Run(0);
				break;
			case "wait":
				Run(Seconds(words[1]));
				break;
			case "show":
				foreach (UILabel label in Labels())
					Console.WriteLine(Path(label.gameObject) + ": " + label.text);
				break;
			case "message":
				// what the phone's side sends with UnitySendMessage(object, method, text)
				Find(words[1]).SendMessage(words[2], string.Join(" ", words.Skip(3)));
				Run(0);
				break;
			default:
				Console.WriteLine("host: unknown command " + words[0]);
				break;
		}
	}

	static float Seconds(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	static void Run(float seconds)
	{
		// The check comes after the frame, so Run(0) always runs one frame.
		do { Frame(); seconds -= Engine.FrameTime; } while (seconds > 0.0001f);
	}

	static void Frame()
	{
		Engine.Frame();
		UIRoot root = Scene.World.GetComponent<UIRoot>();
		string size = root.manualWidth + "x" + root.manualHeight;
		if (size != screenSize) Console.WriteLine("screen: " + (screenSize = size));
		var now = Labels().ToList();
		// A label that goes away is forgotten, so it prints again when it comes back, even with
		// the same text.
		foreach (UILabel gone in shown.Keys.Except(now).ToList())
			shown.Remove(gone);
		foreach (UILabel label in now)
		{
			if (shown.TryGetValue(label, out string old) && old == label.text) continue;
			shown[label] = label.text;
			Console.WriteLine(Path(label.gameObject) + ": " + label.text);
		}
	}

	static IEnumerable<UILabel> Labels()
	{
		foreach (GameObject go in Engine.All)
		{
			if (!go.activeInHierarchy) continue;
			UILabel label = go.GetComponent<UILabel>();
			// Labels with empty text are never listed.
			if (label != null && label.enabled && !string.IsNullOrEmpty(label.text)) yield return label;
		}
	}

	// an on-screen object by name or by the end of its path (a/b), active ones only
	static GameObject Find(string name)
	{
		int hash = name.LastIndexOf('#'), nth = 1;
		// "#N" picks the Nth match, counting from 1. A leading '#' or an N that is not a number
		// keeps the whole name with N = 1, and N of 0 or less acts as 1.
		if (hash > 0 && int.TryParse(name.Substring(hash + 1), out nth)) name = name.Substring(0, hash); else nth = 1;
		// A path matches only at a slash, so "a/b" matches "x/a/b" but not "xa/b".
		GameObject found = Engine.All.Where(go => go.activeInHierarchy && (go.name == name || ("/" + Path(go)).EndsWith("/" + name))).Skip(nth - 1).FirstOrDefault();
		if (found == null) throw new Exception("nothing active named " + name);
		return found;
	}

	// NGUI's camera only hits enabled colliders: a disabled button takes no tap
	static GameObject Tappable(GameObject go)
	{
		Collider collider = go.GetComponent<Collider>();
		// An object with no collider at all is let through.
		if (collider != null && !collider.enabled) throw new Exception(go.name + " takes no taps now");
		return go;
	}

	public static string Path(GameObject go)
	{
		string path = go.name;
		// The path stops below the screen panel and the root, so it starts at a scene script's
		// object.
		for (Transform t = go.transform.parent; t != null && t != Scene.Screen && t != Scene.World; t = t.parent)
			path = t.name + "/" + path;
		return path;
	}
}
