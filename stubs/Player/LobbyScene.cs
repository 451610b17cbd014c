// Stand-in for the scene file of build index 3, GameLobby, and the prefabs it loads: only the
// objects, names, tags, components and wiring that GameLobby reads. m_panels as the lobby numbers
// them (0 world map, 1 lobby bar, 2 battle confirm, 3 shop, 4/5/6 skill/weapon/troop lists,
// 7 upgrade, 8 hero choice, 9 unlock notice, 10 battle ready, 11 player info, 12 cash shop,
// 13 weapon unlock); 0 and 1 show at start, the rest open from the handlers. Each world has a
// popup of its six stages; the lists are sized from the tables.
using UnityEngine;

/// <summary>
/// Registers the lobby builder under index 3 and the loading and T store prompt prefabs; Lobby
/// makes the GameState object with GameLobby, a billing event listener and fourteen panels, then
/// passes those panels to helpers that create each panel's buttons, labels and sprites and store
/// them in GameLobby's arrays, the weapon list taking its length from WeaponData.arrays.Count minus
/// one after WeaponData.initialize.
/// </summary>
public static class LobbyScene
{
	public static void Register()
	{
		Engine.RegisterScene(3, "GameLobby", Lobby);
		Engine.RegisterPrefab("prefabs/Loading@2x", LoadingPrefab);
		Engine.RegisterPrefab("prefabs/tstoreask@2x", TStoreAskPrefab);
	}

	static string N(int i) { return i.ToString("00"); }

	static void Lobby()
	{
		GameLobby lobby = Kit.State<GameLobby>();
		lobby.m_bgm = Kit.Music("BGM", null, "lobby_bgm");
		lobby.m_snd = Kit.Clips("touch", "setting_in", "item_purchase", "denied", "upgrade", "battle_start");
		Kit.Obj("GoogleIABEventListener").AddComponent<GoogleIABEventListener>();
		GameObject root = Kit.Obj("UI Root");
		string[] names = { "PanelWorld", "PanelLobby", "PanelBattleConfirm", "PanelShop", "PanelSkillList", "PanelWeaponList", "PanelArmyList",
			"PanelUpgrade", "PanelUnlockHero", "PanelUnlockNotify", "PanelBattleReady", "PanelPlayerInfo", "PanelCash", "PanelUnlockWeapon" };
		lobby.m_panels = new UIPanel[names.Length];
		GameObject[] p = new GameObject[names.Length];
		for (int i = 0; i < names.Length; i++) p[i] = (lobby.m_panels[i] = Kit.Panel(names[i], root, i < 2)).gameObject;
		lobby.m_scrollAnchors = new GameObject[3];
		lobby.m_scrollPanels = new UIPanel[3];
		lobby.m_scrollGrids = new GameObject[3];

		World(lobby, root, p[0]);
		lobby.m_strGold = Kit.Label("strGold", p[1]);
		Kit.Button("butGoShop", p[1], 380, 280);
		Kit.Button("butGoToTitle", p[1], -380, 280);
		lobby.m_stageno = Kit.Label("strStageNo", p[2]);
		Kit.Button("butBattleOK", p[2], -100, -100);
		Kit.Button("butBattleNO", p[2], 100, -100);
		lobby.m_butTab = new UIImageButton[3];
		for (int i = 0; i < 3; i++) lobby.m_butTab[i] = Kit.Button("butTab" + N(i), p[3], -300 + 150 * i, 220);
		Kit.Button("butBackToWorld", p[3], -400, 280);
		Kit.Button("butGetMore", p[3], 300, 280);
		Kit.Button("butShowHeroInfo", p[3], 400, 220);
		SkillList(lobby, Grid(lobby, p[4], 0));
		WeaponList(lobby, Grid(lobby, p[5], 1));
		ArmyList(lobby, Grid(lobby, p[6], 2));
		Upgrade(lobby, p[7]);
		UnlockPanels(lobby, p[8], p[9], p[13]);
		BattleReady(lobby, p[10]);
		lobby.m_strplayername = Kit.Text("strPlayerName", p[11]);
		lobby.m_strplayercomment = Kit.Text("strPlayerComment", p[11]);
		lobby.m_strplayeratk = Kit.Label("strPlayerAtk", p[11]);
		lobby.m_strplayerhp = Kit.Label("strPlayerHp", p[11]);
		Kit.Button("butExitPlayerInfo", p[11], 300, 200);
		Kit.Button("butExitCash", p[12], 300, 200);
		for (int i = 0; i < 5; i++) Kit.Button("butCashGold" + N(i), p[12], -320 + 160 * i, 0);
	}

