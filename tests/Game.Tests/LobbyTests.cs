/*
 * Drives the lobby scene from saved progress. Each test writes world, stage and coins to prefs,
 * starts scene 3 and taps through world maps, unlock notices, shop tabs, cash purchases and
 * alerts. It checks labels, sprites, console lines and the prefs the lobby writes. Static fields
 * such as GameRuns.m_battleclear, m_worldno and define.tstore outlive a test, so each test either
 * expects the lobby to clear them or resets them itself.
 */
using UnityEngine;
using Xunit;

public class LobbyTests : GameTest
{
	static void Lobby(int world, int stage, int coin)
	{
		SaveProgress(world, stage, coin);
		Start(3);
		// 0.1 s lets the lobby run its start-up, including any unlock notice for the saved stage.
		Wait(0.1f);
	}

	static string SpriteOf(string name) { return GameObject.Find(name).GetComponent<UISprite>().spriteName; }
	/// <summary>
	/// -1 marks a key that was never written, so it can be told apart from a stored 0.
	/// </summary>
	static int Saved(string key) { return PlayerPrefs.GetInt(key, -1); }

	[Fact]
	public void J8_lobby_start_shows_the_coins_and_locks_the_worlds_past_progress()
	{
		Lobby(1, 2, 1000000);
		// A million coins display as 999999.
		Assert.Equal("999999", TextOf("strGold"));
		Assert.False(IsLive("worldlock01"));
		Assert.True(IsLive("worldlock02") && IsLive("worldlock04"));
		Tap("butWorld02");
		// A locked world plays the denied sound and opens no popup.
		Assert.Contains("[sound] denied", Output);
		Assert.False(IsLive("WorldPopup02"));
	}

	[Fact]
	public void J8_reaching_a_skill_stage_unlocks_and_selects_the_skill_with_a_notice()
	{
		Lobby(0, 2, 0);
		Assert.Equal("Thrown Sword", TextOf("strUnlockNotifyName"));
		Assert.Equal("skill02_1@2x", SpriteOf("unlockNotifyPortrait"));
		// Stage 2 of world 0 unlocks skill 2 at level 1 and puts it in the second selected-skill
		// slot.
		Assert.Equal(1, Saved("alice_skillLv02"));
		Assert.Equal(2, Saved("selected_skill1"));
		Tap("butExitUnlockNotify");
		Assert.False(IsLive("strUnlockNotifyName"));
		Tap("butWorld00");
		// Once the notice is closed, the world popup opens on tap.
		Assert.True(IsLive("WorldPopup00"));
	}

	[Fact]
	public void J8_reaching_a_troop_stage_unlocks_the_slot_and_selects_that_troop()
	{
		Lobby(3, 1, 0);	// slot 7 holds troop 9, Fire Archer
		Assert.Equal("Fire Archer", TextOf("strUnlockNotifyName"));
		Assert.Equal("army09_1@2x", SpriteOf("unlockNotifyPortrait"));
		Assert.Equal(1, Saved("armyLv07"));
		// 10 is the value _armyindex holds for slot 7 by default, in {1,2,3,4,5,6,8,10,11}.
		Assert.Equal(10, Saved("selected_army01"));
	}

	[Fact]
	public void J8_J11_a_hero_stage_opens_the_choice_and_OK_puts_the_second_hero_in_the_slot()
	{
		Lobby(0, 4, 0);
		Assert.Equal("Priest", TextOf("strUnlockName1"));
		Assert.Equal("Druid", TextOf("strUnlockName2"));
		// The hero choice has no exit button, so a hero must be picked.
		Assert.False(IsLive("butExitUnlockHero"));
		Tap("butUnlockHeroType01");
		Assert.Equal("herochoice01_0@2x", GameObject.Find("butUnlockHeroType01").GetComponent<UIImageButton>().target.spriteName);
		Tap("butUnlockHeroOK");
		Assert.Equal(1, Saved("armyLv05"));
		// Slot 5 changes from its default 6 to 7 and becomes level 1.
		Assert.Equal(7, Saved("armyindex05"));
		Assert.False(IsLive("strUnlockName1"));
		Tap("butWorld00");
	}

	[Fact]
	public void J8_a_world_clear_shows_the_weapon_unlock_once()
	{
		GameRuns.m_battleclear = true;
		Lobby(1, 0, 0);
		Assert.Equal("weaponunlock00@2x", SpriteOf("unlockWeapon"));
		// The lobby clears the flag, so the weapon notice shows only once.
		Assert.False(GameRuns.m_battleclear);
		Tap("butExitUnlockNotify");
		Assert.False(IsLive("unlockWeapon"));
		Tap("butWorld01");
	}

