// Stand-in for the scene files of build indexes 0 GameToLobby, 1 GameLogo, 2 GameTitle,
// 5 GameEnding and 6 GamePrologue, and for the alert window prefab: only the objects, names, tags,
// components and wiring that their scripts read.
using UnityEngine;

/// <summary>
/// Registers five scene builders and the alert window prefab with the engine; each builder makes
/// the scene's GameState object through Kit.State and fills that script's fields with objects Kit
/// makes, and the alert prefab puts AlertWindow on its YES and NO buttons in place of the click
/// relay.
/// </summary>
public static class FrontScenes
{
	public static void Register()
	{
		Engine.RegisterScene(0, "GameToLobby", () => Kit.Obj("GameToLobby").AddComponent<GameToLobby>());
		Engine.RegisterScene(1, "GameLogo", Logo);
		Engine.RegisterScene(2, "GameTitle", Title);
		Engine.RegisterScene(5, "GameEnding", Ending);
		Engine.RegisterScene(6, "GamePrologue", Prologue);
		Engine.RegisterPrefab("prefabs/alertwindow@2x", AlertWindowPrefab);
	}

	static void Logo()
	{
		GameLogo logo = Kit.State<GameLogo>();
		logo.m_snd = Kit.Clips("logo");
		logo.m_panel = Kit.Panel("Panel", Kit.Obj("UI Root"));
		Kit.Sprite("TeamDrill", logo.m_panel.gameObject, "teamdrill_logo");
	}

	static void Title()
	{
		GameTitle title = Kit.State<GameTitle>();
		title.m_bgm = Kit.Music("BGM", null, "title_bgm");
		title.m_snd = Kit.Clips("touch", "start", "reset");
		GameObject root = Kit.Obj("UI Root");
		UIPanel main = Kit.Panel("PanelTitle", root);
		UIPanel option = Kit.Panel("PanelOption", root, false);
		UIPanel reset = Kit.Panel("PanelReset", root, false);
		title.m_panels = new UIPanel[] { main, option, reset };
		title.m_strtitle = Kit.Sprite("strTitle", main.gameObject, "title_logo");
		title.m_pressanytab = Kit.Sprite("strPressanytab", main.gameObject, "title_pressanytab");
		title.m_butpressanytab = Kit.Button("butPressanytab", main.gameObject, 0, 0, false);
		title.m_butOption = Kit.Button("butOption", main.gameObject, -200, -200);
		title.m_butGoPlay = Kit.Button("butGoPlay", main.gameObject, 0, -200);
		title.m_butGoAliceLink = Kit.Button("butGoAliceLink", main.gameObject, 200, -200);
		Kit.Button("butOptionMember00", option.gameObject, 0, 100);
		title.m_check_sound = Kit.Sprite("checkSound", Kit.Button("butOptionMember01", option.gameObject, 0, 0).gameObject, "title_check");
		title.m_check_music = Kit.Sprite("checkMusic", Kit.Button("butOptionMember02", option.gameObject, 0, -100).gameObject, "title_check");
		Kit.Button("butBackOptionToMain", option.gameObject, 0, -200);
		Kit.Button("butResetOK", reset.gameObject, -100, 0);
		Kit.Button("butResetNO", reset.gameObject, 100, 0);
	}

	static void Ending()
	{
		GameEnding ending = Kit.State<GameEnding>();
		ending.m_bgm = Kit.Music("BGM", null, "ending_bgm");
		ending.m_panel = Kit.Panel("Panel", Kit.Obj("UI Root"));
		GameObject panel = ending.m_panel.gameObject;
		ending.m_ending = new UISprite[] { Kit.Sprite("ending00", panel), Kit.Sprite("ending01", panel), Kit.Sprite("ending02", panel) };
		ending.m_endtext = Kit.Sprite("endtext", panel);
		ending.m_black = Kit.Sprite("black", panel);
		ending.m_text = Kit.Text("strEnding", panel);
	}

	static void Prologue()
	{
		GamePrologue prologue = Kit.State<GamePrologue>();
		prologue.m_bgm = Kit.Music("BGM", null, "prologue_bgm");
		prologue.m_snd = Kit.Clips("touch");
		prologue.m_panel = Kit.Panel("Panel", Kit.Obj("UI Root"));
		GameObject panel = prologue.m_panel.gameObject;
		prologue.m_landscape = new UISprite[4];
		for (int i = 0; i < 4; i++) prologue.m_landscape[i] = Kit.Sprite("prologue0" + i, panel, null, i == 0);
		prologue.m_blackfade = Kit.Sprite("blackfade", panel);
		prologue.m_strComment = Kit.Text("strComment", panel);
		Kit.Button("butNext", panel, 380, -260);
	}

	static GameObject AlertWindowPrefab()
	{
		GameObject root = Kit.Obj("alertwindow@2x");
		GameObject panel = Kit.Panel("Panel - AlertWindow", root).gameObject;
		Kit.Text("strComment", panel);
		Kit.Clickable("butAlertYES", panel, -100, -80).gameObject.AddComponent<AlertWindow>();
		Kit.Clickable("butAlertNO", panel, 100, -80).gameObject.AddComponent<AlertWindow>();
		return root;
	}
}
