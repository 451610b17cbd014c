/*
 * Runs the title screen as a small step machine. LateUpdate fades the title in (step 0), then
 * blinks the tap prompt (step 1), and a tap moves to step 2 and shows the menu buttons. Button
 * taps arrive in OnClickButtonUp by object name and are routed to handlers. These open and close
 * option panels, flip and save the sound and music flags, confirm a progress reset, or load a
 * scene. Option and progress state lives in define's static fields, which Awake reads before Start
 * and the handlers use them.
 */
using UnityEngine;
using System;

public class GameTitle : GameBasic {

	// Game UI
	public UIPanel[] m_panels;
	public UISprite m_strtitle;
	public UISprite m_pressanytab;
	public UIImageButton m_butpressanytab;
	public UIImageButton m_butOption;
	public UIImageButton m_butGoPlay;
	public UIImageButton m_butGoAliceLink;
	public UISprite m_check_sound;
	public UISprite m_check_music;
	
	public AudioSource m_bgm;
	public AudioClip[] m_snd;
	
	/// <summary>
	/// 0 while the title fades in, 1 while the prompt blinks and waits for a tap, 2 once the menu
	/// is shown; only onClickPressanytab moves it from 1 to 2.
	/// </summary>
	private	int		m_step;
	/// <summary>
	/// Cycles from 0 to 1 second, so the prompt is hidden for the first half of each second and
	/// shown for the second half.
	/// </summary>
	private float	m_timer_pressanytab;

	void OnApplicationFocus(bool focus) {
	}

	// Use this for initialization
	private void Awake () {
		define.Instance.read_option();
		define.Instance.read_information();
	}

	void OnDestroy() {
	}

	private void Start () {
		if ( !define._appstarted ) {
			define.Instance.initialize();
		}
		
		// BGM
		define.Instance.PlayBGM(m_bgm);

		m_strtitle.alpha = 0f;
		m_pressanytab.alpha = 0f;
		m_butOption.gameObject.SetActive(false);
		m_butGoPlay.gameObject.SetActive(false);
		m_butGoAliceLink.gameObject.SetActive(false);

		for ( int i=0; i<m_panels.Length; i++ ) {
			// Panels use the same define.ratiox and define.ratioy scaling that AlertWindow applies
			// to its dialog.
			m_panels[i].transform.localScale = new Vector3(define.ratiox, define.ratioy, 1f);
		}
	}

	void OnGUI() {
	}
	
	// Update is called once per frame
	void Update () {
		// GetKey is true on every frame the key is held, so the null check is what keeps a second
		// dialog from being created each frame.
		if ( AlertWindow.m_alertobject == null && Input.GetKey(KeyCode.Escape) ) {
			AlertWindow.create_alertviewWithType("Are you sure quit?", AlertWindow.AlertType.Alert_GameEnd);
		}
	}
	
	void LateUpdate () {
		if ( m_step == 0 ) {
			// At 0.5 per second the title reaches full alpha after about 2 seconds; alpha is then
			// set to exactly 1 in case the last frame overshoots.
			m_strtitle.alpha += Time.deltaTime * 0.5f;
			if ( m_strtitle.alpha >= 1f ) {
				m_butpressanytab.gameObject.SetActive(true);
				m_strtitle.alpha = 1f;
				m_step = 1;
			}
		}
		else if ( m_step == 1 ) {
			m_timer_pressanytab += Time.deltaTime;
			// For example, a timer of 0.3 hides the prompt and 0.7 shows it.
			m_pressanytab.alpha = (m_timer_pressanytab > 0.5f) ? 1f : 0f;
			if ( m_timer_pressanytab >= 1f ) {
				m_timer_pressanytab = 0f;
			}
		}
	}

	void onClickPressanytab() {
		// Taps during the fade-in (step 0) or after the menu appears (step 2) are ignored.
		if ( m_step == 1 ) {
			define.Instance.PlayWave(audio, m_snd[1]);
			m_step = 2;
			m_pressanytab.gameObject.SetActive(false);
			m_butpressanytab.gameObject.SetActive(false);
			m_butOption.gameObject.SetActive(true);
			m_butGoPlay.gameObject.SetActive(true);
			if ( !define.tstore ) {
				m_butGoAliceLink.gameObject.SetActive(true);
			}
		}
	}
	
