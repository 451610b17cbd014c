/*
 * Sits in the lobby scene and hands the billing plug-in's purchase events on to the object tagged
 * GameState: a purchase to success_purchase, a failure message to failed_purchase.
 */
using UnityEngine;

public class GoogleIABEventListener : MonoBehaviour
{
	public static string _ProductID;

	void OnEnable()
	{
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
	}

	void OnDisable()
	{
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
	}

	void purchaseSucceededEvent(GooglePurchase purchase)
	{
		GameObject go = GameObject.FindWithTag("GameState");
		if (go != null) go.SendMessage("success_purchase", purchase, SendMessageOptions.DontRequireReceiver);
	}

	void purchaseFailedEvent(string error)
	{
		GameObject go = GameObject.FindWithTag("GameState");
		if (go != null) go.SendMessage("failed_purchase", error, SendMessageOptions.DontRequireReceiver);
	}
}
