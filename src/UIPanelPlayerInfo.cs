/*
 * Fills the player info labels from string table entries 0 and 1 and from WeaponData's attack and
 * HP, and onClickExitPlayerInfo hides the panel after a click sound.
 */
using UnityEngine;

public class UIPanelPlayerInfo : MonoBehaviour {

	public UISysFontLabel	m_strplayername;
	public UISysFontLabel	m_strplayercomment;
	public UILabel	m_strplayeratk;
	public UILabel	m_strplayerhp;
	
	/* 종료버튼 */
	public UnityEngine.GameObject m_BtnExit = null; 

	GameLobby	m_lobby;

	void Awake()
	{
		m_lobby	= GameLobby.GetGameLobby();
	}

	// Use this for initialization
	void Start () {
		m_strplayername.Text = define.Instance.get_string(0);
		m_strplayercomment.Text = define.Instance.get_string(1);
		m_strplayeratk.text = WeaponData.get_atk(-1).ToString();
		m_strplayerhp.text = WeaponData.get_hp().ToString();
	}

	void onClickExitPlayerInfo( GameObject go )
	{
		m_lobby.play_wave( 0 );
		gameObject.SetActive( false );
	}
}