	void onClickOption() {
		define.Instance.PlayWave(audio, m_snd[0]);
		m_butOption.gameObject.SetActive(false);
		m_butGoPlay.gameObject.SetActive(false);
		m_butGoAliceLink.gameObject.SetActive(false);
		// Panel 1 holds the options; the check sprites are synced to the saved flags each time it
		// opens.
		define.Instance.set_active_collider( m_panels[1].gameObject, true);

		m_check_sound.gameObject.SetActive(define._enablesound);
		m_check_music.gameObject.SetActive(define._enablemusic);
	}

	void onClickGoPlay() {
		define.Instance.PlayWave(audio, m_snd[1]);
		// A progress of world 0, stage 0 loads build index 6, anything else loads index 3, both
		// with the same fade arguments.
		if ( define._worldno == 0 && define._stageno == 0 ) {
			AutoFade.LoadLevel(6, 1.5f, 1.5f, Color.black);
		}
		else {
			AutoFade.LoadLevel(3, 1.5f, 1.5f, Color.black);
		}
	}
	
	void onClickGoAliceLink() {
		define.Instance.PlayWave(audio, m_snd[0]);
		define.Instance.ConnectReviewPage_Android("com.elmeren.bloodygirl");
	}
	
	void onClickOptionMember( string type ) {
		define.Instance.PlayWave(audio, m_snd[0]);

		// The returned index picks the action: 0 opens the reset confirmation (panel 2) and
		// disables panel 1's colliders, 1 toggles sound, 2 toggles music.
		int index = define.Instance.GetIndexFromString(type, "butOptionMember");
		if ( index == 0 ) {
			define.Instance.set_active_collider( m_panels[2].gameObject, true);
			define.Instance.set_collider( m_panels[1].gameObject, false);
		}
		else if ( index == 1 ) {
			define._enablesound = !define._enablesound;
			m_check_sound.gameObject.SetActive(define._enablesound);
			// Saved at once so the toggle persists even if the screen is left without pressing
			// Back.
			define.Instance.save_option();
		}
		else if ( index == 2 ) {
			define._enablemusic = !define._enablemusic;
			m_check_music.gameObject.SetActive(define._enablemusic);
			define.Instance.save_option();
			
			if ( m_bgm != null ) {
				if ( define._enablemusic ) {
					m_bgm.Play();
				}
				else {
					m_bgm.Pause();
				}
			}
		}
	}

	void onClickResetType( string type ) {
		if ( type == "butResetOK" ) {
			define.Instance.PlayWave(audio, m_snd[2]);
			define.Instance.reset_information();
		}
		else {
			define.Instance.PlayWave(audio, m_snd[0]);
		}

		// Either answer closes panel 2 and re-enables panel 1's colliders, undoing what option
		// member 0 set up.
		define.Instance.set_active_collider( m_panels[2].gameObject, false);
		define.Instance.set_collider( m_panels[1].gameObject, true);
	}

	void onClickBack( string type ) {
		define.Instance.PlayWave(audio, m_snd[0]);
		if ( type == "butBackOptionToMain" ) {
			m_butOption.gameObject.SetActive(true);
			m_butGoPlay.gameObject.SetActive(true);
			if ( !define.tstore ) {
				m_butGoAliceLink.gameObject.SetActive(true);
			}
			define.Instance.set_active_collider( m_panels[1].gameObject, false);
		}
	}

	public override void GUIGameEndMode_Destory() {
	}
	
	public override void did_fade_end () {
	}

	/// <summary>
	/// Names that match no branch are ignored.
	/// </summary>
	void OnClickButtonUp(string type) {
		if ( type == "butPressanytab" )	{
			onClickPressanytab();
		}
		else if ( type == "butOption" )	{
			onClickOption();
		}
		else if ( type == "butGoPlay" )	{
			onClickGoPlay();
		}
		else if ( type == "butGoAliceLink" )	{
			onClickGoAliceLink();
		}
		else if ( type.Contains("butOptionMember") )	{
			onClickOptionMember(type);
		}
		else if ( type == "butResetOK" || type == "butResetNO" ) {
			onClickResetType(type);
		}
		else if ( type == "butBackOptionToMain" ) {
			onClickBack(type);
		}
	}
	void OnClickButtonDown(string type) {
	}

	void OnActivate (UICheckbox check) {
	}
}
