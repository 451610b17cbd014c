/*
 * Battle preparation screen. The player fills up to five army slots and two skill slots, kept in
 * define._selected_army and define._selected_skill, where 0 means empty. Each click handler edits
 * those shared arrays and then calls set_battleready_panel, which redraws every button from them.
 * Picked units and skills show in the slot buttons, and owned ones show in the ready lists.
 * Already picked ones in the ready lists get a different image and lose their collider. Starting a
 * battle needs at least one unit; it then saves, logs an analytics event and loads the GameRuns
 * scene.
 */
using UnityEngine;

public class UIPanelBattleReady : MonoBehaviour 
{
	GameLobby m_lobby;
	public	GameObject			m_BtnExit;
	public	GameObject			m_BtnStartBattle;
	public	UIImageButton[]		m_battle_readyarmy;
	public	UIImageButton[]		m_battle_selectedarmy;
	public	UIImageButton[]		m_battle_readyskill;
	public	UIImageButton[]		m_battle_selectedskill;

	/// <summary>
	/// Maps each ready-skill button position to its skill number; set_battleready_panel fills it
	/// and onClickReadySkill reads it.
	/// </summary>
	int[]					m_select_skillidx = new int[8];


	// Use this for initialization
	void Awake ()
	{
		m_lobby = GameLobby.GetGameLobby();

		define.Instance.AddClickEventListener(m_BtnExit,			onClickExitBattleReady	);
		define.Instance.AddClickEventListener(m_BtnStartBattle,						onClickStartBattle		);

		for(int i=0; i<m_battle_readyskill.Length; i++)
		{
			define.Instance.AddClickEventListener(m_battle_readyskill[i].gameObject,	onClickReadySkill		);
		}
		for(int i=0; i<m_battle_readyarmy.Length; i++)
		{
			define.Instance.AddClickEventListener(m_battle_readyarmy[i].gameObject,	onClickReadyArmy		);
		}
		for(int i=0; i<m_battle_selectedarmy.Length; i++)
		{
			define.Instance.AddClickEventListener(m_battle_selectedarmy[i].gameObject,	onClickSelectedArmy		);
		}
		for(int i=0; i<m_battle_selectedskill.Length; i++)
		{
			define.Instance.AddClickEventListener(m_battle_selectedskill[i].gameObject,	onClickSelectedSkill		);
		}

   
	}
	
	// Use this for initialization
	void Start () {
	}
	







	void	set_battleready_panel()
	{
		for(int i=0; i<5; i++)
		{
			if(define._selected_army[i] > 0)
			{
				m_battle_selectedarmy[i].gameObject.SetActive(true);
				// Army numbers in _selected_army count from 1 and image names count from 0, so
				// army 3 uses "army02_1@2x".
				string 		groupname = string.Format("army{0:00}_1@2x",define._selected_army[i]-1);
				define.Instance.set_image_NGUIImageButton(m_battle_selectedarmy[i],groupname,groupname);
			}
			else
			{
				m_battle_selectedarmy[i].gameObject.SetActive(false);
			}
		}

		for(int i=0; i<9; i++)
		{
			// Only armies with a level above 0 get a visible button. _armyindex[i] is the value
			// that button i adds to _selected_army.
			int 	lvl = define.get_armyLv(i);
			if(lvl > 0)
			{
				m_battle_readyarmy[i].gameObject.SetActive(true);

				bool 	bcheck = false;
				for(int j=0; j<5; j++)
				{
					if(define._selected_army[j] == define._armyindex[i])
					{
						bcheck = true;
						break;
					}
				}
				// A picked unit uses the _0 image and has its collider switched off, so the same
				// unit can't be added twice.
				string 		groupname = bcheck ? string.Format("army{0:00}_0@2x",define._armyindex[i]-1) : string.Format("army{0:00}_1@2x",define._armyindex[i]-1);
				define.Instance.set_image_NGUIImageButton(m_battle_readyarmy[i],groupname,groupname);
				define.Instance.set_collider(m_battle_readyarmy[i].gameObject,!bcheck);

			}
			else
			{
				m_battle_readyarmy[i].gameObject.SetActive(false);
			}
		}

		for(int i=0; i<2; i++)
		{
			if(define._selected_skill[i] > 0)
			{
				m_battle_selectedskill[i].gameObject.SetActive(true);
				// Skill images use the skill number as is, so skill 5 uses "skill05_1@2x".
				string 		groupname = string.Format("skill{0:00}_1@2x",define._selected_skill[i]);
				define.Instance.set_image_NGUIImageButton(m_battle_selectedskill[i],groupname,groupname);
			}
			else
			{
				m_battle_selectedskill[i].gameObject.SetActive(false);
			}
		}

		int idx = 0;
		for(int i=0; i<8; i++)
		{
			m_select_skillidx[i] = 0;
			// Skills 0 and 3 never get a ready button and don't advance idx, so skills 1, 2, 4, 5,
			// 6 and 7 map to buttons 0 to 5.
			if(i == 0 || i == 3)
				continue;
			if(define.get_skillLv(i) > 0)
			{
				m_battle_readyskill[idx].gameObject.SetActive(true);
				m_select_skillidx[idx] = i;
				bool 	bcheck = false;
				for(int j=0; j<2; j++)
				{
					if(define._selected_skill[j] == i)
					{
						bcheck = true;
						break;
					}
				}
				string 		groupname = bcheck ? string.Format("skill{0:00}_0@2x",i) : string.Format("skill{0:00}_1@2x",i);
				define.Instance.set_image_NGUIImageButton(m_battle_readyskill[idx],groupname,groupname);
				define.Instance.set_collider(m_battle_readyskill[idx].gameObject,!bcheck);

			}
			else
			{
				m_battle_readyskill[idx].gameObject.SetActive(false);
			}
			// idx also advances for hidden skills, so each skill keeps the same button position
			// whatever the levels are.
			idx++;
		}
	}


