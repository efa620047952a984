/*
 * Keeps the current session and a Google IAB key in memory behind plain getters and setters; the
 * session stays null until AuthorizationWebService stores one.
 */
namespace Sollevik {
public class PlatformWeb : IPlatform
{
    private string googleIABKey;
    private Session session;

    public void Init()
    {
        Logger.Buzz();
    }

    public Session GetSession() {
        return this.session;
    }

    /// <summary>
    /// Guid, language and app version are random strings of 8, 2 and 3 characters, generated anew
    /// on each call.
    /// </summary>
    public string GetGuid() {
        return Generator.RandomString(8);
    }

    public string GetLanguage() {
        return Generator.RandomString(2);
    }

    public string GetAppVersion() {
        return Generator.RandomString(3);
    }

    public void SetSession(Session session) {
        this.session = session;
    }

    public string GetGoogleIABKey()
    {
        Logger.Buzz();
        return googleIABKey;
    }

    public void SetGoogleIABKey(string key)
    {
        Logger.Buzz();
        this.googleIABKey = key;
    }
}

}
