using UnityEngine;

using System;
using System.Text;
using System.Collections.Generic;

/// <summary>
/// WebView用のURLを管理するためのマスターデータ
/// </summary>
[System.Serializable]
public class PN_M_WebViewUrlTable : PN_MasterDataBase
{
	////////////////////////////////////////////////////////////////
	// ■ 初期化処理
	////////////////////////////////////////////////////////////////

	////////////////////////////////////////////////////////////////
	// ■ マスタデータ
	////////////////////////////////////////////////////////////////

	/// <summary>
	/// シーケンシャルID.
	/// </summary>
	public int	id;

	/// <summary>
	/// 環境（ iPhone / iPad / Android ）.
	/// </summary>
	public string	environment;

	/// <summary>
	/// WebサーバのURL.
	/// </summary>
	public string	web_server_url;

	/// <summary>
	/// AWS S3のURL.
	/// </summary>
	public string	s3_url;

	/// <summary>
	/// マスターデータのURL.
	/// </summary>
	public string	master_url;

	/// <summary>
	/// リソースデータのURL.
	/// </summary>
	public string	resource_url;

	/// <summary>
	/// ヘルプ（iOS）を表示するURL
	/// </summary>
	public string	help_ios_url;

	/// <summary>
	/// ヘルプ（Android）を表示するURL
	/// </summary>
	public string	help_android_url;

	/// <summary>
	/// よくある質問（iOS）を表示するURL
	/// </summary>
	public string	question_ios_url;

	/// <summary>
	/// よくある質問（Android）を表示するURL
	/// </summary>
	public string	question_android_url;

	/// <summary>
	/// お問合せ（iOS）を表示するURL
	/// </summary>
	public string	inquiry_ios_url;

	/// <summary>
	/// お問合せ（Android）を表示するURL
	/// </summary>
	public string	inquiry_android_url;

	/// <summary>
	/// 特定商取引（iOS）を表示するURL
	/// </summary>
	public string	act_on_specified_commercial_transactions_ios_url;

	/// <summary>
	/// 特定商取引（Android）を表示するURL
	/// </summary>
	public string	act_on_specified_commercial_transactions_android_url;

    /// <summary>
    /// ラピスのWeb画面を表示するURL (iOS)
    /// </summary>
    public string   lapis_ios_url;

    /// <summary>
    /// ラピスのWeb画面を表示するURL (Android)
    /// </summary>
    public string   lapis_android_url;

	/// <summary>
	/// クレジットを表示するURL
	/// </summary>
	public string	credit_url;

	/// <summary>
	/// 著作権表記を表示するURL
	/// </summary>
	public string	copyright_url;

	/// <summary>
	/// フレンド詳細画面（iOS / Android 共通）を表示するURL
	/// </summary>
	public string	friend_detail_url;

	////////////////////////////////////////////////////////////////
	// ■ 検索用のリスト/ハッシュ.
	////////////////////////////////////////////////////////////////

	// リスト.
	public static List<PN_M_WebViewUrlTable> list = null;

	// ハッシュ.
	public static Dictionary<string, PN_M_WebViewUrlTable> hash  = null;

	////////////////////////////////////////////////////////////////
	// ■ コンストラクタ
	////////////////////////////////////////////////////////////////

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public PN_M_WebViewUrlTable() {}

	/// <summary>
	/// 件数.
	/// </summary>
	public static int Count()
	{
		if (list == null)
		{
			return 0;
		}

		return list.Count;
	}

	////////////////////////////////////////////////////////////////
	// ■ 初期化処理
	////////////////////////////////////////////////////////////////

	/// <summary>
	/// 初期化.
	/// </summary>
	/// <param name='tName'>
	/// CSVのファイル名(拡張子を除いたパス).
	/// </param>
	public static bool LoadAll(string tName) 
	{
		// A failed load resets the list to empty but keeps the previous lookup.
		int	r = LoadAllBase<PN_M_WebViewUrlTable>(tName, ref list);
		if (r < 0)
		{
			return false;
		}
		MakeHash();

		return true;
	}

	/// <summary>
	/// CSVを元に構築（遅く正確な方式）.
	/// </summary>
	public override bool LoadSlow(CSVObject tCSV, Dictionary<string,int> i) 
	{
		// Rows whose id is zero or below are skipped; id is not used as the lookup key.
		id = tCSV.GetInt(i["id"]);
		if (id <= 0)
		{
			return false;
		}
		// environment becomes the lookup key in MakeHash, so it must be unique among kept rows.
		environment = tCSV.GetString(i["environment"]);
		web_server_url = tCSV.GetString(i["web_server_url"]);
		s3_url = tCSV.GetString(i["s3_url"]);
		master_url = tCSV.GetString(i["master_url"]);
		resource_url = tCSV.GetString(i["resource_url"]);
		help_ios_url = tCSV.GetString(i["help_ios_url"]);
		help_android_url = tCSV.GetString(i["help_android_url"]);
		question_ios_url = tCSV.GetString(i["question_ios_url"]);
		question_android_url = tCSV.GetString(i["question_android_url"]);
		inquiry_ios_url = tCSV.GetString(i["inquiry_ios_url"]);
		inquiry_android_url = tCSV.GetString(i["inquiry_android_url"]);
		act_on_specified_commercial_transactions_ios_url = tCSV.GetString(i["act_on_specified_commercial_transactions_ios_url"]);
		act_on_specified_commercial_transactions_android_url = tCSV.GetString(i["act_on_specified_commercial_transactions_android_url"]);
        // Every URL column must exist in the header, including the lapis_* pair, or the row
        // throws.
        lapis_ios_url = tCSV.GetString(i["lapis_ios_url"]);
        lapis_android_url = tCSV.GetString(i["lapis_android_url"]);
		credit_url = tCSV.GetString(i["credit_url"]);
		copyright_url = tCSV.GetString(i["copyright_url"]);
		friend_detail_url = tCSV.GetString(i["friend_detail_url"]);

		return true;
	}

	/// <summary>
	/// Keyed by environment rather than id: a repeated environment makes Add throw, and a null
	/// environment makes Add throw ArgumentNullException.
	/// </summary>
	public static void MakeHash()
	{
		if (hash != null)
		{
			hash.Clear();
			hash = null;
		}
		hash = new Dictionary<string, PN_M_WebViewUrlTable>();
		int b = list.Count;
		for(int a=0; a<b; a++)
		{
			// Keys are matched exactly, so lookups must use the same case and spelling as the CSV
			// cell.
			hash.Add(list[a].environment, list[a]);
		}
	}
}
