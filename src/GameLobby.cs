/*
 * Drives the lobby scene: world and stage selection, the shop tabs for skills, weapons and army
 * units, the hero choice and unlock notices, the pre-battle squad picker, and gold purchases.
 * Button presses arrive as names in OnClickButtonUp, which routes them to private handlers. Those
 * handlers open and close entries of m_panels, fill labels and sprites from SkillData, WeaponData
 * and ArmyData, and write levels, selections and coin into static fields of define, calling
 * save_information after changes. Handlers share state through m_curworld, m_selecttab,
 * m_selectsub and the m_unlock_* fields, so a confirm handler relies on its matching open handler
 * having run first. Start must run before any handler, since it loads saved data and scales the
 * panels.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GameLobby : GameBasic {
	/// <summary>
	/// Indexed by world 0 to 3; set_world_lock dims those at or beyond define._worldno.
	/// </summary>
	public UIImageButton[]			m_world_select;
	/// <summary>
	/// Lock overlay per world, shown by set_world_lock for worlds not yet reached.
	/// </summary>
	public UISprite[]				m_world_lock;
	/// <summary>
	/// Six lock icons for skills 2 to 7 on the world popup; set_worldpopup rewrites the last
	/// character of each sprite name to 0 or 1.
	/// </summary>
	public UISprite[]				m_world_skilllock;
	/// <summary>
	/// Eight lock icons for army slots 1 to 8, handled the same way as m_world_skilllock.
	/// </summary>
	public UISprite[]				m_world_armylock;
	public UIAnchor[]				m_worldpopup;			// World 1~4 popup	
	/// <summary>
	/// Also used by index in the code: 8 hero choice, 9 unlock notice, 10 squad picker, 11 player
	/// info, 12 gold purchase, 13 weapon unlock notice.
	/// </summary>
	public UIPanel[]				m_panels;				// 0: world, 1:lobby, 2:battleready, 3:shop, 4:skill, 5:equip, 6:army, 7:upgrade...	
	/// <summary>
	/// Shows the chosen stage as 1-based world-stage text, set in onClickZoneSelect.
	/// </summary>
	public UILabel					m_stageno;
	/// <summary>
	/// Display is capped at 999999 by set_coinText.
	/// </summary>
	public UILabel					m_strGold;				// Player's gold

	/// <summary>
	/// Three shop tab buttons, skill, weapon and army, matching m_panels 4 to 6.
	/// </summary>
	public UIImageButton[]			m_butTab;
	/// <summary>
	/// Beyond the listed hero entries, skill i from 1 upward uses 1+3*i for its icon, 2+3*i shown
	/// only once unlocked, and 3+3*i for its upgrade button.
	/// </summary>
	public UISprite[]				m_skillspr;				// 0:Icon, 1:array_gauge, 2: array_info, 3:array_button
	/// <summary>
	/// Hero row uses 0 to 3; skill i from 1 upward uses 1+3*i for level or unlock text, 2+3*i for
	/// attack and 3+3*i for price.
	/// </summary>
	public UILabel[]				m_skillstr;				// 0:array_lv, 1:array_atk, 2:unlock, 3:price
	public UISysFontLabel[]			m_skillname;			// 0: hero, 1:inergy, 2:namok, 3:mogun
	/// <summary>
	/// Two sprites per weapon item n; entry 2*n+1 is that item's unlock or equip button.
	/// </summary>
	public UISprite[]				m_weaponspr;
	/// <summary>
	/// Three labels per weapon item n: 3*n attack percent, 3*n+1 bonus HP, 3*n+2 price.
	/// </summary>
	public UILabel[]				m_weaponstr;
	/// <summary>
	/// Equipped marker per weapon item, shown only for the weapon in define._useweapon.
	/// </summary>
	public UISprite[]				m_weaponequip;
	public UISysFontLabel[]			m_weaponname;
	/// <summary>
	/// One entry per WeaponData row after row 0, hidden until that row's unlock stage is reached.
	/// </summary>
	public UIImageButton[]			m_weaponitems;
	/// <summary>
	/// Sprite swapped by unlock_contents to show which weapon group was unlocked.
	/// </summary>
	public UISprite					m_unlock_weapon;
	public UISprite[]				m_armyspr;				// 0:portrait, 1:mark, 2:info, 3:upgrade
	/// <summary>
	/// Laid out per army slot n at 4*n plus the listed offset, like m_armyspr.
	/// </summary>
	public UILabel[]				m_armystr;				// 0:now_value, 1:next_value, 2:lv, 3:price
	public UISysFontLabel[]			m_armyname;				// Unit Name
	public UISysFontLabel			m_unlock_name1;			// Select1 name
	public UISysFontLabel			m_unlock_name2;			// Select2 name
	public UISysFontLabel			m_unlock_price;			// Price
	public UIImageButton			m_unlock_unlock;		// Unlock OK button
	public UIImageButton			m_unlockhero_exit;		// exit
	public UIImageButton			m_unlock_icon1;			// HeroSelect icon1
	public UIImageButton			m_unlock_icon2;			// HeroSelect icon2
	public UISysFontLabel			m_unlock_notify_name;	// unlock notify name
	public UISysFontLabel			m_unlock_notify_comment;// unlock notify comment
	public UISprite					m_unlock_notify_portrait;//unlock notify portrait
	/// <summary>
	/// Nine ready-army buttons, one per army slot; a button loses its collider while its unit is in
	/// the squad.
	/// </summary>
	public UIImageButton[]			m_battle_readyarmy;
	/// <summary>
	/// Five squad slots drawn from define._selected_army, which is kept packed to the front.
	/// </summary>
	public UIImageButton[]			m_battle_selectedarmy;
	/// <summary>
	/// Six ready-skill buttons for skills 1, 2, 4, 5, 6 and 7; m_select_skillidx maps each button
	/// to its skill.
	/// </summary>
	public UIImageButton[]			m_battle_readyskill;
	/// <summary>
	/// Two chosen-skill slots drawn from define._selected_skill.
	/// </summary>
	public UIImageButton[]			m_battle_selectedskill;
	public UISysFontLabel			m_strplayername;
	public UISysFontLabel			m_strplayercomment;
	public UILabel					m_strplayeratk;			// Player Atk Bonus
	public UILabel					m_strplayerhp;			// Player HP Bonus
	public UISprite					m_upgrade_portrait;		// setting popup's portrait
	public UISprite					m_upgrade_mark1;		// Mark1
	public UISprite					m_upgrade_mark2;		// Mark2
	public UISysFontLabel			m_upgrade_title;		// setting popup's title name 
	public UISysFontLabel			m_upgrade_contents;
	public UILabel					m_upgrade_cLv;
	public UILabel					m_upgrade_nLv;
	public UILabel					m_upgrade_cAt;
	public UILabel					m_upgrade_nAt;
	public UILabel					m_upgrade_cHp;
	public UILabel					m_upgrade_nHp;
	public UILabel					m_upgrade_price;
	/// <summary>
	/// Its image shows unlock, equip or upgrade depending on the flags passed to set_upgradepanel.
	/// </summary>
	public UIImageButton			m_upgrade_ok;

	public AudioSource				m_bgm;
	public AudioClip[]				m_snd;					// 0:touch, 1:setting_in, 2:item_purchase, 3:denied, 4:upgrade

	public Camera[]					m_cameras;

	/// <summary>
	/// Anchors, clipped panels and grids of the scroll views, rescaled together by
	/// set_scale_scrollviews at start.
	/// </summary>
	public GameObject[]				m_scrollAnchors;
	public UIPanel[]				m_scrollPanels;
	public GameObject[]				m_scrollGrids;

	// T Store
	public GameObject				m_tstoreask;			// TStore Purchase Asking
	/// <summary>
	/// Pack index 0 to 4 chosen in onClickBuyGold and read back by onClickTStoreAsk to pick the
	/// product id.
	/// </summary>
	private int						m_tstoreindex;			// TStore select index

    /// <summary>
    /// Bit flags OR-ed together in onClickScrollItem and tested in set_upgradepanel to choose which
    /// rows and which button image the upgrade popup shows.
    /// </summary>
    private const uint UPGRADE_CARE = 0x00000001;
    private const uint UPGRADE_PERMARK = 0x00000004;
    private const uint UPGRADE_ONLYCOMMENT = 0x00000008;
    private const uint UPGRADE_EQUIP = 0x00000010;
    private const uint UPGRADE_MEAT = 0x00000020;
	private const uint UPGRADE_CRITICAL = 0x00000040;
	private const uint UPGRADE_GOLD = 0x00000080;

	/// <summary>
	/// Pack index kept for the android test product, whose id is the same for every pack; -1 until
	/// onClickBuyGold sets it.
	/// </summary>
	private int						m_googleiap = -1;
	/// <summary>
	/// Zone index chosen in onClickZoneSelect, static so it can be read without an instance;
	/// onClickStartBattle copies it to GameRuns.m_stageno.
	/// </summary>
	public static 
		int m_currentselect_zone = 0;

	/// <summary>
	/// World whose popup is open, or -1 when none is; onClickWorldSelect refuses new selections
	/// while it is not -1.
	/// </summary>
	private int						m_curworld = -1;
	/// <summary>
	/// Looks the lobby up by tag on every access, so it needs an active object tagged GameState
	/// that carries a GameLobby.
	/// </summary>
	public static int m_current_worldno { get { return GetGameLobby().m_curworld; } }
	/// <summary>
	/// Open shop tab: 0 skill, 1 weapon, 2 army; selects the data table in onClickScrollItem and
	/// onClickUpgradeOK.
	/// </summary>
	private int						m_selecttab;
	/// <summary>
	/// Item chosen in the open tab: a skill index, a weapon idnr, or an army slot, used by
	/// onClickUpgradeOK.
	/// </summary>
	private int						m_selectsub;
	/// <summary>
	/// First herochoice sprite number of the pair on the hero choice panel; the second is one
	/// higher.
	/// </summary>
	private int						m_unlock_index;
	/// <summary>
	/// Which hero of the pair is picked, 0 or 1.
	/// </summary>
	private int						m_unlock_selected;
	/// <summary>
	/// Army slot that receives the chosen hero.
	/// </summary>
	private int						m_unlock_array;
	/// <summary>
	/// ArmyData idx of the first hero of the pair; the pick is stored as
	/// m_unlock_idx+m_unlock_selected+1.
	/// </summary>
	private int						m_unlock_idx;

	/// <summary>
	/// Maps each ready-skill button to a skill index; rebuilt by set_battleready_panel and read by
	/// onClickReadySkill.
	/// </summary>
	private int[]					m_select_skillidx = new int[8];

	void Awake() {
	}

	/// <summary>
	/// Searches the scene for the GameState tag on each call; static callers and m_current_worldno
	/// go through here.
	/// </summary>
	public static GameLobby GetGameLobby() {
		return GameObject.FindWithTag("GameState").GetComponent<GameLobby>();
	}

	/// <summary>
	/// Plays clip idx of m_snd through this object's AudioSource.
	/// </summary>
	public void play_wave(int idx) {
		define.Instance.PlayWave(GetComponent<AudioSource>(), m_snd[idx]);
	}

	public int GetSelectTab() {
		return m_selecttab;
	}

	public int GetSelectSubTab() {
		return m_selectsub;
	}

	void OnDestroy() {
	}

	// Use this for initialization
	void Start () {
		// initialize runs only on the first start of the app, but options and saved information
		// are re-read on every entry to the lobby, so _worldno, _coin and levels are current
		// before the panels below are filled.
		if(define._appstarted == false) {
			define.Instance.initialize();
		}
		define.Instance.read_option();
		define.Instance.read_information();
		define.Instance.PlayBGM(m_bgm);

		// Panels 4 to 6 are skipped here because set_scale_scrollviews moves them by scaling their
		// positions instead, so they are not scaled both ways.
		foreach(UIPanel panel in m_panels) {
			if(panel == m_panels[4] ||
				panel == m_panels[5] ||
				panel == m_panels[6])
				continue;
			panel.transform.localScale = new Vector3(define.ratiox, define.ratioy, 1.0f);
		}
		set_scale_scrollviews(define.ratiox, define.ratioy);

		// These run after the reads above because they depend on the loaded world, stage and coin.
		set_world_lock();

		set_coinText();

		// May open one unlock popup for content granted by the saved world and stage.
		unlock_contents();
	}

	/// <summary>
	/// Stretches the scroll views to the screen ratio: panel positions, anchors and grids by scale,
	/// clip areas by size.
	/// </summary>
	void set_scale_scrollviews(float ratx, float raty) {

		// Multiplies the world positions of panels 4 to 6 by the screen ratios, e.g. x 100 with
		// ratiox 1.5 becomes 150.
		for(int i=0 ; i<3 ; i++) {
			Vector3 pos = m_panels[4+i].transform.position;
			pos.x *= define.ratiox;
			pos.y *= define.ratioy;
			m_panels[4+i].transform.position = pos;
		}

		foreach(GameObject anchor in m_scrollAnchors) {
			anchor.transform.localScale = new Vector3(ratx, raty, 1.0f);
		}
		foreach(UIPanel panel in m_scrollPanels) {
			// clipRange holds the clip centre in x and y and its size in z and w; only the size is
			// scaled.
			Vector4 vec4 = panel.clipRange;
			vec4.z *= ratx;
			vec4.w *= raty;
			panel.clipRange = vec4;

			// Only when ratioy is above 1 is the panel also shifted along its local y; otherwise
			// its position is kept.
			if(define.ratioy > 1) {
				Vector3 pos = panel.transform.localPosition;
				panel.transform.localPosition = new Vector3(pos.x, pos.y * define.ratioy, pos.z);
			}
		}
		foreach(GameObject grid in m_scrollGrids) {
			grid.transform.localScale = new Vector3(ratx, raty, 1.0f);
		}
	}

	void OnGUI() {
	}

	// Update is called once per frame
	void Update () {

		// Escape is ignored while an AlertWindow is open. With the purchase prompt up it acts as
		// answering no, reopening the gold panel and destroying the prompt without asking to quit.
		if(AlertWindow.m_alertobject == null && Input.GetKeyDown(KeyCode.Escape)) 
		{
			if(m_tstoreask != null) {
				onClickGetMore();
				DestroyImmediate(m_tstoreask);
				m_tstoreask = null;
				return;
			}
			AlertWindow.create_alertviewWithType("Are you sure quit?", AlertWindow.AlertType.Alert_GameEnd);
		}
	}

	private void set_world_lock() {   
		// Worlds with index at or above define._worldno get the lock overlay and half-brightness
		// tint; the others are shown plain.
		for(int i=0 ; i<4 ; i++) {
			if(i >= define._worldno) {
				m_world_lock[i].gameObject.SetActive(true);
				m_world_select[i].target.color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
			}
			else {
				m_world_lock[i].gameObject.SetActive(false);
				m_world_select[i].target.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			}
		}
	}

	/// <summary>
	/// Returns true when it opened a popup for content newly unlocked at the saved world and stage,
	/// otherwise false; world 0 stage 0 unlocks nothing. RegenData.unlock selects the kind: 1 to
	/// 100 is a skill index, 101 to 200 a weapon group, 201 to 300 an army slot at unlock-201.
	/// </summary>
	private bool unlock_contents() {
		if(define._worldno == 0 && define._stageno == 0)
			return false;

		RegenData regenData = new RegenData();
		regenData.read_regen(define._worldno, define._stageno);

		if(regenData.unlock > 0 && regenData.unlock <= 100) {
			// Only the first time: a skill already above level 0 is not unlocked again.
			SkillDB skillDB = SkillData.arrays[regenData.unlock];
			if(define._skillLv[skillDB.idx] == 0) {
				define._skillLv[skillDB.idx] = 1;
				//Skill1~2 is default skill
				for(int i=0 ; i<2 ; i++) {
					if(define._selected_skill[i] == 0) {
						define._selected_skill[i] = skillDB.idx;
						break;
					}
				}
				define.Instance.save_information();

				// String table offsets: 5+idx is the skill name and 64+idx its description, the
				// same offsets set_skillpanel and onClickScrollItem use.
				string portritname = define.Instance.get_string(5 + skillDB.idx);
				string commentname = define.Instance.get_string(64 + skillDB.idx);
				set_unlock_notifypanel(string.Format("skill{0:00}_1", skillDB.idx), portritname, commentname);
				regenData = null;
				return true;
			}
		}
		else if(regenData.unlock > 100 && regenData.unlock <= 200) {
			// The weapon notice is shown once per cleared battle; the flag is reset before
			// showing.
			if(GameRuns.m_battleclear) {
				GameRuns.m_battleclear = false;
				// Groups the unlock code into four images, e.g. 101 to 103 give weaponunlock00 and
				// 106 gives weaponunlock02.
				if(regenData.unlock <= 103)
					m_unlock_weapon.spriteName = "weaponunlock00@2x";
				else if(regenData.unlock <= 105)
					m_unlock_weapon.spriteName = "weaponunlock01@2x";
				else if(regenData.unlock <= 107)
					m_unlock_weapon.spriteName = "weaponunlock02@2x";
				else
					m_unlock_weapon.spriteName = "weaponunlock03@2x";

				define.Instance.set_collider(m_panels[0].gameObject, false);
				define.Instance.set_active_collider(m_panels[13].gameObject, true);
				regenData = null;
				return true;
			}
		}
		else if(regenData.unlock > 200 && regenData.unlock <= 300) {
			// define._armyindex holds 1-based ArmyData indexes, hence the -1; e.g. unlock 203
			// reads slot 2.
			int unlockuint1 = define._armyindex[regenData.unlock-201]-1;
			MobDB mobDB1 = ArmyData.arrays[unlockuint1];
			if(define._armyLv[mobDB1.slot] == 0) {
				// A hero slot opens the two-choice panel with this entry and the next one; the
				// level is set only when the player confirms in onClickUnlockHeroOK.
				if(mobDB1.ishero > 0) {
					m_unlock_array = mobDB1.slot;
					set_unlockheropanel(mobDB1, ArmyData.arrays[mobDB1.idx+1], true);
				}
				else {
					// A plain unit is unlocked at level 1 and added to the first empty of the five
					// squad slots.
					define._armyLv[mobDB1.slot] = 1;
					define._armyindex[mobDB1.slot] = (mobDB1.idx+1);
					for(int i=0 ; i<5 ; i++) {
						if(define._selected_army[i] == 0) {
							define._selected_army[i] = (mobDB1.idx+1);
							break;
						}
					}
					define.Instance.save_information();

					// Army strings: 16+idx is the name and 108+idx the description.
					string portritname = define.Instance.get_string(16 + mobDB1.idx);
					string commentname = define.Instance.get_string(108 + mobDB1.idx);
					set_unlock_notifypanel(string.Format("army{0:00}_1", mobDB1.idx), portritname, commentname);
				}
				regenData = null;
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Loads the loading prefab from Resources and scales its first child UIPanel by the screen
	/// ratios; the caller holds the returned object and destroys it.
	/// </summary>
	public static GameObject create_loading() {
		GameObject loadingobject = Instantiate(Resources.Load("prefabs/Loading@2x")) as GameObject;
		var panel = loadingobject.GetComponentInChildren<UIPanel>();
		if(panel != null) {
			panel.transform.localScale = new Vector3(define.ratiox, define.ratioy, 1.0f);
		}
		return loadingobject;
	}

	public void set_coinText() {
		// Only the displayed value is clamped; define._coin itself is not changed.
		int gold = define._coin;
		if(gold > 999999)
			gold = 999999;

		m_strGold.text = string.Format("{0}", gold);
	}

	/// <summary>
	/// Opens the stage popup for world wrd and records it in m_curworld, then shows only the zones,
	/// lock icons and clear flags that saved progress allows.
	/// </summary>
	private void set_worldpopup(int wrd) {
		int stage = 0;

		m_curworld = wrd;

		define.Instance.set_active_collider(m_worldpopup[wrd].gameObject, true);
		define.Instance.set_collider(m_panels[0].gameObject, false);

		// Zone buttons are counted in child order and each one past define._stageno is hidden, so
		// with _stageno 3 zones 0 to 3 stay visible.
		UIImageButton[] buttons = m_worldpopup[define._worldno].GetComponentsInChildren<UIImageButton>();
		foreach(UIImageButton ux in buttons) {
			if(ux.name.Contains("butZone")) {
				if(wrd > define._worldno || stage > define._stageno) {
					ux.gameObject.SetActive(false);
				}
				stage++;
			}
		}

		// Unlock codes are 1-based world*100+stage; j and k turn them 0-based. E.g. 203 gives j 1
		// and k 2, drawn with suffix 0 once the saved world is above 1, or equals 1 with stage 2
		// or more. The icon itself stays only while the skill is still level 0.
		for(int i=0 ; i<6 ; i++) {
			string str = m_world_skilllock[i].spriteName;
			// Drops the last character of the sprite name so the 0 or 1 suffix can be appended.
			str = str.Remove(str.Length-1, 1);
			int j = SkillData.arrays[i+2].unlock/100-1;
			int k = SkillData.arrays[i+2].unlock%100-1;
			if(j < define._worldno || (j == define._worldno && k <= define._stageno)) {
				m_world_skilllock[i].spriteName = string.Format("{0}{1}", str, "0");
			}
			else {
				m_world_skilllock[i].spriteName = string.Format("{0}{1}", str, "1");
			}
			m_world_skilllock[i].gameObject.SetActive((define._skillLv[2+i]==0) ? true : false);
		}
		// Same rule for army slots 1 to 8, using the unlock code of the unit each slot currently
		// maps to.
		for(int i=0 ; i<8 ; i++) {
			string str = m_world_armylock[i].spriteName;
			str = str.Remove(str.Length-1, 1);
			int j = ArmyData.arrays[define._armyindex[1+i]-1].unlock/100-1;
			int k = ArmyData.arrays[define._armyindex[1+i]-1].unlock%100-1;
			if(j < define._worldno || (j == define._worldno && k <= define._stageno)) {
				m_world_armylock[i].spriteName = string.Format("{0}{1}", str, "0");
			}
			else {
				m_world_armylock[i].spriteName = string.Format("{0}{1}", str, "1");
			}
			m_world_armylock[i].gameObject.SetActive((define._armyLv[1+i]==0) ? true : false);
		}

		// Flags use >=, so one fewer flag than zone buttons remains: with _stageno 3 only flags 0
		// to 2 are shown.
		stage = 0;
		UISprite[] sprites = m_worldpopup[define._worldno].GetComponentsInChildren<UISprite>();
		foreach(UISprite ux in sprites) {
			if(ux.name.Contains("flag")) {
				if(wrd > define._worldno || stage >= define._stageno) {
					ux.gameObject.SetActive(false);
				}
				stage++;
			}
		}
	}

	/// <summary>
	/// Disables the world panel and opens the unlock notice with the given portrait sprite, name
	/// and text; onClickUnlockNotifyExit closes it.
	/// </summary>
	private void set_unlock_notifypanel(string portrait, string name, string comment) {
		define.Instance.set_collider(m_panels[0].gameObject, false);
		define.Instance.set_active_collider(m_panels[9].gameObject, true);
		
		m_unlock_notify_name.Text = name;
		m_unlock_notify_comment.Text = comment;
		m_unlock_notify_portrait.spriteName = portrait+"@2x";

		define.Instance.save_information();
	}

	/// <summary>
	/// Refreshes the skill tab for the eight SkillData rows. Row 0 is the hero and shows level, HP
	/// and attack; other rows show their unlock stage while at level 0, otherwise level, attack and
	/// price, with price and upgrade button hidden at maxlv.
	/// </summary>
	public void set_skillpanel() {
		SkillDB skillDB;
		for(int i=0 ; i<8 ; i++) {
			skillDB = SkillData.arrays[i];

			m_skillname[i].Text = define.Instance.get_string(5 + i);
			m_skillname[i].IsBold = true;
			if(i == 0) {
				if(define._skillLv[i] >= skillDB.maxlv) {
					m_skillstr[0].text = "Lv Max";
					m_skillstr[1].text = string.Format("{0}", SkillData.getHp(i, define._skillLv[i]));
					m_skillstr[2].text = string.Format("{0}", SkillData.getAtk(i, define._skillLv[i]));
					m_skillspr[0].spriteName = "herogauge00@2x";
					m_skillspr[3].gameObject.SetActive(false);
					m_skillstr[3].gameObject.SetActive(false);
				}
				else {
					m_skillspr[3].gameObject.SetActive(true);
					m_skillstr[0].text = "Lv"+define._skillLv[i];
					m_skillstr[1].text = string.Format("{0}", SkillData.getHp(i, define._skillLv[i]));
					m_skillstr[2].text = string.Format("{0}", SkillData.getAtk(i, define._skillLv[i]));
					m_skillstr[3].text = string.Format("{0}", SkillData.getPrice(i));
					m_skillspr[0].spriteName = "herogauge00@2x";
					m_skillspr[3].spriteName = "shop_upgrade00@2x";
				}
			}
			else {
				if(define._skillLv[i] == 0) {
					// Unlock codes print as world-stage, e.g. 302 as Unlock 3-2.
					m_skillstr[1+3*i].text = string.Format("Unlock {0}-{1}", skillDB.unlock/100, skillDB.unlock%100);
					m_skillstr[1+3*i+1].text = string.Empty;
					m_skillstr[1+3*i+2].text = string.Empty;
					m_skillspr[1+3*i].spriteName = string.Format("skill{0:00}_0{1}", i, "@2x");
					m_skillspr[1+3*i+2].gameObject.SetActive(false);
				}
				else {
					if(define._skillLv[i] >= skillDB.maxlv) {
						m_skillstr[1+3*i].text = "Lv Max";
						m_skillstr[1+3*i+1].text = string.Format("{0}", SkillData.getAtk(i, define._skillLv[i]));
						m_skillstr[1+3*i+2].gameObject.SetActive(false);
						m_skillspr[1+3*i].spriteName = string.Format("skill{0:00}_1{1}", i, "@2x");
						m_skillspr[1+3*i+2].gameObject.SetActive(false);
					}
					else {
						m_skillstr[1+3*i].text = "Lv"+define._skillLv[i];
						m_skillstr[1+3*i+1].text = string.Format("{0}", SkillData.getAtk(i, define._skillLv[i]));
						m_skillstr[1+3*i+2].text = string.Format("{0}", SkillData.getPrice(i));
						m_skillspr[1+3*i].spriteName = string.Format("skill{0:00}_1{1}", i, "@2x");
						m_skillspr[1+3*i+2].spriteName = "shop_upgrade00@2x";
					}
				}
				// The middle sprite is shown only once the skill is unlocked.
				m_skillspr[1+3*i+1].enabled = (define._skillLv[i] == 0) ? false : true;
				m_skillstr[1+3*i+2].enabled = m_skillspr[3*i+2].enabled;
			}
		}
	}

	/// <summary>
	/// Refreshes the weapon tab. WeaponData row 0 is skipped, so row i fills item i-1; rows whose
	/// unlock stage is not yet reached are hidden and left unfilled.
	/// </summary>
	public void set_weaponpanel() {
		int cnt =0;
		WeaponDB weaponDB;
		for(int i=1 ; i<WeaponData.arrays.Count ; cnt++, i++) {
			weaponDB = WeaponData.arrays[i];
			int wl = weaponDB.unlock/100;
			int wr = weaponDB.unlock%100;
			// Compares 1-based unlock codes with 0-based saved progress, e.g. unlock 305 is
			// visible at _worldno 2 with _stageno 4 or more, or at any later world.
			if((wl < define._worldno+1) || (wl == define._worldno+1 && wr <= define._stageno+1))
				m_weaponitems[cnt].gameObject.SetActive(true);
			else {
				m_weaponitems[cnt].gameObject.SetActive(false);
				continue;
			}

			m_weaponname[cnt].Text = define.Instance.get_string(33 + weaponDB.portrait);		// equip portrait name
			m_weaponname[cnt].IsBold = true;
			m_weaponstr[3*cnt].text = weaponDB.atk+"%";
			m_weaponstr[3*cnt+1].text = weaponDB.addhp+"";
			// The equipped weapon shows its marker and hides its button and price.
			m_weaponequip[cnt].gameObject.SetActive((define._useweapon == weaponDB.idnr) ? true : false);
			m_weaponspr[2*cnt+1].gameObject.SetActive((define._useweapon == weaponDB.idnr) ? false : true);
			m_weaponstr[3*cnt+2].gameObject.SetActive((define._useweapon == weaponDB.idnr) ? false : true);
			// Not owned: lock button with the coin price. Owned but not equipped: equip button
			// without a price.
			if(define._weaponLv[weaponDB.idnr] == 0) {
				m_weaponspr[2*cnt+1].spriteName = "shop_gunlock00@2x";			// unlock equip button 
				m_weaponstr[3*cnt+2].text = ""+weaponDB.coin;
			}
			else {
				if(weaponDB.idnr != define._useweapon) {
					m_weaponspr[2*cnt+1].spriteName = "shop_equip00@2x";			// select menu panel on equip
					m_weaponstr[3*cnt+2].gameObject.SetActive(false);
				}
				else {
					m_weaponspr[2*cnt+1].gameObject.SetActive(false);
					m_weaponstr[3*cnt+2].gameObject.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Refreshes the nine army slots from define._armyindex and define._armyLv; slot n uses the
	/// four sprites and labels at 4*n.
	/// </summary>
	public void set_armypanel() {
		int cnt = 0, cnt2 = 0;
		int idx;
		MobDB mobDB;
		for(; cnt<9 ; cnt++) {
			idx = define._armyindex[cnt]-1;
			mobDB = ArmyData.arrays[idx];
			m_armyspr[4*cnt+3].gameObject.SetActive(true);
			// A hero slot shows the generic HERO name until a hero has been picked for it.
			if(mobDB.ishero > 0) {
				if(define._armyLv[cnt] > 0)
					m_armyname[cnt].Text = define.Instance.get_string(16 + mobDB.idx);		// army portrait name
				else 
					m_armyname[cnt].Text = "HERO";
			}
			else {
				m_armyname[cnt].Text = define.Instance.get_string(16 + mobDB.idx);
			}

			// Locked slot: only the unlock stage and a locked portrait, with mark, info and
			// upgrade button hidden.
			if(define._armyLv[cnt] == 0) {
				m_armystr[4*cnt].text = string.Empty;
				m_armystr[4*cnt+1].text = string.Empty;
				m_armystr[4*cnt+2].text = string.Format("Unlock {0}-{1}", mobDB.unlock/100, mobDB.unlock%100);
				m_armystr[4*cnt+3].text = string.Empty;
				m_armyspr[4*cnt].spriteName = mobDB.ishero>0 ? "hero_lock01@2x" : string.Format("army{0:00}_0{1}", mobDB.idx, "@2x");
				m_armyspr[4*cnt+1].gameObject.SetActive(false);			// not see Mark animation
				m_armyspr[4*cnt+2].gameObject.SetActive(false);			// don't see Info part
				m_armyspr[4*cnt+3].gameObject.SetActive(false);			// don't see Button(Upgrade) part

				if(cnt > 0) {
					if(define._armyLv[cnt-1] == 0) {
						m_armystr[4*cnt+3].text = string.Empty;
						m_armyspr[4*cnt+3].gameObject.SetActive(false);			// don't see Button(Upgrade) part
					}
				}
			}
			else {
				// At maxLv the price and upgrade button are hidden; otherwise the next price from
				// ArmyData.getPrice is shown.
				if(define._armyLv[cnt] >= mobDB.maxLv) {
					m_armystr[4*cnt].text = string.Format("{0}", ArmyData.get_atk(mobDB.idx, define._armyLv[mobDB.slot]));
					m_armystr[4*cnt+1].text = string.Format("{0}", ArmyData.get_hp(mobDB.idx, define._armyLv[mobDB.slot]));
					m_armystr[4*cnt+2].text = "Lv Max";
					m_armystr[4*cnt+3].text = string.Empty;
					m_armyspr[4*cnt].spriteName = string.Format("army{0:00}_1{1}", mobDB.idx, "@2x");
					m_armyspr[4*cnt+1].gameObject.SetActive(true);			// see Mark animation
					m_armyspr[4*cnt+2].gameObject.SetActive(true);			// see Info part
					m_armyspr[4*cnt+3].gameObject.SetActive(false);			// don't see Button(Upgrade) part
				}
				else {
					m_armystr[4*cnt].text = string.Format("{0}", ArmyData.get_atk(mobDB.idx, define._armyLv[mobDB.slot]));
					m_armystr[4*cnt+1].text = string.Format("{0}", ArmyData.get_hp(mobDB.idx, define._armyLv[mobDB.slot]));
					m_armystr[4*cnt+2].text = "Lv "+define._armyLv[mobDB.slot];
					m_armystr[4*cnt+3].text = string.Format("{0}", ArmyData.getPrice(mobDB.idx, define._armyLv[mobDB.slot]));
					m_armyspr[4*cnt].spriteName = string.Format("army{0:00}_1{1}", mobDB.idx, "@2x");
					m_armyspr[4*cnt+1].gameObject.SetActive(true);			// see Mark animation
					m_armyspr[4*cnt+2].gameObject.SetActive(true);			// see Info part
					m_armyspr[4*cnt+3].spriteName = "shop_upgrade00@2x";				// see Button(Upgrade) part
				}
				// Units 5 and 6 get the care mark, the same pair that gets UPGRADE_CARE in
				// onClickScrollItem.
				if(mobDB.idx == 5 || mobDB.idx == 6) {
					m_armyspr[4*cnt+1].spriteName = "shop_alert_care@2x";
				} else {
					m_armyspr[4*cnt+1].spriteName = "shop_alert_att@2x";
				}
			}
			cnt2 += (mobDB.ishero>0 ? 2 : 1);
		}
	}

	/// <summary>
	/// Fills the hero choice panel for the pair db1 and db2. db1.slot picks the herochoice sprite
	/// pair: slot 5 gives 0 and 1, slot 6 gives 2 and 3, slot 8 gives 4 and 5; other slots keep the
	/// last value. isSelect true means the player must choose now, so the unlock button is shown
	/// and the first hero starts selected; otherwise an exit button is shown instead.
	/// </summary>
	private void set_unlockheropanel(MobDB db1, MobDB db2, bool isSelect) {
		if(db1.slot == 5)
			m_unlock_index = 0;
		else if(db1.slot == 6)
			m_unlock_index = 2;
		else if(db1.slot == 8)
			m_unlock_index = 4;

		m_unlock_selected = 0;
		m_unlock_idx = db1.idx;
		m_unlock_name1.Text = define.Instance.get_string(16 + db1.idx);
		m_unlock_name2.Text = define.Instance.get_string(16 + db2.idx);
		m_unlock_price.Text = string.Empty;

		define.Instance.set_collider(m_panels[0].gameObject, false);
		define.Instance.set_active_collider(m_panels[8].gameObject, true);

		if(isSelect) {
			m_unlockhero_exit.gameObject.SetActive(false);
			m_unlock_price.gameObject.SetActive(false);
			m_unlock_unlock.gameObject.SetActive(true);
			
			string image = "shop_choice00@2x";
			string imagedown = "shop_choice01@2x";
			define.Instance.set_image_NGUIImageButton(m_unlock_unlock, image, imagedown);
		}
		else {
			m_unlockhero_exit.gameObject.SetActive(true);
			m_unlock_unlock.gameObject.SetActive(false);
		}

		// The _0 sprite marks the selected hero and _1 the other; with the unlock button hidden
		// neither is selected.
		if(!m_unlock_unlock.gameObject.activeSelf) {
			string image1 = string.Format("herochoice{0:00}_1{1}", m_unlock_index, "@2x");
			string imagedown1 = string.Format("herochoice{0:00}_1{1}", m_unlock_index, "@2x");
			string image2 = string.Format("herochoice{0:00}_1{1}", m_unlock_index+1, "@2x");
			string imagedown2 = string.Format("herochoice{0:00}_1{1}", m_unlock_index+1, "@2x");
		
			define.Instance.set_image_NGUIImageButton(m_unlock_icon1, image1, imagedown1);
			define.Instance.set_image_NGUIImageButton(m_unlock_icon2, image2, imagedown2);
		} else {
			string image1 = string.Format("herochoice{0:00}_0{1}", m_unlock_index, "@2x");
			string imagedown1 = string.Format("herochoice{0:00}_0{1}", m_unlock_index, "@2x");
			string image2 = string.Format("herochoice{0:00}_1{1}", m_unlock_index+1, "@2x");
			string imagedown2 = string.Format("herochoice{0:00}_1{1}", m_unlock_index+1, "@2x");

			define.Instance.set_image_NGUIImageButton(m_unlock_icon1, image1, imagedown1);
			define.Instance.set_image_NGUIImageButton(m_unlock_icon2, image2, imagedown2);
		}
	}

    /// <summary>
    /// Fills the upgrade popup, panel 7. Every row is made visible first and then hidden by the
    /// flags in type and by zero values, so the result does not depend on what an earlier call hid.
    /// </summary>
    private void set_upgradepanel(uint type, string portrait, string title, string contents
									, int cLv, int nLv, int cAtk, int nAtk, int cHp, int nHp
									, int price) {
		m_upgrade_cHp.gameObject.SetActive(true);
		m_upgrade_nHp.gameObject.SetActive(true);
		m_upgrade_mark1.gameObject.SetActive(true);
		m_upgrade_mark2.gameObject.SetActive(true);
		m_upgrade_cLv.gameObject.SetActive(true);
		m_upgrade_nLv.gameObject.SetActive(true);
		m_upgrade_cAt.gameObject.SetActive(true);
		m_upgrade_nAt.gameObject.SetActive(true);
		m_upgrade_cHp.gameObject.SetActive(true);
		m_upgrade_nHp.gameObject.SetActive(true);
		m_upgrade_price.gameObject.SetActive(true);
		m_upgrade_ok.gameObject.SetActive(true);

		uint care_mask		= type & UPGRADE_CARE;
		uint comment_mask	= type & UPGRADE_ONLYCOMMENT;
		uint equip_mask		= type & UPGRADE_EQUIP;
		uint meat_mask		= type & UPGRADE_MEAT;
		uint critical_mask	= type & UPGRADE_CRITICAL;
		uint gold_mask		= type & UPGRADE_GOLD;

		m_upgrade_portrait.spriteName = portrait + "@2x";
		m_upgrade_title.Text = title;
		m_upgrade_contents.Text = contents;

		// Mark priority: critical, then care, then meat, then attack.
		if(critical_mask > 0)
			m_upgrade_mark1.spriteName = "shop_alert_skill@2x";	// critical
		else
			m_upgrade_mark1.spriteName = (care_mask>0) ? "shop_alert_care@2x" : ((meat_mask>0) ? "shop_alert_meat@2x" : "shop_alert_att@2x");
		m_upgrade_cLv.text = "Lv "+cLv;
		m_upgrade_nLv.text = "Lv "+nLv;
		m_upgrade_cAt.text = string.Format("{0}", cAtk);
		m_upgrade_nAt.text = string.Format("{0}", nAtk);
		m_upgrade_cHp.text = string.Format("{0}", cHp);
		m_upgrade_nHp.text = string.Format("{0}", nHp);
		m_upgrade_price.text = string.Format("{0}", price);

		// Button image: unlock for GOLD, equip for EQUIP, upgrade otherwise.
		if(gold_mask > 0)
			define.Instance.set_image_NGUIImageButton(m_upgrade_ok, "shop_gunlock00@2x", "shop_gunlock00@2x");
		else if(equip_mask > 0)
			define.Instance.set_image_NGUIImageButton(m_upgrade_ok, "shop_equip00@2x", "shop_equip00@2x");
		else
			define.Instance.set_image_NGUIImageButton(m_upgrade_ok, "shop_upgrade00@2x", "shop_upgrade00@2x");

		// Zero current HP hides the HP row and its mark, as for every skill except the hero.
		if(cHp == 0) {
			m_upgrade_cHp.gameObject.SetActive(false);
			m_upgrade_nHp.gameObject.SetActive(false);
			m_upgrade_mark2.gameObject.SetActive(false);
		}

		// These three flags leave only portrait, title and text; ONLYCOMMENT also removes price
		// and button, so the popup cannot be confirmed.
		if(comment_mask > 0 || equip_mask > 0 || gold_mask > 0) {
			m_upgrade_mark1.gameObject.SetActive(false);
			m_upgrade_mark2.gameObject.SetActive(false);
			m_upgrade_cLv.gameObject.SetActive(false);
			m_upgrade_nLv.gameObject.SetActive(false);
			m_upgrade_cAt.gameObject.SetActive(false);
			m_upgrade_nAt.gameObject.SetActive(false);
			m_upgrade_cHp.gameObject.SetActive(false);
			m_upgrade_nHp.gameObject.SetActive(false);
			if(comment_mask > 0) {
				m_upgrade_price.gameObject.SetActive(false);
				m_upgrade_ok.gameObject.SetActive(false);
			}
		}

		if(nLv == 0) {
			m_upgrade_cLv.gameObject.SetActive(false);
			m_upgrade_nLv.gameObject.SetActive(false);
		}

		// A zero price hides the label, but its text is still 0, which onClickUpgradeOK parses as
		// free.
		if(price == 0) {
			m_upgrade_price.gameObject.SetActive(false);
		}
    }

	/// <summary>
	/// Rebuilds the squad picker from saved selections. Selected units and skills show their _1
	/// icon; ready buttons of units or skills already selected switch to _0 and lose their
	/// collider, so nothing can be picked twice.
	/// </summary>
	private void set_battleready_panel() {
		for(int i=0 ; i<5 ; i++) {
			if(define._selected_army[i] > 0) {
				m_battle_selectedarmy[i].gameObject.SetActive(true);
				string icon = string.Format("army{0:00}_1{1}", define._selected_army[i]-1, "@2x");
				define.Instance.set_image_NGUIImageButton(m_battle_selectedarmy[i], icon, icon);
			} else {
				m_battle_selectedarmy[i].gameObject.SetActive(false);
			}
		}
		for(int i=0 ; i<9 ; i++) {
			if(define._armyLv[i] > 0) {
				m_battle_readyarmy[i].gameObject.SetActive(true);
				bool onselect = false;
				for(int j=0 ; j<5 ; j++) {
					if(define._selected_army[j]==define._armyindex[i]) {
						onselect = true;
						break;
					}
				}
				// _armyindex values are 1-based, so -1 gives the sprite number.
				string icon = (onselect == true) ? string.Format("army{0:00}_0{1}", define._armyindex[i]-1, "@2x") : string.Format("army{0:00}_1{1}", define._armyindex[i]-1, "@2x");
				define.Instance.set_image_NGUIImageButton(m_battle_readyarmy[i], icon, icon);
				define.Instance.set_collider(m_battle_readyarmy[i].gameObject, !onselect);
			} else {
				m_battle_readyarmy[i].gameObject.SetActive(false);
			}
		}
		for(int i=0 ; i<2 ; i++) {
			if(define._selected_skill[i] > 0) {
				m_battle_selectedskill[i].gameObject.SetActive(true);
				string icon = string.Format("skill{0:00}_1{1}", define._selected_skill[i], "@2x");
				define.Instance.set_image_NGUIImageButton(m_battle_selectedskill[i], icon, icon);
			} else {
				m_battle_selectedskill[i].gameObject.SetActive(false);
			}
		}
		// Skills 0 and 3 never get a button. j2 advances for every other skill, locked or not, so
		// buttons 0 to 5 stay tied to skills 1, 2, 4, 5, 6, 7 and a locked skill only hides its
		// button.
		int j1=0, j2=0;
		for(int i1=0 ; i1<8 ; i1++) {
			m_select_skillidx[i1] = 0;
			if(i1==0 || i1==3) continue;
			if(define._skillLv[i1] > 0) {
				m_battle_readyskill[j2].gameObject.SetActive(true);
				m_select_skillidx[j2] = i1;
				bool onselect = false;
				for(j1=0 ; j1<2 ; j1++) {
					if(define._selected_skill[j1]==i1) {
						onselect = true;
						break;
					}
				}
				string icon = (onselect == true) ? string.Format("skill{0:00}_0{1}", i1, "@2x") : string.Format("skill{0:00}_1{1}", i1, "@2x");
				define.Instance.set_image_NGUIImageButton(m_battle_readyskill[j2], icon, icon);
				define.Instance.set_collider(m_battle_readyskill[j2].gameObject, !onselect);
			} else {
				m_battle_readyskill[j2].gameObject.SetActive(false);
			}
			j2++;
		}
	}

	//
	// Button control
	private void onClickGoShop() {
		// Disables the world panel, opens the shop and selects the tab parsed from the name
		// butTab00.
		define.Instance.PlayWave(GetComponent<AudioSource>(), m_snd[0]);

		define.Instance.set_collider(m_panels[0].gameObject, false);
		define.Instance.set_active_collider(m_panels[3].gameObject, true);

		onClickLobbyTab("butTab00");
	}

	private void onClickWorldSelect(string type) {
		// Check the denied condition
		if(m_curworld > -1) {
			define.Instance.PlayWave(GetComponent<AudioSource>(), m_snd[3]);
			return;
		}

		int index = define.Instance.GetIndexFromString(type, "butWorld");
		Debug.Log("onClickWorldSelect: "+index);

		// Worlds up to and including define._worldno open their popup; later ones play the denied
		// sound.
		if(index <= define._worldno) {
			define.Instance.PlayWave(GetComponent<AudioSource>(), m_snd[1]);
			set_worldpopup(index);
		}
		else {
			define.Instance.PlayWave(GetComponent<AudioSource>(), m_snd[3]);
		}
	}

	private void onClickBackToWorldSelect() {
		define.Instance.PlayWave(GetComponent<AudioSource>(), m_snd[0]);

		//close world popup
		if(m_curworld > -1) {
			define.Instance.set_active_collider(m_worldpopup[m_curworld].gameObject, false);
			m_curworld = -1;
		}

		// close shop panels
		for(int i=0 ; i<4 ; i++) {
			if(m_panels[3+i].gameObject.activeSelf) {
				define.Instance.set_active_collider(m_panels[3+i].gameObject, false);
			}
		}

		define.Instance.set_collider(m_panels[0].gameObject, true);
	}

	private void onClickZoneSelect(string type) {		// Go to Battle Ready
		define.Instance.PlayWave(GetComponent<AudioSource>(), m_snd[0]);

		int index = define.Instance.GetIndexFromString(type, "butZone");
		Debug.Log("onClickZoneSelect: "+index);

		// Shown 1-based: world 0 zone 2 prints 1-3.
		m_stageno.text = string.Format("{0}-{1}", m_curworld+1, index+1);
		// Opens the confirmation panel and disables the world popup under it; onClickBattleConfirm
		// re-enables it on cancel.
		NGUITools.SetActive(m_panels[2].gameObject, true);
		define.Instance.set_collider(m_worldpopup[m_curworld].gameObject, false);
		m_currentselect_zone = index;
	}

	/// <summary>
	/// OK closes the confirmation and opens the squad picker, panel 10, filled by
	/// set_battleready_panel; cancel closes it and re-enables the world popup.
	/// </summary>
	private void onClickBattleConfirm(bool isOK) {
		if(isOK) {
			define.Instance.PlayWave(GetComponent<AudioSource>(), m_snd[1]);
			NGUITools.SetActive(m_panels[2].gameObject, false);
			define.Instance.set_active_collider(m_panels[10].gameObject, true);
			set_battleready_panel();
		} else {
			define.Instance.PlayWave(GetComponent<AudioSource>(), m_snd[0]);
			define.Instance.set_collider(m_worldpopup[m_curworld].gameObject, true);
			NGUITools.SetActive(m_panels[2].gameObject, false);
		}
	}

	/// <summary>
	/// Closes the squad picker and returns input to the world popup; selections already made stay
	/// in define.
	/// </summary>
	private void onClickExitBattleReady() {
		define.Instance.PlayWave(GetComponent<AudioSource>(), m_snd[0]);
		define.Instance.set_collider(m_worldpopup[m_curworld].gameObject, true);
		define.Instance.set_active_collider(m_panels[10].gameObject, false);			
	}

	/// <summary>
	/// Highlights the chosen tab with its 01 image, opens its panel 4+index and closes the other
	/// two, then refreshes it by message. The message names must match set_skillpanel,
	/// set_weaponpanel and set_armypanel; RequireReceiver makes a missing method show up as an
	/// error.
	/// </summary>
	private void onClickLobbyTab(string type) {
		define.Instance.PlayWave(GetComponent<AudioSource>(), m_snd[0]);

		int index = define.Instance.GetIndexFromString(type, "butTab");
		m_selecttab = index;

		string[] images1 = new string[3]{"shop_skill00", "shop_weapon00", "shop_army00"};
		string[] images2 = new string[3]{"shop_skill01", "shop_weapon01", "shop_army01"};

		for(int i=0 ; i<3 ; i++) {
			if(index == i) {
				string image = images2[i]+"@2x";
				define.Instance.set_image_NGUIImageButton(m_butTab[i], image, image);
				define.Instance.set_active_collider(m_panels[4+i].gameObject, true);
			} else {
				string image = images1[i]+"@2x";
				define.Instance.set_image_NGUIImageButton(m_butTab[i], image, image);
				define.Instance.set_active_collider(m_panels[4+i].gameObject, false);
			}
		}

		string[] panelmessage = new string[3]{"set_skillpanel", "set_weaponpanel", "set_armypanel"};
		SendMessage(panelmessage[index], SendMessageOptions.RequireReceiver);
	}
	
	/// <summary>
	/// Opens the gold purchase panel, 12, and disables any open shop panels beneath it;
	/// onClickExitCash undoes both. Also used to return from the purchase prompt.
	/// </summary>
	private void onClickGetMore() {
		define.Instance.PlayWave(GetComponent<AudioSource>(), m_snd[0]);

		define.Instance.set_active_collider(m_panels[12].gameObject, true);

		// disable shop panels
		for(int i=0 ; i<4 ; i++) {
			if(m_panels[3+i].gameObject.activeSelf) {
				define.Instance.set_collider(m_panels[3+i].gameObject, false);
			}
		}
	}

	/// <summary>
	/// Opens the detail popup for the tapped item of the open tab, choosing values and flags per
	/// tab and passing them to set_upgradepanel. For a hero slot still locked in the army tab it
	/// opens the hero choice panel instead and returns early.
	/// </summary>
	private void onClickScrollItem(string type) {
		define.Instance.PlayWave(GetComponent<AudioSource>(), m_snd[0]);
		
		int index = define.Instance.GetIndexFromString(type, "butitem");
		string portrait = string.Empty;
		string portraitname = string.Empty;
		string comment = string.Empty;
		int lv = 0, nlv=0;
		int atk = 0, natk = 0;
		int hp = 0, nhp = 0;
		int mark = 0, price = 0;
		uint upgradetype = 0x00000000;
		m_selectsub = index;

		if(m_selecttab == 0) {
			SkillDB skillDB = SkillData.arrays[index];
			// Skill 0 is the hero and the only skill with HP values.
			portrait = (index==0) ? "herogauge00" : string.Format("skill{0:00}_1", index);
			portraitname = define.Instance.get_string(5 + index);
			comment = define.Instance.get_string(64 + index);
			lv = define._skillLv[index];
			nlv = define._skillLv[index]+1;
			atk = SkillData.getAtk(index, define._skillLv[index]);
			natk = SkillData.getAtk(index, define._skillLv[index]+1);
			price = SkillData.getPrice(index);
			if(index == 0) {
				hp = SkillData.getHp(index, define._skillLv[index]);
				nhp = SkillData.getHp(index, define._skillLv[index]+1);
			}
			// Locked or maxed skills show text only and cannot be upgraded here.
			if(define._skillLv[index] == 0) {
				upgradetype |= UPGRADE_ONLYCOMMENT;
			}
			if(index == 2) {
                upgradetype |= UPGRADE_MEAT;
			}
			if(define._skillLv[index] >= skillDB.maxlv)
				upgradetype |= UPGRADE_ONLYCOMMENT;
            upgradetype |= UPGRADE_PERMARK;
		}
		else if(m_selecttab == 1) {
			// Items skip WeaponData row 0, as in set_weaponpanel, so item index 0 is row 1.
			int id = index+1;
			WeaponDB weaponDB = WeaponData.arrays[id];
			// From here m_selectsub holds the weapon idnr, the key used by define._weaponLv and
			// define._useweapon.
			m_selectsub = weaponDB.idnr;
			portrait = string.Format("weapon{0:00}", weaponDB.portrait);
			portraitname = define.Instance.get_string(33 + weaponDB.portrait);
			comment = define.Instance.get_string(76 + id);
			// Current attack comes from WeaponData.getDB and the next from this weapon, so the
			// popup compares the two.
			atk = WeaponData.getDB().atk;
			natk = weaponDB.atk;
			price = weaponDB.coin;
			// Not equipped sets GOLD; equipped shows text only. Owned but not equipped replaces
			// all flags with EQUIP and sets price to 0, so confirming equips it for free.
			if(weaponDB.idnr != define._useweapon)
				upgradetype |= UPGRADE_GOLD;		// logo on unlock button
			if(weaponDB.idnr == define._useweapon) {
				upgradetype |= UPGRADE_ONLYCOMMENT;
			}
			else if(define._weaponLv[weaponDB.idnr] > 0) {
				// Already unlocked
				price = 0;
				if(weaponDB.idnr != define._useweapon)
					upgradetype = UPGRADE_EQUIP;		// You can use free
			}
		}
		else {
			int aidx = define._armyindex[index]-1;
			// You will get NOTIFY popup
			if(define._armyLv[index] == 0 && ArmyData.arrays[aidx].ishero > 0) {
				m_unlock_array = index;

				bool previsnotopen = false;
				if(index > 0) {
					if(define._armyLv[index-1]==0)
						previsnotopen = true;
				}

				define.Instance.set_collider(m_panels[3].gameObject, false);
				define.Instance.set_collider(m_panels[4+m_selecttab].gameObject, false);
				define.Instance.set_active_collider(m_panels[8].gameObject, true);
				m_unlock_price.gameObject.SetActive(!previsnotopen);
				m_unlock_unlock.gameObject.SetActive(!previsnotopen);

				set_unlockheropanel(ArmyData.arrays[aidx], ArmyData.arrays[aidx+1], false);
				return;
			}

			// Normal configure for soldier
			MobDB mobDB = ArmyData.arrays[aidx];
			// aidx is the 0-based ArmyData index, used both for the sprite number and as the
			// string table offset.
			portrait = string.Format("army{0:00}_1", aidx);
			portraitname = define.Instance.get_string(16 + aidx);
			comment = define.Instance.get_string(108 + aidx);
			lv = define._armyLv[index];
			nlv = define._armyLv[index]+1;
			atk = ArmyData.get_atk(aidx, lv);
			natk = ArmyData.get_atk(aidx, nlv);
			hp = ArmyData.get_hp(aidx, lv);
			nhp = ArmyData.get_hp(aidx, nlv);
			price = ArmyData.getPrice(aidx, lv);
			// Maxed or locked units show text only.
			if(define._armyLv[index] >= mobDB.maxLv) {
				upgradetype |= UPGRADE_ONLYCOMMENT;
			}
			else if(define._armyLv[index] == 0)			// don't showing upgrade level ?
				upgradetype |= UPGRADE_ONLYCOMMENT;
			if(mobDB.idx == 5 || mobDB.idx == 6) {		// Important mark ... need attention!
				upgradetype |= UPGRADE_CARE;
			}
		}

		set_upgradepanel(upgradetype, portrait, portraitname, comment, lv, nlv, atk, natk, hp, nhp, price);

		define.Instance.set_collider(m_panels[3].gameObject, false);
		define.Instance.set_collider(m_panels[4+m_selecttab].gameObject, false);
		define.Instance.set_active_collider(m_panels[7].gameObject, true);
	}

	/// <summary>
	/// Closes the upgrade popup and re-enables the shop and its open tab.
	/// </summary>
	private void onClickUpgradeExit() {
		define.Instance.set_collider(m_panels[3].gameObject, true);
		define.Instance.set_collider(m_panels[4+m_selecttab].gameObject, true);
		define.Instance.set_active_collider(m_panels[7].gameObject, false);
	}
	
	/// <summary>
	/// Reads the price from the popup label set by set_upgradepanel and spends it only if
	/// define._coin covers it; otherwise plays the denied sound and closes. Skill and army raise
	/// the level of m_selectsub by one, weapon marks it owned and equips it, and each refreshes its
	/// tab.
	/// </summary>
	private void onClickUpgradeOK() {
		int price = int.Parse(m_upgrade_price.text);
		if(price <= define._coin) {
			define._coin -= price;
			set_coinText();

			if(m_selecttab == 0) {
				define._skillLv[m_selectsub] += 1;
				define.Instance.save_information();
				set_skillpanel();
			}
			else if(m_selecttab == 1) {
				define._weaponLv[m_selectsub] = 1;
				define.Instance.save_information();
				define._useweapon = m_selectsub;
				set_weaponpanel();
			}
			else if(m_selecttab == 2) {
				define._armyLv[m_selectsub] += 1;
				define.Instance.save_information();
				set_armypanel();
			}
		}
		else {
			Debug.Log("Not enoug gold or jewel");
			define.Instance.PlayWave(GetComponent<AudioSource>(), m_snd[3]);
			onClickUpgradeExit();
			return;
		}
		define.Instance.PlayWave(GetComponent<AudioSource>(), m_snd[4]);
		define.Instance.save_information();
		onClickUpgradeExit();
	}

	/// <summary>
	/// Opens player info, panel 11, over the shop, filling name, text and bonuses from the string
	/// table and WeaponData.
	/// </summary>
	private void onClickShowPlayerInfo() {
		define.Instance.PlayWave(GetComponent<AudioSource>(), m_snd[0]);

		define.Instance.set_active_collider(m_panels[11].gameObject, true);

		// disable shop panels
		for(int i=0 ; i<4 ; i++) {
			if(m_panels[3+i].gameObject.activeSelf) {
				define.Instance.set_collider(m_panels[3+i].gameObject, false);
			}
		}

		m_strplayername.Text = define.Instance.get_string(0);
		m_strplayercomment.Text = define.Instance.get_string(1);
		m_strplayeratk.text = string.Empty+WeaponData.get_atk(-1);
		m_strplayerhp.text = string.Empty+WeaponData.get_hp();
	}

	/// <summary>
	/// When the hero choice panel is open it closes it and re-enables whatever opened it: the shop
	/// and its tab if the shop is active, otherwise the world panel. When it is not open the button
	/// is treated as closing the unlock notice.
	/// </summary>
	private void onClickExitUnlockHero() {
		define.Instance.PlayWave(GetComponent<AudioSource>(), m_snd[0]);

		if(m_panels[8].gameObject.activeSelf) {
			//If you are unlocking hero player, close on shop panel
			if(m_panels[3].gameObject.activeSelf) {
				define.Instance.set_collider(m_panels[3].gameObject, true);
				define.Instance.set_collider(m_panels[4+m_selecttab].gameObject, true);
			}
			else {
				define.Instance.set_collider(m_panels[0].gameObject, true);
			}
			define.Instance.set_active_collider(m_panels[8].gameObject, false);
		}
		else {
			onClickUnlockNotifyExit();
		}
	}

	/// <summary>
	/// Ignored in view mode, when the unlock button is hidden. The index in the button name selects
	/// which hero of the pair is drawn selected.
	/// </summary>
	private void onClickUnlockHeroType(string type) {
		if(!m_unlock_unlock.gameObject.activeSelf)
			return;

		define.Instance.PlayWave(GetComponent<AudioSource>(), m_snd[0]);

		m_unlock_selected = define.Instance.GetIndexFromString(type, "butUnlockHeroType");
		if(m_unlock_selected == 0) {
			string image1 = string.Format("herochoice{0:00}_0{1}", m_unlock_index, "@2x");
			string imagedown1 = string.Format("herochoice{0:00}_0{1}", m_unlock_index, "@2x");
			string image2 = string.Format("herochoice{0:00}_1{1}", m_unlock_index+1, "@2x");
			string imagedown2 = string.Format("herochoice{0:00}_1{1}", m_unlock_index+1, "@2x");
		
			define.Instance.set_image_NGUIImageButton(m_unlock_icon1, image1, imagedown1);
			define.Instance.set_image_NGUIImageButton(m_unlock_icon2, image2, imagedown2);
		} else {
			string image1 = string.Format("herochoice{0:00}_1{1}", m_unlock_index, "@2x");
			string imagedown1 = string.Format("herochoice{0:00}_1{1}", m_unlock_index, "@2x");
			string image2 = string.Format("herochoice{0:00}_0{1}", m_unlock_index+1, "@2x");
			string imagedown2 = string.Format("herochoice{0:00}_0{1}", m_unlock_index+1, "@2x");

			define.Instance.set_image_NGUIImageButton(m_unlock_icon1, image1, imagedown1);
			define.Instance.set_image_NGUIImageButton(m_unlock_icon2, image2, imagedown2);
		}
	}

	/// <summary>
	/// Stores the picked hero for the slot as a 1-based ArmyData index, e.g. m_unlock_idx 10 with
	/// the second hero picked stores 12, and unlocks the slot at level 1.
	/// </summary>
	private void onClickUnlockHeroOK() {
		define.Instance.PlayWave(GetComponent<AudioSource>(), m_snd[4]);
		define._armyindex[m_unlock_array] = m_unlock_idx+m_unlock_selected+1;
		define._armyLv[m_unlock_array] = 1;
		set_coinText();
		define.Instance.save_information();
		set_armypanel();

		onClickExitUnlockHero();
	}

	/// <summary>
	/// Closes both unlock notices, panels 9 and 13, re-enables the world panel and then checks for
	/// the review prompt.
	/// </summary>
	private void onClickUnlockNotifyExit() {
		define.Instance.PlayWave(GetComponent<AudioSource>(), m_snd[0]);
		define.Instance.set_collider(m_panels[0].gameObject, true);
		define.Instance.set_active_collider(m_panels[9].gameObject, false);
		define.Instance.set_active_collider(m_panels[13].gameObject, false);

		CheckMarketReview();
	}

	public void CheckMarketReview() {
		// Shows the review request when progress is world 0 stage 5 and _isreview is still 0; this
		// method does not change _isreview.
		if(define._worldno == 0 && define._stageno == 5 && define._isreview == 0) {
			AlertWindow.create_alertview(define.Instance.get_string(147));
		}
	}
	
	/// <summary>
	/// Copies the chosen world and zone to GameRuns, then requires at least one unit and one skill
	/// selected; if either is missing it only logs and stays. Saves before the fade to level 4 so
	/// the battle reads current selections.
	/// </summary>
	private void onClickStartBattle() {
		define.Instance.PlayWave(GetComponent<AudioSource>(), m_snd[5]);
		GameRuns.m_worldno = m_curworld;
		GameRuns.m_stageno = m_currentselect_zone;
		
		int armycnt = 0, skillcnt = 0;
		for(int i=0 ; i<5 ; i++) {
			if(define._selected_army[i] > 0)
				armycnt++;
		}
		if(armycnt == 0) {
			Debug.Log("You need to select some army.");
			return;
		}
		for(int i=0 ; i<2 ; i++) {
			if(define._selected_skill[i] > 0)
				skillcnt++;
		}
		if(skillcnt == 0) {
			Debug.Log("You need to select some skill.");
			return;
		}

		define.Instance.save_information();

		AutoFade.Instance.start_loading();
		AutoFade.LoadLevel(4, 1.5f, 1.5f, Color.black);
	}

	private void onClickReadyArmy(string type) {
		define.Instance.PlayWave(GetComponent<AudioSource>(), m_snd[0]);
		int index = define.Instance.GetIndexFromString(type, "butReadyArmy");
		Debug.Log("onClickReadyArmy: "+index);
		// Puts the unit's 1-based index into the first empty of the five squad slots; with all
		// five full the click does nothing.
		for(int i=0 ; i<5 ; i++) {
			if(define._selected_army[i]==0) {
				define._selected_army[i] = define._armyindex[index];
				set_battleready_panel();
				break;
			}
		}
	}
	private void onClickReadySkill(string type) {
		define.Instance.PlayWave(GetComponent<AudioSource>(), m_snd[0]);
		int index = define.Instance.GetIndexFromString(type, "butReadySkill");
		Debug.Log("onClickReadySkill: "+index);
		for(int i=0 ; i<2 ; i++) {
			if(define._selected_skill[i]==0) {
				// m_select_skillidx turns the button index into the skill index.
				define._selected_skill[i] = m_select_skillidx[index];
				set_battleready_panel();
				break;
			}
		}
	}
	private void onClickSelectedArmy(string type) {
		define.Instance.PlayWave(GetComponent<AudioSource>(), m_snd[0]);
		int index = define.Instance.GetIndexFromString(type, "butSelectedArmy");
		Debug.Log("onClickSelectedArmy: "+index);
		// Clears the slot and packs the rest to the front, e.g. 3,0,7,2,0 becomes 3,7,2,0,0, so
		// the empty-slot searches always find the first gap after the filled slots.
		if(define._selected_army[index] > 0) {
			define._selected_army[index] = 0;

			// rearrange
			int[] rearranged = new int[5];
			int cnt1=0, cnt2=0;
			for(; cnt1<5 ; cnt1++) {
				if(define._selected_army[cnt1] > 0) {
					rearranged[cnt2++] = define._selected_army[cnt1];
				}
			}
			for(int cnt = 0 ; cnt<5 ; cnt++) {
				define._selected_army[cnt] = rearranged[cnt];
			}

			set_battleready_panel();
		}
	}
	private void onClickSelectedSkill(string type) {
		define.Instance.PlayWave(GetComponent<AudioSource>(), m_snd[0]);
		int index = define.Instance.GetIndexFromString(type, "butSelectedSkill");
		Debug.Log("onClickSelectedSkill: "+index);
		// Same packing for the two skill slots.
		if(define._selected_skill[index] > 0) {
			define._selected_skill[index] = 0;
			// rearrange
			int[] rearranged = new int[2];
			int cnt1=0, cnt2=0;
			for(; cnt1<2 ; cnt1++) {
				if(define._selected_skill[cnt1] > 0) {
					rearranged[cnt2++] = define._selected_skill[cnt1];
				}
			}
			for(int cnt = 0 ; cnt<2 ; cnt++) {
				define._selected_skill[cnt] = rearranged[cnt];
			}

			set_battleready_panel();
		}
	}

	/// <summary>
	/// Closes player info and re-enables the shop panels still open under it.
	/// </summary>
	private void onClickExitPlayerInfo() {
		define.Instance.PlayWave(GetComponent<AudioSource>(), m_snd[0]);

		define.Instance.set_active_collider(m_panels[11].gameObject, false);

		// enable shop panels
		for(int i=0 ; i<4 ; i++) {
			if(m_panels[3+i].gameObject.activeSelf) {
				define.Instance.set_collider(m_panels[3+i].gameObject, true);
			}
		}
	}

	/// <summary>
	/// Closes the gold panel and re-enables the shop panels still open under it.
	/// </summary>
	private void onClickExitCash() {
		define.Instance.PlayWave(GetComponent<AudioSource>(), m_snd[0]);

		define.Instance.set_active_collider(m_panels[12].gameObject, false);

		// enable shop panels
		for(int i=0 ; i<4 ; i++) {
			if(m_panels[3+i].gameObject.activeSelf) {
				define.Instance.set_collider(m_panels[3+i].gameObject, true);
			}
		}
	}

	/// <summary>
	/// Buys gold pack index 0 to 4. With define.debug the pack amount is added at once and saved.
	/// Otherwise the gold panel is disabled and the request goes to the tstore prompt, the android
	/// test product, or the GoogleIAB product for that index; the result comes back in
	/// success_purchase, success_tstore_purchase or failed_purchase.
	/// </summary>
	private void onClickBuyGold(string type) {
		int index = define.Instance.GetIndexFromString(type, "butCashGold");
		int[] dbgold = { 10000, 25000, 80000, 200000, 750000 };
		if(define.debug) {
			define.Instance.PlayWave(GetComponent<AudioSource>(), m_snd[2]);
			define._coin += dbgold[index];
			m_strGold.text = string.Format("{0}", define._coin);
			define.Instance.save_information();
			onClickExitCash();
			return;
		}

		define.Instance.set_collider(m_panels[12].gameObject, false);
		if(define.tstore) {
			// The prompt labels are found by GameObject.Find, so the prefab must contain objects
			// named strTStoreGold and strTStoreWon; m_tstoreindex is kept for onClickTStoreAsk.
			m_tstoreask = Instantiate(Resources.Load("prefabs/tstoreask@2x")) as GameObject;
			var panel = m_tstoreask.GetComponentInChildren<UIPanel>();
			if(panel != null) {
				panel.transform.localScale = new Vector3(define.ratiox, define.ratioy, 1.0f);
			}
			UISysFontLabel str1 = GameObject.Find("strTStoreGold").GetComponent<UISysFontLabel>();
			UISysFontLabel str2 = GameObject.Find("strTStoreWon").GetComponent<UISysFontLabel>();
			m_tstoreindex = index;
			switch(index) {
			case 0:
				str1.Text = "10,000";
				str2.Text = "1,000";
				break;
			case 1:
				str1.Text = "25,000";
				str2.Text = "2,000";
				break;
			case 2:
				str1.Text = "80,000";
				str2.Text = "5,000";
				break;
			case 3:
				str1.Text = "200,000";
				str2.Text = "10,000";
				break;
			case 4:
				str1.Text = "750,000";
				str2.Text = "30,000";
				break;
			}
		}
		else if(define._androiddebug) {
			// The test product id is the same for every pack, so the index is remembered for
			// processPurcaseProduct.
			m_googleiap = index;
			GoogleIAB.purchaseProduct("android.test.purchased");
		}
		else {
			switch(index) {
			case 0:
				GoogleIAB.purchaseProduct("com.enternityhero.fhgold0000");
				break;
			case 1:
				GoogleIAB.purchaseProduct("com.enternityhero.fhgold0001");
				break;
			case 2:
				GoogleIAB.purchaseProduct("com.enternityhero.fhgold0002");
				break;
			case 3:
				GoogleIAB.purchaseProduct("com.enternityhero.fhgold0003");
				break;
			case 4:
				GoogleIAB.purchaseProduct("com.enternityhero.fhgold0004");
				break;
			}
		}
	}
	
	/// <summary>
	/// Destroys the loading object if there is one and re-enables the gold panel.
	/// </summary>
	private void remove_loadingbar() {
		if(m_loading != null) {
			DestroyImmediate(m_loading);
			m_loading = null;
		}
		define.Instance.set_collider(m_panels[12].gameObject, true);
	}

	/// <summary>
	/// Loading overlay destroyed by remove_loadingbar when a purchase fails.
	/// </summary>
	public GameObject m_loading;
	/// <summary>
	/// Purchase failure: drops the loading overlay and closes the gold panel, leaving coin
	/// unchanged.
	/// </summary>
	void failed_purchase(string message) {
		remove_loadingbar();
		onClickExitCash();
	}

	/// <summary>
	/// Maps the returned product id to a pack index and adds that pack's gold, the same amounts as
	/// dbgold in onClickBuyGold, then sets _ispurchase and saves.
	/// </summary>
	void success_tstore_purchase(string productID) {
		define.Instance.PlayWave(GetComponent<AudioSource>(), m_snd[2]);
		int index=0;

		if(productID == "0901206462")
			index = 0;
		else if(productID == "0901206463")
			index = 1;
		else if(productID == "0901206464")
			index = 2;
		else if(productID == "0901206465")
			index = 3;
		else if(productID == "0901206466")
			index = 4;

		define._debugtext1 = "success_purchase : "+index;

		if(index == 0)
			define._coin += 10000;
		else if(index == 1)
			define._coin += 25000;
		else if(index == 2)
			define._coin += 80000;
		else if(index == 3)
			define._coin += 200000;
		else if(index == 4)
			define._coin += 750000;
		
		define._ispurchase = 1;
		set_coinText();
		define.Instance.save_information();

		onClickExitCash();
	}

	/// <summary>
	/// Credits the gold, then consumes the purchase through GoogleIAB so the same pack can be
	/// bought again.
	/// </summary>
	void success_purchase(GooglePurchase info) {
		define.Instance.PlayWave(GetComponent<AudioSource>(), m_snd[2]);
		processPurcaseProduct(info.productId);
		GoogleIAB.consumeProduct(GoogleIAB.m_currentpurchase_item);

		onClickExitCash();
	}

	/// <summary>
	/// Turns a product id into pack index 0 to 4 and adds its gold; the test id uses m_googleiap.
	/// Sets _ispurchase and saves.
	/// </summary>
	public void processPurcaseProduct(string productId) {
		int index=0;

		if(productId == ("android.test.purchased"))
			index = m_googleiap;
		else if(productId.CompareTo("com.enternityhero.fhgold0000") == 0)
			index = 0;
		else if(productId.CompareTo("com.enternityhero.fhgold0001") == 0)
			index = 1;
		else if(productId.CompareTo("com.enternityhero.fhgold0002") == 0)
			index = 2;
		else if(productId.CompareTo("com.enternityhero.fhgold0003") == 0)
			index = 3;
		else if(productId.CompareTo("com.enternityhero.fhgold0004") == 0)
			index = 4;
		
		define._debugtext1 = "success_purchase : "+index;
		
		if(index == 0)
			define._coin += 10000;
		else if(index == 1)
			define._coin += 25000;
		else if(index == 2)
			define._coin += 80000;
		else if(index == 3)
			define._coin += 200000;
		else if(index == 4)
			define._coin += 750000;

		define._ispurchase = 1;
		set_coinText();
		define.Instance.save_information();
	}

	private void onClickGoToTitle() {
		AutoFade.LoadLevel(2, 1.5f, 1.5f, Color.black);
	}

	/// <summary>
	/// Answer to the purchase prompt: type 1 opens the store dialog for the pack in m_tstoreindex,
	/// any other value skips it. Both reopen the gold panel and destroy the prompt.
	/// </summary>
	private void onClickTStoreAsk(int type) {
		if(type == 1) {			// yes
			switch(m_tstoreindex) {
			case 0:
				TStoreInAppManager.Instance.popPurchaseDlg("0901206462");
				break;
			case 1:
				TStoreInAppManager.Instance.popPurchaseDlg("0901206463");
				break;
			case 2:
				TStoreInAppManager.Instance.popPurchaseDlg("0901206464");
				break;
			case 3:
				TStoreInAppManager.Instance.popPurchaseDlg("0901206465");
				break;
			case 4:
				TStoreInAppManager.Instance.popPurchaseDlg("0901206466");
				break;
			}
		}

		onClickGetMore();

		if(m_tstoreask != null) {
			DestroyImmediate(m_tstoreask);
			m_tstoreask = null;
		}
	}

	public override void GUIGameEndMode_Destory() {
	}

	public override void did_fade_end() {
	}

	/// <summary>
	/// Routes a released button by its name. Exact names and Contains prefix checks are tested in
	/// order and the first match wins, so a new button name containing an earlier prefix such as
	/// butWorld or butTab goes to that handler.
	/// </summary>
	private void OnClickButtonUp(string type) {
		// GameLobby
		if(type == "butGoShop") {
			onClickGoShop();
		}
		// WorldSelect
		else if(type.Contains("butWorld")) {
			onClickWorldSelect(type);
		}
		else if(type == "butBackToWorldSelect") {
			onClickBackToWorldSelect();
		}
		else if(type.Contains("butZone")) {
			onClickZoneSelect(type);
		}
		// BattleReady Confirm
		else if(type == "butBattleOK") {
			onClickBattleConfirm(true);
		}
		else if(type == "butBattleNO") {
			onClickBattleConfirm(false);
		}
		// GameLobby - Shop
		else if(type == "butBackToWorld") {
			onClickBackToWorldSelect();
		}
		else if(type.Contains("butTab")) {
			onClickLobbyTab(type);
		}
		else if(type == "butGetMore") {
			onClickGetMore();
		}
		else if(type.Contains("butitem")) {
			onClickScrollItem(type);
		}

		else if(type == "butUpgradeExit") {	// Exit upgrade
			onClickUpgradeExit();
		}
		else if(type == "butUpgradeOK") {	// Confirm upgrade
			onClickUpgradeOK();
		}
		else if(type == "butShowHeroInfo") {
			onClickShowPlayerInfo();
		}
		else if(type == "butExitUnlockHero") {
			onClickExitUnlockHero();
		}
		else if(type.Contains("butUnlockHeroType")) {
			onClickUnlockHeroType(type);
		}
		else if(type == "butUnlockHeroOK") {
			onClickUnlockHeroOK();
		}
		else if(type == "butExitUnlockNotify") {
			onClickUnlockNotifyExit();
		}
		// BattleReady popup
		else if(type == "butExitBattleReady") {
			onClickExitBattleReady();
		}
		else if(type == "butGoToBattle") {
			onClickStartBattle();
		}
		else if(type.Contains("butReadyArmy")) {
			onClickReadyArmy(type);
		}
		else if(type.Contains("butReadySkill")) {
			onClickReadySkill(type);
		}
		else if(type.Contains("butSelectedArmy")) {
			onClickSelectedArmy(type);
		}
		else if(type.Contains("butSelectedSkill")) {
			onClickSelectedSkill(type);
		}

		else if(type == "butExitPlayerInfo") {
			onClickExitPlayerInfo();
		}

		else if(type == "butExitCash") {
			onClickExitCash();
		}
		else if(type.Contains("butCashGold")) {
			onClickBuyGold(type);
		}
		else if(type == "butGoToTitle") {
			onClickGoToTitle();
		}
		else if(type == "butTStoreAskYES") {
			onClickTStoreAsk(1);		// YES
		}
		else if(type == "butTStoreAskNO") {
			onClickTStoreAsk(0);		// NO
		}
	}

	private void OnClickButtonDown(string type) {
	}

	private void OnActivate(UICheckbox check) {
	}
}
