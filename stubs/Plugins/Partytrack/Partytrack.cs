// Stands in for the Partytrack ad-tracking plug-in (class Partytrack): nothing is sent, each call is one log line.
using UnityEngine;

public static class Partytrack
{
	public static void start(int appId, string appKey)
	{
		Debug.Log("Partytrack.start " + appId);
	}

	public static void sendEvent(int eventId)
	{
		Debug.Log("Partytrack.sendEvent " + eventId);
	}

	public static void sendPayment(string itemName, float itemPrice, string itemPriceCurrency, int itemNum)
	{
		Debug.Log("Partytrack.sendPayment " + itemName + " " + itemPrice + " " + itemPriceCurrency + " x" + itemNum);
	}
}
