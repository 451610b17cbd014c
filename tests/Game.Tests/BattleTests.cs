/*
 * Drives the battle scene end to end through the stub engine: each test sets static or saved game
 * state, starts a scene, advances game time with Wait or UnityPlayer.Hold, presses buttons by
 * name, then checks the printed output, which objects are live, fighter hit points and
 * PlayerPrefs. Battle is the usual entry point, and tests that change define fields, such as the
 * selected troops or skills, do so before calling it. Objects are looked up by their scene or
 * clone names, and fighters are read through their GObject or GSoldier components. Many waits are
 * placed just before and just after a game timer runs out, so the exact seconds in a test matter.
 */
using System;
using SmoothMoves;
using UnityEngine;
using Xunit;

public class BattleTests : GameTest
{
	/// <summary>Starts the battle as the lobby does, with saved progress at that stage and the
	/// tutorial already seen.</summary>
	static void Battle(int world, int stage)
	{
		define._prologue = 1;
		SaveProgress(world, stage, 0);
		GameRuns.m_worldno = world;
		GameRuns.m_stageno = stage;
		GameLobby.m_currentselect_zone = stage;
		// Scene index 4 is the battle scene, which the tutorial test sees logged as "4 GameRuns".
		Start(4);
		Wait(0.1f);
	}

	static bool WaitFor(Func<bool> done, float seconds)
	{
		// Steps a tenth of a second at a time until the condition holds or the time runs out, so 6
		// seconds allows at most 60 steps. Then it checks once more, so a condition met on the
		// last step still counts.
		for (float t = 0; t < seconds && !done(); t += 0.1f) Wait(0.1f);
		return done();
	}

	/// <summary>Waits for the button to show, then taps it.</summary>
	static void TapWhenReady(string name, float seconds)
	{
		Assert.True(WaitFor(() => Clickable(name), seconds), "no clickable " + name);
		Tap(name);
	}

	static float X(string name) { return GameObject.Find(name).transform.position.x; }
	static GObject Fighter(string name) { return GameObject.Find(name).GetComponent<GObject>(); }
	static bool Clickable(string name) { return UnityPlayer.Clickable(name) != null; }
	/// <summary>
	/// Passes an int, so the message goes to the receiver that takes the damage amount.
	/// </summary>
	static void HitHome(int damage) { GameObject.Find("EnemyHomes").SendMessage("set_damage", damage); }

	/// <summary>The fade (1.5 s) ends in that scene.</summary>
	void AssertLoads(string scene)
	{
		// Waits 1.6 s, a little longer than the 1.5 s fade, so the new scene has already been
		// announced.
		Wait(1.6f);
		Assert.Contains("[scene] " + scene, Output);
	}

	static GSoldier[] Soldiers(string tag)
	{
		GSoldier[] all = Array.ConvertAll(GameObject.FindGameObjectsWithTag(tag), go => go.GetComponent<GSoldier>());
		// Drops tagged objects that have no GSoldier, and also the enemy home, so only units
		// remain.
		return Array.FindAll(all, soldier => soldier != null && !(soldier is GEnemyHome));
	}

	static GSoldier FirstOf(string tag)
	{
		GSoldier[] soldiers = Soldiers(tag);
		// Gives null when there is none yet, so WaitFor can poll for a unit to appear.
		return soldiers.Length > 0 ? soldiers[0] : null;
	}

	[Fact]
	public void J15_start_reads_the_stage_and_shows_the_selected_troops_and_skills()
	{
		define._selected_army[2] = 2;
		define._selected_skill[1] = 6;
		Battle(1, 2);
		Assert.Contains("[log] world no: 1, wave: 2", Output);
		// 540 is the expected hit points of the home at world 1, stage 2.
		Assert.Equal(540, Fighter("EnemyHomes").m_chp);
		Assert.True(IsLive("sliderArmy00") && IsLive("sliderArmy02"));
		Assert.False(IsLive("sliderArmy01") || IsLive("butCreateArmy00"));
		Assert.Equal("army01_0@2x", GameObject.Find("sliderArmy02").GetComponentInChildren<UISprite>().spriteName);
		Assert.Equal("skill06_1@2x", GameObject.Find("butSkill01").GetComponent<UIImageButton>().normalSprite);
		Assert.False(IsLive("Tutorial00"));
		Assert.Equal(100, Fighter("Player").m_chp);
	}

