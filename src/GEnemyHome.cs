/*
 * Tracks the enemy base's health and turns hits into a sound, a hit effect, a horizontal shake and
 * stage changes. set_damage lowers health and starts rush events when health crosses 70% and 40%
 * of max. At half health it swaps to the damaged headquarter object, and at zero it swaps to the
 * destroyed one and asks the game-state object to start the clear. Update copies health into
 * statics and animates the shake from the timers that set_damage starts.
 */
using UnityEngine;
using EasyMotion2D;

public class GEnemyHome : GSoldier {

	public GameObject[] m_headquarter;

	public static int m_publicchp;
	public static int m_publicmhp;
	float m_enemyhome_damagetimer;
	float m_enemyhome_efttimer;
	/// <summary>
	/// Resting x of the three headquarter objects, captured in Start so the shake always offsets
	/// from a fixed base.
	/// </summary>
	float[] m_positionx = new float[3];
	public static int m_rush_specialtime;

	// Use this for initialization
	void Awake () {
		m_rush_specialtime = 0;
		m_runs = GameObject.FindWithTag ("GameState");
	}
	void Start() {
		m_positionx [0] = m_headquarter [0].transform.position.x;
		m_positionx [1] = m_headquarter [1].transform.position.x;
		m_positionx [2] = m_headquarter [2].transform.position.x;
	}
	void initialize(int chp)
	{
		m_mhp = m_chp = chp;
	}
	void OnDestroy()
	{
	}

	void OnGUI()
	{
	}

	// Update is called once per frame
	void Update () {
		m_publicchp = m_chp;
		m_publicmhp = m_mhp;
		if (m_enemyhome_efttimer > 0) {
			m_enemyhome_efttimer -= Time.deltaTime;
			if( m_enemyhome_efttimer <= 0 ){
				m_enemyhome_efttimer = 0;
			}
		}
		if (m_enemyhome_damagetimer > 0) {
			m_enemyhome_damagetimer -= Time.deltaTime;
			if( m_enemyhome_damagetimer <= 0 ){
				m_enemyhome_damagetimer = 0;
			}
			for(int i = 0; i < 2; i++ ){
				if (m_headquarter[i].gameObject.activeSelf) {
					// PingPong over the shrinking timer bounces between 0 and 10 units. On the
					// frame the timer reaches 0 the offset is 0, which puts the model back at its
					// resting x.
					float t = Mathf.PingPong (m_enemyhome_damagetimer * 100, 10);
					Vector3 targetpos = m_headquarter [i].transform.position;
					targetpos.x = m_positionx[i]+t;
					m_headquarter [i].transform.position = targetpos;
					break;
				}
			}
		}
	}

	void set_damage(int hitpoint)
	{
		if (m_chp > 0) {
			if (m_enemyhome_efttimer == 0) {
				m_runs.SendMessage ("play_wave",6,SendMessageOptions.DontRequireReceiver);
				m_enemyhome_efttimer = 0.4f;
				GameObject effOBJ = GameRuns.find_charobj ("prefabs/homedamage@2x");
				effOBJ.transform.position = new Vector3 (transform.position.x-50, 3152, -1);
				effOBJ.transform.localScale = new Vector3 (define.rbd, define.rbd, 1);
				effOBJ.SendMessage ("initialize", false,SendMessageOptions.DontRequireReceiver);
			}
			int beforechp = m_chp;
			m_chp -= hitpoint;
			int per = (int)(m_mhp*0.7f);
			if( m_chp > 0 ){
				// Only one threshold fires per hit. For example, with max 1000 a hit from 750 to
				// 300 crosses 700 and sets rush 1, and rush 2 is skipped.
				if( beforechp > per && m_chp <=per ){
					m_rush_specialtime = 1;
					GameRuns.m_timer_raid = 100;
				}else
				if( beforechp > (int)(m_mhp*0.4f) && m_chp <= (int)(m_mhp*0.4f) ){
					m_rush_specialtime = 2;
					GameRuns.m_timer_raid = 100;
				}
			}
			if (m_chp > 0 && m_enemyhome_damagetimer == 0) {
				m_enemyhome_damagetimer = 0.24f;
			}
			if (m_chp <= 0) {
				m_runs.SendMessage ("play_wave",24,SendMessageOptions.DontRequireReceiver);
				m_headquarter [0].SetActive (false);
				m_headquarter [1].SetActive (false);
				m_headquarter [2].SetActive (true);
				m_chp = 0;
				m_runs.SendMessage("start_gameclear",SendMessageOptions.DontRequireReceiver);
			} else if (m_chp <= m_mhp / 2) {
				m_headquarter [0].SetActive (false);
				m_headquarter [1].SetActive (true);
				m_headquarter [2].SetActive (false);
			}
		}
	}
}
