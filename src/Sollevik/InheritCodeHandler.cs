using System;
using UnityEngine;

namespace Sollevik
{
	/// <summary>
	/// Receives transfer-code results from native code (InheritCodeIosService subscribes). Every
	/// result clears all listeners.
	/// </summary>
	public class InheritCodeHandler : MonoBehaviour
	{
		public static event Action<InheritCode> didCreateWithPasswordEvent;
		public static event Action<InheritCode> didResetPasswordEvent;
		public static event Action<Error> didFailEvent;

		public void DidCreateWithPassword(String json)
		{
			if (didCreateWithPasswordEvent == null)
			{
				Debug.Log("No delegate for DidCreateWithPassword");
				return;
			}

			try
			{
				InheritCode res = JsonFx.JsonReader.Deserialize<InheritCode>(json);
				didCreateWithPasswordEvent(res);
			}
			catch (JsonFx.JsonDeserializationException e)
			{
				JsonDeserializationFail(e);
			}

			RemoveAllDelegates();
		}

		public void DidResetPassword(String json)
		{
			if (didResetPasswordEvent == null)
			{
				Debug.Log("No delegate for DidResetPassword");
				return;
			}

			try
			{
				InheritCode res = JsonFx.JsonReader.Deserialize<InheritCode>(json);
				didResetPasswordEvent(res);
			}
			catch (JsonFx.JsonDeserializationException e)
			{
				JsonDeserializationFail(e);
			}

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
			didCreateWithPasswordEvent = null;
			didResetPasswordEvent = null;
			didFailEvent = null;
		}
	}
}
