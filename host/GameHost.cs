// The host's part of Unity: creates the scene's root objects, runs frames at 60 per second of game
// time and carries out the typed commands (tap, touch, release, key, type, wait, screen, quit).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// Start must run once before any Run call: it builds the roots and plays the first frame. After
/// that, each Run call ends with as many frames as the command needs: none for screen, unknown
/// lines and quit, many for wait, and one for every other command.
/// </summary>
public class GameHost
{
	// The scene's root objects in the order they must wake.
	static readonly string[] ScenePrefabs = {
		"Scene/ConfigItem", "Scene/Platform", "Scene/SoundManager", "Scene/GameManager",
		"Scene/UIManager", "Scene/SceneManager" };

	/// <summary>
	/// Find searches these roots by hand because GameObject.Find only returns active objects.
	/// </summary>
	readonly List<GameObject> roots = new List<GameObject>();
	public bool Finished { get; private set; }

	readonly string prefsPath;
	readonly int? seed;
	TouchPhase? finger;   // the finger's phase in the next frame; null while no finger is down
	/// <summary>
	/// Screen x of the finger; the touch is always sent at half the screen height.
	/// </summary>
	float fingerX;

	public GameHost(string prefsPath, int? seed = null)
	{
		this.prefsPath = prefsPath;
		this.seed = seed;
	}

