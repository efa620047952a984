/*
 * Keeps social network links in memory, at most one per provider name, so they last only as long
 * as this service object and are not split by account. Each public Facebook or Twitter method
 * passes its provider constant to one private helper. ConnectedProviders and Connect need a
 * signed-in session; Disconnect, GetInfo and Post look only at the dictionary. Every answer
 * reaches its callback on a later frame through Later or LaterError.
 */
using System;
using System.Collections.Generic;

namespace Sollevik
{
	/// <summary>
	/// Social network links of the mock mode, kept in memory for this run. Connecting makes a link
	/// with made-up ids and credentials; posting needs a link and goes only to the log.
	/// </summary>
	public class SnsMockService : MockService, ISnsService
	{
		private const string FACEBOOK = "facebook";
		private const string TWITTER = "twitter";

		/// <summary>
		/// Keyed by FACEBOOK or TWITTER, so the public methods can never fill it with more than two
		/// entries.
		/// </summary>
		private Dictionary<string, UserSNS> links = new Dictionary<string, UserSNS>();

		public void ConnectedProviders(Action<ModelList<UserSNS>> onSuccess, Action<Error> onError)
		{
			Logger.Buzz();
			if (RequireSession(onError) == null)
			{
				return;
			}
			// The copy follows the dictionary's enumeration order, and TotalCount is the number of
			// links, which is 0 before any Connect.
			ModelList<UserSNS> list = new ModelList<UserSNS>(new List<UserSNS>(links.Values).ToArray());
			Later(() => onSuccess(list));
		}

		public void ConnectToFacebook(Action<Model> onSuccess, Action<Error> onError)
		{
			Connect(FACEBOOK, onSuccess, onError);
		}

		public void ConnectToTwitter(Action<Model> onSuccess, Action<Error> onError)
		{
			Connect(TWITTER, onSuccess, onError);
		}

		public void DisconnectFacebook(Action<Delete> onSuccess, Action<Error> onError)
		{
			Disconnect(FACEBOOK, onSuccess, onError);
		}

		public void DisconnectTwitter(Action<Delete> onSuccess, Action<Error> onError)
		{
			Disconnect(TWITTER, onSuccess, onError);
		}

		public void GetFacebookInfo(Action<UserSNS> onSuccess, Action<Error> onError)
		{
			GetInfo(FACEBOOK, onSuccess, onError);
		}

		public void GetTwitterInfo(Action<UserSNS> onSuccess, Action<Error> onError)
		{
			GetInfo(TWITTER, onSuccess, onError);
		}

		public void PostToFacebook(string message, Action<Model> onSuccess, Action<Error> onError)
		{
			Post(FACEBOOK, message, onSuccess, onError);
		}

		public void PostToTwitter(string message, Action<Model> onSuccess, Action<Error> onError)
		{
			Post(TWITTER, message, onSuccess, onError);
		}

		private void Connect(string provider, Action<Model> onSuccess, Action<Error> onError)
		{
			Logger.Log("Connect", provider);
			Session session = RequireSession(onError);
			if (session == null)
			{
				return;
			}

			UserSNS link = new UserSNS();
			link.Guid = session.Guid;
			link.Provider = provider;
			// The external id and the token and secret are new random strings on every connect, so
			// they are not stable between calls.
			link.ExternalUid = Generator.RandomString(12);
			link.Nickname = "";
			link.Profile = new Dictionary<string, object>();
			link.Credential = new Dictionary<string, object>();
			link.CredentialsObj.Token = Generator.RandomString(32);
			link.CredentialsObj.Secret = Generator.RandomString(32);
			// Indexer assignment replaces an earlier link for the same provider, so connecting
			// twice leaves one entry with the newer ids.
			links[provider] = link;
			Later(() => onSuccess(new Model()));
		}

		private void Disconnect(string provider, Action<Delete> onSuccess, Action<Error> onError)
		{
			Logger.Log("Disconnect", provider);
			// Remove returns false when the provider has no link, and that case answers NotFound
			// instead of a Delete.
			if (!links.Remove(provider))
			{
				LaterError(onError, ErrorType.NotFound, provider + " is not connected");
				return;
			}
			Delete delete = new Delete();
			delete.DelDate = Now();
			Later(() => onSuccess(delete));
		}

		private void GetInfo(string provider, Action<UserSNS> onSuccess, Action<Error> onError)
		{
			Logger.Log("GetInfo", provider);
			UserSNS link;
			if (!links.TryGetValue(provider, out link))
			{
				LaterError(onError, ErrorType.NotFound, provider + " is not connected");
				return;
			}
			// The callback gets the very UserSNS object kept in links, not a copy.
			Later(() => onSuccess(link));
		}

		private void Post(string provider, string message, Action<Model> onSuccess, Action<Error> onError)
		{
			if (!links.ContainsKey(provider))
			{
				// A missing link answers NotAuthorized here, while Disconnect and GetInfo answer
				// NotFound for the same case.
				LaterError(onError, ErrorType.NotAuthorized, provider + " is not connected");
				return;
			}
			Logger.Log("Post to " + provider, message);
			Later(() => onSuccess(new Model()));
		}
	}
}