	[Fact]
	public void J15_first_play_shows_two_tutorial_pages_with_the_game_paused()
	{
		// Starts at scene 6 instead of going through Battle, so _prologue keeps its default and
		// the tutorial appears. Four taps on butNext and 3.5 s of waiting then reach the battle
		// scene.
		GameRuns.m_worldno = GameRuns.m_stageno = 0;
		Start(6);
		Wait(0.1f);
		for (int i = 0; i < 4; i++) Tap("butNext");
		Wait(3.5f);
		Assert.Contains("[scene] 4 GameRuns", Output);
		Assert.True(IsLive("Tutorial00"));
		Assert.Equal(define.Instance.get_string(134), TextOf("strTutorial00"));
		Assert.Equal(0f, Time.timeScale);
		Assert.False(Clickable("butPause"));
		Assert.Equal(1, PlayerPrefs.GetInt("prologue", 0));
		Tap("butTutorialNext00");
		Assert.False(IsLive("Tutorial00"));
		Assert.Equal(define.Instance.get_string(142), TextOf("strTutorial13"));
		Assert.Equal(0f, Time.timeScale);
		Tap("butTutorialNext01");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(IsLive("Tutorial01"));
		Assert.True(Clickable("butPause"));
	}

	[Fact]
	public void J16_a_troop_fights_a_spawned_enemy_and_the_hero_picks_up_its_gold()
	{
		define._point = 1; // the drop table's next entry is gold
		Battle(0, 0);
		TapWhenReady("butCreateArmy00", 5);
		GSoldier troop = FirstOf("Army");
		// A new troop appears at x = -60.
		Assert.Equal(-60, (int)troop.transform.position.x);
		Assert.True(WaitFor(() => FirstOf("Mob") != null, 6));
		GSoldier enemy = FirstOf("Mob");
		Assert.True(WaitFor(() => enemy.m_chp <= 0, 40));
		Assert.True(troop.m_chp < troop.m_mhp);
		Assert.True(IsLive("dropitem_gold@2x(Clone)"));
		// Walks right 0.2 s at a time, at most 50 times, until the hero is within 60 units left of
		// the gold.
		for (int i = 0; i < 50 && X("Player") < X("dropitem_gold@2x(Clone)") - 60; i++) UnityPlayer.Hold("butMoveRight", 0.2f);
		Assert.True(WaitFor(() => GameRuns.m_takeGold == 10, 3));
		Assert.Contains("[sound] take_gold", Output);
	}

	[Fact]
	public void J17_the_hero_walks_attacks_with_a_cool_down_and_casts_thunder()
	{
		define._selected_skill[1] = 6;
		Battle(0, 0);
		UnityPlayer.Hold("butMoveRight", 1f);
		// One second of walking should put the hero between 320 and 360.
		Assert.InRange(X("Player"), 320f, 360f);
		Assert.True(X("Camera2DLayer02") > 240f);
		Assert.Equal(X("Camera2DLayer02"), X("CameraLine00"));
		TapWhenReady("butAttack", 2);
		Assert.Equal("Heroattack", GameObject.Find("Player").GetComponent<BoneAnimation>().current);
		// Checks the attack cool-down from both sides: the button is still hidden at 1.8 s and
		// back by 2.1 s.
		Wait(1.8f);
		Assert.False(IsLive("butAttack"));
		Wait(0.3f);
		Assert.True(IsLive("butAttack"));
		UnityPlayer.Hold("butMoveRight", 6f);
		// Six more seconds end exactly at 1150, so the hero is held at that point.
		Assert.Equal(1150f, X("Player"));
		Assert.True(WaitFor(() => Clickable("butSkill01"), 12));
		Wait(0.1f);
		int hp = Fighter("EnemyHomes").m_chp;
		Tap("butSkill01");
		Wait(1.5f);
		Assert.Contains("[sound] skill_dragonpower_thunder", Output);
		// The thunder skill takes exactly 60 from the home.
		Assert.Equal(hp - 60, Fighter("EnemyHomes").m_chp);
	}