	/// <summary>Five world buttons (worlds 1..4 with their lock sprite, as set_world_lock indexes
	/// them), the skill and troop lock marks, and each world's popup of stages and cleared flags.</summary>
	static void World(GameLobby lobby, GameObject root, GameObject map)
	{
		lobby.m_world_select = new UIImageButton[4];
		lobby.m_world_lock = new UISprite[4];
		lobby.m_worldpopup = new UIAnchor[5];
		for (int w = 0; w < 5; w++)
		{
			UIImageButton world = Kit.Button("butWorld" + N(w), map, -400 + 200 * w, 0);
			if (w > 0)
			{
				lobby.m_world_select[w - 1] = world;
				lobby.m_world_lock[w - 1] = Kit.Sprite("worldlock" + N(w), world.gameObject, "world_lock");
			}
			GameObject popup = (lobby.m_worldpopup[w] = Kit.Anchor("WorldPopup" + N(w), root, false)).gameObject;
			for (int s = 0; s < 6; s++) Kit.Button("butZone" + N(s), popup, -375 + 150 * s, 0);
			for (int s = 0; s < 6; s++) Kit.Sprite("flag" + N(s), popup, "stage_flag");
			Kit.Button("butBackToWorldSelect", popup, -400, 280);
		}
		lobby.m_world_skilllock = new UISprite[6];
		for (int i = 0; i < 6; i++) lobby.m_world_skilllock[i] = Kit.Sprite("skilllock" + N(i), map, "skilllock" + N(i + 2) + "_1");
		lobby.m_world_armylock = new UISprite[8];
		for (int i = 0; i < 8; i++) lobby.m_world_armylock[i] = Kit.Sprite("armylock" + N(i), map, "armylock" + N(i + 1) + "_1");
	}

	/// <summary>A list panel's scroll parts: anchor, clipping panel and the grid holding the items.</summary>
	static GameObject Grid(GameLobby lobby, GameObject panel, int k)
	{
		GameObject anchor = lobby.m_scrollAnchors[k] = Kit.Anchor("ScrollAnchor", panel).gameObject;
		UIPanel clip = lobby.m_scrollPanels[k] = Kit.Panel("ScrollPanel", anchor);
		clip.clipRange = new Vector4(0f, 0f, 800f, 400f);
		return lobby.m_scrollGrids[k] = Kit.Obj("Grid", clip.gameObject);
	}

	/// <summary>Skill 0 (the hero) uses strings and sprites 0..3, skill i the three at 1+3i.</summary>
	static void SkillList(GameLobby lobby, GameObject grid)
	{
		lobby.m_skillname = new UISysFontLabel[8];
		lobby.m_skillstr = new UILabel[25];
		lobby.m_skillspr = new UISprite[25];
		for (int i = 0; i < 8; i++)
		{
			GameObject item = Kit.Button("butitem" + N(i), grid, 0, 150 - 100 * i).gameObject;
			lobby.m_skillname[i] = Kit.Text("skillname" + N(i), item);
			int first = i == 0 ? 0 : 1 + 3 * i;
			for (int k = first; k < (i == 0 ? 4 : first + 3); k++)
			{
				lobby.m_skillstr[k] = Kit.Label("skillstr" + N(k), item);
				lobby.m_skillspr[k] = Kit.Sprite("skillspr" + N(k), item);
			}
		}
	}

	static void WeaponList(GameLobby lobby, GameObject grid)
	{
		WeaponData.initialize();
		int n = WeaponData.arrays.Count - 1;
		lobby.m_weaponitems = new UIImageButton[n];
		lobby.m_weaponname = new UISysFontLabel[n];
		lobby.m_weaponequip = new UISprite[n];
		lobby.m_weaponstr = new UILabel[3 * n];
		lobby.m_weaponspr = new UISprite[2 * n];
		for (int i = 0; i < n; i++)
		{
			GameObject item = (lobby.m_weaponitems[i] = Kit.Button("butitem" + N(i), grid, 0, 150 - 100 * i)).gameObject;
			lobby.m_weaponname[i] = Kit.Text("weaponname" + N(i), item);
			lobby.m_weaponequip[i] = Kit.Sprite("weaponequip" + N(i), item, "shop_equipped");
			for (int k = 3 * i; k < 3 * i + 3; k++) lobby.m_weaponstr[k] = Kit.Label("weaponstr" + N(k), item);
			for (int k = 2 * i; k < 2 * i + 2; k++) lobby.m_weaponspr[k] = Kit.Sprite("weaponspr" + N(k), item);
		}
	}

	/// <summary>Nine troop slots, four strings and four sprites each.</summary>
	static void ArmyList(GameLobby lobby, GameObject grid)
	{
		lobby.m_armyname = new UISysFontLabel[9];
		lobby.m_armystr = new UILabel[36];
		lobby.m_armyspr = new UISprite[36];
		for (int i = 0; i < 9; i++)
		{
			GameObject item = Kit.Button("butitem" + N(i), grid, 0, 150 - 100 * i).gameObject;
			lobby.m_armyname[i] = Kit.Text("armyname" + N(i), item);
			for (int k = 4 * i; k < 4 * i + 4; k++)
			{
				lobby.m_armystr[k] = Kit.Label("armystr" + N(k), item);
				lobby.m_armyspr[k] = Kit.Sprite("armyspr" + N(k), item);
			}
		}
	}

