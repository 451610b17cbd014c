/*
 * Shows a four-page prologue. Each "butNext" release plays a click, swaps the landscape sprite and
 * sets the caption to string 125 plus the page index. After the last page it starts the loading
 * indicator and fades to scene index 4.
 */
using UnityEngine;

public class GamePrologue : GameBasic
{
	public UISysFontLabel m_strComment;
	public UISprite m_blackfade;
	public UISprite[] m_landscape;
	public AudioSource m_bgm;
	public AudioClip[] m_snd;
	public UIPanel m_panel;
		
	private int m_step = 0;
	
	private void OnApplicationFocus(bool focus)
	{		
	}
	
	void Awake() 
	{
		define.Instance.read_option();
		define.Instance.read_information();
	}
	
	void OnDestroy()
	{
	}

    void Start()
	{
		if (define._appstarted == false)
		{
			define.Instance.initialize();
		}

		define.Instance.PlayBGM(m_bgm);
	
		m_strComment.Text = define.Instance.get_string(125 + m_step);

		m_panel.transform.localScale = new Vector3(define.ratiox, define.ratioy, 1.0f);
	}
	
	void OnGUI()
	{
	}
	
	void Update() 
	{		
	}

	
	void onClickNext()
	{		
		define.Instance.PlayWave(gameObject.audio, m_snd[0]);

		// Pre-increment: step 0 becomes 1 and shows landscape 1 with string 126; reaching 4 loads
		// the scene.
		if (++m_step < 4)
		{
			m_landscape[m_step - 1].gameObject.SetActive(false);
			m_landscape[m_step].gameObject.SetActive(true);
			m_strComment.Text = define.Instance.get_string(125 + m_step);
		}
		else
		{
			AutoFade.Instance.start_loading();
			AutoFade.LoadLevel(4, 1.5f, 1.5f, Color.black);
		}
	}
	
	public override void GUIGameEndMode_Destory()
	{
	}
	
	public override void did_fade_end()
	{
	}
	
	
	void OnClickButtonUp(string type)
	{
		if (type == "butNext") 
		{
			onClickNext();
		}
	}
	
	void OnClickButtonDown(string type)
	{
	}
	
	void OnActivate(UICheckbox check)
	{
	}
}