	[Fact]
	public void The_bread_store_skill_leaves_the_hero_free_to_move()
	{
		define._selected_skill[0] = 3;
		Battle(0, 0);
		TapWhenReady("butSkill00", 11);
		UnityPlayer.Hold("butMoveRight", 1f);
		Assert.True(X("Player") > 300f);
	}

	[Fact]
	public void A_bomb_hurts_up_to_three_enemies_near_where_it_lands()
	{
		Battle(0, 0);
		GameObject state = GameObject.FindWithTag("GameState");
		int goblin = 0; // a literal 0 would pick the SendMessageOptions overload
		for (int i = 0; i < 5; i++) state.SendMessage("create_enemy", goblin);
		GSoldier[] goblins = Soldiers("Mob");
		for (int i = 0; i < 5; i++)
		{
			goblins[i].m_speed = 0;
			// Goblin 0 is placed far away at 900 and the other four at 500. With speed 0, none of
			// them moves.
			goblins[i].transform.position = new Vector3(i == 0 ? 900 : 500, goblins[i].transform.position.y, 0);
		}
		GameObject bomb = GameRuns.find_charobj("prefabs/bomb@2x");
		bomb.transform.position = new Vector3(200, 100, 0);
		bomb.SendMessage("set_target", goblins[1]);
		bomb.SendMessage("set_atkpoint", 5);
		Wait(1f);
		// The bomb lands near goblin 1, and goblins 1 to 3 each lose 5. Goblin 4 is also at 500
		// but is spared by the limit of three, and goblin 0 is out of reach.
		Assert.Equal(new[] { 0, 5, 5, 5, 0 }, Array.ConvertAll(goblins, g => g.m_mhp - g.m_chp));
	}

	[Fact]
	public void An_enemy_healer_heals_a_hurt_ally_ahead_of_it()
	{
		Battle(0, 0);
		int goblin = 0;
		for (int i = 0; i < 2; i++) GameObject.FindWithTag("GameState").SendMessage("create_enemy", goblin);
		GSoldier[] mobs = Soldiers("Mob");
		mobs[1].m_style = 3;	// a healer, as the troop table's priests
		mobs[1].m_range = 180f;
		for (int i = 0; i < 2; i++)
		{
			mobs[i].m_speed = 0;
			// The healer at 1100 is 100 behind the hurt goblin at 1000, within its 180 range.
			mobs[i].transform.position = new Vector3(1000 + 100 * i, mobs[i].transform.position.y, 0);
		}
		mobs[0].m_chp = mobs[0].m_mhp / 2;
		Wait(3f);
		Assert.True(mobs[0].m_chp > mobs[0].m_mhp / 2);
	}

	[Fact]
	public void Flags_add_and_clear_only_the_bits_given()
	{
		// A bare object outside any scene is enough to test the flag bit helpers.
		GObject fighter = new GameObject("fighter").AddComponent<GObject>();
		fighter.m_flag = GObject.EF_BLOW;
		fighter.addFlag(GObject.EF_BLOW | GObject.EF_KNOCKDOWN);
		Assert.Equal(GObject.EF_BLOW | GObject.EF_KNOCKDOWN, fighter.m_flag);
		fighter.popFlag(GObject.EF_BLOW | GObject.EF_BLOWPER);
		Assert.Equal(GObject.EF_KNOCKDOWN, fighter.m_flag);
		// setFlag combines bits like addFlag: EF_BLOW merged with EF_BLOW | EF_KNOCKDOWN gives
		// both bits.
		Assert.Equal(GObject.EF_BLOW | GObject.EF_KNOCKDOWN, define.setFlag(GObject.EF_BLOW, GObject.EF_BLOW | GObject.EF_KNOCKDOWN));
	}

