/*
 * Reward pop-up. initialize reads the current stage's coin award, adds 1.2 times that award to the
 * saved coin total, and shows the amount. The exit button only hides the panel after it has been
 * open two seconds, and hiding it destroys it.
 */
using UnityEngine;



public class UIPanelAdsReward : MonoBehaviour {


	public	GameObject			m_BtnExit;
	public 	UILabel				m_strRewardNum;

	private	float				m_timer_hide;
	
	// Use this for initialization
	void Awake () {
		m_timer_hide = 0;
		define.Instance.AddClickEventListener(m_BtnExit, onClickExit		);
	}

	// Use this for initialization
	void Start () {
		GameLobby.GetGameLobby().play_wave(6);
	}

	void OnDisable()
	{
		Destroy(gameObject);
	}

	// Update is called once per frame
	void Update () {
		m_timer_hide += Time.deltaTime;


	}




	void initialize()
	{
		RegenData regen = new RegenData();
		regen.read_regen(define._worldno,define._stageno);
		// The cast truncates, so an award of 12 gives 14.4, which becomes 14 coins.
		int awardcoin = (int)(regen.awardcoin*1.2f);

		define._coin += awardcoin;
		GameLobby.GetGameLobby().set_coinText();

		define.Instance.save_information();

		m_strRewardNum.text = "+ " + awardcoin;

	}




	void 		onClickExit(GameObject go)
	{
		if(m_timer_hide < 2.0f)
			return;

		gameObject.SetActive(false);

	}

}
