/*
 * Base class for the SDK's HTTP services. Subclasses call _Get, _Post, _Delete or _Put, which add
 * common headers and the platform, app_id, sdkrev and format parameters. These helpers then run
 * _Send as a coroutine on a hidden persistent GameObject. _Send decodes the JSON response into the
 * requested type and reports the outcome through the callbacks. SDK and web settings are loaded
 * lazily from Resources on first use and kept per instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Sollevik
{
    public class WebService
    {
        /// <summary>
        /// Platform service
        /// </summary>
        protected IPlatform platform;

        /// <summary>
        /// The config sdk.
        /// </summary>
        private SdkConfig configSdk;

        /// <summary>
        /// The config web.
        /// </summary>
        private WebConfig configWeb;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public WebService()
        {
            // The platform supplies the current session, which is read on every request to build
            // the headers.
            this.platform = Service.GetService<IPlatform>();
        }

        /// <summary>
        /// コルーチンを動かす場を提供しているオブジェクトを取得する
        /// </summary>
        protected MonoBehaviour root
        {
            get
            {
                MonoBehaviour behaviour = null;

                // Reuses an existing object named WebService, so every service instance shares one
                // host that survives scene loads.
                GameObject gameObject = GameObject.Find("WebService");
                if (gameObject == null)
                {
                    gameObject = new GameObject("WebService");
                    UnityEngine.Object.DontDestroyOnLoad(gameObject);
                    gameObject.hideFlags = HideFlags.HideInHierarchy;
                    // AddComponent needs a concrete script type, hence the empty CoroutineHost
                    // class.
                    behaviour = gameObject.AddComponent<CoroutineHost>();
                }
                else
                {
                    // Returns the first MonoBehaviour on the found object, which on the created
                    // host is the CoroutineHost.
                    behaviour = gameObject.GetComponent<MonoBehaviour>();
                }

                return behaviour;
            }
        }

        /// <summary>
        /// Concrete component used as the coroutine host.
        /// </summary>
        private class CoroutineHost : MonoBehaviour
        {
        }

        protected SdkConfig ConfigSdk
        {
            get
            {
                // A null result is not cached, so a missing asset is looked up again on each
                // access.
                if (this.configSdk == null)
                {
                    this.configSdk = ConfigUtility.GetSdk();
                }

                return this.configSdk;
            }
        }

        protected WebConfig ConfigWeb
        {
            get
            {
                if (this.configWeb == null)
                {
                    this.configWeb = ConfigUtility.GetWeb();
                }

                return this.configWeb;
            }
        }

        protected void _Get<T>(string path, Dictionary<string, object> parameters, Action<T> onSuccess, Action<Error> onError)
        {
            Logger.Request(path, parameters);

            Hashtable headers = this._GetHeaders();
            string querystring = this._GetQuerystring(parameters);
            // Returns at once. The WWW is created when the coroutine starts, and the callbacks
            // fire on a later frame.
            root.StartCoroutine(this._Send<T>(path + "?" + querystring, null, headers, onSuccess, onError));
        }

        protected void _Delete<T>(string path, Dictionary<string, object> parameters, Action<T> onSuccess, Action<Error> onError)
        {
            if (parameters == null)
            {
                parameters = new Dictionary<string, object>();
            }

            // The verb travels as a _method parameter over GET. The caller's dictionary gains this
            // key, so passing one that already holds _method throws.
            parameters.Add("_method", "DELETE");

            this._Get<T>(path, parameters, onSuccess, onError);
        }

        protected void _Post<T>(string path, Dictionary<string, object> parameters, Action<T> onSuccess, Action<Error> onError)
        {
            Logger.Request(path, parameters);

            Hashtable headers = this._GetHeaders();
            // The body is the same form-encoded text as a query string, UTF-8 encoded; a non-null
            // body makes WWW send a POST.
            byte[] body = this._GetBody(parameters);
            root.StartCoroutine(this._Send<T>(path, body, headers, onSuccess, onError));
        }

        protected void _Put<T>(string path, Dictionary<string, object> parameters, Action<T> onSuccess, Action<Error> onError)
        {
            if (parameters == null)
            {
                parameters = new Dictionary<string, object>();
            }

            parameters.Add("_method", "PUT");

            this._Post<T>(path, parameters, onSuccess, onError);
        }

        protected IEnumerator _Send<T>(string path, byte[] body, Hashtable headers, Action<T> onSuccess, Action<Error> onError)
        {
            WWW www = new WWW(ConfigWeb.ApiBaseUrl + path, body, headers);
            Logger.Log("APIURL", ConfigWeb.ApiBaseUrl + path);
            yield return www;
            if (www.error == null)
            {
                try
                {
                    Logger.Log("Response", www.text);
                    // Any exception here, including one thrown by onSuccess itself, is routed to
                    // onError.
                    T model = JsonFx.JsonReader.Deserialize<T>(www.text);
                    onSuccess(model);
                }
                catch (Exception e)
                {
                    onError(new Error(e));
                }
            }
            else
            {
                Logger.Log("Error", www.error);
                // HTTP and network failures take this branch, with the whole WWW handed to Error.
                onError(new Error(www));
            }
        }

        protected Hashtable _GetHeaders()
        {
            Hashtable headers = new Hashtable();
            headers.Add("User-Agent", "Unity Editor");
            headers.Add("Accept", "application/json");

            Session session = this.platform.GetSession();
            if (session != null)
            {
                // Added only when a session exists; requests before login carry just the API key.
                headers.Add("SOLLEVIK_SESSID", session.SessionId);
            }

            headers.Add("SOLLEVIK_APIKEY", this.ConfigSdk.ApiKey);

            return headers;
        }

        protected string _GetQuerystring(Dictionary<string, object> parameters)
        {
            if (parameters == null)
            {
                parameters = new Dictionary<string, object>();
            }

            // Mutates the caller's dictionary. A dictionary that already holds any of these keys,
            // or is reused for a second request, makes Add throw.
            parameters.Add("platform", this.ConfigWeb.Platform);
            parameters.Add("app_id", this.ConfigSdk.ApplicationId);
            parameters.Add("sdkrev", this.ConfigWeb.SdkRevision);
            parameters.Add("format", "json");

            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, object> kv in parameters)
            {
                sb.Append(kv.Key);
                sb.Append("=");
                // Values are URL-escaped but keys are not; e.g. {item_id: 42} becomes item_id=42
                // followed by the four added pairs, joined by &.
                sb.Append(WWW.EscapeURL(Convert.ToString(kv.Value)));
                sb.Append("&");
            }

            // Drops the trailing &. The four pairs added above guarantee at least one was
            // appended.
            sb.Remove(sb.Length - 1, 1);

            return sb.ToString();
        }

        protected byte[] _GetBody(Dictionary<string, object> parameters)
        {
            string querystring = this._GetQuerystring(parameters);
            return Encoding.UTF8.GetBytes(querystring);
        }
    }
}