	public void Start()
	{
		// This is set before any root is created, so whatever the roots read from prefs while they
		// wake comes from this file.
		PlayerPrefs.FilePath = prefsPath;
		// The seed is applied before the roots are instantiated, so their random draws while
		// waking follow it too.
		if (seed.HasValue) UnityEngine.Random.seed = seed.Value;
		foreach (string path in ScenePrefabs)
		{
			GameObject go = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(path));
			// Unity names an instance after its prefab plus "(Clone)". Stripping it makes the root
			// names, and every path built from them, match the prefab names.
			go.name = go.name.Replace("(Clone)", "");
			roots.Add(go);
		}
		// The roots get one frame before the first command arrives.
		Frame();
	}

	// One frame of 1/60 s, with the finger's touch for this frame.
	public void Frame()
	{
		// A press runs through these phases. "touch 100" gives Began in one frame, then Stationary
		// in every later frame. "touch 200" gives Moved once, then Stationary again. "release"
		// gives Ended for one frame, and after that the touch is cleared.
		if (finger.HasValue) Input.SetTouch(new Vector2(fingerX, Screen.height / 2f), finger.Value);
		else Input.ClearTouch();
		if (finger == TouchPhase.Ended) finger = null;
		else if (finger.HasValue) finger = TouchPhase.Stationary;
		EngineLoop.Frame(1f / 60f);
		// Application.Quit from the game (the exit prompt's Yes) ends the app as on the phone.
		if (Application.QuitRequested && !Finished)
		{
			EngineLoop.Quit();
			Finished = true;
		}
	}

	// Runs one command line; returns what the host prints for it ("" for nothing).
	public string Run(string line)
	{
		// At most two parts are made, so the rest of the line, spaces included, stays one argument
		// for type.
		string[] parts = line.Trim().Split(new[] { ' ', '\t' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (parts.Length == 0) return "";
		string arg = parts.Length > 1 ? parts[1].Trim() : "";
		switch (parts[0])
		{
			case "tap": return Tap(arg);
			case "touch":
				float x = float.Parse(arg, CultureInfo.InvariantCulture);
				finger = finger == null ? TouchPhase.Began : x != fingerX ? TouchPhase.Moved : TouchPhase.Stationary;
				fingerX = x;
				break;
			case "release":
				if (finger != null) finger = TouchPhase.Ended;
				break;
			case "key":
				// The key name is matched without regard to case; an unknown name throws to the
				// caller.
				Input.SetKeyDown(Enum.Parse<KeyCode>(arg, true));
				break;
			case "type": return TypeText(arg);
			case "wait":
				// A time in seconds becomes a frame count: 0.5 gives 30 frames and 1.25 gives 75.
				int frames = (int)Math.Round(float.Parse(arg, CultureInfo.InvariantCulture) * 60);
				for (int i = 0; i < frames && !Finished; i++) Frame();
				return "";
			case "screen": return ShowScreen();
			case "quit":
				EngineLoop.Quit();
				Finished = true;
				return "";
			default: return "unknown command: " + parts[0] + " (tap, touch, release, key, type, wait, screen, quit)";
		}
		// Touch, release and key each get one frame, so the game sees the new input.
		Frame();
		return "";
	}

	string Tap(string path)
	{
		GameObject go = Find(path);
		string result = "";
		if (go == null) result = "tap: " + path + " not found";
		else if (!go.activeInHierarchy) result = "tap: " + path + " is inactive";
		else
		{
			UIButton button = go.GetComponent<UIButton>();
			if (button != null && !button.isEnabled) result = "tap: " + path + " is disabled";
			else
			{
				// This mimics a real tap: a press down, a release, then a click.
				go.SendMessage("OnPress", true);
				go.SendMessage("OnPress", false);
				go.SendMessage("OnClick");
			}
		}
		// The frame runs even when the tap failed, so every tap advances the game by one frame.
		Frame();
		return result;
	}

	string TypeText(string arg)
	{
		string[] parts = arg.Split(new[] { ' ', '\t' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (parts.Length == 0) return "type: expected PATH TEXT";
		GameObject go = Find(parts[0]);
		UIInput input = go == null ? null : go.GetComponent<UIInput>();
		if (input == null) return "type: no input at " + parts[0];
		// With only a path given, the input is set to empty text and still submitted.
		input.value = parts.Length > 1 ? parts[1] : "";
		input.Submit();
		Frame();
		return "";
	}

	// GameObject.Find(path) first; else the first object whose path ends with path, active ones first.
	GameObject Find(string path)
	{
		GameObject found = GameObject.Find(path);
		if (found != null) return found;
		GameObject inactive = null;
		foreach (GameObject root in roots)
		{
			if (root == null) continue;
			// The leading "/" makes the suffix match whole names only: "Btn" matches ".../Btn" but
			// not ".../OkBtn".
			GameObject go = FindBySuffix(root.transform, "/" + path.TrimStart('/'), ref inactive);
			if (go != null) return go;
		}
		return inactive;
	}

	static GameObject FindBySuffix(Transform t, string suffix, ref GameObject inactive)
	{
		if (("/" + PathOf(t)).EndsWith(suffix))
		{
			// An active match wins at once. Only the first inactive match, in depth-first order
			// across the roots, is kept as the fallback.
			if (t.gameObject.activeInHierarchy) return t.gameObject;
			if (inactive == null) inactive = t.gameObject;
		}
		for (int i = 0; i < t.childCount; i++)
		{
			GameObject go = FindBySuffix(t.GetChild(i), suffix, ref inactive);
			if (go != null) return go;
		}
		return null;
	}

	public static string PathOf(Transform t)
	{
		// A path reads from the root down, e.g. "UIManager/MainRoot/Play".
		return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
	}

	// Each active screen with its active labels and buttons (UIButton, UIToggle, UIEventListener), then the game state, player, score, gold.
	string ShowScreen()
	{
		StringBuilder sb = new StringBuilder();
		UIManager ui = UIManager.Instance;
		if (ui != null)
		{
			Transform uiRoot = ui.transform;
			for (int i = 0; i < uiRoot.childCount; i++)
			{
				Transform screen = uiRoot.GetChild(i);
				// Screens are direct children of UIManager, so activeSelf tells whether each one
				// is shown.
				if (!screen.gameObject.activeSelf) continue;
				List<string> labels = new List<string>();
				List<string> buttons = new List<string>();
				Collect(screen, screen.name, labels, buttons);
				sb.Append("[").Append(screen.name).Append("]\n");
				if (labels.Count > 0) sb.Append("  labels: ").Append(string.Join(" | ", labels)).Append("\n");
				if (buttons.Count > 0) sb.Append("  buttons: ").Append(string.Join(", ", buttons)).Append("\n");
			}
		}
		SceneManager scene = SceneManager.Instance;
		sb.Append("state: ").Append(scene != null ? scene.CurGameState.ToString() : "-");
		if (scene != null && scene.Player2 != null)
		{
			Vector3 p = scene.Player2.transform.position;
			sb.Append(string.Format(CultureInfo.InvariantCulture, "  player: ({0:0.00}, {1:0.00}, {2:0.00})", p.x, p.y, p.z));
		}
		GameManager gm = GameManager.Instance;
		if (gm != null && gm.PlayerData != null)
			sb.Append("  score: ").Append(gm.PlayerData.Scores).Append("  gold: ").Append(gm.PlayerData.Gold)
				.Append("  level: ").Append(gm.PlayerData.CurLevel).Append("  mode: ").Append(GameManager.CurGameType);
		return sb.ToString();
	}

	static void Collect(Transform t, string path, List<string> labels, List<string> buttons)
	{
		UILabel label = t.GetComponent<UILabel>();
		if (label != null && label.enabled && !string.IsNullOrEmpty(label.text))
			labels.Add("\"" + label.text.Replace("\n", "\\n") + "\"");
		UIButton button = t.GetComponent<UIButton>();
		if (button != null)
			buttons.Add(button.isEnabled ? path : path + " (disabled)");
		else if (t.GetComponent<UIToggle>() != null || t.GetComponent<UIEventListener>() != null)
			buttons.Add(path);
		for (int i = 0; i < t.childCount; i++)
		{
			Transform child = t.GetChild(i);
			// An inactive child is skipped together with its whole subtree.
			if (child.gameObject.activeSelf) Collect(child, path + "/" + child.name, labels, buttons);
		}
	}
}
