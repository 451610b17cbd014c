/*
 * Plays whole scenes through UnityPlayer, from boot to ending. Each test starts a scene by index,
 * advances simulated seconds and taps objects by name. It then reads console lines such as
 * "[scene] n Name", "[sound] …" or "[url] …" to see what the game did. Wait times are chosen to
 * check a state just before and just after a transition.
 */
using UnityEngine;
using Xunit;

/// <summary>J1-J7 and J20: boot, logo, title, options, play, alerts, prologue and ending.</summary>
public class FrontTests : GameTest
{
	[Fact]
	public void J1_boot_reaches_the_title_through_the_logo()
	{
		Start(0);
		// Ten seconds are enough for both scene loads to be logged.
		Wait(10);
		Assert.Contains("[scene] 1 GameLogo", Output);
		Assert.Contains("[scene] 2 GameTitle", Output);
	}

	[Fact]
	public void J2_logo_loads_strings_and_tables_then_fades_to_the_title_after_four_seconds()
	{
		Start(1);
		// At 3.8 s the logo has loaded its data but not begun fading. By 4.1 s the fade runs while
		// scene 2 is still not loaded, and scene 2 loads by 5.7 s.
		Wait(3.8f);
		Assert.Contains("[billing] init", Output);
		Assert.Contains("[sound] logo", Output);
		Assert.Equal(8, SkillData.arrays.Count);
		Assert.Equal("The kingdom lived in peace for many years.", define.Instance.get_string(125));
		Assert.False(AutoFade.Instance.m_Fading);
		Wait(0.3f);
		Assert.True(AutoFade.Instance.m_Fading);
		Assert.DoesNotContain("[scene] 2", Output);
		Wait(1.6f);
		Assert.Contains("[scene] 2 GameTitle", Output);
	}

	/// <summary>The title after its fade-in, with the menu shown.</summary>
	void OpenMenu()
	{
		Start(2);
		// 2.2 s is past the title's fade-in, after which the prompt can be tapped.
		Wait(2.2f);
		Tap("butPressanytab");
	}

	[Fact]
	public void J3_title_fades_in_blinks_the_prompt_and_a_tap_shows_the_menu()
	{
		Start(2);
		Wait(1f);
		Assert.False(IsLive("butPressanytab"));
		Assert.False(IsLive("butGoPlay"));
		// Clickable gives null for an object that cannot take taps.
		Assert.Null(UnityPlayer.Clickable("butPressanytab"));
		Wait(1.2f);
		UISprite prompt = GameObject.Find("strPressanytab").GetComponent<UISprite>();
		// The prompt is hidden at 2.2 s and shown at 2.7 s, which is its blink.
		Assert.Equal(0f, prompt.alpha);
		Wait(0.5f);
		Assert.Equal(1f, prompt.alpha);
		Tap("butPressanytab");
		Assert.False(IsLive("butPressanytab"));
		Assert.True(IsLive("butOption") && IsLive("butGoPlay") && IsLive("butGoAliceLink"));
	}

	[Fact]
	public void J4_options_toggle_and_save_sound_and_music_and_go_back()
	{
		OpenMenu();
		Tap("butOption");
		Assert.False(IsLive("butGoPlay"));
		Tap("butOptionMember01");
		// The sound toggle is saved at once as 0, and its check mark object is removed.
		Assert.Equal(0, PlayerPrefs.GetInt("enablesound", 1));
		Assert.False(IsLive("checkSound"));
		Tap("butOptionMember02");
		Assert.Contains("[music] pause title_bgm", Output);
		Assert.Equal(0, PlayerPrefs.GetInt("enablemusic", 1));
		Tap("butOptionMember02");
		// The second music toggle resumes play, so the last output line is play.
		Assert.EndsWith("[music] play title_bgm", Output.TrimEnd());
		Tap("butBackOptionToMain");
		Assert.False(IsLive("butOptionMember01"));
		Assert.True(IsLive("butGoPlay"));

		// Restarting the title rereads options: sound stays off, and music, toggled twice, is on.
		Start(2);
		Assert.False(define._enablesound);
		Assert.True(define._enablemusic);
	}

	[Fact]
	public void J4_reset_asks_and_only_OK_restores_new_game_progress()
	{
		SaveProgress(1, 2, 500);
		OpenMenu();
		Tap("butOption");
		Tap("butOptionMember00");
		// While the confirm is open, the option buttons under it take no taps.
		Assert.Null(UnityPlayer.Clickable("butOptionMember01"));
		Tap("butResetNO");
		Assert.Equal(1, PlayerPrefs.GetInt("worldno", 0));
		Assert.NotNull(UnityPlayer.Clickable("butOptionMember01"));
		Tap("butOptionMember00");
		Tap("butResetOK");
		Assert.Equal(0, PlayerPrefs.GetInt("worldno", -1));
		Assert.Equal(0, PlayerPrefs.GetInt("coin", -1));
		Assert.False(IsLive("butResetOK"));
	}

