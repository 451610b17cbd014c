/*
 * Shows one pop-up message, created from the panel/PanelMessagebox resource and tracked in a
 * static instance. A plain message closes itself after four seconds or when its panel is clicked.
 * A yes/no box shows both buttons and ignores clicks on the panel. It sends ResponseMessagebox
 * with true or false to the hook object, or to the object tagged GameState when there is no hook.
 * OnDisable clears the static instance when the panel goes away.
 */
using UnityEngine;

public class UIPanelMessagebox : MonoBehaviour
{
	public enum Type
	{
		Message,
		YesNo
	}
	
	//--------------------------------------------------------------------------
	// Public
	//--------------------------------------------------------------------------
	public	UISysFontLabel		m_strMessage;
	public	GameObject			m_BtnYes;	
	public	GameObject			m_BtnNo;

	
	static UIPanelMessagebox m_instance;	
	
	GameObject m_hookObject;
	Type m_type;

	
	/// <summary>
	/// Static, so every box shares it; it holds the value given by the most recent SetMessagge
	/// call.
	/// </summary>
	public static int		_attribut;
	
	float		m_timer_alert;


	void Awake()
	{
		m_instance = this;
		define.Instance.AddClickEventListener(m_BtnYes,	onClickYes	);
		define.Instance.AddClickEventListener(m_BtnNo,	onClickNo	);
        define.Instance.AddClickEventListener(gameObject, onClickExit);
    }

	void	Start()
	{

	}

	void OnDisable()
	{
		if (m_instance == this) m_instance = null;
	}

    void Update()
    {
		// Only plain messages time out; a yes/no box stays open until a button is pressed.
		if(m_type == Type.Message)
		{
			m_timer_alert +=Time.deltaTime;
			if(m_timer_alert > 4.0f)
			{
				onClickExit(gameObject);
				m_timer_alert = 0f;
			}
		}
    }

	public static void ShowMessagebox(Transform parent, string msg)
	{
		ShowMessagebox(parent, msg, Type.Message, null, 0);
	}
	

	public static void ShowMessagebox(Transform parent, string msg, Type type, GameObject hook, int attribut)
	{
		// If a box is already open, that box is destroyed and the new one takes its place.
		if(m_instance != null)
		{
			Destroy(m_instance.gameObject);
		}
		GameObject panel = Instantiate(Resources.Load("panel/PanelMessagebox")) as GameObject;		
		panel.transform.parent = parent;
        // Scale and position are reset after parenting, so the panel sits at the parent's origin
        // at unit scale.
        panel.transform.localScale = new Vector3(1, 1, 1);
		panel.transform.localPosition = new Vector3(0, 0, 0);
		panel.SetActive(true);
        m_instance = panel.GetComponent<UIPanelMessagebox>();
		m_instance.SetMessagge(msg, attribut, type, hook);
	}

	public void SetMessagge(string msg, int attribut, Type type, GameObject hook)
	{
		_attribut = attribut;
		m_strMessage.Text =  msg;
		m_type = type;
		m_hookObject = hook;

		m_BtnYes.SetActive(type == Type.YesNo);
		m_BtnNo.SetActive(type == Type.YesNo);
	}

	void	onClickYes(GameObject go)
    {
        if (m_hookObject != null)
        {
            m_hookObject.SendMessage("ResponseMessagebox", true);
        }
        else
        {
            //Hook이 없는 경우 초기화면으로 되돌아가려고 시도함....
            GameObject obj = GameObject.FindWithTag("GameState");
            obj.SendMessage("ResponseMessagebox", true);
        }
		Destroy(gameObject);
	}

	void	onClickNo(GameObject go)
    {
        if (m_hookObject != null)
        {
            m_hookObject.SendMessage("ResponseMessagebox", false);
        }
        else
        {
            //Hook이 없는 경우 초기화면으로 되돌아가려고 시도함....
            GameObject obj = GameObject.FindWithTag("GameState");
            obj.SendMessage("ResponseMessagebox", false);
        }
        Destroy(gameObject);
	}

    void onClickExit(GameObject go)
    {
        if (m_type != Type.Message)
            return;
        Destroy(gameObject);
    }
}
