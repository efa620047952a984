using UnityEngine;
using System.Collections.Generic;
using Sollevik;

/// <summary>
/// Static wrappers over the action log service. Each returns false without logging when the service
/// is not available, and true once the call is handed off.
/// </summary>
public class PN_SollevikActionLogAPI
{
	/// <summary>
	/// ログ送信
	/// </summary>
	/// <param name="tLevel">レベル</param>
	public static bool SetUserLevel(int tLevel)
	{
		IActionLogService service = Service.GetService<IActionLogService>();
		if (service == null) {	return false; }
		
		service.SetUserLevel(tLevel);

		return true;
	}

	/// <summary>
	/// ログ送信
	/// </summary>
	/// <param name="tFriendCount">友達数</param>
	public static bool SetUserFriendCount(int tFriendCount)
	{
		IActionLogService service = Service.GetService<IActionLogService>();
		if (service == null) {	return false; }

		service.SetUserFriendCount(tFriendCount);
		
		return true;
	}

	/// <summary>
	/// ログ送信
	/// </summary>
	public static bool SetUserPurchaseRank(string tValue)
	{
		IActionLogService service = Service.GetService<IActionLogService>();
		if (service == null) {	return false; }
		
		service.SetUserPurchaseRank(tValue);
		
		return true;
	}

	/// <summary>
	/// ログ送信
	/// </summary>
	/// <param name="tCurrencyCode">課金の通貨ISOコードを指定します
	/// JPY; ja-JP(Japanese Yen)"
	/// USD; en-US(United States Dollat)"
	/// KRW; ko-KR(South Korean Won)"
	/// CNY; zh-CN(China Yuan)"</param>
	public static bool SetCurrencyCode(string tCurrencyCode)
	{
		IActionLogService service = Service.GetService<IActionLogService>();
		if (service == null) {	return false; }
		
		service.SetCurrencyCode(tCurrencyCode);

		return true;
	}

	/// <summary>
	/// ログ送信
	/// </summary>
	/// <param name="tUserId">GUID</param>
	public static bool SetUserId(string tUserId)
	{
		IActionLogService service = Service.GetService<IActionLogService>();
		if (service == null) {	return false; }
		
		service.SetUserId(tUserId);

		return true;
	}

	/// <summary>
	/// ログ送信
	/// </summary>
	public static bool LogBoot()
	{
		IActionLogService service = Service.GetService<IActionLogService>();
		if (service == null) {	return false; }
		
		service.LogBoot();

		return true;
	}

	/// <summary>
	/// ログ送信
	/// </summary>
	/// <param name="tSourceName">遷移元</param>
	/// <param name="tDestinationName">画面</param>
	public static bool LogTop(string tSourceName,string tDestinationName)
	{
		IActionLogService service = Service.GetService<IActionLogService>();
		if (service == null) {	return false; }
		
		service.LogTap(tSourceName, tDestinationName);

		return true;
	}

	/// <summary>
	/// イベント(ボタン・遷移情報)ログ送信
	/// </summary>
	/// <param name="tType">イベント(ボタン)名</param>
	/// <param name="tParameters">遷移情報</param>

	public static bool LogEvent(string tType,Dictionary<string,string> tParameters)
	{
		IActionLogService service = Service.GetService<IActionLogService>();
		if (service == null) {	return false; }

		service.LogEvent(tType,tParameters);

		return true;
	}
}
