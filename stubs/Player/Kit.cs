// Stand-in for the Unity editor's scene and prefab data: small builders that the scenes use to
// make their objects, names, tags, components and field wiring in code, and readers for the
// player's show command. Missing art and sound are blank placeholders named after their use.
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using EasyMotion2D;
using SmoothMoves;
using UnityEngine;

public static class Kit
{
	public static GameObject Obj(string name, GameObject parent = null, float x = 0f, float y = 0f)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, 0f);
		return go;
	}

	/// <summary>The object tagged GameState, with the scene script and an AudioSource.</summary>
	public static T State<T>() where T : Component, new()
	{
		GameObject go = Obj("GameState");
		go.tag = "GameState";
		go.AddComponent<AudioSource>();
		return go.AddComponent<T>();
	}

	public static GameObject Show(GameObject go, bool active)
	{
		go.SetActive(active);
		return go;
	}

	public static UIPanel Panel(string name, GameObject parent, bool active = true)
	{
		GameObject go = Show(Obj(name, parent), active);
		return go.AddComponent<UIPanel>();
	}

	public static UIAnchor Anchor(string name, GameObject parent, bool active = true)
	{
		return Show(Obj(name, parent), active).AddComponent<UIAnchor>();
	}

	/// <summary>A button as NGUI builds one: UIImageButton whose target is a child UISprite, a
	/// BoxCollider and GameButtonClick, which relays the click by the button's name.</summary>
	public static UIImageButton Button(string name, GameObject parent, float x = 0f, float y = 0f, bool active = true)
	{
		UIImageButton button = Clickable(name, parent, x, y, active);
		button.gameObject.AddComponent<GameButtonClick>();
		return button;
	}

	/// <summary>A button without the relay, for scripts that take the click themselves.</summary>
	public static UIImageButton Clickable(string name, GameObject parent, float x = 0f, float y = 0f, bool active = true)
	{
		GameObject go = Show(Obj(name, parent, x, y), active);
		UIImageButton button = go.AddComponent<UIImageButton>();
		button.target = Sprite("Sprite", go, name);
		button.normalSprite = button.hoverSprite = button.pressedSprite = name;
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(100f, 60f, 1f);
		return button;
	}

	public static UISprite Sprite(string name, GameObject parent, string spriteName = null, bool active = true)
	{
		UISprite sprite = Show(Obj(name, parent), active).AddComponent<UISprite>();
		sprite.spriteName = spriteName ?? name;
		return sprite;
	}

	public static UILabel Label(string name, GameObject parent, bool active = true)
	{
		return Show(Obj(name, parent), active).AddComponent<UILabel>();
	}

	public static UISysFontLabel Text(string name, GameObject parent, bool active = true)
	{
		return Show(Obj(name, parent), active).AddComponent<UISysFontLabel>();
	}

	/// <summary>NGUI's slider: a background sprite first, then the filled foreground.</summary>
	public static UISlider Slider(string name, GameObject parent, bool active = true)
	{
		GameObject go = Show(Obj(name, parent), active);
		Sprite("Background", go);
		Obj("Foreground", go).AddComponent<UIFilledSprite>().spriteName = "Foreground";
		return go.AddComponent<UISlider>();
	}

	public static AudioClip Clip(string name)
	{
		return new AudioClip { name = name };
	}

	public static AudioClip[] Clips(params string[] names)
	{
		AudioClip[] clips = new AudioClip[names.Length];
		for (int i = 0; i < names.Length; i++) clips[i] = Clip(names[i]);
		return clips;
	}

	/// <summary>An object with an AudioSource holding the clip, for background music.</summary>
	public static AudioSource Music(string name, GameObject parent, string clip)
	{
		AudioSource source = Obj(name, parent).AddComponent<AudioSource>();
		source.clip = Clip(clip);
		return source;
	}

	public static Camera Camera(string name, GameObject parent, float x = 0f, float y = 0f)
	{
		return Obj(name, parent, x, y).AddComponent<Camera>();
	}

	// ---- readers ----

	public static IEnumerable<GameObject> LiveObjects() { return Engine.Live(); }

	public static T FindComponent<T>() where T : class
	{
		foreach (GameObject go in Engine.Live())
		{
			T c = go.GetComponent<T>();
			if (c != null) return c;
		}
		return null;
	}

	public static string PathOf(GameObject go)
	{
		Transform p = go.transform.parent;
		return p == null ? go.name : PathOf(p.gameObject) + "/" + go.name;
	}

	/// <summary>What an object shows: texts, sprite name and alpha, slider value, a fighter's
	/// HP, x and clip, and [button] when clickable.</summary>
	public static string Describe(GameObject go)
	{
		StringBuilder sb = new StringBuilder();
		CultureInfo inv = CultureInfo.InvariantCulture;
		UILabel label = go.GetComponent<UILabel>();
		if (label != null) sb.Append(" \"").Append(label.text.Replace("\n", " | ")).Append('"');
		UISysFontLabel text = go.GetComponent<UISysFontLabel>();
		if (text != null) sb.Append(" \"").Append(text.Text.Replace("\n", " | ")).Append('"');
		UISprite sprite = go.GetComponent<UISprite>();
		if (sprite != null) sb.Append(" sprite ").Append(sprite.spriteName).Append(" alpha ").Append(sprite.alpha.ToString("0.##", inv));
		UISlider slider = go.GetComponent<UISlider>();
		if (slider != null) sb.Append(" slider ").Append(slider.sliderValue.ToString("0.00", inv));
		GObject fighter = go.GetComponent<GObject>();
		if (fighter != null) sb.Append(" hp ").Append(fighter.m_chp).Append('/').Append(fighter.m_mhp).Append(" x ").Append(((int)go.transform.position.x).ToString(inv));
		SpriteAnimation anim = go.GetComponent<SpriteAnimation>();
		if (anim != null && anim.current != null) sb.Append(" clip ").Append(anim.current.name);
		BoneAnimation bones = go.GetComponent<BoneAnimation>();
		if (bones != null && bones.current != null) sb.Append(" clip ").Append(bones.current);
		Collider collider = go.GetComponent<Collider>();
		if (collider != null && collider.enabled) sb.Append(" [button]");
		return sb.ToString();
	}
}
