/*
 * Shows a grid of other games loaded from a web service, keeping the list in the static
 * _arrGameMoreInfos so later panels reuse it. If the list is empty, Start shows the title loading
 * overlay and sends a GET request. The coroutine parses the reply into the list and sets
 * m_isLoaded. If the list already has entries, Start sets the flag at once. Update handles the
 * flag once: it hides the overlay and clones the m_contents template into m_grid for each entry.
 * The exit button destroys the panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;

public class UIPanelMoreGame : MonoBehaviour
{
    // 변수 정의부 //
	public	UIGrid	m_grid;
	public	UIPanelMoreGameContents	m_contents;
	public	GameObject	m_BtnExit;	// 종료버튼

	// 프라이빗 함수 정의부 //
	bool		m_isLoaded;

	// 이벤트 함수 정의부 //

	private static List<GameDefine.iGameMoreInfo>	_arrGameMoreInfos = new List<GameDefine.iGameMoreInfo>();

	void Awake()
	{
		m_isLoaded = false;

		// 나가기 버튼에 이벤트 등록 >> 버튼의 일반 이벤트
		define.Instance.AddClickEventListener(m_BtnExit, onClickExit);
	}

	// Use this for initialization
	void Start ()
	{
		if( _arrGameMoreInfos.Count == 0 ) {
			// 대기 화면 보여주기..
			GameTitle.GetTitle().m_Loading.SetActive(true);

			int			deviceType = 0;

			GET( "http://www.moregames.example/moregame/GameLinker.php?deviceType=" + deviceType );
		}
		else {
			m_isLoaded = true;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The flag is cleared before use so the grid is built once per load. The coroutine sets it
		// even after a request error, which hides the overlay but builds nothing while the list is
		// empty.
		if( m_isLoaded ) {
			m_isLoaded = false;

			GameTitle.GetTitle().m_Loading.SetActive(false);

			if( _arrGameMoreInfos.Count > 0 ) {
				SetChildContents();
			}
		}
	}

	void SetChildContents()
	{
		// The template is activated so its clones start active, then deactivated after the loop so
		// only the clones show in the grid.
		m_contents.gameObject.SetActive( true );

		for( int i=0; i<_arrGameMoreInfos.Count; i++ ) {
			GameDefine.iGameMoreInfo	data = _arrGameMoreInfos[i];

			// Grid에 추가할 컨텐츠을 생성한다.
			GameObject go = Instantiate(m_contents.gameObject) as GameObject;
			go.transform.parent = m_grid.transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;
			UIPanelMoreGameContents	cont = go.GetComponent<UIPanelMoreGameContents>();
			if( cont != null ) {
				cont.initialize( data.AppID, data.ImageURL, data.Title );
			}
		}

		m_contents.gameObject.SetActive( false );

		m_grid.repositionNow = true;
	}

	public WWW GET (string url) {
	    WWW www = new WWW(url);
	    StartCoroutine(WaitForRequest(www));
	    return www;
	}

	IEnumerator	WaitForRequest(WWW www)
	{
	    yield return www;
	    
	    // check for errors
	    if (www.error == null) {
			// 암호화되어 넘어와서 풀어서 입력한다..
			string	strJson = AESEncryption.AES_decrypt( www.text );

			JSONNode nd = JSON.Parse( strJson );

			// Keeps an entry only if isServiceEnable parses above zero and Title differs from one
			// fixed title; "0" is dropped and "1" kept, and a non-numeric value makes int.Parse
			// throw.
			for( int i = 0; i < nd.Count; i++ ) {
				int		isServiceEnable = int.Parse((string)nd[i]["isServiceEnable"]);

				if( isServiceEnable > 0 ) {
					string strName = (string)nd[i]["Title"];
					if("Eternity Hero" != strName) {
						GameDefine.iGameMoreInfo	data;

						data.AppID = (string)nd[i]["AppID"];
						data.ImageURL = (string)nd[i]["ImageURL"];
						data.Title = strName;
						
						_arrGameMoreInfos.Add(data);
					}
				}
			}
		}
		
		m_isLoaded = true;
	}
	
	void onClickExit( GameObject go )
	{
		Destroy( gameObject );
	}
}
