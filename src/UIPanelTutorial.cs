using UnityEngine;

public class UIPanelTutorial : MonoBehaviour {

	public UnityEngine.GameObject[] m_tutorial = null; // 튜토리얼 팝업 배열
	public UISysFontLabel[] m_strtutorial0;	// 튜토리얼 팝업의 텍스트
	public UISysFontLabel[] m_strtutorial1;	// 튜토리얼 팝업의 텍스트
	public GameObject[] m_BtnNext;	// 다음버튼
	public GameObject[] m_topobjects;

	void Awake()
	{
		for( int i = 0; i < m_BtnNext.Length; i++ )	// 다음버튼 배열
			define.Instance.AddClickEventListener( m_BtnNext[i], onClickTutorialNext );

		for ( int i = 0; i < m_topobjects.Length; i++) {
			m_topobjects[i].transform.localPosition = define._ispurchase == 0 ? new Vector3(0.0f, -70.0f, 0.0f) : new Vector3(0.0f, 0.0f, 0.0f);
		}
	}

	// Use this for initialization
	void Start () {
		Time.timeScale = 0;
		m_tutorial[0].SetActive(true);
		for ( int i = 0; i < 5; ++i)
		{
			m_strtutorial0[i].Text = define.Instance.get_string(134 + i);
		}
		for ( int i = 0; i < 4; ++i)
		{
			m_strtutorial1[i].Text = define.Instance.get_string(139 + i);
		}
	}


	// 튜토리얼 다음버튼 이벤트
	void onClickTutorialNext( GameObject go )
	{
		GameRuns.GetGameRuns().play_wave( 0 );
		if( go== m_BtnNext[0] )
		{
			m_tutorial[0].SetActive(false);	// 첫번째 튜토리얼 팝업 끄기
			m_tutorial[1].SetActive(true);  // 두번째 튜토리얼 팝업 켜기
		}
		else
		{
			m_tutorial[1].SetActive( false );	// 두번째 튜토리얼 팝업 끄기
			Time.timeScale = 1;	// 시간을 잠시 정지시키는 것 풀기
		}
	}
}
