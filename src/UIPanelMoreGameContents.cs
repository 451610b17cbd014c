using UnityEngine;
using System.Collections;

public class UIPanelMoreGameContents : MonoBehaviour
{
    // 변수 정의부 //
	public	UITexture m_tex;

	// 프라이빗 함수 정의부 //
	string	m_strLinkURL;
	string	m_strImageURL;
	string	m_strTitle;

	// 이벤트 함수 정의부 //

	void Awake()
	{
		// 배경화면(m_img)에 이벤트 등록 >> 버튼의 일반 이벤트
		define.Instance.AddClickEventListener( gameObject, onClickLinkGame );
	}

	// Use this for initialization
	void Start ()
	{

	}
	
	public	void initialize( string linkURL, string imageURL, string title )
	{
		m_strLinkURL = linkURL;
		m_strImageURL = imageURL;
		m_strTitle = title;

		Texture2D texture = null;
		if( define.Instance.GetImageFromLocal( "http://www.moregames.example/moregame/" + m_strImageURL, ref texture ) == true ) {
			m_tex.mainTexture = texture;
		}
		else {
			StartCoroutine( onLoadImageURL( "http://www.moregames.example/moregame/" + m_strImageURL ) );
		}
	}

	IEnumerator	onLoadImageURL( string url )
	{
		m_tex.mainTexture = new Texture2D( 4, 4, TextureFormat.RGBA32, false );
		while( true ) {
			// Start a download of the given URL
			WWW www = new WWW( url );

			// Wait for download to complete
			yield return www;
			if( www.error != null ) break;
			
			// assign texture
			www.LoadImageIntoTexture( (Texture2D)m_tex.mainTexture );

			define.Instance.SaveImageToLocal( url, (Texture2D)m_tex.mainTexture );

			break;
		}
	}

	void onClickLinkGame( GameObject go )
	{
		GameTitle.GetTitle().playSound(0);

		define.Instance.ConnectReviewPage_Android( "com" + m_strLinkURL );
	}
}
