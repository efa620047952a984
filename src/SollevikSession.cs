/// <summary>
/// Reads the current platform session and user id through the service locator. Session id, guid and
/// expiry date are copied into a plain data object.
/// </summary>
public class PN_SollevikSessionData
{
	public string sessionId;	//!< セッションID
	public string guid;			//!< 現在プラットフォーム上でログインしているユーザのユーザID
	public string expDate;		//!< セッションの有効期限
}

public class PN_Sollevik
{
	public static string language = "ja";

	/// <summary>
	/// Returns null when the platform service is not registered or it reports no session.
	/// </summary>
	public static PN_SollevikSessionData GetSession()
	{
		Sollevik.IPlatform platform = Sollevik.Service.GetService<Sollevik.IPlatform>();
		if (platform == null) return null;
		Sollevik.Session session = platform.GetSession();
		if(session == null ) return null ;
		PN_SollevikSessionData sessionData 	= new PN_SollevikSessionData();
		sessionData.sessionId  = session.SessionId;
		sessionData.guid       = session.Guid;
		sessionData.expDate    = session.ExpDate;
		return sessionData;
	}

	/// <summary>
	/// Returns null only when the platform service is missing; otherwise it returns whatever the
	/// platform reports.
	/// </summary>
	public static string GetGuid()
	{
		Sollevik.IPlatform platform = Sollevik.Service.GetService<Sollevik.IPlatform>();
		if (platform == null) return null;
		return platform.GetGuid();
	}
}
