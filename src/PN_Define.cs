/*
 * Static settings for where the client connects, where it saves data and what it reports about the
 * device. The player API address comes from the GAME_SERVER_URL environment variable, falls back
 * to a local default and is returned with a trailing "/". The master, resource, file and sound
 * addresses are built from URLs held on PN_Player, so they only make sense once those fields are
 * filled. The environment name comes from the scene manager's server choice, and the device fields
 * come from Unity's SystemInfo and the OS version.
 */
using System;
using UnityEngine;

/// <summary>
/// 接続先・保存先・端末情報の定義
/// </summary>
public static class PN_Define
{
	/// <summary>
	/// シリアルコードの種別(serial APIのcategory)
	/// </summary>
	public enum serialtype
	{
		PRIVILEGE = 1,			// 特典
		FRIEND_INVITE = 2,		// 友達招待
	}

	/// <summary>
	/// 保存するマスターデータのファイル名
	/// </summary>
	public static string masterDataName = "master.zip";

	/// <summary>
	/// レイド仕様を有効にするか
	/// </summary>
	public static bool isRaidEnabled = false;

	// クライアントバージョン
	private const int CLIENT_VERSION = 100;

	// 開発用サーバーの既定値(環境変数 GAME_SERVER_URL で変更する)
	private const string DEFAULT_SERVER_URL = "http://127.0.0.1:8930/";

	/// <summary>
	/// プレイヤーサーバー(API)のURL. 末尾は必ず"/".
	/// </summary>
	public static string GetPlayerDomainName()
	{
		string tUrl = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
		if (string.IsNullOrEmpty(tUrl)) {
			tUrl = DEFAULT_SERVER_URL;
		}
		if (!tUrl.EndsWith("/")) {
			tUrl += "/";
		}
		return tUrl;
	}

	/// <summary>
	/// マスターデータ(zip)のURL. startupのaccess_urlから.
	/// </summary>
	public static string GetMasterDomainName()
	{
		return PN_Player.masterDataUrl;
	}

	/// <summary>
	/// リソース(アセットバンドル)のURL
	/// </summary>
	public static string GetResourceDomainName()
	{
		// The platform path is appended as is, so resourceDataUrl needs its own trailing "/" for
		// the result to be a well-formed URL.
		return PN_Player.resourceDataUrl + "Resource/Android/";
	}

	/// <summary>
	/// ファイルのURL
	/// </summary>
	public static string GetFileDomainName()
	{
		return PN_Player.resourceDataUrl + "File/";
	}

	/// <summary>
	/// ADXサウンドのURL
	/// </summary>
	public static string GetSoundADXDomainName()
	{
		return PN_Player.resourceDataUrl + "SoundADX/Android/";
	}

	/// <summary>
	/// 環境名(Master_Web_View_URLのenvironment)
	/// </summary>
	public static string GetServerName()
	{
		PN_SceneManager tSceneManager = PN_SceneManager.GetInstance();
		// With no scene manager, or a server value earlier than STAGING in the enum, the result is
		// "development". Otherwise it is the enum name in lower case, so STAGING gives "staging".
		if (tSceneManager == null || tSceneManager.playerServer < PN_SceneManager.PLAYER_SERVER.STAGING) {
			return "development";
		}
		return tSceneManager.playerServer.ToString().ToLower();
	}

	/// <summary>
	/// 保存フォルダ(末尾は"/")
	/// </summary>
	public static string GetDataFolderPath()
	{
		return Application.persistentDataPath + "/";
	}

	public static int GetClientVersion()
	{
		return CLIENT_VERSION;
	}

	/// <summary>
	/// 端末の現在時刻(UNIX秒)
	/// </summary>
	public static int GetClientTime()
	{
		return PN_CommonUtility.GetUnixTime(DateTime.Now);
	}

	public static string GetPlatformName()
	{
		return "Android";
	}

	public static string GetPlatformVersion()
	{
		return Environment.OSVersion.Version.ToString();
	}

	public static string GetPlatformManufacturer()
	{
		// The manufacturer is the first space-separated word of the model string, so "Maker Model
		// X" gives "Maker". A model string with no spaces is returned whole.
		return SystemInfo.deviceModel.Split(' ')[0];
	}

	public static string GetPlatformMachine()
	{
		return SystemInfo.deviceModel;
	}
}