	[Fact]
	public void J9_world_stage_confirm_and_battle_ready_start_the_battle_of_that_stage()
	{
		Lobby(1, 2, 0);
		Tap("butWorld01");
		Assert.True(IsLive("butZone02") && IsLive("flag01"));
		// With stage 2 saved, zones up to 02 show, but zone 03 and its flag do not.
		Assert.False(IsLive("butZone03") || IsLive("flag02"));
		Tap("butZone02");
		// NO closes the confirm, so the zone can be tapped again.
		Tap("butBattleNO");
		Tap("butZone02");
		// World 1 stage 2 shows as 2-3, with both counted from 1.
		Assert.Equal("2-3", TextOf("strStageNo"));
		Tap("butBattleOK");
		Assert.Null(UnityPlayer.Clickable("butReadyArmy00"));	// already selected
		Tap("butSelectedArmy00");
		Tap("butGoToBattle");
		Assert.Contains("You need to select some army.", Output);
		Tap("butReadyArmy00");
		Tap("butSelectedSkill00");
		Tap("butGoToBattle");
		Assert.Contains("You need to select some skill.", Output);
		// Neither refusal starts a fade.
		Assert.False(AutoFade.Instance.m_Fading);
		Tap("butReadySkill00");
		Tap("butGoToBattle");
		// A fade that loads a scene means the battle is on its way, and the chosen stage sits in
		// the GameRuns statics.
		Assert.True(AutoFade.Instance.m_Fading && AutoFade.Instance.m_didCheckLoading);
		Assert.Equal(1, GameRuns.m_worldno);
		Assert.Equal(2, GameRuns.m_stageno);
		Assert.Equal(1, Saved("selected_army00"));
		Assert.Equal(1, Saved("selected_skill0"));
		Wait(2);
		Assert.Contains("[scene] 4 GameRuns", Output);
		GameRuns.m_worldno = GameRuns.m_stageno = 0;	// static: leave no stage for the next test
	}

	[Fact]
	public void J10_tabs_list_skills_weapons_and_troops()
	{
		Lobby(1, 2, 0);
		Tap("butGoShop");
		Assert.Equal("Lv1", TextOf("skillstr04"));
		Assert.Equal("300", TextOf("skillstr06"));
		Assert.Equal("Unlock 1-3", TextOf("skillstr07"));
		Tap("butTab01");
		Assert.Equal("Iron Sword", TextOf("weaponname00"));
		Assert.Equal("2000", TextOf("weaponstr02"));
		Assert.False(IsLive("butitem02"));	// Flame Blade opens in world 3
		Tap("butTab02");
		Assert.Equal("Lv 1", TextOf("armystr02"));
		Assert.Equal("150", TextOf("armystr03"));
		Assert.Equal("Unlock 1-2", TextOf("armystr06"));
		Assert.Equal("HERO", TextOf("armyname05"));
	}

	[Fact]
	public void J10_upgrades_spend_coins_and_save_skill_and_troop_levels()
	{
		Lobby(0, 0, 5000);
		Tap("butGoShop");
		Tap("butitem01");
		// Skill 1 at level 1 costs 300, and 5000 − 300 leaves 4700.
		Assert.Equal("300", TextOf("strUpgradePrice"));
		Tap("butUpgradeOK");
		Assert.Equal("4700", TextOf("strGold"));
		Assert.Equal("Lv2", TextOf("skillstr04"));
		Assert.Equal(2, Saved("alice_skillLv01"));
		Tap("butTab02");
		Tap("butitem00");
		Tap("butUpgradeOK");
		Assert.Equal(2, Saved("armyLv00"));
		// Troop 0's upgrade costs 150, so 4700 − 150 = 4550.
		Assert.Equal(4550, Saved("coin"));
		Assert.Contains("[sound] upgrade", Output);
	}

	[Fact]
	public void J10_an_upgrade_with_too_few_coins_is_denied()
	{
		Lobby(0, 0, 100);
		Tap("butGoShop");
		Tap("butitem01");
		Tap("butUpgradeOK");
		Assert.Contains("[sound] denied", Output);
		// 100 is below the 300 price, so the level stays 1, the coins are unchanged and the dialog
		// closes.
		Assert.Equal(1, Saved("alice_skillLv01"));
		Assert.Equal("100", TextOf("strGold"));
		Assert.False(IsLive("butUpgradeOK"));
	}

	[Fact]
	public void J12_player_info_shows_attack_and_hp_with_the_weapon()
	{
		define._useweapon = 1;	// Iron Sword: +15% attack, +20 HP
		define._weaponLv[1] = 1;
		Lobby(1, 2, 0);
		Tap("butGoShop");
		Tap("butShowHeroInfo");
		Assert.Equal("Arden", TextOf("strPlayerName"));
		Assert.Equal(define.Instance.get_string(1), TextOf("strPlayerComment"));
		// _useweapon is set before the scene starts, so the info panel shows attack and HP with
		// the weapon applied.
		Assert.Equal("11", TextOf("strPlayerAtk"));
		Assert.Equal("120", TextOf("strPlayerHp"));
		Tap("butExitPlayerInfo");
		Tap("butTab01");
	}

