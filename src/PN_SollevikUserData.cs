/// <summary>
/// Profile fields of a platform user, copied as strings exactly as the SDK returns them.
/// </summary>
public class PN_SollevikUserData
{
	public string guid;			//!< ユーザID
	public string address;		//!< 住所
	public string bio;			//!< 自己紹介
	public string birthday;		//!< 誕生日
	public string bloodType;	//!< 血液型
	public string cityCode;		//!< 市区町村コード
	public string coverImage;	//!< カバー画像
	public string email;		//!< メールアドレス
	public string firstName;	//!< 名
	public string gender;		//!< 性別
	public string iconImage;	//!< アイコン画像
	public string lastName;		//!< 姓
	public string locale;		//!< ロケール
	public string nickname;		//!< ニックネーム
	public string timeZone;		//!< タイムゾーン
	public string website;		//!< ウェブサイト
}