	[Fact]
	public void J18_a_destroyed_home_shows_the_gold_and_ok_saves_coins_and_progress()
	{
		Battle(0, 0);
		Wait(1f);
		GameRuns.m_takeGold = 10; // as if picked up
		HitHome(300);
		Wait(0.1f);
		// 300 damage empties the home's slider at world 0, stage 0.
		Assert.Equal(0f, GameObject.Find("sliderEnemyHome").GetComponent<UISlider>().sliderValue);
		TapWhenReady("butResultClearOK", 15);
		Assert.Contains("[sound] home_destroyed", Output);
		Assert.False(IsLive("homedamage@2x(Clone)")); // the hit effect played once and went
		Assert.Equal("10", TextOf("strTakeGold"));
		Assert.Equal("100", TextOf("strBonusGold"));
		// The total is the 10 taken plus the 100 bonus, and the same 110 is saved as coins.
		Assert.Equal("110", TextOf("strTotalGold"));
		Assert.Equal(110, PlayerPrefs.GetInt("coin", 0));
		// Stage 1 is saved as the next stage to play.
		Assert.Equal(1, PlayerPrefs.GetInt("stageno", 0));
		AssertLoads("3 GameLobby");
	}

	[Fact]
	public void J19_pause_stops_time_toggles_are_saved_and_quit_returns_to_the_lobby()
	{
		Battle(0, 0);
		Wait(1f);
		Tap("butPause");
		Assert.Equal(0f, Time.timeScale);
		Assert.False(Clickable("butPause"));
		Tap("butInPauseSound");
		// The default of 1 means a missing key would fail the check, so the toggle must have
		// written 0.
		Assert.Equal(0, PlayerPrefs.GetInt("enablesound", 1));
		Tap("butInPauseMusic");
		Assert.Contains("[music] pause battle_bgm", Output);
		Assert.Equal(0, PlayerPrefs.GetInt("enablemusic", 1));
		Tap("butInPauseResume");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(IsLive("PanelPause"));
		Tap("butPause");
		Tap("butInPauseQuit");
		// Quitting from the pause panel puts time back to normal speed before the lobby loads.
		Assert.Equal(1f, Time.timeScale);
		AssertLoads("3 GameLobby");
	}

	[Fact]
	public void J6_escape_in_battle_opens_one_quit_alert()
	{
		Battle(0, 0);
		UnityPlayer.Key(KeyCode.Escape);
		UnityPlayer.Key(KeyCode.Escape);
		// Two presses of Escape still leave only one alert window.
		Assert.Single(Array.FindAll(GameObject.FindGameObjectsWithTag("Untagged"), go => go.name == "alertwindow@2x(Clone)"));
		Tap("butAlertNO");
		Assert.False(IsLive("alertwindow@2x(Clone)"));
	}

	[Fact]
	public void The_last_stand_leaves_1_HP_once_then_death_fails_saves_and_returns_to_the_lobby()
	{
		Battle(0, 0);
		Wait(0.5f);
		define._coin = 77;
		GameObject hero = GameObject.Find("Player");
		hero.SendMessage("set_damage", 500);
		Assert.Equal(1, Fighter("Player").m_chp);
		Wait(0.5f);
		hero.SendMessage("set_damage", 500);
		// A second 500 hit half a second later still leaves 1 HP. A hit a further second on kills,
		// so the protection lasts for a while after it triggers.
		Assert.Equal(1, Fighter("Player").m_chp);
		Wait(1f);
		hero.SendMessage("set_damage", 500);
		Assert.Equal(0, Fighter("Player").m_chp);
		Wait(1.2f);
		Assert.True(IsLive("failtext"));
		Assert.True(WaitFor(() => GameRuns.m_state == GameRuns.GameState.BFailed, 4));
		// The 77 coins set before dying are saved unchanged, so failing adds no reward.
		Assert.Equal(77, PlayerPrefs.GetInt("coin", 0));
		AssertLoads("3 GameLobby");
	}

