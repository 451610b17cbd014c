/*
 * Shows and answers a yes/no dialog. The static create_alertview instantiates the dialog prefab,
 * scales it and fills in the message. The static m_alertobject marks that a dialog is open, and
 * m_alertype decides what Yes does. An instance sits on each dialog button, and OnClick dispatches
 * by the object's name. Both answers destroy the dialog and clear m_alertobject. For a review
 * alert, Yes opens a store page and sends 0 to the GameState object, and No sends 1. For a
 * game-end alert, Yes quits the application.
 */
using UnityEngine;

public class AlertWindow : MonoBehaviour {
	/// <summary>
	/// Null while no dialog exists; GameTitle.Update tests it before creating one.
	/// </summary>
	public static GameObject m_alertobject;
	public static AlertType m_alertype;

	public enum AlertType
	{
		Alert_Review = 0,
		Alert_GameEnd
	};
	
	private float m_scx = 0f;
	private float m_scy = 0f;
	private float m_pox = 0f;
	private float m_poy = 0f;

	public bool m_isretinamode = false;
	
	// Use this for initialization
	void Start () {
		// Set before capturing so set_scale_toOrigin acts; if the target sprite is missing, m_scx
		// and m_scy stay 0 and restores are skipped.
		m_isretinamode = true;
		UISprite sp = GetComponent<UIImageButton>().target;
		if ( sp != null ) {
			m_scx = sp.transform.localScale.x;
			m_scy = sp.transform.localScale.y;
			m_pox = sp.transform.localPosition.x;
			m_poy = sp.transform.localPosition.y;
		}
		set_scale_toOrigin();
	}

	void OnEnable() {
		set_scale_toOrigin();
	}
	
	void OnDisable() {
		set_scale_toOrigin();
	}

	void set_alerttype( AlertType type ) {
		m_alertype = type;
	}
	
	/// <summary>
	/// Called on start, enable, disable and hover, so the button sprite keeps returning to the
	/// scale and position recorded in Start.
	/// </summary>
	public void set_scale_toOrigin() {
		if ( m_isretinamode == false ) {
			return;
		}
		
		UISprite sp = GetComponentInChildren<UISprite>();
		if ( sp != null && m_scx > 0 && m_scy > 0 ) {
			sp.transform.localScale = new Vector3(m_scx, m_scy, 1f);
			Vector3 newpos = sp.transform.localPosition;
			newpos.x = m_pox;
			newpos.y = m_poy;
			sp.transform.localPosition = newpos;
		}
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Creates the alertview with type.
	/// </summary>
	/// <param name='msg'>
	/// Msg.
	/// </param>
	/// <param name='type'>
	/// Type of the alert.
	/// </param>
	public static void create_alertviewWithType( string msg, AlertType type ) {
		create_alertview(msg);
		// Set after creation because create_alertview leaves the type unchanged; being static, it
		// is what the next onClickYES reads.
		m_alertype = type;
	}

	public static void create_alertview( string msg ) {
			string path = "prefabs/alertwindow@2x";
			m_alertobject = Instantiate(Resources.Load(path)) as GameObject;
			m_alertobject.transform.localScale = new Vector3(define.ratiox, define.ratioy, 1f);

			// GameObject.Find searches the whole scene by name, so this reaches the new dialog's
			// label only if no other active object has the same name.
			GameObject comment = GameObject.Find("strComment");
			if( comment != null ) {
				UISysFontLabel fl = comment.GetComponent<UISysFontLabel>();
				if( fl != null ) {
					fl.Text = msg;
				}
			}

			GameObject alertpanel = GameObject.Find("Panel - AlertWindow");
			if( alertpanel != null ) {
				UIPanel panel = alertpanel.GetComponent<UIPanel>();
				if( panel != null ) {
					panel.transform.localScale = new Vector3(define.ratiox, define.ratioy, 1f);
				}
			}
	}
	
	void exit_alertwindow(){
		// Destroys the whole dialog, including this button; clearing the static lets Escape open a
		// new dialog again.
		DestroyImmediate(m_alertobject);
		m_alertobject = null;
	}
	
	void onClickYES() {
		if ( m_alertype == AlertType.Alert_Review ) {
			if ( define.tstore ) {
				define.Instance.ConnectReviewPage_TStore( "YOUR_TSTORE_PRODUCT_ID" );
			}
			else {
				define.Instance.ConnectReviewPage_Android( "com.elmeren.eternityhero" );
			}
			GameObject g = GameObject.FindWithTag("GameState");
			if ( g != null ) {
				g.SendMessage( "go_reviewwindow", 0, SendMessageOptions.DontRequireReceiver);
			}
			exit_alertwindow();
		}
		else if ( m_alertype == AlertType.Alert_GameEnd ) {
			exit_alertwindow();
			Application.Quit();
		}
	}
	
	void onClickNO() {
		if ( m_alertype == AlertType.Alert_Review ) {
			GameObject g = GameObject.FindWithTag("GameState");
			if ( g != null ) {
				g.SendMessage( "go_reviewwindow", 1, SendMessageOptions.DontRequireReceiver);
			}
		}
		exit_alertwindow();
	}

	void OnClick () {
		// Taps are ignored while a scene fade is running.
		if ( AutoFade.Instance.m_Fading ) {
			return;
		}
		
		if ( gameObject.name.CompareTo("butAlertYES") == 0 ) {
			onClickYES();
		}
		else if ( gameObject.name.CompareTo("butAlertNO") == 0 ) {
			onClickNO();
		}
	}
	
	void OnPress() {
		if ( AutoFade.Instance.m_Fading ) {
			return;
		}
	}
	
	void OnHover(bool isOver) {
		set_scale_toOrigin();
	}
	
	void OnActivate() {
		if ( AutoFade.Instance.m_Fading ) {
			return;
		}
	}
}
