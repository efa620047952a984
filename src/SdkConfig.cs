/*
 * Holds the SDK's settings as strings plus an encrypted flag, each mapped by JsonFx to a
 * camel-case JSON key. ToDictionary flattens the same fifteen settings into string pairs under
 * those same keys. Clone copies every property into a new instance, so a caller can change the
 * copy without touching the original.
 */
using System;
using JsonFx;
using System.Collections.Generic;

public class SdkConfig : ICloneable
{
	[JsonName ("version")]
	public string Version { set; get; }
	[JsonName ("applicationId")]
	public string ApplicationId { set; get; }
	[JsonName ("store")]
	public string Store { set; get; }
	[JsonName ("providerId")]
	public string ProviderId { set; get; }
	[JsonName ("bridgeMode")]
	public string BridgeMode { set; get; }
	[JsonName ("region")]
	public string Region { set; get; }
	[JsonName ("apiKey")]
	public string ApiKey { set; get; }
	[JsonName ("urlScheme")]
	public string UrlScheme { set; get; }
	[JsonName ("googleIABKey")]
	public string GoogleIABKey { set; get; }
	[JsonName ("gcmSenderId")]
	public string GcmSenderId { set; get; }
	[JsonName ("gcmApiKey")]
	public string GcmApiKey { set; get; }
	[JsonName ("actionLogAccessKey")]
	public string ActionLogAccessKey { set; get; }
	[JsonName ("actionLogSecretAccessKey")]
	public string ActionLogSecretAccessKey { set; get; }
	[JsonName ("tstoreAppId")]
	public string TstoreAppId { set; get; }
	[JsonName ("encrypted")]
	public bool Encrypted { set; get; }
	
	/// <summary>
	/// Builds a fresh dictionary on each call with one entry per property, so it always has fifteen
	/// keys; unset string properties stay in as null values rather than being dropped.
	/// </summary>
	public Dictionary<string, string> ToDictionary ()
	{
		Dictionary<string, string>  data = new Dictionary<string, string> ();
		data.Add ("version", Version);
		data.Add ("applicationId", ApplicationId);
		data.Add ("store", Store);
		data.Add ("providerId", ProviderId);
		data.Add ("bridgeMode", BridgeMode);
		data.Add ("region", Region);
		data.Add ("apiKey", ApiKey);
		data.Add ("urlScheme", UrlScheme);
		data.Add ("googleIABKey", GoogleIABKey);
		data.Add ("gcmSenderId", GcmSenderId);
		data.Add ("gcmApiKey", GcmApiKey);
		data.Add ("actionLogAccessKey", ActionLogAccessKey);		
		data.Add ("actionLogSecretAccessKey", ActionLogSecretAccessKey);
		data.Add ("tstoreAppId", TstoreAppId);		
		// bool.ToString yields "True" or "False"; lowering it gives "true" or "false", the JSON
		// boolean spelling.
		data.Add ("encrypted", Encrypted.ToString().ToLower());
		
		return data;
	}
	
	/// <summary>
	/// Returns object to satisfy ICloneable, so callers cast the result back to SdkConfig; strings
	/// are immutable, so copying their references still leaves the clone independent of this
	/// instance.
	/// </summary>
	public object Clone() {
		return new SdkConfig() {
			Version = this.Version,
			ApplicationId = this.ApplicationId,
			Store = this.Store,
			ProviderId = this.ProviderId,
			BridgeMode = this.BridgeMode,
			Region = this.Region,
			ApiKey = this.ApiKey,
			UrlScheme = this.UrlScheme,
			GoogleIABKey = this.GoogleIABKey,
			GcmSenderId = this.GcmSenderId,
			GcmApiKey = this.GcmApiKey,
			ActionLogAccessKey = this.ActionLogAccessKey,
			ActionLogSecretAccessKey = this.ActionLogSecretAccessKey,
			TstoreAppId = this.TstoreAppId,			
			Encrypted = this.Encrypted
		};
	}
}
