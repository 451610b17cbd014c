/*
 * Plays a timed splash sequence from Update as a small state machine. State 0 shows the store logo
 * for four seconds when one was found, then plays the first clip and moves to state 1. Four
 * seconds later it fades to scene index 2 and rests in state 2.
 */
using UnityEngine;

public class GameLogo : GameBasic
{
	public AudioClip[] m_snd;
	public UIPanel m_panel;

	private float m_timer = 0.0f;
	private GameObject m_logo;
	private int m_state = 0;
	private bool m_started = false;

	private void OnApplicationFocus(bool focus)
	{
		if (focus)
		{
		}
		
	}
	
	void Awake() 
	{
		TableDrop.read_table();
		define.Instance.init_purchase();
	}
		
	void Start()
	{
		if (define.tstore)
		{
			m_logo = GameObject.Find("TstoreLogo");
		}
	}

	void Update() 
	{
		if (define._appstarted == false)
		{
			define.Instance.initialize();
		
			GameObject go = GameObject.Find("TeamDrill");
			if (go != null)
			{
				m_panel.transform.localScale = new Vector3(define.ratiox, define.ratioy, 1.0f);
			}
		}

		// The previous time is kept so each 4-second threshold fires once, only in the frame where
		// the timer crosses it.
		float oldtimer = m_timer;
		m_timer += Time.smoothDeltaTime;

		if (m_state == 0)
		{
			if (m_logo != null)
			{
				if (oldtimer < 4.0f && m_timer >= 4.0f)
				{
					m_logo.SetActive(false);
					m_timer = 0.0f;
					m_state = 1;
					
					define.Instance.PlayWave(gameObject.audio, m_snd[0]);
				}
			}
			else
			{
				define.Instance.PlayWave(gameObject.audio, m_snd[0]);
				m_state = 1;
			}
		}
		else if (m_state == 1)
		{
			if (oldtimer < 4.0f && m_timer >= 4.0f)
			{
				m_state = 2;
				AutoFade.LoadLevel(2, 1.5f, 1.5f, Color.black);
			}
		}
	}

	void OnGUI()
	{
	}
	
	public override void GUIGameEndMode_Destory()
	{
	}
	
	public override void did_fade_end()
	{
		Debug.Log("did_fade_end : GameLogo");
	}
	
}
