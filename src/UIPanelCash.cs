/*
 * Shop panel for buying gold. Each buy button is matched to its index in m_BtnBuyGold. That index
 * picks a product id, which is passed to GoogleIAB.purchaseProduct and also stored in
 * GoogleIABEventListener._ProductID. The click also logs an analytics event and shows the lobby's
 * loading overlay. Start shows the remove-ads label only when _ispurchase is 0 and banners are
 * enabled.
 */
using UnityEngine;

public class UIPanelCash : MonoBehaviour
{
	GameLobby m_lobby;
	public	GameObject			m_BtnExit;
	public 	GameObject[]		m_BtnBuyGold;
	public	UISysFontLabel		m_strRemoveAD;
	// Use this for initialization
	void Awake ()
	{	
		m_lobby = GameLobby.GetGameLobby();
		define.Instance.AddClickEventListener(m_BtnExit,			onClickExitCash);
		for(int i=0; i<m_BtnBuyGold.Length; i++)
		{
			define.Instance.AddClickEventListener(m_BtnBuyGold[i],	onClickBuyGold);
		}
	}
	
	// Use this for initialization
	void Start ()
	{
		m_strRemoveAD.Text = define.Instance.get_string(153);
		m_strRemoveAD.gameObject.SetActive(define._ispurchase == 0 && define._isEnableBanner);
	}

	void 		onClickExitCash(GameObject go)
	{
		m_lobby.play_wave(0);
		gameObject.SetActive(false);
	}
	
	void 		onClickBuyGold(GameObject go)
	{
		for(int i=0; i<m_BtnBuyGold.Length; i++)
		{
			if(go == m_BtnBuyGold[i])
			{
				define.Instance.SendGoogleAnalytics(new GAEvent("GAME_ACTION", "BuyCash", "Gold: " + i));
				
				// This panel turns the loading overlay on and never turns it off.
				m_lobby.m_loading.SetActive(true);

				string		productid = string.Empty;
				switch(i)
				{
					case 0:
						productid = "com.enternityhero.fhgold0000";
						break;
					case 1:
						productid =	"com.enternityhero.fhgold0001";
						break;
					case 2:
						productid =	"com.enternityhero.fhgold0002";
						break;
					case 3:
						productid =	"com.enternityhero.fhgold0003";
						break;
					case 4:
						productid =	"com.enternityhero.fhgold0004";
						break;
				}
				GoogleIAB.purchaseProduct(productid);
				// The id goes into a static field after the purchase starts, so a later purchase
				// overwrites the stored id.
				GoogleIABEventListener._ProductID = productid;
				break;
			}
		}
	}
}