	[Fact]
	public void J13_an_unpaid_gold_pack_closes_the_cash_shop_without_coins()
	{
		Lobby(0, 0, 0);
		Tap("butGoShop");
		Tap("butGetMore");
		Tap("butCashGold00");
		// An unpaid purchase only logs a line; the cash shop closes and the coins stay at 0.
		Assert.Contains("[billing] purchase com.enternityhero.fhgold0000: not paid", Output);
		Assert.False(IsLive("butExitCash"));
		Assert.Equal("0", TextOf("strGold"));
		Tap("butTab01");
	}

	[Fact]
	public void J13_a_paid_gold_pack_adds_its_coins_and_is_consumed()
	{
		Lobby(0, 0, 0);
		Tap("butGoShop");
		Tap("butGetMore");
		GoogleIAB.m_currentpurchase_item = "com.enternityhero.fhgold0002";
		// Raising the success event with the pending item set credits the pack: 80000 coins are
		// shown and saved, and the item is consumed.
		GoogleIABManager.purchaseSucceededEvent(new GooglePurchase { productId = "com.enternityhero.fhgold0002" });
		Assert.Equal("80000", TextOf("strGold"));
		Assert.Equal(80000, Saved("coin"));
		Assert.Contains("[billing] consume com.enternityhero.fhgold0002", Output);
		Assert.False(IsLive("butExitCash"));
	}

	[Fact]
	public void J13_the_T_store_asks_first_and_YES_goes_to_its_purchase()
	{
		define.tstore = true;
		try
		{
			Lobby(0, 0, 0);
			Tap("butGoShop");
			Tap("butGetMore");
			Tap("butCashGold02");
			// With the flag on, a confirm shows the pack's coins and price with thousands
			// separators.
			Assert.Equal("80,000", TextOf("strTStoreGold"));
			Assert.Equal("5,000", TextOf("strTStoreWon"));
			Tap("butTStoreAskYES");
			Assert.Contains("[billing] tstore purchase 0901206464: not paid", Output);
			Assert.False(IsLive("strTStoreGold"));
			Tap("butExitCash");
		}
		finally { define.tstore = false; }
	}

	[Fact]
	public void J14_go_to_title_loads_the_title()
	{
		Lobby(0, 0, 0);
		Tap("butGoToTitle");
		Wait(2);
		Assert.Contains("[scene] 2 GameTitle", Output);
	}

	[Fact]
	public void J6_escape_in_the_lobby_opens_one_quit_alert()
	{
		Lobby(0, 0, 0);
		UnityPlayer.Key(KeyCode.Escape);
		UnityPlayer.Key(KeyCode.Escape);
		int alerts = 0;
		// Alert clones are counted among live objects, and two Escape presses still give one.
		foreach (GameObject go in Kit.LiveObjects()) if (go.name == "alertwindow@2x(Clone)") alerts++;
		Assert.Equal(1, alerts);
		Tap("butAlertNO");
		Assert.False(IsLive("butAlertYES"));
	}

	[Fact]
	public void A_locked_skill_in_the_shop_shows_only_its_comment()
	{
		Lobby(0, 0, 5000);
		Tap("butGoShop");
		Tap("butitem02");
		Assert.Equal(define.Instance.get_string(66), TextOf("strUpgradeContents"));
		// A skill whose stage has not been reached shows string 66 and no price, level or upgrade
		// button.
		Assert.False(IsLive("butUpgradeOK") || IsLive("strUpgradePrice") || IsLive("strUpgradeCLv"));
	}

	[Fact]
	public void The_weapon_tab_buys_a_weapon_and_then_equips_a_bought_one_for_free()
	{
		Lobby(1, 2, 6000);
		Tap("butGoShop");
		Tap("butTab01");
		Tap("butitem00");
		Tap("butUpgradeOK");
		Tap("butitem01");
		Tap("butUpgradeOK");
		// Buying the second weapon also equips it.
		Assert.Equal(2, Saved("useweapon"));
		Tap("butitem00");
		Assert.False(IsLive("strUpgradePrice"));
		// A bought weapon shows no price and equips for free, so coins end at 500 after 5500 spent
		// on the two purchases.
		Tap("butUpgradeOK");
		Assert.Equal(1, Saved("useweapon"));
		Assert.Equal(1, Saved("weaponLv02"));
		Assert.Equal(500, Saved("coin"));
	}

	[Fact]
	public void A_locked_hero_slot_in_the_shop_shows_the_pair_without_unlocking()
	{
		Lobby(0, 0, 5000);
		Tap("butGoShop");
		Tap("butTab02");
		Tap("butitem05");
		Assert.Equal("Druid", TextOf("strUnlockName2"));
		Assert.False(IsLive("butUnlockHeroOK"));
		Tap("butExitUnlockHero");
		Assert.False(IsLive("strUnlockName2"));
		// Viewing a locked hero slot leaves its level at 0.
		Assert.Equal(0, Saved("armyLv05"));
		Tap("butitem00");
	}
}
