/*
 * Lets the player choose one of two heroes to unlock into an army slot. set_unlockheropanel must
 * run first, because it stores the slot, the hero base index and the image base that the click
 * handlers read. onClickUnlockHeroType moves the highlight between the pair. onClickUnlockHeroOK
 * writes the chosen hero into define's army data, saves and closes.
 */
using UnityEngine;

public class UIPanelUnlockHero : MonoBehaviour {

	public UISysFontLabel	m_unlock_name1;
	public UISysFontLabel	m_unlock_name2;
	public UISysFontLabel	m_unlock_price;
	public UIImageButton	m_unlock_unlock;
	public UIImageButton	m_unlockhero_exit;
	public UIImageButton	m_unlock_icon1;
	public UIImageButton	m_unlock_icon2;
	public UnityEngine.GameObject		m_BtnExit;

	GameLobby	m_lobby;
	int			m_unlock_selected;	// 영웅스왑-언락 09/29
	/// <summary>
	/// Image number base for the pair: slot 5 gives 0, slot 6 gives 2 and slot 8 gives 4. The
	/// second icon uses the base plus 1.
	/// </summary>
	int			m_unlock_index;	// 영웅스왑-언락 10/01
	int			m_unlock_idx;	// 영웅스왑-튜토리얼 10/02
	int			m_unlock_array;	// 영웅 스왑-튜토리얼 10/02(데이터 배열)

