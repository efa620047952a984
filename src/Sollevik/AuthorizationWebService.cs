/*
 * Signs a user in against a web backend and records the resulting session on the platform. Each
 * entry point starts from a fresh device parameter dictionary. It then either calls a REST
 * endpoint through the inherited _Get, _Post and _Put helpers, or builds a query string and opens
 * a WebView at a page under ConfigWeb.BaseUrl. On success, each login flow hands the Session to
 * PlatformWeb.SetSession before calling onSuccess, so AccountSetting can read it back later.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Sollevik {

/// <summary>
/// Every success path casts the platform field to PlatformWeb, so these flows need that platform
/// implementation; with any other one, the cast throws InvalidCastException when a session arrives.
/// </summary>
public class AuthorizationWebService : WebService, IAuthorizationService
{
    public void AuthorizeWithDevice(string lang, Action<Session> onSuccess, Action onCancel, Action<Error> onError)
    {
        Logger.Buzz();
        var parameters = CreateDeviceParameters();
        // Any error from the device lookup is dropped and answered by registering a new device
        // instead; only an error from that second request reaches onError.
        _Get<Session>("/v1/authenticates/withDevice", parameters,
            (Session session) => {
                ((PlatformWeb)platform).SetSession(session);
                onSuccess(session);
            },
            (Error error) => {
                AuthorizeWithNewDevice(lang, onSuccess, onCancel, onError);
            }
        );
    }

    private void AuthorizeWithNewDevice(string lang, Action<Session> onSuccess, Action onCancel, Action<Error> onError)
    {
        Logger.Buzz();
        // The parameters are built again rather than passed in, so this request carries a newly
        // generated udid rather than the one sent by the failed lookup.
        var parameters = CreateDeviceParameters();
        _Post<Session>("/v1/authenticates/withNewDevice", parameters,
            (Session session) => {
                ((PlatformWeb)platform).SetSession(session);
                onSuccess(session);
            }, onError
        );
    }

    public void AuthorizeWithAccount(string lang, Action<Session> onSuccess, Action onCancel, Action<Error> onError)
    {
        Logger.Buzz();
        var parameters = CreateDeviceParameters();
        parameters.Add("return_url", "unity://unity//users/login");

        var querystring = _GetQuerystring(parameters);
        var url = ConfigWeb.BaseUrl + "/users/login?" + querystring;
        WebView webView = new WebView();
        // WebView.Open reports the outcome through the three callbacks, and a Session delivered on
        // success is stored before the caller sees it. The Facebook, Twitter and mail address
        // flows below repeat these steps with their own paths.
        webView.Open<Session>(url,
            (Session session) => {
                ((PlatformWeb)platform).SetSession(session);
                onSuccess(session);
            }, onCancel, onError);
    }

    public void LoginByFacebook(string lang, Action<Session> onSuccess, Action onCancel, Action<Error> onError)
    {
        Logger.Buzz();
        var parameters = CreateDeviceParameters();
        parameters.Add("return_url", "unity://unity//externals/loginby/facebook");

        var querystring = _GetQuerystring(parameters);
        var url = ConfigWeb.BaseUrl + "/externals/loginby/facebook?" + querystring;
        WebView webView = new WebView();
        webView.Open<Session>(url,
            (Session session) => {
                ((PlatformWeb)platform).SetSession(session);
                onSuccess(session);
            }, onCancel, onError);
    }

    public void LoginByTwitter(string lang, Action<Session> onSuccess, Action onCancel, Action<Error> onError)
    {
        Logger.Buzz();
        var parameters = CreateDeviceParameters();
        parameters.Add("return_url", "unity://unity//externals/loginby/twitter");

        var querystring = _GetQuerystring(parameters);
        var url = ConfigWeb.BaseUrl + "/externals/loginby/twitter?" + querystring;
        WebView webView = new WebView();
        webView.Open<Session>(url,
            (Session session) => {
                ((PlatformWeb)platform).SetSession(session);
                onSuccess(session);
            }, onCancel, onError);
    }

    public void LoginByMailAddress(string lang, Action<Session> onSuccess, Action onCancel, Action<Error> onError)
    {
        Logger.Buzz();
        var parameters = CreateDeviceParameters();
        parameters.Add("return_url", "unity://unity//users/enishlogin");

        var querystring = _GetQuerystring(parameters);
        var url = ConfigWeb.BaseUrl + "/users/enishlogin?" + querystring;
        WebView webView = new WebView();
        webView.Open<Session>(url,
            (Session session) => {
                ((PlatformWeb)platform).SetSession(session);
                onSuccess(session);
            }, onCancel, onError);
    }

    public void AuthorizeWithCode(string code, string password, string lang, Action<Session> onSuccess, Action onCancel, Action<Error> onError)
    {
        Logger.Buzz();
        var parameters = CreateDeviceParameters();
        // The code and password go out with the device parameters in one PUT; neither key is among
        // the device keys, so Dictionary.Add does not throw here.
        parameters.Add("code", code);
        parameters.Add("password", password);

        _Put<Session>("/v1/authenticates/withCode", parameters,
            (Session session) => {
                ((PlatformWeb)platform).SetSession(session);
                onSuccess(session);
            }, onError
        );
    }

    public void AccountSetting(Action onSuccess, Action onCancel, Action<Error> onError)
    {
        Logger.Buzz();
        var parameters = CreateDeviceParameters();
        parameters.Add("return_url", "unity://unity//users/settings");
        // With PlatformWeb, GetSession returns null until a login flow has stored a session, and
        // reading SessionId would then throw NullReferenceException, so a login must come first.
        parameters.Add("session_id", platform.GetSession().SessionId);

        var querystring = _GetQuerystring(parameters);
        var url = ConfigWeb.BaseUrl + "/users/settings?" + querystring;
        WebView webView = new WebView();
        // No success callback is given, so a Session returned by the settings page is neither
        // stored nor reported.
        webView.Open<Session>(url, null, onCancel, onError);
    }

    private Dictionary<string, object> CreateDeviceParameters()
    {
        var parameters = new Dictionary<string, object>();
        parameters.Add("uiid", ConfigWeb.Uiid);
        // The udid is "dummy" followed by the current UTC tick count, so its value changes from
        // call to call.
        parameters.Add("udid", ("dummy" + DateTime.UtcNow.Ticks));
        parameters.Add("udid_type", "secure_udid");
        parameters.Add("device_model", "Unity");
        parameters.Add("device_version", Application.unityVersion);
        return parameters;
    }
}

}
