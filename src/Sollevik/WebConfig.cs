/*
 * Holds base URLs, platform, SDK revision and the "uuid" value as strings, each mapped by JsonFx
 * to its named JSON key.
 */
using Sollevik;
using JsonFx;

namespace Sollevik
{
    public class WebConfig
    {	
		[JsonName ("baseUrl")]
		public string BaseUrl { set; get; }
		[JsonName ("apiBaseUrl")]
		public string ApiBaseUrl { set; get; }
		[JsonName ("platform")]
		public string Platform { set; get; }
		[JsonName ("sdkRevision")]
		public string SdkRevision { set; get; }
		[JsonName ("uuid")]
		public string Uiid { set; get; }
	}
}
