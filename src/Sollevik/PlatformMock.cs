/*
 * Implements IPlatform without native calls: identifiers and the session come from Generator,
 * while the Google IAB key is the only stored state, returned as last set.
 */
using UnityEngine;

namespace Sollevik {
	public class PlatformMock : IPlatform {
		/// <summary>
		/// Stays null until SetGoogleIABKey runs, so GetGoogleIABKey returns null before then.
		/// </summary>
		private string googleIABKey;
		
		public PlatformMock() {
		}
		
		public void Init() {
			Logger.Buzz();
		}
		
		public Session GetSession() {
			return Generator.GetSession();
		}
		
		public string GetGuid() {
			return Generator.RandomString(8);
		}
		
		public string GetLanguage(){
			return Generator.RandomString(2);
		}
		
		public string GetAppVersion() {
			return Generator.RandomString(3);
		}
		
		public string GetGoogleIABKey() {
			Logger.Buzz();
			return googleIABKey;
		}
		
		public void SetGoogleIABKey(string key) {
			Logger.Buzz();
			googleIABKey = key;
		}
	}
}
