// The start: what the engine does for the scripts on a device. It loads the scenes, runs frames
// and turns the player's commands into taps, touches, keys and app events.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PlayPhone.MultiNet;
using PlayPhone.MultiNet.Core;
using UnityEngine;

public static class Game
{
	public const float Step = 1f / 30;
	public static bool Quitting;

	// Settings come from the environment (the README lists them).
	public static void Boot(string prefsPath = null)
	{
		PlayerPrefs.path = prefsPath ?? Environment.GetEnvironmentVariable("GAME_PREFS") ?? "PlayerPrefs.json";
		PlayerPrefs.Reload();
		MNSession.playerName = Environment.GetEnvironmentVariable("GAME_PLAYER") ?? "Player";
		if (int.TryParse(Environment.GetEnvironmentVariable("GAME_PORT"), out int port)) Room.port = port;
		Application.quit = Quit;
		Engine.sceneLoader = Scenes.Load;
		Quitting = false;
		Time.timeScale = 1;
		Scenes.Prefabs();
		Application.LoadLevel("menus");
		Engine.EndFrame();
	}

	public static void Frame() { Engine.Frame(Step); }

	public static void Wait(float seconds)
	{
		for (float t = 0; t < seconds && !Quitting; t += Step) Frame();
	}

	// Applies one command line; `wait` is left to the caller, which runs frames in real time.
	public static void Command(string line)
	{
		string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		string arg = words.Length > 1 ? words[1] : "";
		switch (words[0])
		{
			case "tap": Tap(arg); Frame(); break;
			case "type": Find(arg).GetComponent<UITextField>().Text = words.Length > 2 ? words[2] : ""; break;
			case "swipe":
				var to = new Dictionary<string, Vector3> { { "up", new Vector3(0, 100) }, { "down", new Vector3(0, -100) },
					{ "left", new Vector3(-100, 0) }, { "right", new Vector3(100, 0) } };
				Touch(to[arg]);
				break;
			case "touch": Touch(new Vector3()); break;
			case "key":
				if (MNDirectUIHelper.dashboardVisible) MNDirect.GoBack();
				else Input.keys.Add(KeyCode.Escape);
				Frame();
				break;
			case "wait": Wait(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture)); break;
			case "show": Console.Write(Show()); break;
			case "pause": Engine.Broadcast("OnApplicationPause", true); break;
			case "resume": Engine.Broadcast("OnApplicationPause", false); break;
			case "dialog": AlertDialogFacade.Instance.Answer(arg.ToUpperInvariant()); break;
			case "quit": Quit(); break;
			default: Console.WriteLine("unknown command: " + words[0]); break;
		}
	}

	public static void Quit()
	{
		Engine.Broadcast("OnApplicationQuit");
		PlayerPrefs.Save();
		Quitting = true;
	}

	// A name, or a/b/c: the active object of that name, then its children.
	public static GameObject Find(string path)
	{
		string[] names = path.Split('/');
		Transform t = GameObject.Find(names[0])?.transform;
		foreach (string name in names.Skip(1)) t = t?.FindChild(name);
		if (t == null) throw new ArgumentException("nothing at " + path);
		return t.gameObject;
	}

	static void Tap(string path)
	{
		UIControl control = Find(path).GetComponent<UIControl>();
		if (control == null) throw new ArgumentException("no control at " + path);
		control.Tap();
	}

	// A touch in mid-screen: the button goes down one frame and up the next, moved by `move`.
	static void Touch(Vector3 move)
	{
		var centre = new Vector3(Screen.width / 2f, Screen.height / 2f);
		Input.mousePosition = centre;
		Input.down = true;
		Frame();
		Input.mousePosition = centre + move;
		Input.up = true;
		Frame();
	}

	static string PathOf(GameObject go)
	{
		return go.transform.parent == null ? go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name;
	}

	// Out of view: under a dismissed panel, or a sprite outside the main camera's view.
	static bool InDismissedPanel(GameObject go)
	{
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			UIPanel panel = t.GetComponent<UIPanel>();
			if (panel != null && !panel.inView) return true;
		}
		return false;
	}

	static bool InView(Camera camera, SpriteRoot sprite)
	{
		Vector3 c = camera.transform.position, p = sprite.transform.position;
		float h = camera.orthographicSize, w = h * Screen.width / Screen.height;
		return p.z >= c.z && Math.Abs(p.x - c.x) <= w + sprite.width / 2 && Math.Abs(p.y - c.y) <= h + sprite.height / 2;
	}

	// The screen: scene, panels in view, texts, and sprites in the main camera's view.
	public static string Show()
	{
		var s = new StringBuilder("scene: " + Application.loadedLevelName + "\n");
		List<GameObject> all = Engine.AllObjects().Where(g => g.activeInHierarchy && !InDismissedPanel(g)).ToList();
		s.Append("panels: " + string.Join(", ", all.Where(g => g.GetComponent<UIPanel>() != null).Select(g => g.name)) + "\n");
		if (MNDirectUIHelper.dashboardVisible) s.Append("PlayPhone dashboard\n");
		foreach (GameObject g in all)
		{
			string text = g.GetComponent<SpriteText>()?.Text ?? g.GetComponent<UITextField>()?.Text;
			if (!string.IsNullOrEmpty(text)) s.Append("text " + PathOf(g) + ": " + text.Replace("\n", " | ") + "\n");
		}
		Camera camera = Camera.mainCamera;
		foreach (GameObject g in all)
		{
			SpriteRoot sprite = g.GetComponent<SpriteRoot>();
			if (sprite == null || camera == null || !InView(camera, sprite)) continue;
			s.Append("sprite " + PathOf(g));
			if (g.transform.angle != 0) s.Append(" turned " + g.transform.angle);
			UVAnimation anim = (sprite as PackedSprite)?.GetCurAnim();
			if (anim != null) s.Append(" playing " + anim.name);
			s.Append("\n");
		}
		return s.ToString();
	}
}