	void 		onClickExitBattleReady(GameObject go)
	{
		m_lobby.play_wave(0);
		gameObject.SetActive(false);
	}





	void 	onClickStartBattle(GameObject 		go	)
	{
		m_lobby.play_wave(5);

		GameRuns.m_worldno = GameLobby.m_current_worldno;
		GameRuns.m_stageno = GameLobby.m_currentselect_zone;

		int 		count = 0;
		for(int j=0; j<5; j++)
		{
			if(define._selected_army[j] > 0)
			{
				count++;
			}
		}
		// With no unit picked, the method returns without saving or loading the scene, although
		// the sound has already played and the stage numbers have already been set.
		if(count == 0)
			return;
		for(int j=0; j<2; j++)
		{
			if(define._selected_skill[j] > 0)
			{
				count++;
			}
		}
	
		if(count == 0)
			return;
		define.Instance.save_information();

		string	str = string.Format("{0}, stgno:{1}, wrdno:{2}",define._hard > 0 ? "hard" : "normal", define._stageno,define._worldno	);
		define.Instance.SendGoogleAnalytics(new GAEvent("GAME_ACTION", "Battle Begin", str));

		AutoFade.Instance.start_loading();
		AutoFade.LoadLevel("GameRuns", 1.5f ,1.5f ,Color.black);


	}

	void 		onClickReadySkill(GameObject go)
	{
		m_lobby.play_wave(0);
		for(int i=0; i<m_battle_readyskill.Length; i++)
		{
			if(go == m_battle_readyskill[i].gameObject)
			{
				for(int j=0; j<2; j++)
				{
					// The clicked skill goes into the first empty slot; if both slots are full,
					// nothing changes.
					if(define._selected_skill[j] == 0)
					{
						define._selected_skill[j] = m_select_skillidx[i];
						set_battleready_panel();
					
						break;
					}
				}
				break;
			}
		}

	}	
	
	void 		onClickReadyArmy(GameObject go)
	{
		m_lobby.play_wave(0);
		for(int i=0; i<m_battle_readyarmy.Length; i++)
		{
			if(go == m_battle_readyarmy[i].gameObject)
			{
				for(int j=0; j<5; j++)
				{
					if(define._selected_army[j] == 0)
					{
						// Fills the first of the five army slots that is 0; if all five are taken,
						// the click does nothing.
						define._selected_army[j] = define._armyindex[i];
						set_battleready_panel();
						break;
					}
				}
				break;
			}
		}
	}


	void 		onClickSelectedArmy(GameObject go)
	{
		m_lobby.play_wave(0);

		for(int i=0; i<m_battle_selectedarmy.Length; i++)
		{
			if(go == m_battle_selectedarmy[i].gameObject)
			{
				if(define._selected_army[i] > 0)
				{
					define._selected_army[i] = 0;

					// Moves the remaining picks to the front so empty slots stay at the end. For
					// example, removing slot 1 from {4,2,7,0,0} gives {4,0,7,0,0}, which becomes
					// {4,7,0,0,0}.
					int[] 	temp = new int[5];

					int idx=0;
					int j=0;
					for(j=0; j<5; j++)
					{
						if(define._selected_army[j] > 0)
						{
							temp[idx++] = define._selected_army[j];
						}
					}
					for(j=0; j<5; j++)
					{
						define._selected_army[j] = temp[j];
					}


					set_battleready_panel();
				}

				break;
			}
		}
	}
	void 		onClickSelectedSkill(GameObject go)
	{
		m_lobby.play_wave(0);
		for(int i=0; i<m_battle_selectedskill.Length; i++)
		{
			if(go == m_battle_selectedskill[i].gameObject)
			{
				if(define._selected_skill[i] > 0)
				{
					define._selected_skill[i] = 0;
					// Same compaction for the two skill slots: removing slot 0 from {3,6} gives
					// {6,0}.
					int[] 	temp = new int[2];
					
					int idx=0;
					int j=0;
					for(j=0; j<2; j++)
					{
						if(define._selected_skill[j] > 0)
						{
							temp[idx++] = define._selected_skill[j];
						}
					}
					for(j=0; j<2; j++)
					{
						define._selected_skill[j] = temp[j];
					}
					
					set_battleready_panel();
				}
				
				break;
			}
		}
	}	
}
