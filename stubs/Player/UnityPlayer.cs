// Stand-in for the Unity player: registers the scenes and prefabs (the engine's data files, built
// in code), loads a scene and steps frames while it carries out the player's commands. Tests use
// the same calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class UnityPlayer
{
	static bool s_registered;

	public static bool Quit { get { return Engine.quitRequested; } }

	/// <summary>Clears every object, keeps the saved prefs, and loads the scene.</summary>
	public static void Start(int buildIndex)
	{
		if (!s_registered)
		{
			s_registered = true;
			FrontScenes.Register();
			LobbyScene.Register();
			BattleScene.Register();
		}
		Engine.Reset(1);
		Engine.LoadLevelNow(buildIndex);
	}

	/// <summary>Carries out one typed command; false when it was not understood.</summary>
	public static bool Execute(string line)
	{
		string[] words = line.Trim().Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return true;
		string arg = words.Length > 1 ? words[1] : null;
		switch (words[0])
		{
			case "load": Load(arg); return true;
			case "wait": Wait(float.Parse(arg, CultureInfo.InvariantCulture)); return true;
			case "tap": Tap(arg); return true;
			case "hold": Hold(arg, words.Length > 2 ? float.Parse(words[2], CultureInfo.InvariantCulture) : 1f); return true;
			case "key": Key((KeyCode)Enum.Parse(typeof(KeyCode), arg, true)); return true;
			case "show": foreach (string s in Show(arg)) Console.WriteLine(s); return true;
			case "quit": Application.Quit(); return true;
		}
		Console.WriteLine("unknown command " + words[0]);
		return false;
	}

	/// <summary>Loads the scene and runs its first frame (its scripts' Start), as the player does
	/// before it takes any input.</summary>
	public static void Load(string indexOrName)
	{
		int index;
		Engine.LoadLevelNow(int.TryParse(indexOrName, out index) ? index : Engine.SceneIndex(indexOrName));
		Engine.Frame();
	}

	/// <summary>Runs frames of 1/30 s for that many seconds, or until the game quits.</summary>
	public static void Wait(float seconds)
	{
		int frames = (int)Math.Round(seconds * 30f);
		for (int i = 0; i < frames && !Quit; i++) Engine.Frame();
	}

	/// <summary>NGUI's click on a live object with an enabled collider: OnPress(true), OnClick,
	/// OnPress(false), after the frame's Start calls; then the rest of the frame.</summary>
	public static bool Tap(string name)
	{
		GameObject go = Clickable(name);
		if (go == null) { Console.WriteLine("no clickable " + name); return false; }
		Engine.RunStarts();
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		Wait(1f / 30f);
		return true;
	}

	/// <summary>The mouse button held over a live object for that many seconds, then released.</summary>
	public static bool Hold(string name, float seconds)
	{
		GameObject go = GameObject.Find(name);
		if (go == null) { Console.WriteLine("no clickable " + name); return false; }
		Vector3 at = go.transform.position;
		UICamera ui = Kit.FindComponent<UICamera>();
		if (ui != null) at = ui.camera.WorldToScreenPoint(at);
		Input.SetMouse(true, at);
		Wait(seconds);
		Input.SetMouse(false, at);
		Wait(1f / 30f);
		return true;
	}

	/// <summary>The key is down for one frame.</summary>
	public static void Key(KeyCode key)
	{
		Input.PressKey(key);
		Wait(1f / 30f);
	}

	public static GameObject Clickable(string name)
	{
		foreach (GameObject go in Kit.LiveObjects())
		{
			Collider c = go.GetComponent<Collider>();
			if (go.name == name && c != null && c.enabled) return go;
		}
		return null;
	}

	/// <summary>Each live object under the named one (or everywhere) that shows something.</summary>
	public static List<string> Show(string name)
	{
		List<string> lines = new List<string>();
		foreach (GameObject go in Kit.LiveObjects())
		{
			string path = Kit.PathOf(go);
			if (name != null && ("/" + path + "/").IndexOf("/" + name + "/", StringComparison.Ordinal) < 0) continue;
			string what = Kit.Describe(go);
			if (what.Length > 0) lines.Add(path + ":" + what);
		}
		return lines;
	}
}