	[Fact]
	public void The_home_starts_a_rush_on_crossing_70_then_40_percent()
	{
		Battle(0, 0);
		Wait(0.5f);
		HitHome(89);
		Assert.Equal(0, GEnemyHome.m_rush_specialtime);
		// With the 300 HP implied by the clear test, 89 damage leaves 211, above 70%. One more
		// leaves 210, exactly 70%, which starts the first rush. The second pair leaves 121 and
		// then 120, which is 40%.
		HitHome(1);
		Assert.Equal(1, GEnemyHome.m_rush_specialtime);
		Wait(0.1f);
		Assert.Contains("[sound] wave", Output);
		// Reset to 0 so the second rush shows as 2 rather than being mixed up with the first.
		GEnemyHome.m_rush_specialtime = 0;
		HitHome(89);
		Assert.Equal(0, GEnemyHome.m_rush_specialtime);
		HitHome(1);
		Assert.Equal(2, GEnemyHome.m_rush_specialtime);
		Assert.Equal(100f, GameRuns.m_timer_raid);
	}

	[Fact]
	public void A_troop_button_shows_only_when_cooled_down_and_affordable()
	{
		Battle(0, 0);
		Wait(3.2f);
		Assert.Equal(1f, GameObject.Find("sliderArmy00").GetComponent<UISlider>().sliderValue);
		// At 3.2 s the slider is full but the button stays hidden because bread is short. By 3.6 s
		// it shows.
		Assert.False(IsLive("butCreateArmy00")); // 2 bread, 3 needed
		Wait(0.4f);
		Assert.True(IsLive("butCreateArmy00"));
		Wait(6f);
		Tap("butCreateArmy00");
		Wait(2.8f);
		// With bread enough, the button is hidden for the troop cool-down: still hidden at 2.8 s
		// after the tap, back by 3.1 s.
		Assert.False(IsLive("butCreateArmy00")); // bread enough, cooling down
		Wait(0.3f);
		Assert.True(IsLive("butCreateArmy00"));
	}

	[Fact]
	public void A_boss_blocks_the_hero_and_its_death_destroys_the_home()
	{
		Battle(0, 5);
		Assert.True(WaitFor(() => GPlayer.m_bossclr != null, 6));
		GameObject boss = GPlayer.m_bossclr.gameObject;
		Assert.Equal("m05@2x(Clone)", boss.name);
		UnityPlayer.Hold("butMoveRight", 7f);
		// After seven seconds of walking, the hero is still left of the boss.
		Assert.True(X("Player") < boss.transform.position.x);
		boss.SendMessage("set_damage", 10000);
		Assert.True(WaitFor(() => Fighter("EnemyHomes").m_chp == 0, 3));
		Assert.Equal(1, GameRuns.m_iskilledBoss);
		// The boss reference is cleared once the boss dies.
		Assert.Null(GPlayer.m_bossclr);
	}

	[Fact]
	public void Clearing_a_worlds_last_stage_shows_world_clear_and_the_last_world_loads_the_ending()
	{
		Battle(0, 5);
		HitHome(1000);
		TapWhenReady("butResultClearOK", 15);
		Assert.True(IsLive("worldclear00"));
		Assert.False(IsLive("worldclear01"));
		// Stage 5 is the last of world 0, so clearing it saves world 1, stage 0.
		Assert.Equal(1, PlayerPrefs.GetInt("worldno", 0));
		Assert.Equal(0, PlayerPrefs.GetInt("stageno", -1));
		Tap("butWorldClearOK");
		AssertLoads("3 GameLobby");

		Battle(4, 5);
		HitHome(2000);
		TapWhenReady("butResultClearOK", 15);
		AssertLoads("5 GameEnding");
		// Clearing world 4 loads the ending and keeps 4 as the saved world.
		Assert.Equal(4, PlayerPrefs.GetInt("worldno", 0));
	}
}
