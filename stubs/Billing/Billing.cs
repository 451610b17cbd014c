// Stand-in for the Google Play billing plug-in (GoogleIAB, GoogleIABManager, GooglePurchase) and
// the T store plug-in (TStoreInAppManager). It is a store that answers unpaid: every purchase
// fails with a message through the failed event. Nothing here can answer paid.
using System;
using UnityEngine;

public class GooglePurchase
{
	public string productId;
}

public static class GoogleIABManager
{
	public static Action<GooglePurchase> purchaseSucceededEvent;
	public static Action<string> purchaseFailedEvent;
}

public static class GoogleIAB
{
	/// <summary>The product of the last purchase request.</summary>
	public static string m_currentpurchase_item;

	public static void init(string publicKey) { Console.WriteLine("[billing] init"); }

	public static void purchaseProduct(string sku)
	{
		m_currentpurchase_item = sku;
		Console.WriteLine("[billing] purchase " + sku + ": not paid");
		if (GoogleIABManager.purchaseFailedEvent != null) GoogleIABManager.purchaseFailedEvent(sku + ": not paid");
	}

	public static void consumeProduct(string sku) { Console.WriteLine("[billing] consume " + sku); }
}

public class TStoreInAppManager
{
	static TStoreInAppManager s_instance;
	public static TStoreInAppManager Instance { get { return s_instance ?? (s_instance = new TStoreInAppManager()); } }

	public string APP_ID = "TSTORE_APP_ID";

	public void popPurchaseDlg(string productId) { Console.WriteLine("[billing] tstore purchase " + productId + ": not paid"); }
}
