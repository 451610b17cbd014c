/*
 * Consumes pending Google purchases one at a time from the static _Purchases queue while the lobby
 * loading overlay shows. Start consumes the first entry or hides the panel if the queue is empty.
 * ResultConsumeProduct grants the product on success or shows a failure message, then consumes the
 * next entry or deactivates the panel. OnDisable empties the queue and hides the overlay.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPanelQueryInvetory : MonoBehaviour {

	public static List<GooglePurchase>	_Purchases = new List<GooglePurchase>();

	// Use this for initialization
	void Awake () {
	}

	void OnDisable()
	{
		_Purchases.Clear();

		GameLobby.GetGameLobby().m_loading.SetActive(false);
	}

	void Start () {
		if( _Purchases.Count == 0 ) {
			gameObject.SetActive(false);
			return;
		}
		GameLobby.GetGameLobby().m_loading.SetActive(true);
		GoogleIAB.consumeProduct(_Purchases[0].productId);
		_Purchases.RemoveAt(0);
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void ResultConsumeProduct(bool isSuccess, string productID) {
		if(isSuccess) {
			GameObject go = GameObject.FindWithTag ("GameState");
			GameLobby gamelobby = go.GetComponent<GameLobby>();
			if (gamelobby != null) {
				gamelobby.processPurcaseProduct(productID);
			}
		}
		else {
			UIPanelMessagebox.ShowMessagebox( GameLobby.GetGameLobby().m_cameras[0].transform, "Purchase Failed!\nPlease restart game." );
		}

		if(_Purchases.Count > 0){
			GoogleIAB.consumeProduct(_Purchases[0].productId);
			_Purchases.RemoveAt(0);
		}
		else{
			gameObject.SetActive(false);
		}
	}

}
