/*
 * Loads the SDK's JSON settings from Unity Resources text assets and deserializes each one into
 * its config type with JsonFx. Every call reads and parses the asset again; WebService caches the
 * results it needs.
 */
using JsonFx;
using UnityEngine;

namespace Sollevik
{
    public class ConfigUtility
    {
        public ConfigUtility()
        {
        }

        public static MockConfig GetMock()
        {
            MockConfig mockConfig = null;

            // Resources.Load finds the asset by name, without extension, under any Resources
            // folder. A missing asset leaves the result null rather than throwing.
            TextAsset textAsset = Resources.Load("sollevik-mock", typeof(TextAsset)) as TextAsset;
            if (textAsset != null)
            {
                // Malformed JSON makes the deserializer throw, and that exception reaches the
                // caller.
                mockConfig = JsonReader.Deserialize<MockConfig>(textAsset.text);
            }

            return mockConfig;
        }

        /// <summary>
        /// Null when sollevik-sdk is missing, which makes header building throw on ApiKey.
        /// </summary>
        public static SdkConfig GetSdk()
        {
            SdkConfig sdkConfig = null;

            TextAsset textAsset = Resources.Load("sollevik-sdk", typeof(TextAsset)) as TextAsset;
            if (textAsset != null)
            {
                sdkConfig = JsonReader.Deserialize<SdkConfig>(textAsset.text);
            }

            return sdkConfig;
        }

        /// <summary>
        /// Null when sollevik-web is missing, which makes request sending throw on ApiBaseUrl.
        /// </summary>
        public static WebConfig GetWeb()
        {
            WebConfig webConfig = null;

            TextAsset textAsset = Resources.Load("sollevik-web", typeof(TextAsset)) as TextAsset;
            if (textAsset != null)
            {
                webConfig = JsonReader.Deserialize<WebConfig>(textAsset.text);
            }

            return webConfig;
        }
    }
}
