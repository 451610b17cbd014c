/*
 * Shows a weapon-unlock sprite chosen from a RegenData unlock value. Exit plays a sound, checks
 * for a review prompt and hides the panel.
 */
using UnityEngine;

public class UIPanelUnlockWeapon : MonoBehaviour {

	public UISprite				m_unlock_weapon;
	GameLobby	m_lobby;

	public UnityEngine.GameObject	m_BtnExit;
	
	void Awake()
	{
		m_lobby = GameLobby.GetGameLobby();

		define.Instance.AddClickEventListener( m_BtnExit, onClickUnlockNotifyExit );
	}
	
	// Use this for initialization
	void Start () {
	}

	void initialize(RegenData regen)
	{
		// Thresholds are tested in ascending order: 103 or less gives 00, 104–105 gives 01,
		// 106–107 gives 02, and anything higher gives 03; 105 picks 01.
		if( 103 >= regen.unlock )
		{
			m_unlock_weapon.spriteName = "weaponunlock00@2x";
		}
		else if( 105 >= regen.unlock )
		{
			m_unlock_weapon.spriteName = "weaponunlock01@2x";
		}
		else if( 107 >= regen.unlock )
		{
			m_unlock_weapon.spriteName = "weaponunlock02@2x";
		}
		else
		{
			m_unlock_weapon.spriteName = "weaponunlock03@2x";
		}
	}

	void	onClickUnlockNotifyExit( GameObject go )
	{
		m_lobby.play_wave( 0 );
		
		m_lobby.CheckMarketReview();	// 리뷰를 띄울게 있나 조사한다..
		
		gameObject.SetActive( false);
	}
}
