// Stand-in for the scene file of build index 4, GameRuns (the battle), and the prefabs and clip
// events it loads.
using EasyMotion2D;
using SmoothMoves;
using UnityEngine;

/// <summary>
/// Registers the battle builder under index 4, then prefab factories for twelve army and thirteen
/// mob soldiers, three drop items, five effects, two skill animations, the dragon-power object,
/// eight thrown objects, the shadow and five landscapes, then the clip lengths and event times;
/// Battle builds the cameras, enemy home and hero first, then the GameRuns state with its music and
/// 36 sound slots, then the UI root with eight panels, the HUD wired into GameRuns and GPlayer, the
/// pause and result buttons, and the two tutorial pages.
/// </summary>
public static class BattleScene
{
	public static void Register()
	{
		Engine.RegisterScene(4, "GameRuns", Battle);
		for (int i = 0; i < 12; i++) Engine.RegisterPrefab(string.Format("prefabs/a{0:00}@2x", i), Soldier("Army"));
		for (int i = 0; i < 13; i++) Engine.RegisterPrefab(string.Format("prefabs/m{0:00}@2x", i), Soldier("Mob"));
		Engine.RegisterPrefab("prefabs/dropitem_gold@2x", DropItem("DropGold", "Goldidle01@2x"));
		Engine.RegisterPrefab("prefabs/dropitem_meat@2x", DropItem("DropBread", "Meatidle01@2x"));
		Engine.RegisterPrefab("prefabs/dropitem_jewel@2x", DropItem("DropJewel", "jewelryidle01@2x"));
		foreach (string effect in new string[] { "blood01@2x", "homedamage@2x", "healing01@2x", "revival@2x", "bombef@2x" })
		{
			string clip = effect;
			Engine.RegisterPrefab("prefabs/" + effect, () =>
			{
				GameObject go = Kit.Obj(clip);
				go.AddComponent<SpriteRenderer>();
				go.AddComponent<SpriteAnimation>().defaultClip = clip;
				go.AddComponent<OnceAnimation>();
				return go;
			});
			Engine.RegisterClip(clip, 0.4f, false, new ClipEvent(0.4f, "EndAnimation"));
		}
		foreach (string skill in new string[] { "skillThunder", "skillMeteo" })
		{
			string clip = skill;
			Engine.RegisterPrefab("prefabs/" + skill + "@2x", () =>
			{
				GameObject go = Kit.Obj(clip);
				go.AddComponent<BoneAnimation>().defaultClip = clip;
				go.AddComponent<OneTimeAnimation>();
				return go;
			});
		}
		Engine.RegisterPrefab("prefabs/skillDragonPower@2x", () => Kit.Obj("skillDragonPower"));
		foreach (string name in new string[] { "arrow", "bomb", "axe00", "axe01", "axe02", "fire00", "fire01", "fire02" })
		{
			string tag = name == "arrow" ? "ThrowArrow" : name == "bomb" ? "ThrowBomb" : "Untagged";
			Engine.RegisterPrefab("prefabs/" + name + "@2x", () =>
			{
				GameObject go = Kit.Obj(name);
				go.tag = tag;
				go.AddComponent<GThrow>();
				return go;
			});
		}
		Engine.RegisterPrefab("prefabs/shadow", () =>
		{
			GameObject go = Kit.Obj("shadow");
			go.AddComponent<SpriteRenderer>();
			return go;
		});
		for (int i = 0; i < 5; i++)
		{
			string name = "Landscape" + i;
			Engine.RegisterPrefab("prefabs/" + name, () => Kit.Obj(name));
		}

		// troops and enemies (clips "A00attack@2x", "M03die@2x", ...)
		Engine.RegisterClip("idle@2x", 1f, true);
		Engine.RegisterClip("move@2x", 0.8f, true);
		Engine.RegisterClip("attack@2x", 0.6f, false, new ClipEvent(0.3f, "StartAttack"), new ClipEvent(0.6f, "EndAttack"));
		Engine.RegisterClip("skill@2x", 0.8f, false, new ClipEvent(0.4f, "StartAttack", 1), new ClipEvent(0.8f, "EndAttack"));
		Engine.RegisterClip("damage@2x", 0.4f, false, new ClipEvent(0.4f, "EndDamage"));
		Engine.RegisterClip("die@2x", 0.8f, false, new ClipEvent(0.8f, "EndDown"));
		// drop items ("Goldidle01@2x", "Meattake01@2x", ...)
		Engine.RegisterClip("idle01@2x", 0.5f, true, new ClipEvent(0.5f, "EndIdle"));
		Engine.RegisterClip("take01@2x", 0.5f, false, new ClipEvent(0.5f, "EndTake"));
		// the hero's bone animation
		Engine.RegisterClip("Heroidle", 1f, true);
		Engine.RegisterClip("Heromove", 0.6f, true);
		Engine.RegisterClip("Heroattack", 0.5f, false, new ClipEvent(0.2f, "StartAttack"), new ClipEvent(0.5f, "EndAttack"));
		for (int i = 0; i < 4; i++)
			Engine.RegisterClip("Heroskill" + i, 0.8f, false, new ClipEvent(0.3f, "StartSkill" + i), new ClipEvent(0.8f, "EndSkill"));
		Engine.RegisterClip("Herodie", 1f, false, new ClipEvent(1f, "EndDown"));
		Engine.RegisterClip("skillThunder", 1f, false, new ClipEvent(0.4f, "DamageSkillThunder"), new ClipEvent(1f, "EndAnimation"));
		Engine.RegisterClip("skillMeteo", 1.2f, false, new ClipEvent(0.6f, "DamageSkillMeteo"), new ClipEvent(1.2f, "EndAnimation"));
	}

