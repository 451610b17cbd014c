/*
 * Relays NGUI button events, by the button's object name, to the object named "Player" and the
 * object tagged GameState; this is how GameTitle.OnClickButtonUp receives taps. Awake records the
 * target sprite's scale and position, and each event restores them. Touch-down is reported once
 * per touch through m_isdown, which resets when no touches remain or on click.
 */
using UnityEngine;

public class GameButtonClick : MonoBehaviour {

	private GameObject m_player;
	private GameObject m_sender;
	private bool	m_isdown = false;
	private UICheckbox	m_checked;

	public float m_scx = 0f;
	public float m_scy = 0f;
	public float m_pox = 0f;
	public float m_poy = 0f;
	
	public bool m_ischeckbutton = false;

	// Use this for initialization
	void Awake () {
		UISprite sp = GetComponent<UIImageButton>().target;
		if ( sp != null ) {
			m_scx = sp.transform.localScale.x;
			m_scy = sp.transform.localScale.y;
			m_pox = sp.transform.localPosition.x;
			m_poy = sp.transform.localPosition.y;
		}
	}

	// Use this for initialization
	void Start () {
		m_player = GameObject.Find("Player");
		m_sender = GameObject.FindWithTag("GameState");

		if ( m_ischeckbutton ) {
			m_checked = GetComponent<UICheckbox>();
			if ( name.CompareTo("butMusic") == 0 ) {
				// Check buttons start from the saved option flags; butVibrate is checked when
				// define._viarate is above 0.
				m_checked.isChecked = define._enablemusic;
			}
			if ( name.CompareTo("butSound") == 0 ) {
				m_checked.isChecked = define._enablesound;
			}
			if ( name.CompareTo("butVibrate") == 0 ) {
				m_checked.isChecked = (define._viarate>0) ? true : false;
			}
		}
		
		set_scale_toOrigin();
	}

	void OnEnable() {
		set_scale_toOrigin();
	}
	
	void OnDisable() {
		set_scale_toOrigin();
	}

	// Update is called once per frame
	void Update () {
		// Once every finger is lifted, the next press can report OnClickButtonDown again.
		if ( Input.touchCount == 0 ) {
			m_isdown = false;
		}
	}

	public void set_scale_toOrigin() {
		UISprite sp = GetComponentInChildren<UISprite>();
		if ( sp != null && m_scx > 0 && m_scy > 0 ) {
			sp.transform.localScale = new Vector3(m_scx, m_scy, 1f);
			Vector3 newpos = sp.transform.localPosition;
			newpos.x = m_pox;
			newpos.y = m_poy;
			sp.transform.localPosition = newpos;
		}
	}
	
	void OnClick () {
		if ( AutoFade.Instance.m_Fading ) {
			return;
		}
		
		set_scale_toOrigin();
		m_isdown = false;
		if ( m_player != null ) {
			// Clicks go to both targets, while press-down goes only to the player;
			// DontRequireReceiver lets a target lack the handler without an error.
			m_player.SendMessage( "OnClickButtonUp", name, SendMessageOptions.DontRequireReceiver );
		}
		if ( m_sender != null ) {
			m_sender.SendMessage( "OnClickButtonUp", name, SendMessageOptions.DontRequireReceiver );
		}
	}

	void OnPress() {
		if ( AutoFade.Instance.m_Fading ) {
			return;
		}
		
		set_scale_toOrigin();
		if ( m_isdown == false ) {
			m_isdown = true;
			if ( m_player != null ) {
				m_player.SendMessage( "OnClickButtonDown", name, SendMessageOptions.DontRequireReceiver );
			}
		}
	}

	void OnRelease() {
		Debug.Log("OnRelease: "+name);
	}

	void OnHover(bool isOver) {
		set_scale_toOrigin();
	}

	void OnActivate() {
		if ( AutoFade.Instance.m_Fading ) {
			return;
		}
		
		set_scale_toOrigin();
		// Checkbox changes go only to the GameState object, passing the checkbox itself.
		if ( (m_checked != null) && (m_sender != null)  ) {
			m_sender.SendMessage( "OnActivate", m_checked, SendMessageOptions.DontRequireReceiver );
		}
	}
}
