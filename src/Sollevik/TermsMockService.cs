using System;
using UnityEngine;

namespace Sollevik
{
	/// <summary>
	/// Terms of use of the mock mode: not agreed on this device until Agree, agreed for good after
	/// it (PlayerPrefs).
	/// </summary>
	public class TermsMockService : MockService, ITermsService
	{
		public void GetStatus(Action<Terms> onSuccess, Action<Error> onError)
		{
			Logger.Buzz();
			Terms terms = new Terms();
			terms.App = PlayerPrefs.GetInt(KEY_TERMS) == 1;
			Later(() => onSuccess(terms));
		}

		public void Agree(Action<Terms> onSuccess, Action<Error> onError)
		{
			Logger.Buzz();
			PlayerPrefs.SetInt(KEY_TERMS, 1);
			PlayerPrefs.Save();
			Terms terms = new Terms();
			terms.App = true;
			Later(() => onSuccess(terms));
		}

		/// <summary>
		/// The mock has no terms page to show.
		/// </summary>
		public void ShowTerms()
		{
			Logger.Buzz();
		}
	}
}
