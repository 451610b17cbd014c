/*
 * Shop upgrade or purchase confirmation. set_upgradepanel first turns every element on, fills it
 * from its arguments, then hides parts according to the bits of type and any zero values.
 * onClickUpgradeOK reads the price back from its label. If coins suffice, it deducts the price,
 * raises the level for the lobby's selected tab and sub-tab, saves and closes. Otherwise it only
 * plays a sound.
 */
using UnityEngine;

public class UIPanelUpgrade : MonoBehaviour {
	// 정말 중요한.. 정확도를 요하는 문제는 int로 처리하고
	// 함수를 부를 때 case문으로 부르는 경우에만 상수처리 한다..
	public	UISprite	m_upgrade_portrait;
	public	UISprite	m_upgrade_mark1;
	public	UISprite	m_upgrade_mark2;
	public	UISysFontLabel	m_upgrade_title;
	public	UISysFontLabel	m_upgrade_contents;

	public	UILabel	m_upgrade_cLv;
	public	UILabel	m_upgrade_nLv;

	public	UILabel	m_upgrade_cAt;
	public	UILabel	m_upgrade_nAt;
	public	UILabel	m_upgrade_cHp;
	public	UILabel	m_upgrade_nHp;

	public	UILabel	m_upgrade_price;
	public UIImageButton	m_upgrade_ok;
	public UnityEngine.GameObject	m_BtnExit;

	GameLobby	m_lobby;

	void Awake()
	{
		m_lobby = GameLobby.GetGameLobby();

		define.Instance.AddClickEventListener( m_upgrade_ok.gameObject, onClickUpgradeOK );
		define.Instance.AddClickEventListener( m_BtnExit, onClickUpgradeExit );
	}

	void Start()
	{
	}

	public	void set_upgradepanel ( uint type, string portrait, string title, string contents, int cLv, int nLv, int cAtk, int nAtk, int cHp, int nHp, int price )
	{
		// 기본적으로 모든 오브젝트들을 활성화 시킨다.
		m_upgrade_cHp.gameObject.SetActive( true );
		m_upgrade_nHp.gameObject.SetActive( true );
		m_upgrade_mark1.gameObject.SetActive( true );
		m_upgrade_mark2.gameObject.SetActive( true );
		m_upgrade_cLv.gameObject.SetActive( true );
		m_upgrade_nLv.gameObject.SetActive( true );
		m_upgrade_cAt.gameObject.SetActive( true );
		m_upgrade_nAt.gameObject.SetActive( true );
		m_upgrade_cHp.gameObject.SetActive( true );
		m_upgrade_nHp.gameObject.SetActive( true );
		m_upgrade_price.gameObject.SetActive( true );
		m_upgrade_ok.gameObject.SetActive( true );

		// 타입 비트 플래그
		uint	skill_type = type & 1;
		// Each variable is nonzero only when its bit is set; type 9 sets both skill_type and
		// weapon_type.
		uint	weapon_type = type & 8;
		uint	skill_type2 = type & 4;
		uint	weapon_type2 = type & 16;
		uint	artifact_type = type & 32;
		uint 	auto_type = type & 64;
		uint	gattling_type = type & 128;

		m_upgrade_portrait.spriteName = portrait+"@2x";		// 그림 구분
		m_upgrade_title.Text = title;		// 타이틀(해당 스킬 이름을 띄워줌)
		m_upgrade_contents.Text = contents;		// 자세한 코멘트

		// Mark sprite priority is the auto bit, then the skill bit, then the artifact bit, then
		// attack; type 33 shows the care sprite because skill is checked before artifact.
		if( auto_type > 0 ) {		// 오토 버튼
			m_upgrade_mark1.spriteName = "shop_alert_skill@2x";
		}
		else
		{
			m_upgrade_mark1.spriteName = skill_type > 0 ? "shop_alert_care@2x" :  artifact_type > 0 ? "shop_alert_meat@2x" : "shop_alert_att@2x";
		}

		m_upgrade_cLv.text = "Lv " + cLv;			// 현재 레벨
		m_upgrade_nLv.text = "Lv " + nLv;			// 업그레이드 레벨

		m_upgrade_cAt.text = cAtk.ToString();	// 현재 공격력
		m_upgrade_nAt.text = nAtk.ToString();	// 다음 공격력
		m_upgrade_cHp.text = cHp.ToString();	// 현재 체력
		m_upgrade_nHp.text = nHp.ToString();	// 다음 체력
		m_upgrade_price.text = price.ToString();	// 가격

		// Button image priority is gattling, then weapon_type2, then the default upgrade image.
		if( gattling_type > 0 ) {
			define.Instance.set_image_NGUIImageButton( m_upgrade_ok, "shop_gunlock00@2x", "shop_gunlock00@2x" );
		}
		else if( weapon_type2 > 0 ) {
			define.Instance.set_image_NGUIImageButton( m_upgrade_ok, "shop_equip00@2x", "shop_equip00@2x" );
		}
		else {
			define.Instance.set_image_NGUIImageButton( m_upgrade_ok, "shop_upgrade00@2x", "shop_upgrade00@2x" );
		}

		// UI 정리 작업
		if( cHp == 0) {
			m_upgrade_cHp.gameObject.SetActive( false );
			m_upgrade_nHp.gameObject.SetActive( false );
			m_upgrade_mark2.gameObject.SetActive( false );
		}

		// Any weapon or gattling bit hides the marks and stat rows. Only bit 8 also hides the
		// price and the OK button, which leaves a display-only panel.
		if( weapon_type > 0 || weapon_type2 > 0 || gattling_type > 0) {
			m_upgrade_mark1.gameObject.SetActive(false);
			m_upgrade_mark2.gameObject.SetActive(false);
			m_upgrade_cLv.gameObject.SetActive( false );
			m_upgrade_nLv.gameObject.SetActive( false );
			m_upgrade_cAt.gameObject.SetActive( false );
			m_upgrade_nAt.gameObject.SetActive( false );
			m_upgrade_cHp.gameObject.SetActive( false );
			m_upgrade_nHp.gameObject.SetActive( false );
			if( weapon_type > 0 ) {
				m_upgrade_price.gameObject.SetActive( false );
				m_upgrade_ok.gameObject.SetActive( false );
			}
		}
		// Whatever the type, nLv 0 hides the level labels and price 0 hides the price.
		if( nLv == 0) {
			m_upgrade_cLv.gameObject.SetActive( false );
			m_upgrade_nLv.gameObject.SetActive( false );
		}
		if( price == 0 ) {
			m_upgrade_price.gameObject.SetActive( false );
		}
	}

