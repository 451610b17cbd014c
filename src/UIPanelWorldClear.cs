/*
 * Shows only the world-clear sprite matching define._worldno (world 1 uses index 0) among the
 * first four, and on confirm fades to the GameLobby scene.
 */
using UnityEngine;

public class UIPanelWorldClear : MonoBehaviour {

	public UnityEngine.GameObject	m_BtnExit;
	public UISprite[]	m_worldclear;

	void Awake()
	{
		define.Instance.AddClickEventListener( m_BtnExit, onClickWorldClearOK );
	}

	// Use this for initialization
	void Start () {
		for ( int i = 0; i < 4; ++i) {
			m_worldclear[i].gameObject.SetActive(i == define._worldno-1 ? true : false);
		}
	}

	void onClickWorldClearOK( GameObject go )
	{
		GameRuns.GetGameRuns ().play_wave (0);
		AutoFade.LoadLevel("GameLobby", 1.5f, 1.5f, Color.black);
	}
}
