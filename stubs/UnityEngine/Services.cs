// Stand-in for the Unity engine services the game's scripts call: Time, Application, Screen,
// Resources (registered prefabs, then files under the output's Resources/ folder), PlayerPrefs
// (kept in a text file), Debug, Input (set by the player program), audio that prints what it
// plays, cameras that map world and screen one to one, box colliders, and a GUI that draws
// nothing (there is no renderer).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1f;
		/// <summary>Game time: the sum of the scaled frame steps.</summary>
		public static float time;
		public static float deltaTime { get { return Engine.FrameStep * timeScale; } }
		public static float smoothDeltaTime { get { return deltaTime; } }
	}

	public static class Screen
	{
		public static int width { get { return 960; } }
		public static int height { get { return 640; } }
	}

	public static class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		/// <summary>Loads at the end of the frame.</summary>
		public static void LoadLevel(int index) { Engine.RequestLevel(index); }
		public static void LoadLevel(string name) { Engine.RequestLevel(Engine.SceneIndex(name)); }
		public static void OpenURL(string url) { Console.WriteLine("[url] " + url); }
		public static void Quit() { Console.WriteLine("[quit]"); Engine.quitRequested = true; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine("[log] " + message); }
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public class Texture : Object
	{
		public int width;
		public int height;
	}

	public class Texture2D : Texture
	{
	}

	public static class Resources
	{
		/// <summary>A registered prefab's template, else a file under Resources/: .txt or .csv as
		/// a TextAsset, .png as a blank Texture2D of the size in its header; else null.</summary>
		public static Object Load(string path)
		{
			GameObject prefab = Engine.Template(path);
			if (prefab != null) return prefab;
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			foreach (string ext in new string[] { ".txt", ".csv" })
				if (File.Exists(file + ext)) return new TextAsset { name = path, text = File.ReadAllText(file + ext) };
			if (File.Exists(file + ".png"))
			{
				byte[] png = File.ReadAllBytes(file + ".png");
				return new Texture2D { name = path, width = BigEndian(png, 16), height = BigEndian(png, 20) };
			}
			return null;
		}
		static int BigEndian(byte[] b, int at) { return (b[at] << 24) | (b[at + 1] << 16) | (b[at + 2] << 8) | b[at + 3]; }
		public static void UnloadUnusedAssets() { }
	}

	/// <summary>Kept in a text file (UNITY_PLAYERPREFS, else playerprefs.txt in the working
	/// folder), read at first use and written on each change.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> s_values;

		static Dictionary<string, string> Values
		{
			get
			{
				if (s_values != null) return s_values;
				s_values = new Dictionary<string, string>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						int tab = line.IndexOf('\t');
						if (tab > 0) s_values[line.Substring(0, tab)] = line.Substring(tab + 1);
					}
				return s_values;
			}
		}
		static string FilePath { get { return Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") ?? "playerprefs.txt"; } }

		static void Save()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, string> kv in Values) sb.Append(kv.Key).Append('\t').Append(kv.Value).Append('\n');
			File.WriteAllText(FilePath, sb.ToString());
		}

		public static int GetInt(string key, int defaultValue)
		{
			string v;
			return Values.TryGetValue(key, out v) ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
		}
		public static float GetFloat(string key, float defaultValue)
		{
			string v;
			return Values.TryGetValue(key, out v) ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
		}
		public static void SetInt(string key, int value) { Values[key] = value.ToString(CultureInfo.InvariantCulture); Save(); }
		public static void SetFloat(string key, float value) { Values[key] = value.ToString("R", CultureInfo.InvariantCulture); Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }
	}

	public struct Touch
	{
		public Vector2 position;
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> s_keys = new HashSet<KeyCode>();
		static bool s_mouse;

		public static Vector3 mousePosition;
		public static Touch[] touches = new Touch[0];
		public static int touchCount { get { return touches.Length; } }
		public static bool GetKey(KeyCode key) { return s_keys.Contains(key); }
		/// <summary>A key is down for one frame only here, so it is held on the frame it goes down.</summary>
		public static bool GetKeyDown(KeyCode key) { return s_keys.Contains(key); }
		public static bool GetMouseButton(int button) { return button == 0 && s_mouse; }

		// host side: the player program sets input before a frame
		/// <summary>The key is down for the next frame only.</summary>
		public static void PressKey(KeyCode key) { s_keys.Add(key); }
		public static void SetMouse(bool down, Vector3 position) { s_mouse = down; mousePosition = position; }
		internal static void EndFrame() { s_keys.Clear(); }
		internal static void Clear() { s_keys.Clear(); s_mouse = false; touches = new Touch[0]; }
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		static string Name(AudioClip c) { return c == null ? "(none)" : c.name; }
		public void Play() { Console.WriteLine("[music] play " + Name(clip)); }
		public void Pause() { Console.WriteLine("[music] pause " + Name(clip)); }
		public void Stop() { Console.WriteLine("[music] stop " + Name(clip)); }
		public void PlayOneShot(AudioClip c) { Console.WriteLine("[sound] " + Name(c)); }
	}

	/// <summary>Maps world and screen one to one, offset by the camera's x and y.</summary>
	public class Camera : Behaviour
	{
		public Rect rect = new Rect(0, 0, 1, 1);
		public float orthographicSize = 1f;

		public static Camera main
		{
			get
			{
				GameObject go = GameObject.FindWithTag("MainCamera");
				return go != null ? go.GetComponent<Camera>() : null;
			}
		}
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			return new Vector3(position.x - c.x, position.y - c.y, position.z);
		}
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 c = transform.position;
			return new Ray(new Vector3(position.x + c.x, position.y + c.y, c.z), Vector3.forward);
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public virtual bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			return false;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		/// <summary>Hits when the ray's origin lies in the box of size around the collider.</summary>
		public override bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit { point = ray.origin };
			Vector3 c = transform.position + center;
			return enabled && gameObject.activeInHierarchy &&
				Math.Abs(ray.origin.x - c.x) <= size.x / 2f && Math.Abs(ray.origin.y - c.y) <= size.y / 2f;
		}
	}

	/// <summary>Draws nothing: there is no renderer.</summary>
	public static class GUI
	{
		public static Color color = Color.white;
		public static void DrawTexture(Rect position, Texture image) { }
		public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords, bool alphaBlend) { }
	}
}
