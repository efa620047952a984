/*
 * Registers for remote notifications through the push service and keeps helpers that test for
 * local reminder times. Register maps the game's notification type to the service's flags, passes
 * through the launch and receive handlers, and sets result to Doing. OnSuccess stores the push
 * token and also writes its guid into PN_Player.guid. CheckTime and CheckLocalPush compare the
 * local clock against fixed times and the player's life values.
 */
using UnityEngine;
using System;
using Sollevik;
using System.Collections;

public class PN_SollevikPushAPI 
{
	private const string AP_FULL_WORD1 = "APが全快したぞ！ 冒険へGO！";
	private const string AP_FULL_WORD2 = "APは満タンだぞ！ お昼休みに冒険へ出かけよう！";
	private const string AP_FULL_WORD3 = "今日も一日お疲れさま！ おやすみ前に冒険しよう！";
	private const string BP_FULL_WORD = "BPが全快したぞ！ RAIDバトルへGO！";
	private const string LOGIN_BONUS_WORD = "本日のログインボーナスを受け取っていないよ！";
	private const string SOCIAL_POINT_WORD = "ともPを貯めて、豪華報酬を獲得しよう！";

	private const string CONTACT_CHECK_TIME_1 = "12:00";
	private const string CONTACT_CHECK_TIME_2 = "20:00";

	private const string LOG_IN_CHECK_TIME = "10:00";
	private const string SOCIAL_CHECK_TIME = "18:00";

	public PN_SollevikPushTokenData	data;
	public PN_SollevikResult			result;
	
	public int errorCode;
	public string errorMessage;

	private string	mLocalPushWord=null;
	/// <summary>
	/// True only when the current minute matches a check time and PN_Player.playerLife equals
	/// playerLifeMax. CheckTime runs first, so mLocalPushWord is updated even when life is not
	/// full.
	/// </summary>
	private bool CheckLocalPush()
	{
		if( CheckTime() == false )
		{
			return false;
		}
		if( PN_Player.playerLife != PN_Player.playerLifeMax )
		{
			return false;
		}
	
		return true;
	}
	
	private bool CheckTime()
	{
		bool result = false;
		// The match is exact to the minute in local time. 12:00 picks AP_FULL_WORD2, 20:00 picks
		// AP_FULL_WORD3, 10:00 picks LOGIN_BONUS_WORD and 18:00 picks SOCIAL_POINT_WORD. At 12:01
		// nothing matches, and mLocalPushWord keeps its last value.
		string _nowTime = System.DateTime.Now.ToString("HH:mm");
		PN_Debug.Log("now time : " + _nowTime);
		if( _nowTime == CONTACT_CHECK_TIME_1 )
		{
			result = true;
			mLocalPushWord = AP_FULL_WORD2;
		}else if( _nowTime == CONTACT_CHECK_TIME_2 ){
			result = true;
			mLocalPushWord = AP_FULL_WORD3;
		}else if( _nowTime == LOG_IN_CHECK_TIME ){
			result = true;
			mLocalPushWord = LOGIN_BONUS_WORD;
		}else if( _nowTime == SOCIAL_CHECK_TIME ){
			result = true;
			mLocalPushWord = SOCIAL_POINT_WORD;
		}
		
		return result;
	}

	public bool Register(PN_SollevikRemoteNotificationType tTypeOrigin,
				  		 Action<string, Hashtable>		tOnLaunchFromRemoteNotification,
		                 Action<string, Hashtable>		tOnReceiveRemoteNotification)
	{
		IPushService service = Service.GetService<IPushService>();
		if (service == null) {	return false; }

		// Only the four listed values map to flags, and any other value leaves tTypes at None. A
		// single flag is chosen, never a combination.
		RemoteNotificationTypes tTypes = RemoteNotificationTypes.None;
		if (tTypeOrigin == PN_SollevikRemoteNotificationType.None) tTypes = RemoteNotificationTypes.None;
		else if (tTypeOrigin == PN_SollevikRemoteNotificationType.Alert) tTypes = RemoteNotificationTypes.Alert;
		else if (tTypeOrigin == PN_SollevikRemoteNotificationType.Bagdge) tTypes = RemoteNotificationTypes.Badge;
		else if (tTypeOrigin == PN_SollevikRemoteNotificationType.Sound) tTypes = RemoteNotificationTypes.Sound;
		
		service.Register(tTypes, this.OnSuccess, this.OnError, tOnLaunchFromRemoteNotification, tOnReceiveRemoteNotification);
		result = PN_SollevikResult.Doing;
		return true;
	}
	
	private void OnSuccess(PushToken tModel)
	{
		result = PN_SollevikResult.Succeed;

		data = new PN_SollevikPushTokenData();
		data.uiid = tModel.Uiid;
		data.guid = tModel.Guid;
		data.platform = tModel.Platform;
		data.token = tModel.Token;
		data.insDate = tModel.InsDate;
		data.lastModDate = tModel.LastModDate;

		PN_Player.guid = data.guid;

		Debug.Log( "GUID = "+data.guid );
	}
	
	private void OnError(Error tError)
	{
		result = PN_SollevikResult.Error;
		errorCode = tError.Code;
		errorMessage = tError.Message;

		Debug.Log( "Push Error = " + errorCode );
	}
}
