// Stands in for the FiveRocks analytics plug-in (FiveRocksUnity.FiveRocks): nothing is sent, each call is one log line.
using UnityEngine;

namespace FiveRocksUnity
{
	public static class FiveRocks
	{
		public static void SetUserId(string userId)
		{
			Debug.Log("FiveRocks.SetUserId " + userId);
		}

		public static void SetAppDataVersion(string version)
		{
			Debug.Log("FiveRocks.SetAppDataVersion " + version);
		}

		public static void TrackPurchase(string productId, string currencyCode, double price, string campaignId = null)
		{
			Debug.Log("FiveRocks.TrackPurchase " + productId + " " + price + " " + currencyCode + " " + campaignId);
		}
	}
}
