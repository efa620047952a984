/*
 * Connects a purchase flow's JSON callbacks to static single-use events and records completed
 * purchases with FiveRocks tracking. DidGetProductList caches the parsed list in productList.
 * DidCreate later looks up the price in that list for currentProductId, which other code sets
 * before buying. After each callback that step's events are cleared. Failures clear every event
 * and currentProductId, but never productList.
 */
using System;
using UnityEngine;
using FiveRocksUnity;

namespace Sollevik
{
	public class PurchaseHandler : MonoBehaviour
	{
		public static event Action<ModelList<Product>> didGetProductListEvent;
		public static event Action<CurrencyInfo> didCreateEvent;
		public static event Action<Error> didFailEvent;
		
		public static ModelList<Product> productList;
		public static String currentProductId;
		/// <summary>
		/// Currency code passed with every tracked purchase.
		/// </summary>
		public static String currencyCode = "JPY";

		public void DidGetProductList(String json)
		{
			if (didGetProductListEvent == null)
			{
				Debug.Log("No delegate for DidGetProductList");
				return;
			}

			try
			{
				ModelList<Product> res = JsonFx.JsonReader.Deserialize<ModelList<Product>>(json);
				productList = res;
				
				didGetProductListEvent(res);
			}
			catch (JsonFx.JsonDeserializationException e)
			{
				JsonDeserializationFail(e);
			}

			didGetProductListEvent = null;
			didFailEvent = null;
		}
		
		public void DidCreate(String json)
		{
			if (didCreateEvent == null)
			{
				Debug.Log("No delegate for DidCreate");
				return;
			}

			Debug.Log ("PurchaseHandler DidCreate :::::: " + json);

			try
			{
				CurrencyInfo info = JsonFx.JsonReader.Deserialize<CurrencyInfo>(json);
				
				//Send tracking
				if(currentProductId != null) {
					int currencyNum = 0;
					//リストの中からIDが一致する商品の金額をトラックする
					foreach(Product product in productList.List) {
						if(product.ProductId.Equals(currentProductId)){
							currencyNum = product.Payment;
							break;
						}
					}
					FiveRocks.TrackPurchase(currentProductId,currencyCode, (double)currencyNum, null);
				}
				
				didCreateEvent(info);
			}
			catch (JsonFx.JsonDeserializationException e)
			{
				JsonDeserializationFail(e);
			}

			didCreateEvent = null;
			// Reset so that a later purchase is never tracked under this product id.
			currentProductId = null;
			didFailEvent = null;
		}

		public void DidFail(String json)
		{
			if (didFailEvent == null)
			{
				Debug.Log("No delegate for DidFail");
				return;
			}

			try
			{
				Error err = JsonFx.JsonReader.Deserialize<Error>(json);
				didFailEvent(err);
			}
			catch (JsonFx.JsonDeserializationException e)
			{
				didFailEvent(new Error(e));
			}

			RemoveAllDelegates();
		}

		protected void JsonDeserializationFail(Exception e)
		{
			if (didFailEvent == null)
			{
				return;
			}

			didFailEvent(new Error(e));
			RemoveAllDelegates();
		}

		protected void RemoveAllDelegates()
		{
			didGetProductListEvent = null;
			didCreateEvent = null;
			currentProductId = null;
			didFailEvent = null;
		}
	}
} // namespace Sollevik
