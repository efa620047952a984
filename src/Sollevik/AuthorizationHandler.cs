/*
 * Parses JSON results of an authorization flow and hands them to static events that act as
 * single-use callbacks. On success, the session's Guid and the platform's app version go to
 * FiveRocks tracking before didAuthorizeEvent fires. Callers subscribe before the flow starts.
 * Each callback removes the events it used once it has run, and cancel or failure removes all
 * four.
 */
using System;
using UnityEngine;
using FiveRocksUnity;

namespace Sollevik
{
	public class AuthorizationHandler : MonoBehaviour
	{
		public static event Action<Session> didAuthorizeEvent;
		public static event Action didAccountSettingEvent;
		public static event Action didCancelEvent;
		public static event Action<Error> didFailEvent;

		public void DidAuthorize(String json)
		{
			if (didAuthorizeEvent == null)
			{
				Debug.Log("No delegate for DidAuthorize");
				return;
			}

			try
			{
				// A parse error skips both tracking and the subscriber. JsonDeserializationFail
				// reports it and clears all events, so the two assignments below only repeat that.
				Session session = JsonFx.JsonReader.Deserialize<Session>(json);

				//Set user id for tracking
				FiveRocks.SetUserId (session.Guid);
				//Set app version for tracking
				IPlatform platform = Service.GetService<IPlatform>();
				FiveRocks.SetAppDataVersion(platform.GetAppVersion());			
					
				didAuthorizeEvent(session);
			}
			catch (JsonFx.JsonDeserializationException e)
			{
				JsonDeserializationFail(e);
			}
			didAuthorizeEvent = null;
			didFailEvent = null;
		}

		/// <summary>
		/// The json argument is ignored; only the subscriber call and the clean-up happen.
		/// </summary>
		public void DidAccountSetting(String json)
		{
			if (didAccountSettingEvent == null)
			{
				Debug.Log("No delegate for DidAccountSetting");
				return;
			}

			didAccountSettingEvent();
			didAccountSettingEvent = null;
			didFailEvent = null;
		}

		public void DidCancel()
		{
			if (didCancelEvent == null)
			{
				Debug.Log("No delegate for DidCancel");
				return;
			}

			didCancelEvent();
			RemoveAllDelegates();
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
			didAuthorizeEvent = null;
			didAccountSettingEvent = null;
			didCancelEvent = null;
			didFailEvent = null;
		}
	}
} // namespace Sollevik