	[Fact]
	public void J5_play_starts_the_prologue_on_a_new_game_and_the_link_opens_the_store()
	{
		OpenMenu();
		Tap("butGoAliceLink");
		Assert.Contains("[url] https://play.google.com/store/apps/details?id=com.elmeren.bloodygirl", Output);
		Tap("butGoPlay");
		Wait(1.6f);
		// Prefs were cleared, so this is a new game and play leads to the prologue, scene 6.
		Assert.Contains("[scene] 6 GamePrologue", Output);
	}

	[Fact]
	public void J5_play_goes_to_the_lobby_with_saved_progress()
	{
		// With stage 1 saved, play goes to the lobby instead.
		SaveProgress(0, 1, 0);
		OpenMenu();
		Tap("butGoPlay");
		Wait(1.6f);
		Assert.Contains("[scene] 3 GameLobby", Output);
	}

	[Fact]
	public void J6_escape_opens_one_quit_dialog_NO_closes_it_YES_quits()
	{
		OpenMenu();
		UnityPlayer.Key(KeyCode.Escape);
		UnityPlayer.Key(KeyCode.Escape);
		// Two Escape presses still leave one alert.
		Assert.Single(GameObject.FindGameObjectsWithTag("Untagged"), go => go.name == "butAlertYES");
		Assert.Equal("Are you sure quit?", TextOf("strComment"));
		Tap("butAlertNO");
		Assert.False(IsLive("butAlertYES"));
		UnityPlayer.Key(KeyCode.Escape);
		Tap("butAlertYES");
		Assert.Contains("[quit]", Output);
		Assert.True(UnityPlayer.Quit);
	}

	[Fact]
	public void J6_review_alert_YES_opens_the_store_and_records_the_review_NO_only_leaves()
	{
		// The saved prologue flag is read when the battle scene starts.
		define._prologue = 1;
		define.Instance.save_information();
		Start(4);
		Wait(0.1f);
		AlertWindow.create_alertviewWithType("review?", AlertWindow.AlertType.Alert_Review);
		Tap("butAlertNO");
		// NO starts a fade but records no review and logs no URL.
		Assert.True(AutoFade.Instance.m_Fading);
		Assert.Equal(0, PlayerPrefs.GetInt("review", 0));
		Assert.DoesNotContain("[url]", Output);

		Start(4);
		Wait(0.1f);
		AlertWindow.create_alertviewWithType("review?", AlertWindow.AlertType.Alert_Review);
		Tap("butAlertYES");
		Assert.Contains("[url] https://play.google.com/store/apps/details?id=com.elmeren.eternityhero&reviewId=0", Output);
		// YES logs the store URL, stores review as 1 and closes the alert without quitting.
		Assert.Equal(1, PlayerPrefs.GetInt("review", 0));
		Assert.False(IsLive("butAlertYES"));
		Assert.False(UnityPlayer.Quit);
	}

	[Fact]
	public void J7_prologue_pages_through_four_strings_then_loads_the_battle()
	{
		Start(6);
		Wait(0.1f);
		Assert.Equal(define.Instance.get_string(125), TextOf("strComment"));
		// Pages 1 to 3 each show string 125 + page, and prologue0 + page replaces the page before
		// it.
		for (int page = 1; page < 4; page++)
		{
			Tap("butNext");
			Assert.Equal(define.Instance.get_string(125 + page), TextOf("strComment"));
			Assert.True(IsLive("prologue0" + page));
			Assert.False(IsLive("prologue0" + (page - 1)));
		}
		Tap("butNext");
		// The fifth tap starts a loading fade to the battle scene.
		Assert.True(AutoFade.Instance.m_didCheckLoading);
		Wait(1.6f);
		Assert.Contains("[scene] 4 GameRuns", Output);
	}

	[Fact]
	public void J20_ending_shows_three_pages_the_end_text_then_the_title()
	{
		Start(5);
		Wait(0.1f);
		Assert.Equal(define.Instance.get_string(130), TextOf("strEnding"));
		// Each page holds about 7 s. The end text appears by 20.4 s, and the title loads by 28.1
		// s.
		Wait(7.1f);
		Assert.Equal(define.Instance.get_string(131), TextOf("strEnding"));
		Assert.Equal(1f, GameObject.Find("ending01").GetComponent<UISprite>().alpha);
		Wait(7.1f);
		Assert.Equal(define.Instance.get_string(132), TextOf("strEnding"));
		Assert.Equal(0f, GameObject.Find("endtext").GetComponent<UISprite>().alpha);
		Wait(6.1f);
		Assert.Equal(1f, GameObject.Find("endtext").GetComponent<UISprite>().alpha);
		Wait(7.7f);
		Assert.Contains("[scene] 2 GameTitle", Output);
	}
}
