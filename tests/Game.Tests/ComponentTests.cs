/*
 * Runs single components outside any scene, using the shared Engine and UnityPlayer clock. Each
 * test builds bare GameObjects and adds a component with the fields its code reads. It then
 * advances frames or seconds and checks positions, alpha, text or relayed messages. The base
 * GameTest constructor runs first, so prefs are cleared and output is captured before
 * Engine.Reset(1).
 */
using System;
using EasyMotion2D;
using UnityEngine;
using Xunit;

/// <summary>J22: components no scene uses, set up as their headers say.</summary>
public class ComponentTests : GameTest
{
	public ComponentTests() { Engine.Reset(1); }

	/// <summary>
	/// Cameras sit at z 0, so the shake and viewport checks can compare exact Vector3 and Rect
	/// values.
	/// </summary>
	static Camera MakeCamera(string name, float x, float y)
	{
		Camera cam = new GameObject(name).AddComponent<Camera>();
		cam.transform.position = new Vector3(x, y, 0);
		return cam;
	}

	[Fact]
	public void Progress_bar_starts_empty_and_holds_its_clip_still_at_the_clamped_time()
	{
		GameObject go = new GameObject("bar");
		go.AddComponent<SpriteAnimation>();
		GProgressBar bar = go.AddComponent<GProgressBar>();
		// After one frame, the bar's "progress" state must be the current clip and must be held at
		// time 0.
		Engine.Frame();
		SpriteAnimationState state = bar.progressBarAnimation["progress"];
		Assert.Same(state, bar.progressBarAnimation.current);
		Assert.Equal(0f, state.normalizedTime);
		bar.Progress = 0.25f;
		Engine.Frame();
		Assert.Equal(0.25f, state.normalizedTime, 3);
		bar.Progress = -0.2f;
		// No frame runs between the set and the check, so the setter itself must write the clamped
		// value: -0.2 lands at 0 at once.
		Assert.Equal(0f, state.normalizedTime);
	}

	[Fact]
	public void White_flash_blinks_every_three_tenths_of_a_second_or_fades_in_and_goes()
	{
		GameObject go = new GameObject("flash");
		SpriteRenderer sprite = go.AddComponent<SpriteRenderer>();
		go.AddComponent<WhiteFlash>();
		// Mode 0 toggles alpha: off at 0.2 s, on at 0.4 s and off again at 0.7 s, which fits a
		// flip every 0.3 s.
		go.SendMessage("createflash", 0);
		UnityPlayer.Wait(0.2f);
		Assert.Equal(0f, sprite.color.a);
		UnityPlayer.Wait(0.2f);
		Assert.Equal(1f, sprite.color.a);
		UnityPlayer.Wait(0.3f);
		Assert.Equal(0f, sprite.color.a);

		GameObject fade = new GameObject("fade");
		sprite = fade.AddComponent<SpriteRenderer>();
		fade.AddComponent<WhiteFlash>();
		// Mode 1 fades in instead: alpha is about half at 0.5 s, and by 1.1 s the object is gone.
		fade.SendMessage("createflash", 1);
		UnityPlayer.Wait(0.5f);
		Assert.InRange(sprite.color.a, 0.4f, 0.6f);
		UnityPlayer.Wait(0.6f);
		Assert.False(IsLive("fade"));
	}

	[Fact]
	public void A_new_message_box_replaces_the_open_one()
	{
		Engine.RegisterPrefab("panel/PanelMessagebox", () =>
		{
			GameObject panel = new GameObject("PanelMessagebox");
			UIPanelMessagebox box = panel.AddComponent<UIPanelMessagebox>();
			box.m_strMessage = Kit.Text("strMessage", panel);
			box.m_BtnYes = Kit.Obj("butYes", panel);
			box.m_BtnNo = Kit.Obj("butNo", panel);
			return panel;
		});
		Transform root = new GameObject("root").transform;
		UIPanelMessagebox.ShowMessagebox(root, "first");
		Engine.Frame();
		UIPanelMessagebox.ShowMessagebox(root, "second");
		Engine.Frame();
		Assert.Equal("second", TextOf("strMessage"));
		UIPanelMessagebox.ShowMessagebox(root, "third");
		Engine.Frame();
		// Counting untagged objects whose name starts with PanelMessagebox also catches clones.
		// Exactly one after three calls means each call removed the earlier panel.
		Assert.Single(Array.FindAll(GameObject.FindGameObjectsWithTag("Untagged"), go => go.name.StartsWith("PanelMessagebox")));
		Assert.Equal("third", TextOf("strMessage"));
	}

