/*
 * Receives JSON results of an age-verification flow and passes them, parsed, to static events that
 * act as single-use callbacks. Each callback returns at once if its success event has no
 * subscriber. Otherwise it parses the JSON, invokes the event, then nulls that flow's events, so
 * the next request must subscribe again. A parse error becomes an Error for didFailEvent, which
 * also clears every event.
 */
using System;
using UnityEngine;

namespace Sollevik
{
	public class AgeVerificationHandler : MonoBehaviour
	{
		public static event Action<AgeVerification> verifiedEvent;
		public static event Action notVerifiedEvent;
		public static event Action<AgeVerification> didRegisterEvent;
		public static event Action<Error> didFailEvent;

		/// <summary>
		/// Clears the verification events and didFailEvent but leaves didRegisterEvent, so a
		/// pending registration still gets its result.
		/// </summary>
		public void OnVerified(String json)
		{
			if (verifiedEvent == null)
			{
				return;
			}

			try
			{
				AgeVerification res = JsonFx.JsonReader.Deserialize<AgeVerification>(json);
				verifiedEvent(res);
			}
			catch (JsonFx.JsonDeserializationException e)
			{
				JsonDeserializationFail(e);
			}
			
			verifiedEvent = null;
			notVerifiedEvent = null;
			didFailEvent = null;
		}

		public void OnNotVerified()
		{
			if (notVerifiedEvent == null)
			{
				return;
			}

			notVerifiedEvent();

			verifiedEvent = null;
			notVerifiedEvent = null;
			didFailEvent = null;
		}

		public void DidRegister(String json)
		{
			if (didRegisterEvent == null)
			{
				return;
			}

			try
			{
				AgeVerification res = JsonFx.JsonReader.Deserialize<AgeVerification>(json);
				didRegisterEvent(res);
			}
			catch (JsonFx.JsonDeserializationException e)
			{
				JsonDeserializationFail(e);
			}
			
			didRegisterEvent = null;
			didFailEvent = null;
		}

		/// <summary>
		/// Unlike the success callbacks, a parse error here still reaches didFailEvent, wrapped in
		/// an Error built from the exception.
		/// </summary>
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
			verifiedEvent = null;
			notVerifiedEvent = null;
			didRegisterEvent = null;
			didFailEvent = null;
		}
	}
}
