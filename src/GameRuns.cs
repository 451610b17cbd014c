/*
 * Runs one battle stage. Awake resets the static per-stage values and reads this stage's regen
 * data. Start fills a pool of inactive prefabs, which find_charobj reuses or grows. Each frame
 * update_timer advances army cooldowns, enemy spawns, raid waves and the clear countdown, and
 * Update refills bread points and acts on m_state. Button releases arrive as names and are
 * dispatched to handlers that switch panels, time scale and saved progress.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameRuns : GameBasic
{
	public enum GameState
	{
		BReady,
		BRun,
		BPause,
		BFailed,
		BGameClear,
		BRevival
	};
	
	/// <summary>
	/// Ids handed to spawned units; wraps back to 11 once it reaches 20000.
	/// </summary>
	static int m_enemycount = 11;
	public static GameState m_state = GameState.BReady;
	/// <summary>
	/// Shared pool: an inactive entry is free for reuse, an active one is in play.
	/// </summary>
	public static List<GameObject> m_prefabs;
	public static int m_iskilledBoss = 0;
	public static int m_worldno;
	public static int m_stageno;
	public static float m_timer_clear = 0.0f;
	public static int m_takeGold = 0;
	public static int m_increasecritical = 0;

	public UIPanel[] m_panels;
	public UISlider[] m_armys_slider;
	public UISlider m_slider_bread;
	public UIImageButton[] m_armys_button;
	public UILabel m_strTotalGold;
	public UILabel m_strTakeGold;
	public UILabel m_strBonusGold;
	public UILabel m_strBreadPoint;
	public UIImageButton m_resultOK;
	public UISprite[] m_worldclear;
	public UIAnchor[] m_tutorial;
	public UISysFontLabel[] m_strtutorial0;
	public UISysFontLabel[] m_strtutorial1;
	public AudioSource m_bgm;
	public AudioClip[] m_snd;
	public AudioClip m_bgmclip;
	public GameObject m_enemyhome;
	public UISlider m_slider_enemyhome;
	
	
	/// <summary>
	/// Per-clip flag set by play_wave and cleared in LateUpdate, so each clip starts at most once
	/// per frame.
	/// </summary>
	int[] m_overlapsnd;
	/// <summary>
	/// Per button slot: army idx + 1 of that slot's living hero, or 0; a nonzero value keeps the
	/// slot's button hidden.
	/// </summary>
	int[] m_slothero = new int[5];
	float[] m_armys_timer = new float[5];
	float m_timer_mobcreate = 0.0f;
	GameObject m_player;
	GameObject m_loading;
	/// <summary>
	/// Bread is spent to summon armies; one point is added every m_maxPointBreadTime seconds up to
	/// m_maxPointBread.
	/// </summary>
	int m_cPointBread;
	int m_maxPointBread;
	float m_maxPointBreadTime;
	float m_cPointBreadTimer = 0.0f;
	public static bool m_limitgold;
	public static bool m_battleclear;
	RegenData m_regen = new RegenData();
	/// <summary>
	/// Mobs left in the current raid; while above zero, spawns use the raid interval and the raid
	/// timer stops.
	/// </summary>
	int m_radimobcount;
	public static float m_timer_raid;

	
	private void OnApplicationFocus(bool focus)
	{
	}
	
	void Awake()
	{
		if (define._appstarted == false)
		{
			define.Instance.initialize();
		}

		// Rebuilt per scene because the list is static and OnDestroy nulls it.
		m_prefabs = new List<GameObject>();
		m_overlapsnd = new int[m_snd.Length];

		m_battleclear = false;
		m_timer_raid = 0.0f;
		m_timer_clear = 0.0f;
		m_iskilledBoss = 0;
		
		m_state = GameState.BRun;
		m_player = GameObject.Find("Player");
		m_takeGold = 0;
		m_increasecritical = 0;
		m_limitgold = false;
		
		define.Instance.read_option();
		define.Instance.read_information();
		TableDrop.read_table();
		
		m_regen.read_regen(m_worldno, m_stageno);
		m_timer_mobcreate = 3.0f;
		
		// Replaying a stage behind saved progress cuts the stage award to a third (integer
		// division: 100 becomes 33) and sets m_limitgold.
		if ((m_worldno < define._worldno) ||
			((m_worldno == define._worldno) && (m_stageno < define._stageno)))
		{
			m_limitgold = true;
			m_regen.awardcoin /= 3;
		}
		
		m_enemyhome.SendMessage("initialize", m_regen.homehp, SendMessageOptions.DontRequireReceiver);
		
		m_maxPointBread = SkillData.getAtk(3, define._skillLv[3]);
		// An empty bar fills in about 40 seconds; with a cap of 20 a point comes every 2 seconds.
		m_maxPointBreadTime = 40f / m_maxPointBread;
	}

	void OnDestroy() {
		m_prefabs = null;
	}
	
	void Start() {
		// A boss stage swaps in its own music before PlayBGM starts it.
		if (m_regen.boss > 0)
		{
			m_bgm.Stop();
			m_bgm.clip = m_bgmclip;
		}
	
		define.Instance.PlayBGM(m_bgm);
		
		m_slider_enemyhome.sliderValue = 0.0f;
		Object.Instantiate(Resources.Load("prefabs/Landscape" + m_worldno));

		// Buttons start hidden until cooldown and bread allow them. Slot value 0 means empty;
		// otherwise the army index is value - 1, so 3 gives "army02_1@2x" and "army02_0@2x".
		for(int i = 0; i < 5; i++)
		{
			m_armys_button[i].gameObject.SetActive(false);

			if (define._selected_army[i] == 0)
			{
				m_armys_slider[i].gameObject.SetActive(false);
			}
			else
			{
				string imagename = string.Format("army{0:00}_1@2x", define._selected_army[i] - 1);
				string backimagename = string.Format("army{0:00}_0@2x", define._selected_army[i] - 1);
				define.Instance.set_image_NGUIImageButton(m_armys_button[i], imagename, imagename);
				
				m_armys_slider[i].sliderValue = 0.0f;
				define.Instance.set_image_NGUISlider(m_armys_slider[i], backimagename, imagename);
			}
		}
		{
			foreach (UIPanel uipanel in m_panels)
			{
				uipanel.transform.localScale = new Vector3(define.ratiox, define.ratioy, 1.0f);
			}
		}
		
		prepare_resources();
		AutoFade.Instance.stop_loading();
	}
	
	/// <summary>
	/// Instantiates one hidden copy per selected army, per distinct mob kind in the regen list, and
	/// for the boss, drops and effects. Unity clone names contain the prefab name, which
	/// find_charobj matches.
	/// </summary>
	void prepare_resources()
	{
		Object spawnObject;
		for(int i = 0; i < 5; i++)
		{
			if (define._selected_army[i] > 0)
			{
				string strprefabs = string.Format("prefabs/a{0:00}@2x", define._selected_army[i] - 1);
				spawnObject = Object.Instantiate(Resources.Load(strprefabs));
				GameObject charobj = spawnObject as GameObject;
				charobj.SetActive(false);
				m_prefabs.Add(charobj);
			}
		}
		
		// Marks mob kinds already pooled; mob indices must be below 100.
		int[] busemob = new int[100];
		
		foreach(int mobidx in m_regen.arrays)
		{
			if (busemob[mobidx] == 0)
			{
				busemob[mobidx] = 1;
				
				Debug.Log ("prepare_resources mob: " + mobidx);
				
				string strprefabs = string.Format("prefabs/m{0:00}@2x", mobidx);
				spawnObject = Object.Instantiate(Resources.Load(strprefabs));
				GameObject charobj = spawnObject as GameObject;
				charobj.SetActive(false);
				m_prefabs.Add(charobj);
			}
		}
		
		if (m_regen.boss > 0)
		{
			string strprefabs = string.Format("prefabs/m{0:00}@2x", m_regen.boss);
			spawnObject = Object.Instantiate(Resources.Load(strprefabs));
			GameObject charobj = spawnObject as GameObject;
			charobj.SetActive(false);
			m_prefabs.Add(charobj);
		}
		
		busemob = null;
		{
			spawnObject = Object.Instantiate(Resources.Load("prefabs/dropitem_gold@2x"));
			GameObject charobj = spawnObject as GameObject;
			charobj.SetActive(false);
			m_prefabs.Add(charobj);
		}
		{
			spawnObject = Object.Instantiate(Resources.Load("prefabs/dropitem_meat@2x"));
			GameObject charobj = spawnObject as GameObject;
			charobj.SetActive(false);
			m_prefabs.Add(charobj);
		}
		{
			spawnObject = Object.Instantiate(Resources.Load("prefabs/dropitem_jewel@2x"));
			GameObject charobj = spawnObject as GameObject;
			charobj.SetActive(false);
			m_prefabs.Add(charobj);
		}
		{
			spawnObject = Object.Instantiate(Resources.Load("prefabs/blood01@2x"));
			GameObject charobj = spawnObject as GameObject;
			charobj.SetActive(false);
			m_prefabs.Add(charobj);
		}
		{
			spawnObject = Object.Instantiate(Resources.Load("prefabs/homedamage@2x"));
			GameObject charobj = spawnObject as GameObject;
			charobj.SetActive(false);
			m_prefabs.Add(charobj);
		}
	}
	
	void OnGUI()
	{
		// Covers the screen in black while AutoFade reports loading.
		if (AutoFade.Instance.m_didCheckLoading)
		{
			AutoFade.DrawQuad(Color.black, 1.0f);
		}
	}
	
	void update_timer()
	{
		// No cooldown, spawn, raid or clear timing advances after game over.
		if (GPlayer.m_gameover > 0)
		{
			return;
		}
		
		for(int i = 0; i < 5; i++)
		{
			if (define._selected_army[i] > 0)
			{
				MobDB army = ArmyData.arrays[define._selected_army[i] - 1];
						
				m_armys_timer[i] += Time.deltaTime;
				// Cooldown clamps at cooltime. The button returns only with enough bread and no
				// living hero from that slot.
				if (m_armys_timer[i] >= army.cooltime)
				{
					m_armys_timer[i] = army.cooltime;
					
					if (m_armys_button[i].gameObject.activeSelf == false)
					{
						if (m_cPointBread >= army.usefood && m_slothero[i] == 0)
							m_armys_button[i].gameObject.SetActive(true);
					}
				}	
				m_armys_slider[i].sliderValue = m_armys_timer[i] / army.cooltime;
			}
		}

		if (GPlayer.m_gameover == 0)
		{
			m_timer_mobcreate += Time.deltaTime;
			// Either rush mode halves the raid spawn interval: 2 s becomes 1 s.
			float regentime = m_regen.raidregentime;
			if (GEnemyHome.m_rush_specialtime == 1)
			{
				regentime *= 0.5f;
			}
			else
			if (GEnemyHome.m_rush_specialtime == 2)
			{
				regentime *= 0.5f;
			}
			
			if (m_timer_mobcreate > (m_radimobcount > 0 ? regentime : m_regen.regentime))
			{
				m_timer_mobcreate = 0;
					
				// The rush flag lasts until the next spawn.
				GEnemyHome.m_rush_specialtime = 0;
				
				int kind = m_regen.pop();
				create_enemy(kind);
				
				if (m_radimobcount > 0)
				{
					m_radimobcount--;
					if (m_radimobcount <= 0)
					{
						m_radimobcount = 0;
					}
				}

				// The boss spawns with the first regular spawn and is then cleared, so it appears
				// once.
				if (m_regen.boss > 0)
				{
					// boss
					create_enemy(m_regen.boss);
					m_regen.boss = 0;
				}
			}
		}

		// Raid size is raidsum, or raidsum × 1.5 or × 2 under rush, truncated: 5 becomes 7 or 10.
		if (m_radimobcount == 0)
		{
			m_timer_raid += Time.deltaTime;
			if (m_timer_raid >= m_regen.raidintervalsec)
			{
				m_timer_raid = 0;
				
				if (GEnemyHome.m_rush_specialtime == 1)
				{
					m_radimobcount = (int) (m_regen.raidsum * 1.5f);
				}
				else
				if (GEnemyHome.m_rush_specialtime == 2)
				{
					m_radimobcount = (int) (m_regen.raidsum * 2.0f);
				}
				else
				{
					m_radimobcount = m_regen.raidsum;
				}
				
				play_wave(9);
			}
		}

		// Counts down the 5 seconds set by start_gameclear; at zero it pauses music, plays clip 28
		// and tells the player object the stage is cleared.
		if (m_timer_clear > 0.0f)
		{
			m_timer_clear -= Time.deltaTime;
			if (m_timer_clear <= 0.0f)
			{
				m_bgm.Pause();

				play_wave(28);
				
				m_timer_clear = 0.0f;
				m_player.SendMessage("set_gameclear", SendMessageOptions.DontRequireReceiver);
			}
		}
		
		m_slider_bread.sliderValue = (float)m_cPointBread / (float)m_maxPointBread;
		m_strBreadPoint.text = m_cPointBread + " / " + m_maxPointBread;
	}

	/// <summary>
	/// Reveals taken gold (skipped when zero), the award and the total with a sound and a
	/// one-second pause each, then shows OK. WaitForSeconds follows Time.timeScale.
	/// </summary>
	IEnumerator step_resultwindow()
	{
		yield return new WaitForSeconds(1.0f);
		
		if (m_takeGold > 0)
		{
			play_wave(3);
			m_strTakeGold.text = string.Empty + m_takeGold;
			yield return new WaitForSeconds(1.0f);
		}
		
		play_wave(3);
		m_strBonusGold.text = string.Empty + m_regen.awardcoin;
		yield return new WaitForSeconds(1.0f);

		
		play_wave(3);
		m_strTotalGold.text = string.Empty + (m_takeGold + m_regen.awardcoin);
		yield return new WaitForSeconds(1.0f);
		
		
		m_resultOK.gameObject.SetActive(true);
	}
	
	int m_clear_step = 0;
	
	void Update()
	{
		update_timer();
			
		switch(m_state)
		{
		case GameState.BReady:
			break;
		case GameState.BRun:
			m_slider_enemyhome.sliderValue = (float)GEnemyHome.m_publicchp / (float)GEnemyHome.m_publicmhp;
			
			// Bread regenerates only while the state is BRun.
			m_cPointBreadTimer += Time.deltaTime;
			if (m_cPointBreadTimer > m_maxPointBreadTime)
			{
				m_cPointBread++;
				if (m_cPointBread > m_maxPointBread)
				{
					m_cPointBread = m_maxPointBread;
				}
				m_cPointBreadTimer = 0;
			}
			break;
		case GameState.BPause:
			break;
		case GameState.BFailed:
			break;
		case GameState.BGameClear:
			// show_clearwindow sets the step to 1 itself, so this branch starts the reveal only
			// when BGameClear is entered with the step at 0.
			if (m_clear_step == 0)
			{
				m_clear_step = 1;
				StartCoroutine(step_resultwindow());
			}
			break;
		}
		
		// Opens the quit alert only when none is shown, so holding Escape does not stack alerts.
		if (AlertWindow.m_alertobject == null)
		{
			if (Input.GetKey(KeyCode.Escape) == true)
			{
				AlertWindow.create_alertviewWithType("Are you sure quit?", AlertWindow.AlertType.Alert_GameEnd);
			}
			
		}
	}
	
	void LateUpdate()
	{
		for(int i = 0; i < m_overlapsnd.Length; i++)
		{
			m_overlapsnd[i] = 0;
		}
	}
	
	void create_enemy(int kind)
	{
		// No spawns once the enemy home is at 0 HP or the boss has died.
		if (GEnemyHome.m_publicchp == 0 || m_iskilledBoss > 0) {
			return;
		}
		string strprefabs = string.Format("prefabs/m{0:00}", kind);
		
		// Three lane y values; a unit picks one at random.
		int[] pos = {1383, 1975, 2567};
		GameObject charobj = find_charobj(strprefabs + "@2x");
		if( charobj != null )
		{
			// Enemies enter 80 units inside the scaled right edge of the landscape.
			float width = GPlayer.m_landscapewidth * GPlayer.m_landscape_ratio;
			
			MobDB mob = MobData.arrays[kind];
			GSoldier soldier = charobj.GetComponent<GSoldier>();
			soldier.create_enemy(kind, m_enemycount++, new Vector2(width - 80.0f, pos[Random.Range(0, 3)]));

			// Table stats are scaled by the stage multipliers and truncated to int.
			soldier.m_atk = (int)(mob.atk * m_regen.atkup);
			soldier.m_chp = soldier.m_mhp = (int)(mob.hp * m_regen.chpup);
			soldier.m_speed = GSoldier.MOVESPEED * mob.movespeed;
			soldier.m_blowed = mob.blowed;
			soldier.m_blowatk = mob.blowatk;
			soldier.m_range = GSoldier.RANGE * mob.range;
			soldier.m_style = mob.kind;
			soldier.m_atktype = mob.atktype;
			soldier.m_ishero = mob.ishero;
			if (mob.ishero > 0)
			{
				// A hero-flagged enemy is recorded as the player's boss target.
				GPlayer.m_bossclr = soldier;
			}
			if (++m_enemycount >= 20000)
			{
				m_enemycount = 11;
			}
		}
	}
	
	/// <summary>
	/// kind is the zero-based army index. Stats use the slot level (minimum 1) times the weapon
	/// multipliers, and units enter at x = -60.
	/// </summary>
	void create_army(int kind, bool isEvent)
	{
		string strprefabs = string.Format("prefabs/a{0:00}@2x", kind);
		
		int[] pos = {1383, 1975, 2567};
		GameObject charobj = find_charobj(strprefabs);
		if( charobj != null )
		{
			MobDB mob = ArmyData.arrays[kind];
			int iLv = define._armyLv[ArmyData.arrays[kind].slot];
			if (iLv < 1)
				iLv = 1;
			
			WeaponDB wd = WeaponData.getDB();
			
			GSoldier soldier = charobj.GetComponent<GSoldier>();
			soldier.create_army(kind, m_enemycount++, new Vector2(-60.0f, pos[Random.Range(0, 3)]));
			
			soldier.m_atk = (int) (ArmyData.get_atk(kind, iLv) * wd.incatk);
			soldier.m_chp = soldier.m_mhp = (int) (ArmyData.get_hp(kind, iLv) * wd.inchp);
			soldier.m_speed = GSoldier.MOVESPEED * mob.movespeed * wd.incmove;
			soldier.m_range = GSoldier.RANGE * mob.range;
			soldier.m_blowed = mob.blowed;
			soldier.m_blowatk = mob.blowatk;
			soldier.m_style = mob.kind;
			soldier.m_atktype = mob.atktype;
			soldier.m_ishero = mob.ishero;
			
			if (++m_enemycount >= 20000)
			{
				m_enemycount = 11;
			}
			
			// For a paid summon, bread is spent and any visible button whose army now costs more
			// than the remaining bread is hidden.
			if (isEvent == false)
			{
				m_cPointBread -= mob.usefood;
				
				for (int i = 0; i < 5; i++)
				{
					if (define._selected_army[i] > 0)
					{
						MobDB army = ArmyData.arrays[define._selected_army[i] - 1];
						
						if (m_armys_button[i].gameObject.activeSelf == true)
						{
							if (m_cPointBread < army.usefood)
								m_armys_button[i].gameObject.SetActive(false);
						}	
					}
				}
			}
		}
	}

	public void play_wave(int idx)
	{
		if (idx >= m_snd.Length || m_overlapsnd[idx] > 0)
		{
			return;
		}
		
		m_overlapsnd[idx] = 1;
		define.Instance.PlayWave(gameObject.audio, m_snd[idx]);
	}
	
	// static
	public static GameObject find_charobj(string prefabsName)
	{
		// Strips the 8-character "prefabs/" prefix, so "prefabs/m03@2x" matches pooled names
		// containing "m03@2x". The first inactive match is reactivated; if none is found, a new
		// instance is loaded and pooled.
		string spritename = prefabsName.Substring(8);
		foreach (GameObject itemObj in GameRuns.m_prefabs)
		{
			if (itemObj.activeSelf == false && itemObj.name.Contains(spritename))
			{
				itemObj.SetActive(true);
				return itemObj;
			}
		}
		
		Object spawnObject;
		spawnObject = Object.Instantiate(Resources.Load(prefabsName));
		GameObject charobj = spawnObject as GameObject;
		if (charobj != null)
		{
			GameRuns.m_prefabs.Add(charobj);
		}
		return charobj;
	}
	
	/// <summary>
	/// Blocks the main and loading panels, saves, then fades to scene index 3.
	/// </summary>
	void set_gameover()
	{
		play_wave(0);
		m_state = GameState.BFailed;
		
		define.Instance.set_collider(m_panels[0].gameObject, false);
		define.Instance.set_active_collider(m_panels[7].gameObject, false);
		
		m_state = GameState.BFailed;
		define.Instance.save_information();
		
		AutoFade.LoadLevel(3, 1.5f, 1.5f, Color.black);
	}
			
	void show_clearwindow()
	{
		m_state = GameState.BGameClear;
		m_clear_step = 0;
		// Saved stage progress advances only when this is the newest stage and the lobby selection
		// is at or past it.
		if (m_stageno == define._stageno)
		{
			if (GameLobby.m_currentselect_zone >= define._stageno)
			{
				define._stageno++;
			}
		}
		
		define.Instance.set_collider(m_panels[0].gameObject, false);
		define.Instance.set_active_collider(m_panels[3].gameObject, true);
		m_strTotalGold.text = "0";
		m_strTakeGold.text = "0";
		m_strBonusGold.text = "0";
		
		m_resultOK.gameObject.SetActive(false);
		
		m_clear_step = 1;
		StartCoroutine(step_resultwindow());
	}
	
	/// <summary>
	/// Arms the 5-second clear countdown and kills every Mob-tagged object; each must carry a
	/// GSoldier.
	/// </summary>
	void start_gameclear()
	{
		m_timer_clear = 5.0f;
	
		GameObject[] sobjs = GameObject.FindGameObjectsWithTag("Mob");
		foreach(GameObject sobj in sobjs)
		{
			GSoldier soldier = sobj.GetComponent<GSoldier>();
			soldier.set_Die();
		}
	}
	
	void taking_item(int type)
	{
		if (type == 0)
		{
			// Gold per pickup is stagecoins[world] + stage: world 1, stage 3 gives 24. m_worldno
			// must lie in 0–4.
			int[] stagecoins = {10, 21, 32, 46, 61};
			m_takeGold += stagecoins[m_worldno] + m_stageno;
			if (m_takeGold >= m_regen.awardcoin)
			{
				m_limitgold = true;
			}
		}
		else
		if (type == 1)
		{
		}
		else
		if (type == 2)
		{
			// A bread pickup adds 2 points, capped at the maximum.
			m_cPointBread += 2;
			if (m_cPointBread >= m_maxPointBread)
				m_cPointBread = m_maxPointBread;
		}
	}
	
	void die_actor(GSoldier actor)
	{
		if (actor.m_type == GSoldier.BKind.Army)
		{
			if (actor.m_ishero > 0)
			{
				for (int i = 0; i < 5; i++)
				{
					// Frees the slot whose recorded hero value equals the dead unit's kind + 1,
					// letting its button return.
					if (m_slothero[i] == (actor.m_kind + 1))
					{
						m_slothero[i] = 0;
						break;
					}
				}
			}
		}
	}
	
	void didRevival()
	{
		m_state = GameState.BRun;
	
		GameObject[] sobjs = GameObject.FindGameObjectsWithTag("Mob");
		foreach(GameObject sobj in sobjs)
		{
			GSoldier soldier = sobj.GetComponent<GSoldier>();
			// Revival kills every non-hero mob except enemy homes and resumes play.
			if (soldier.m_ishero == 0 && sobj.name.Contains("EnemyHomes") == false)
				soldier.set_Die();
		}
		define.Instance.set_collider(m_panels[0].gameObject, true);
	}
	
	void go_reviewwindow(int type)
	{
		Debug.Log("go_reviewwindow");
		if (type == 0)
		{
			// Type 0 records the review flag before leaving.
			define._isreview = 1;
			define.Instance.save_information();
		}
		AutoFade.LoadLevel(3, 1.5f, 1.5f, Color.black);
	}
	
	void remove_loadingbar()
	{
		if (m_loading != null)
		{
			DestroyImmediate(m_loading);
			m_loading = null;
		}
		
		define.Instance.set_collider(m_panels[7].gameObject, false);
	}
	
	/// <summary>
	/// A failed purchase closes the loading bar and is settled like a failed stage.
	/// </summary>
	void failed_purchase(string message)
	{
		remove_loadingbar();
		
		onClickResultFailedOK();
	}
	
	///////////////////////////////////////////////////////////
	// Events
	///////////////////////////////////////////////////////////
	void onClickPause()
	{
		define.Instance.set_collider(m_panels[0].gameObject, false);
		define.Instance.set_active_collider(m_panels[1].gameObject, true);
		
		
		// A time scale of 0 freezes every deltaTime-based timer here; resume sets it back to 1.
		Time.timeScale = 0.0f;
	}
	
	void onClickPauseType(string type)
	{
		switch(type)
		{
		case "butInPauseResume":
			define.Instance.set_collider(m_panels[0].gameObject, true);
			define.Instance.set_active_collider(m_panels[1].gameObject, false);
			
			Time.timeScale = 1.0f;
			break;
		case "butInPauseSound":
			define._enablesound = !define._enablesound;
			define.Instance.save_option();
			break;
		case "butInPauseMusic":
			define._enablemusic = !define._enablemusic;
			define.Instance.save_option();
			
			if (m_bgm != null)
			{
				if (define._enablemusic == true)
				{
					m_bgm.Play();
				}
				else
				{
					m_bgm.Pause();
				}
			}
			break;
		case "butInPauseQuit":
			Time.timeScale = 1.0f;
			AutoFade.LoadLevel(3, 1.5f, 1.5f, Color.black);
			break;
		}
	}
	
	void onClickCreateArmy(string type)
	{
		// The slot index is read from the button name after the "butCreateArmy" prefix.
		int idx = define.Instance.GetIndexFromString(type, "butCreateArmy");
		
		if (define._selected_army[idx] > 0)
		{
			int kind = define._selected_army[idx] - 1;
			if (m_cPointBread >= ArmyData.arrays[kind].usefood)
			{
				m_armys_timer[idx] = 0.0f;
				m_armys_button[idx].gameObject.SetActive(false);
				create_army(kind, false);
				
				if (ArmyData.arrays[kind].ishero > 0)
				{
					m_slothero[idx] = ArmyData.arrays[kind].idx + 1;
				}
			}
		}
	}
	
	void onClickResultFailedOK()
	{
		Time.timeScale = 1.0f;
		play_wave(0);
		
		define.Instance.set_active_collider(m_panels[2].gameObject, false);
		define.Instance.set_active_collider(m_panels[7].gameObject, false);
		
		// A failed stage keeps half the collected gold, truncated: 25 becomes 12.
		define._coin += m_takeGold / 2;
		define.Instance.save_information();
		
		AutoFade.LoadLevel(3, 1.5f, 1.5f, Color.black);
	}
	
	void onClickResultClearOK()
	{
		play_wave(0);
		
		define._coin += m_regen.awardcoin + m_takeGold;
		define.Instance.save_information();
		
		// The world is complete when playing the latest world with stage progress at wavecount.
		// The next world is capped at 4, and reaching the cap goes to the ending scene (index 5).
		if (m_worldno >= define._worldno && (m_stageno + 1) >= define._stageno && define._stageno >= m_regen.wavecount)
		{
			bool isgamebattleend = false;
			define._worldno++;
			m_battleclear = true;
			if (define._worldno > 4)
			{
				define._worldno = 4;
				isgamebattleend = true;
			}
			else
			{				
				define._stageno = 0;
			}
			define.Instance.save_information();
			
			if (isgamebattleend == true)
			{
				// ending ...
				AutoFade.LoadLevel(5, 1.5f, 1.5f, Color.black);
			}
			else
			{
				// next stage ...
				define.Instance.set_active_collider(m_panels[3].gameObject, false);
				define.Instance.set_active_collider(m_panels[4].gameObject, true);
				for (int i = 0; i < 4; i++)
				{
					// Shows only the clear sprite for the world just finished.
					m_worldclear[i].gameObject.SetActive(i == (define._worldno - 1) ? true : false);
				}
			}
		}
		else
		{
			AutoFade.LoadLevel(3, 1.5f, 1.5f, Color.black);
		}
	}
	
	void onClickWorldClearOK()
	{
		AutoFade.LoadLevel(3, 1.5f, 1.5f, Color.black);
	}
	
	void onClickTutorialNext(string type)
	{
		play_wave(0);
		
		int idx = define.Instance.GetIndexFromString(type, "butTutorialNext");
		// Page 0 advances to page 1; any other page closes the tutorial and restores input and
		// time.
		if (idx == 0)
		{
			m_tutorial[0].gameObject.SetActive(false);
			m_tutorial[1].gameObject.SetActive(true);
		}
		else
		{
			define.Instance.set_collider(m_panels[0].gameObject, true);
			m_tutorial[1].gameObject.SetActive(false);
			Time.timeScale = 1.0f;
		}	
	}

	public static GameRuns GetGameRuns()
	{
		return GameObject.FindWithTag("GameState").GetComponent<GameRuns>();
	}

	public override void GUIGameEndMode_Destory()
	{
	}
	
	public override void did_fade_end()
	{
		// The tutorial shows once, on the first fade into world 0 stage 0; the saved flag prevents
		// repeats and time is frozen until it closes.
		if (define._prologue == 0 && define._worldno == 0 && define._stageno == 0)
		{
			define._prologue = 1;
			define.Instance.save_information();
			
			for (int i = 0; i < 5; i++)
			{
				m_strtutorial0[i].Text = define.Instance.get_string(134 + i);
			}
			for (int i = 0; i < 4; i++)
			{
				m_strtutorial1[i].Text = define.Instance.get_string(139 + i);
			}
			
			Time.timeScale = 0.0f;
			
			m_tutorial[0].gameObject.SetActive(true);
			define.Instance.set_collider(m_panels[0].gameObject, false);
		}
	}

	/// <summary>
	/// Families of indexed buttons match by Contains, so names such as "butCreateArmy2" carry their
	/// slot index.
	/// </summary>
	void OnClickButtonUp(string type)
	{
		if (type == "butPause")
		{
			onClickPause();
		}
		
		else if (type.Contains("butCreateArmy"))
		{
			onClickCreateArmy(type);
		}
		
		else if (type.Contains("butInPause"))
		{
			onClickPauseType(type);
		}
		
		else if (type == "butResultFailedOK" || type == "butExitBuyJewel")
		{
			onClickResultFailedOK();
		}
		else if (type == "butResultClearOK")
		{
			onClickResultClearOK();
		}
		else if (type.Contains("butWorldClearOK"))
		{
			onClickWorldClearOK();
		}

		else if (type.Contains("butTutorialNext"))
		{
			onClickTutorialNext(type);
		}

	}
	
	void OnClickButtonDown(string type)
	{
	}
	
	void OnActivate(UICheckbox check)
	{
	}
}