	[Fact]
	public void Bezier_3d_returns_its_point_in_the_first_argument()
	{
		Vector3 point = Vector3.zero;
		// A quadratic Bezier at t 0.5 weights the points 0.25, 0.5 and 0.25: x is 0+2+2 = 4, y is
		// 0+4+0 = 4 and z is 0+1+1 = 2.
		define.Instance.GetBezierCurv3D(ref point, new Vector3(0, 0, 0), new Vector3(4, 8, 2), new Vector3(8, 0, 4), 0.5f);
		Assert.Equal(new Vector3(4, 4, 2), point);
	}

	[Fact]
	public void Camera_shake_offsets_both_cameras_then_puts_them_back()
	{
		Camera a = MakeCamera("a", 10, 20), b = MakeCamera("b", 100, 200);
		CameraShake shake = new CameraShake();
		shake.initialize(a, b, 1);
		Assert.False(shake.updae_timer());
		// The first tick moves each camera by (-2, -4, 0) from where it started and reports that
		// it is not finished.
		Assert.Equal(new Vector3(8, 16, 0), a.transform.position);
		Assert.Equal(new Vector3(98, 196, 0), b.transform.position);
		int steps = 1;
		while (!shake.updae_timer()) steps++;
		// steps counts the calls that returned false: the first one plus four in the loop, so the
		// sixth call is the first to return true.
		Assert.Equal(5, steps);
		Assert.Equal(new Vector3(10, 20, 0), a.transform.position);
		// Once finished, the timer keeps returning true.
		Assert.True(shake.updae_timer());
	}

	[Fact]
	public void Viewport_fits_the_camera_between_its_two_markers()
	{
		Camera source = MakeCamera("source", 0, 0);
		Camera view = MakeCamera("view", 0, 0);
		UIViewport viewport = view.gameObject.AddComponent<UIViewport>();
		viewport.sourceCamera = source;
		viewport.topLeft = new GameObject("tl").transform;
		viewport.topLeft.position = new Vector3(96, 320, 0);
		viewport.bottomRight = new GameObject("br").transform;
		viewport.bottomRight.position = new Vector3(480, 64, 0);
		viewport.fullSize = 2f;
		Engine.Frame();
		// The markers span 384 by 256 units, and both sides of the rect come out at 0.4. The size
		// 0.8 equals fullSize 2 times that 0.4.
		Assert.Equal(new Rect(0.1f, 0.1f, 0.4f, 0.4f), view.rect);
		Assert.Equal(0.8f, view.orthographicSize, 4);
	}

	class Recorder : MonoBehaviour
	{
		public string log = string.Empty;
		/// <summary>
		/// These handlers are reached only through SendMessage, which finds private methods by
		/// name.
		/// </summary>
		void OnClickButtonUp(string type) { log += "up:" + type + " "; }
		void OnClickButtonDown(string type) { log += "down:" + type + " "; }
	}

	[Fact]
	public void Button_relays_clicks_by_name_except_while_fading()
	{
		Recorder player = new GameObject("Player").AddComponent<Recorder>();
		GameObject state = new GameObject("GameState");
		state.tag = "GameState";
		Recorder scene = state.AddComponent<Recorder>();
		GameObject button = new GameObject("butTest");
		button.AddComponent<UIImageButton>().target = new GameObject("Sprite").AddComponent<UISprite>();
		button.AddComponent<GameButtonClick>();
		Engine.Frame();
		button.SendMessage("OnPress", true);
		button.SendMessage("OnClick");
		Assert.Equal("down:butTest up:butTest ", player.log);
		// The object named Player gets both press and release, and the GameState-tagged object
		// gets only the release. Each call carries the button's name.
		Assert.Equal("up:butTest ", scene.log);

		AutoFade.LoadLevel(0, 1f, 1f, Color.black);
		// While AutoFade is mid-fade the click is dropped, so the scene log stays as it was.
		button.SendMessage("OnClick");
		Assert.Equal("up:butTest ", scene.log);
	}
}