	// 가격을 결제하는 과정
	void	onClickUpgradeOK( GameObject go )
	{
		// The price comes from the label text written by set_upgradepanel, so that text must stay
		// a plain integer or int.Parse throws.
		int		price = int.Parse( m_upgrade_price.text );

		// 업그레이드 한 금액 계산..
		if(price <= define._coin)
		{
			int		selectedTab = m_lobby.GetSelectTab();
			int		selectedSubTab = m_lobby.GetSelectSubTab();

			define._coin -= price;
			m_lobby.set_coinText();

			// Tab 0 adds a skill level, tab 1 sets the weapon level to 1 and equips that weapon,
			// and tab 2 adds an army level. Any other tab deducts coins without changing a level.
			if(selectedTab == 0) {
				define.add_skillLv( selectedSubTab , 1);
				m_lobby.set_skillpanel();
			}
			else if(selectedTab == 1) {
				define.set_weaponLv( selectedSubTab , 1);	// 무기를 구매해서 장착될 수 있도록 해준다.
				define._useweapon = selectedSubTab;

				m_lobby.set_weaponpanel();
			}
			else if(selectedTab == 2) {
				define.add_armyLv( selectedSubTab , 1);
				m_lobby.set_armypanel();
			}
		}
		else {
			// With too few coins, an error sound plays, the panel stays open and nothing is saved.
			m_lobby.play_wave( 3 );
			return;
		}

		m_lobby.play_wave( 4 );
		define.Instance.save_information();
		// Closing through the exit handler adds a click sound after the purchase sound.
		onClickUpgradeExit( m_BtnExit );
	}

	void	onClickUpgradeExit( GameObject go )
	{
		m_lobby.play_wave( 0 );
		gameObject.SetActive( false );
	}
}
