/// <summary>
/// Both dates are strings in "yyyy-MM-dd HH:mm:ss" form.
/// </summary>
public class PN_SollevikPushTokenData
{
	public string uiid;	//!< ID
	public string guid;	//!< ユーザーID
	public string platform;	//!< プラットフォーム
	public string token;	//!< プッシュトークン
	public string insDate;	/*!< 作成日時 (フォーマットは "yyyy-MM-dd HH:mm:ss")*/
	public string lastModDate;	/*!< 編集日時 (フォーマットは "yyyy-MM-dd HH:mm:ss")*/
}