	static void Upgrade(GameLobby lobby, GameObject panel)
	{
		lobby.m_upgrade_portrait = Kit.Sprite("upgradePortrait", panel);
		lobby.m_upgrade_mark1 = Kit.Sprite("upgradeMark1", panel);
		lobby.m_upgrade_mark2 = Kit.Sprite("upgradeMark2", panel);
		lobby.m_upgrade_title = Kit.Text("strUpgradeTitle", panel);
		lobby.m_upgrade_contents = Kit.Text("strUpgradeContents", panel);
		lobby.m_upgrade_cLv = Kit.Label("strUpgradeCLv", panel);
		lobby.m_upgrade_nLv = Kit.Label("strUpgradeNLv", panel);
		lobby.m_upgrade_cAt = Kit.Label("strUpgradeCAt", panel);
		lobby.m_upgrade_nAt = Kit.Label("strUpgradeNAt", panel);
		lobby.m_upgrade_cHp = Kit.Label("strUpgradeCHp", panel);
		lobby.m_upgrade_nHp = Kit.Label("strUpgradeNHp", panel);
		lobby.m_upgrade_price = Kit.Label("strUpgradePrice", panel);
		lobby.m_upgrade_ok = Kit.Button("butUpgradeOK", panel, -100, -200);
		Kit.Button("butUpgradeExit", panel, 300, 200);
	}

	/// <summary>Hero choice (8), unlock notice (9) and weapon unlock (13); the notice's exit closes
	/// both 9 and 13.</summary>
	static void UnlockPanels(GameLobby lobby, GameObject hero, GameObject notice, GameObject weapon)
	{
		lobby.m_unlock_name1 = Kit.Text("strUnlockName1", hero);
		lobby.m_unlock_name2 = Kit.Text("strUnlockName2", hero);
		lobby.m_unlock_price = Kit.Text("strUnlockPrice", hero);
		lobby.m_unlock_icon1 = Kit.Button("butUnlockHeroType00", hero, -150, 0);
		lobby.m_unlock_icon2 = Kit.Button("butUnlockHeroType01", hero, 150, 0);
		lobby.m_unlock_unlock = Kit.Button("butUnlockHeroOK", hero, 0, -200);
		lobby.m_unlockhero_exit = Kit.Button("butExitUnlockHero", hero, 300, 200);
		lobby.m_unlock_notify_name = Kit.Text("strUnlockNotifyName", notice);
		lobby.m_unlock_notify_comment = Kit.Text("strUnlockNotifyComment", notice);
		lobby.m_unlock_notify_portrait = Kit.Sprite("unlockNotifyPortrait", notice);
		Kit.Button("butExitUnlockNotify", notice, 0, -200);
		lobby.m_unlock_weapon = Kit.Sprite("unlockWeapon", weapon);
		Kit.Button("butExitUnlockNotify", weapon, 0, -200);
	}

	static void BattleReady(GameLobby lobby, GameObject panel)
	{
		Kit.Button("butExitBattleReady", panel, 400, 280);
		Kit.Button("butGoToBattle", panel, 350, -250);
		lobby.m_battle_readyarmy = new UIImageButton[9];
		for (int i = 0; i < 9; i++) lobby.m_battle_readyarmy[i] = Kit.Button("butReadyArmy" + N(i), panel, -400 + 100 * i, 100);
		lobby.m_battle_readyskill = new UIImageButton[6];
		for (int i = 0; i < 6; i++) lobby.m_battle_readyskill[i] = Kit.Button("butReadySkill" + N(i), panel, -400 + 100 * i, 0);
		lobby.m_battle_selectedarmy = new UIImageButton[5];
		for (int i = 0; i < 5; i++) lobby.m_battle_selectedarmy[i] = Kit.Button("butSelectedArmy" + N(i), panel, -400 + 100 * i, -150);
		lobby.m_battle_selectedskill = new UIImageButton[2];
		for (int i = 0; i < 2; i++) lobby.m_battle_selectedskill[i] = Kit.Button("butSelectedSkill" + N(i), panel, 200 + 100 * i, -150);
	}

	static GameObject LoadingPrefab()
	{
		GameObject root = Kit.Obj("Loading@2x");
		Kit.Sprite("loading", Kit.Panel("Panel - Loading", root).gameObject);
		return root;
	}

	static GameObject TStoreAskPrefab()
	{
		GameObject root = Kit.Obj("tstoreask@2x");
		GameObject panel = Kit.Panel("Panel - TStoreAsk", root).gameObject;
		Kit.Text("strTStoreGold", panel);
		Kit.Text("strTStoreWon", panel);
		Kit.Button("butTStoreAskYES", panel, -100, -80);
		Kit.Button("butTStoreAskNO", panel, 100, -80);
		return root;
	}
}