	static System.Func<GameObject> Soldier(string tag)
	{
		return () =>
		{
			GameObject go = Kit.Obj("soldier");
			go.tag = tag;
			go.AddComponent<SpriteRenderer>();
			go.AddComponent<SpriteAnimation>();
			go.AddComponent<GSoldier>();
			return go;
		};
	}

	static System.Func<GameObject> DropItem(string tag, string idle)
	{
		return () =>
		{
			GameObject go = Kit.Obj("dropitem");
			go.tag = tag;
			go.AddComponent<SpriteRenderer>();
			go.AddComponent<SpriteAnimation>().defaultClip = idle;
			go.AddComponent<GDropItem>();
			return go;
		};
	}

	static void Battle()
	{
		// the field: line cameras (soldiers walk at y 1383, 1975, 2567), the layer cameras, the
		// enemy home at the right end and the hero; built first so the home's HP is current when
		// GameRuns.Update reads it
		Camera[] cameras = new Camera[4];
		for (int i = 0; i < 3; i++) cameras[i] = Kit.Camera("CameraLine0" + i, null, 240, 1383 + 592 * i);
		cameras[3] = Kit.Camera("CameraShockwave", null, 240, 3040);
		Kit.Camera("Camera2DLayer02", null, 240, 3040);
		Kit.Camera("Camera2DLayer03", null, 240, 3640);

		GameObject homes = Kit.Obj("EnemyHomes", null, 1180, 1975);
		homes.tag = "Mob";
		GEnemyHome home = homes.AddComponent<GEnemyHome>();
		home.m_headquarter = new GameObject[3];
		for (int i = 0; i < 3; i++) home.m_headquarter[i] = Kit.Show(Kit.Obj("headquarter0" + i, homes), i == 0);

		GameObject hero = Kit.Obj("Player", null, 200, 3040);
		hero.tag = "Army";
		hero.AddComponent<BoneAnimation>().defaultClip = "Heroidle";
		GPlayer player = hero.AddComponent<GPlayer>();
		Kit.Obj("body", hero, 0, 80);
		Kit.Obj("skill1weapon", hero, 0, 60);
		player.m_cameras = cameras;

		GameRuns runs = Kit.State<GameRuns>();
		runs.m_bgm = Kit.Music("BGM", null, "battle_bgm");
		runs.m_bgmclip = Kit.Clip("boss_bgm");
		string[] snd = new string[36];
		for (int i = 0; i < snd.Length; i++) snd[i] = string.Format("snd{0:00}", i);
		string[] named = { "touch", null, null, "result_count", "army_create", null, "hit", null, null, "wave", "attack",
			"skill_slash", "skill_throwsword", null, "skill_angrystroke", null, "skill_dragonpower_thunder", "skill_meteo",
			"take_gold", "take_jewel", "take_bread", null, "bomb", null, "home_destroyed", "shoot", "hero_die", null, "clear",
			"army_die0", "army_die1", "army_die2", "mob_die0", "mob_die1", "mob_die2", "mob_die3" };
		for (int i = 0; i < snd.Length; i++) if (named[i] != null) snd[i] = named[i];
		runs.m_snd = Kit.Clips(snd);
		runs.m_enemyhome = homes;

		GameObject root = Kit.Obj("UI Root");
		GameObject uicamera = Kit.Obj("UICamera", root);
		uicamera.AddComponent<Camera>();
		player.m_uicamera = uicamera.AddComponent<UICamera>();
		UIPanel[] panels = new UIPanel[8];
		panels[0] = Kit.Panel("PanelHUD", root);
		panels[1] = Kit.Panel("PanelPause", root, false);
		panels[2] = Kit.Panel("PanelResultFailed", root, false);
		panels[3] = Kit.Panel("PanelResultClear", root, false);
		panels[4] = Kit.Panel("PanelWorldClear", root, false);
		panels[5] = Kit.Panel("Panel05", root, false);
		panels[6] = Kit.Panel("Panel06", root, false);
		panels[7] = Kit.Panel("PanelBuyJewel", root, false);
		runs.m_panels = panels;

		// HUD: pause, troop buttons over their cool-down sliders, bread, the home's HP, the hero's
		// move (held), attack and skill buttons and HP
		GameObject hud = panels[0].gameObject;
		Kit.Button("butPause", hud, 420, 280);
		runs.m_armys_slider = new UISlider[5];
		runs.m_armys_button = new UIImageButton[5];
		for (int i = 0; i < 5; i++)
		{
			runs.m_armys_slider[i] = Kit.Slider("sliderArmy0" + i, hud);
			runs.m_armys_slider[i].transform.localPosition = new Vector3(-400 + 110 * i, -270, 0);
			runs.m_armys_button[i] = Kit.Button("butCreateArmy0" + i, hud, -400 + 110 * i, -270);
		}
		runs.m_slider_bread = Kit.Slider("sliderBread", hud);
		runs.m_strBreadPoint = Kit.Label("strBreadPoint", hud);
		runs.m_slider_enemyhome = Kit.Slider("sliderEnemyHome", hud);
		player.m_butMove = new UIImageButton[] { Kit.Clickable("butMoveLeft", hud, -420, -180), Kit.Clickable("butMoveRight", hud, -300, -180) };
		player.m_butAttack = Kit.Button("butAttack", hud, 400, -260);
		player.m_sliderAttack = Kit.Slider("sliderAttack", hud);
		player.m_butSkill = new UIImageButton[] { Kit.Button("butSkill00", hud, 400, -160), Kit.Button("butSkill01", hud, 400, -60) };
		player.m_sliderSkill = new UISlider[] { Kit.Slider("sliderSkill00", hud), Kit.Slider("sliderSkill01", hud) };
		player.m_sliderHP = Kit.Slider("sliderHP", hud);
		player.m_bloodscreen = Kit.Sprite("bloodscreen", root, null, false);
		player.m_resultback = Kit.Sprite("resultback", root, null, false);
		player.m_failtext = Kit.Sprite("failtext", root, null, false);
		player.m_successtext = Kit.Sprite("successtext", root, null, false);

		GameObject pause = panels[1].gameObject;
		Kit.Button("butInPauseResume", pause, 0, 150);
		Kit.Button("butInPauseSound", pause, 0, 50);
		Kit.Button("butInPauseMusic", pause, 0, -50);
		Kit.Button("butInPauseQuit", pause, 0, -150);
		Kit.Button("butResultFailedOK", panels[2].gameObject, 0, -200);
		GameObject clear = panels[3].gameObject;
		runs.m_strTakeGold = Kit.Label("strTakeGold", clear);
		runs.m_strBonusGold = Kit.Label("strBonusGold", clear);
		runs.m_strTotalGold = Kit.Label("strTotalGold", clear);
		runs.m_resultOK = Kit.Button("butResultClearOK", clear, 0, -200);
		GameObject worldclear = panels[4].gameObject;
		runs.m_worldclear = new UISprite[4];
		for (int i = 0; i < 4; i++) runs.m_worldclear[i] = Kit.Sprite("worldclear0" + i, worldclear);
		Kit.Button("butWorldClearOK", worldclear, 0, -200);
		Kit.Button("butExitBuyJewel", panels[7].gameObject, 300, 200);

		// the first play's two tutorial pages (strings 134..138 and 139..142)
		runs.m_tutorial = new UIAnchor[] { Kit.Anchor("Tutorial00", root, false), Kit.Anchor("Tutorial01", root, false) };
		runs.m_strtutorial0 = new UISysFontLabel[5];
		for (int i = 0; i < 5; i++) runs.m_strtutorial0[i] = Kit.Text("strTutorial0" + i, runs.m_tutorial[0].gameObject);
		runs.m_strtutorial1 = new UISysFontLabel[4];
		for (int i = 0; i < 4; i++) runs.m_strtutorial1[i] = Kit.Text("strTutorial1" + i, runs.m_tutorial[1].gameObject);
		Kit.Button("butTutorialNext00", runs.m_tutorial[0].gameObject, 380, -260);
		Kit.Button("butTutorialNext01", runs.m_tutorial[1].gameObject, 380, -260);
	}
}
