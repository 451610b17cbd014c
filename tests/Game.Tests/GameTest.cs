using System;
using System.IO;
using UnityEngine;
using Xunit;

// The game keeps static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Base of the tests: fresh saved prefs, console output captured, and the player's calls.</summary>
public abstract class GameTest : IDisposable
{
	static GameTest()
	{
		Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", Path.Combine(Path.GetTempPath(), "game-tests-prefs-" + Environment.ProcessId + ".txt"));
	}

	readonly StringWriter m_out = new StringWriter();
	readonly TextWriter m_console = Console.Out;

	protected GameTest()
	{
		PlayerPrefs.DeleteAll();
		define.Instance.read_option();
		define.Instance.read_information();
		Console.SetOut(m_out);
	}

	public void Dispose() { Console.SetOut(m_console); }

	/// <summary>Everything printed since the test began.</summary>
	protected string Output { get { return m_out.ToString(); } }

	/// <summary>Saves progress as the game does, for a scene to read.</summary>
	protected static void SaveProgress(int world, int stage, int coin)
	{
		define._worldno = world;
		define._stageno = stage;
		define._coin = coin;
		define.Instance.save_information();
	}

	protected static void Start(int scene) { UnityPlayer.Start(scene); }
	protected static void Wait(float seconds) { UnityPlayer.Wait(seconds); }
	protected static void Tap(string name) { Assert.True(UnityPlayer.Tap(name), "no clickable " + name); }

	/// <summary>The text of the live label or sysfont label of that name.</summary>
	protected static string TextOf(string name)
	{
		GameObject go = GameObject.Find(name);
		Assert.True(go != null, "no live " + name);
		UILabel label = go.GetComponent<UILabel>();
		return label != null ? label.text : go.GetComponent<UISysFontLabel>().Text;
	}

	protected static bool IsLive(string name) { return GameObject.Find(name) != null; }
}
