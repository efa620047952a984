using System;
using JsonFx;
using UnityEngine;

namespace Sollevik {
	/**
	 * Handles the native responses of terms of service requests
	 */
	public class TermsHandler : MonoBehaviour {
		// Get status & did agree will return the policy type current user subscribed.
		public static event Action<Terms> didGetStatusEvent;
		public static event Action<Terms> didAgreeEvent; 
		public static event Action<Error> didFailEvent;
		
		/// <summary>
		/// Did get status from the server.
		/// </summary>
		/// <param name="json">JSON .</param>
		public void DidGetStatus(string json) {
			// Without a listener the reply is dropped unparsed, and no listeners are cleared.
			if(didGetStatusEvent == null) {
				Debug.Log("No delegate for DidGetStatus");
				return;
			}
			try {
				Terms terms = JsonReader.Deserialize<Terms>(json);
				didGetStatusEvent(terms);
			} catch(JsonDeserializationException e) {
				JsonDeserializationFail(e);
			}
			// Status and failure listeners are one-shot: they are cleared after every reply, so
			// subscribe again before each status request.
			didGetStatusEvent = null;
			didFailEvent = null;
		}
		
		/// <summary>
		/// Did agree from the server(Accept & Close button)
		/// </summary>
		/// <param name="json">Json.</param>
		public void DidAgree(string json) {
			if(didAgreeEvent == null) {
				Debug.Log("No delegate for DidAgree");
				return;
			}
			
			try {
				// Agree listeners stay subscribed here; a parse failure clears only the status and
				// failure listeners.
				var terms = JsonReader.Deserialize<Terms>(json);
				didAgreeEvent(terms);
			} catch(JsonDeserializationException e){
				JsonDeserializationFail(e);
			}
			
		}
		
		/// <summary>
		/// Did fail method that called when Native will get failed as response.
		/// </summary>
		/// <param name="json">Json.</param>
		public void DidFail(string json) {
			if (didFailEvent == null) {
				Debug.Log("No delegate for DidFail");
				return;
			}
			
			try {
				var err = JsonReader.Deserialize<Error>(json);
				didFailEvent(err);
			} catch(JsonDeserializationException e){
				// An unparsable failure reply is still reported, wrapping the parse exception.
				didFailEvent(new Error(e));
			}
			
			RemoveAllDelegates();
		}
		
		protected void JsonDeserializationFail(Exception e) {
			if (didFailEvent == null ) {
				return;
			}
			
			didFailEvent(new Error(e));
			RemoveAllDelegates();	
		}
		
		protected void RemoveAllDelegates() {
			didGetStatusEvent = null;
			didFailEvent = null;
		}
	}
}