	void Awake()
	{
		m_lobby	= GameLobby.GetGameLobby();

		define.Instance.AddClickEventListener( m_unlock_icon1.gameObject, onClickUnlockHeroType );
		define.Instance.AddClickEventListener( m_unlock_icon2.gameObject, onClickUnlockHeroType );
		define.Instance.AddClickEventListener( m_unlock_unlock.gameObject, onClickUnlockHeroOK );
		define.Instance.AddClickEventListener( m_BtnExit, onClickExitUnlockHero );
	}

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}

	// 20140922 Arrow_magic_hero
	// 잠금형 영웅이 언락패널이 호출된다.
	// 해당 영웅이 잠겨있는지 체크하기 위해 unlockIndex 이전 슬롯의 레벨을 참조한다.
	public	void	set_unlockheropanel( MobDB db1, MobDB db2, bool isSelect, int unlockIndex )
	{
		// 영웅 스왑 튜토리얼 부분을 참조한다.
		bool	isTutorialStart = unlockIndex > 0 && define.get_armyLv( unlockIndex -1 ) == 0;

		// 영웅 스왑 튜토리얼을 진행할 목적이 아니면 데스크 라운지 상에서, UI가 보여진다.
		m_unlock_price.gameObject.SetActive( !isTutorialStart );
		// The isSelect branch below always sets the unlock button itself, so the tutorial check
		// only keeps its effect on the price label when isSelect is false.
		m_unlock_unlock.gameObject.SetActive( !isTutorialStart );    

		// 영웅차례 정하기.
		if( db1.slot == 5 )
			m_unlock_index = 0;
		else if( db1.slot == 6 )
			m_unlock_index = 2;
		else if( db1.slot == 8 )
			m_unlock_index = 4;

		// The selection starts on the first hero to match the icons drawn below.
		m_unlock_selected = 0;
		m_unlock_idx = db1.idx;
		m_unlock_array = unlockIndex;
		// Names come from string table entries offset by 16, so idx 2 reads entry 18.
		m_unlock_name1.Text = define.Instance.get_string(16 + db1.idx );
		m_unlock_name2.Text = define.Instance.get_string(16 + db2.idx );
		m_unlock_price.Text = string.Empty;                              


		if( isSelect ) {
			m_unlockhero_exit.gameObject.SetActive( false );
			m_unlock_price.gameObject.SetActive( false );
			m_unlock_unlock.gameObject.SetActive( true );
			
			string	normalimage = "shop_choice00@2x";
			string	pressimage = "shop_choice01@2x";
			define.Instance.set_image_NGUIImageButton( m_unlock_unlock, normalimage, pressimage );
		}
		else {	
			m_unlockhero_exit.gameObject.SetActive( true );
			m_unlock_unlock.gameObject.SetActive( false );
		}

		// The unlock button's active state marks selectable mode. In view-only mode both icons use
		// the _1 variant. In selectable mode the first icon starts on _0; with base 2 the icons
		// are herochoice02_0 and herochoice03_1.
		if( !m_unlock_unlock.gameObject.activeSelf ) {       
			string image1 = string.Format( "herochoice{0:00}_1@2x", m_unlock_index );
			string imagedown1 = string.Format( "herochoice{0:00}_1@2x", m_unlock_index );
			string image2 = string.Format( "herochoice{0:00}_1@2x", m_unlock_index + 1);
			string imagedown2 = string.Format( "herochoice{0:00}_1@2x", m_unlock_index + 1);
			define.Instance.set_image_NGUIImageButton( m_unlock_icon1, image1, imagedown1 );
			define.Instance.set_image_NGUIImageButton( m_unlock_icon2, image2, imagedown2 );
		}
		else {
			string image1 = string.Format( "herochoice{0:00}_0@2x", m_unlock_index );
			string imagedown1 = string.Format( "herochoice{0:00}_0@2x", m_unlock_index );
			string image2 = string.Format( "herochoice{0:00}_1@2x", m_unlock_index + 1);
			string imagedown2 = string.Format( "herochoice{0:00}_1@2x", m_unlock_index + 1);
			define.Instance.set_image_NGUIImageButton( m_unlock_icon1, image1, imagedown1 );
			define.Instance.set_image_NGUIImageButton( m_unlock_icon2, image2, imagedown2 );
		}
	}

	// 20140919	 Arrow_magic_hero
	// 선택 버튼이 보일 때 a, b 부분을 터치하면 선택된 쪽의 이미지가 변경 되도록
	void	onClickUnlockHeroType( GameObject go )
	{
		// Taps are ignored in view-only mode.
		if( !m_unlock_unlock.gameObject.activeSelf )
			return;

		m_lobby.play_wave( 0 );
		// Any sender other than the first icon counts as the second.
		m_unlock_selected = ( go == m_unlock_icon1.gameObject ) ? 0 : 1;
		if( m_unlock_selected == 0 ){
			string image1 = string.Format( "herochoice{0:00}_0@2x", m_unlock_index );
			string imagedown1 = string.Format( "herochoice{0:00}_0@2x", m_unlock_index );
			string image2 = string.Format( "herochoice{0:00}_1@2x", m_unlock_index + 1);
			string imagedown2 = string.Format( "herochoice{0:00}_1@2x", m_unlock_index + 1);
			define.Instance.set_image_NGUIImageButton( m_unlock_icon1, image1, imagedown1 );
			define.Instance.set_image_NGUIImageButton( m_unlock_icon2, image2, imagedown2 );
		}
		else{
			string image1 = string.Format( "herochoice{0:00}_1@2x", m_unlock_index );
			string imagedown1 = string.Format( "herochoice{0:00}_1@2x", m_unlock_index );
			string image2 = string.Format( "herochoice{0:00}_0@2x", m_unlock_index + 1);
			string imagedown2 = string.Format( "herochoice{0:00}_0@2x", m_unlock_index + 1);
			define.Instance.set_image_NGUIImageButton( m_unlock_icon1, image1, imagedown1 );
			define.Instance.set_image_NGUIImageButton( m_unlock_icon2, image2, imagedown2 );
		}
	}

	// 소환창에서 영웅을 언락해주는 함수
	void	onClickUnlockHeroOK( GameObject go )
	{
		m_lobby.play_wave( 4 );

		// The stored value is the hero base plus the selection plus 1; idx 4 with the second hero
		// chosen stores 6 at slot m_unlock_array, and that slot's level becomes 1.
		define._armyindex[m_unlock_array] = m_unlock_idx + m_unlock_selected + 1;

		define.set_armyLv( m_unlock_array, 1 );

		m_lobby.set_coinText();
		define.Instance.save_information();

		m_lobby.set_armypanel();

		// Closing goes through the exit handler, so a click sound follows the unlock sound.
		onClickExitUnlockHero(m_BtnExit);
	}

	void	onClickExitUnlockHero( GameObject go )
	{
		m_lobby.play_wave( 0 );
		gameObject.SetActive( false );
	}
}
