/*
 * Fills an unlock notification with a name, a comment and a portrait sprite (suffixed "@2x") and
 * saves the game data. Exit plays a sound, asks the lobby to check for a market review prompt,
 * then hides the panel.
 */
using UnityEngine;

public class UIPanelUnlockNotify : MonoBehaviour {

	public UISysFontLabel		m_unlock_notify_name;
	public UISysFontLabel		m_unlock_notify_comment;
	public UISprite				m_unlock_notify_portrait;
	public UnityEngine.GameObject	m_BtnExit;
	
	GameLobby	m_lobby;
	
	void Awake()
	{
		m_lobby = GameLobby.GetGameLobby();

		define.Instance.AddClickEventListener( m_BtnExit, onClickUnlockNotifyExit );
	}
	
	// Use this for initialization
	void Start () {
	}

	public void set_unlock_notifypanel( string portrait, string name, string comment )
	{
		m_unlock_notify_name.Text = name;
		m_unlock_notify_comment.Text = comment;
		m_unlock_notify_portrait.spriteName = portrait+"@2x";
		define.Instance.save_information();
	}

	void	onClickUnlockNotifyExit( GameObject go )
	{
		m_lobby.play_wave( 0 );

		m_lobby.CheckMarketReview();	// 리뷰를 띄울게 있나 조사한다..

		gameObject.SetActive( false);
	}
}
