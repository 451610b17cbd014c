/*
 * Plays an ending slideshow. Start shows the first of three images with caption string 130. Every
 * 6 seconds, Update runs a one-second black fade that swaps to the next image and caption (131,
 * then 132). After the third image it shows the end text, and six seconds later it loads level 2
 * through AutoFade.
 */
using UnityEngine;

public class GameEnding : GameBasic {

	public UISprite[] m_ending;
	public UISprite m_endtext;
	public UISprite m_black;
	public UIPanel m_panel;

	public AudioSource m_bgm;

	public UISysFontLabel m_text;
	
	/// <summary>
	/// Index of the image on screen, 0 to 2; it is set to 3 once the end text is shown.
	/// </summary>
	private int m_step = 0;
	//淡出计时器 
	private float m_timer = 0;
	//黑色遮罩的淡入淡出时间
	private float m_alpha_timer = 0;

#region 监听手机2D平台事件

	void OnApplicationFocus(bool focus)
	{
		if(focus)
		{
		}
	}
	
#endregion

	// Use this for initialization
	void Awake () {
		define.Instance.read_option();
	}

	void Start () {
		define.Instance.PlayBGM(m_bgm);
		
		m_panel.transform.localScale = new Vector3(define.ratiox, define.ratioy, 1);
		
		m_ending[1].alpha = 0;
		m_ending[2].alpha = 0;
		m_endtext.alpha = 0;
		m_black.alpha = 0;
		m_text.Text = define.Instance.get_string(130);
	}

	// Update is called once per frame
	void Update () {
		if(m_alpha_timer > 0)
		{
			// Lerp clamps t to 0–1, so alpha is 3.5×t, which already passes 1 at about t=0.29.
			m_black.alpha = Mathf.Lerp(0, 3.5f, m_alpha_timer);
			m_alpha_timer += Time.deltaTime;
			if(m_alpha_timer >= 1)
			{
				if(++m_step < 3)
				{
					m_ending[m_step-1].alpha = 0;
					m_ending[m_step].alpha = 1;
					m_text.Text = define.Instance.get_string(130+m_step);
				}
				
				m_alpha_timer = 0;
				m_black.alpha = 0;
			}
		}
		else
		{		
			m_timer += Time.deltaTime;
			
			if(m_timer > 6.0f)
			{
				m_black.alpha = 0;
				
				if(m_step < 2)
				{
					m_timer = 0;
					// Any positive value switches Update to the fade branch, and m_timer stays at
					// 0 until the fade ends.
					m_alpha_timer = 0.01f;
				}
				else if(m_step == 2)
				{
					m_step = 3;
					m_timer = 0;
					m_endtext.alpha = 1;
				}
				else
				{
					AutoFade.LoadLevel(2, 1.5f, 1.5f, Color.black);
				}
			}
		}
	}

	public override void GUIGameEndMode_Destory()
	{
	}

	public override void did_fade_end()
	{

	}

#region GUI按钮事件


	void OnClickButtonUp( string type )
	{
		

	}

	void OnClickButtonDown( string type )
	{
		

	}

	void OnActivate(UICheckbox check)
	{

	}
	
#endregion
}
