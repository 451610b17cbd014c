/*
 * Scene changes with a fade. A singleton behaviour, made on first use and kept across loads.
 * LoadLevel fades to the color, loads the scene, fades back in, then tells the GameBasic on the
 * object tagged GameState that the fade ended; m_Fading stays true meanwhile, and a call made
 * while fading is ignored. m_didCheckLoading marks a loading screen that the scene draws.
 */
using UnityEngine;
using System.Collections;

public class AutoFade : MonoBehaviour
{
	private static AutoFade m_Instance = null;
	private Texture2D m_Texture;
	private string m_LevelName = "";
	private int m_LevelIndex = 0;
	public bool m_Fading = false;
	public bool m_didCheckLoading = false;

	public static AutoFade Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = (new GameObject("AutoFade")).AddComponent<AutoFade>();
			}
			return m_Instance;
		}
	}

	void Awake()
	{
		DontDestroyOnLoad(this);
		m_Instance = this;
		m_Texture = new Texture2D();
	}

	public static void DrawQuad(Color aColor, float aAlpha)
	{
		aColor.a = aAlpha;
		GUI.color = aColor;
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), Instance.m_Texture);
	}

	private IEnumerator Fade(float aFadeOutTime, float aFadeInTime, Color aColor)
	{
		float t = 0.0f;
		while (t < 1.0f)
		{
			yield return null;
			t = Mathf.Clamp01(t + Time.deltaTime / aFadeOutTime);
			DrawQuad(aColor, t);
		}
		if (m_LevelName != "")
			Application.LoadLevel(m_LevelName);
		else
			Application.LoadLevel(m_LevelIndex);
		while (t > 0.0f)
		{
			yield return null;
			t = Mathf.Clamp01(t - Time.deltaTime / aFadeInTime);
			DrawQuad(aColor, t);
		}
		m_Fading = false;
		GameObject state = GameObject.FindWithTag("GameState");
		if (state != null)
		{
			GameBasic scene = state.GetComponent<GameBasic>();
			if (scene != null) scene.did_fade_end();
		}
	}

	private void StartFade(float aFadeOutTime, float aFadeInTime, Color aColor)
	{
		m_Fading = true;
		StartCoroutine(Fade(aFadeOutTime, aFadeInTime, aColor));
	}

	public static void LoadLevel(string aLevelName, float aFadeOutTime, float aFadeInTime, Color aColor)
	{
		if (Instance.m_Fading) return;
		Instance.m_LevelName = aLevelName;
		Instance.StartFade(aFadeOutTime, aFadeInTime, aColor);
	}

	public static void LoadLevel(int aLevelIndex, float aFadeOutTime, float aFadeInTime, Color aColor)
	{
		if (Instance.m_Fading) return;
		Instance.m_LevelName = "";
		Instance.m_LevelIndex = aLevelIndex;
		Instance.StartFade(aFadeOutTime, aFadeInTime, aColor);
	}

	public void start_loading()
	{
		m_didCheckLoading = true;
	}

	public void stop_loading()
	{
		m_didCheckLoading = false;
	}
}
