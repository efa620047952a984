/*
 * Holds the player's session, profile, stamina (AP), aura, currency, deck, quest position and
 * volume settings as static fields shared across the game, plus helpers that derive values from
 * master data. RecoverLifeAndAura resets AP to the server value, adds the AP recovered since
 * questEnergyLastUsedTime through GetApRecoverOffsetValue, and caps the total at playerLifeMax. As
 * a side effect it leaves the countdown text in TimeSpnString, which GetApRecoverIntevalTimeString
 * returns. MakeAll rebuilds the master-data tables, refills AP and loads the volumes; Reset
 * additionally stops all sound and resets monster and item data. Volumes are clamped to 0..1 both
 * when they are loaded from PlayerPrefs and when they are saved.
 */
using UnityEngine;
using System;

/// <summary>
/// プレイヤー情報クラス
/// </summary>
[Serializable]
public static class PN_Player
{
	public static string sollevikUserId = "1";
	public static int playerId = 0;
	public static string sollevikSessionId = "sollevikSessionId";
	public static string guid = string.Empty;
	//
	public static int totalLoginCount = 0;
	public static int continualLoginCount = 0;
	public static int lastLoginDate = 0;
	public static int createdAt = 0;
	public static int updatedAt = 0;

	// フレンド申請により、規約更新から戻ったときに使う
	public static int playerLoginTime = 0;

	//通知バッジ
	public static int icon_graphic_id = 0;
	public static int icon_graphic_type = 0;

	//招待
	public static int invite_player_id = 0;
	public static int invite_count = 0;
	public static string invite_code = string.Empty;

	// フリー体力（Ap）期間の終了時刻
	public static int Quest_Energy_Free_Period_Time;

	// 接続先URL
	public static string playerServerUrl;
	public static string masterDataUrl;
	public static string resourceDataUrl;

	// MHマスターバージョン
	public static int masterDataVersion;
	// MHリソースバージョン
	public static int resourceDataVersion;
	// アプリレビューURL (２個以上あれば、ランダムで参照する)
	public static string app_review_url = string.Empty;


	//======================================================
	// 開発用プレイヤー情報
	//------------------------------------------------------

	// プレイヤー名
	public static string playerName = "開発中";

	// プレイヤーレベル
	public static int playerLevel = 1;

	// プレイヤーのレベル上限
	public static int playerLevelMax
	{
		get
		{
			// Starts at 1 and rises to the largest parameter among the abilities of type 12 in the
			// castle data for the current level. With no such ability, or a null ability list, the
			// cap stays 1.
			int max = 1;
			PN_P_CastleData lPlayerData = PN_P_CastleData.GetByLevel();
			PN_P_CastleData.Ability[] lAbilityList = lPlayerData.GetAbilityList();
			if(lAbilityList != null)
			{
				foreach(PN_P_CastleData.Ability lAbility in lAbilityList)
				{
					if( lAbility.type == 12 )
					{
						if( max < lAbility.parameter )
						{
							max = (int)lAbility.parameter;
						}
					}
				}
			}
			return max;
		}
	}

	// プレイヤー体力（AP）
	public static int playerLife = 100;

	// プレイヤー体力（AP）
	private static int playerLifeOld = 100;

	// プレイヤー体力（サーバから取得）
	public static int serverPlayerLife = 0;

	// プレイヤー体力の最大値
	public static int playerLifeMax = 5;

	// プレイヤー体力の回復時間（秒）
	public static float playerLifeGainTime = 1f;

	// プレイヤー気力（SP）
	public static int playerAura = 100;

	// プレイヤー気力の最大値
	public static int playerAuraMax = 3;

	// プレイヤー気力回復基準時間（秒）
	public static float playerAuraBaseTime = 0f;

	// プレイヤー気力の回復時間（秒）
	public static float playerAuraGainTime = 5f;
    
	// プレイヤー資金（ゲーム内通貨）
	public static int playerMoney = 10000;
    
	// プレイヤー所持オーブ・・・有料通貨
	public static int playerOrb = 999;

	// プレイヤーのソーシャルポイント
	public static int playerSocialPoint = 0;

	// 各自の最大モンスター所持数
	public static int playerMonsterMax = 200;

	// フレンド人数
	public static int friend_count = 0;

	// プレイヤーの使用中デッキ番号
	public static int currentDeckNo = 0;

	// プレイヤーの衛兵要塞
	public static int activePlayerFortressId = 0;

	//=============================================
	// 開発用プレイデータ
	//
	// 現在プレイしてるクエスト・・・とりあえず３
	public static int selectedQuestId = 3;

	// 野生や、個人マイ畑の入退場地点助け出し用
	public static int playerQuestResultId;

	// 現在チャレンジしてるエリア
	public static int currentAreaNo = 1;

	// 現在チャレンジしてるステージ
	public static int currentStageNo = 1;

	// Factory基本ステータス
	public static bool isMyFarmAlreadyOpened = false;
	// End

	// ユーザー選択のデフォルト音量（マスタである程度１にはならない仕様
	public static float bgmVolume = PlayerPrefs.GetFloat( "PlayerBgmVolume" ); 			// BGM・・・自分で定義
	/// <summary>
	/// These initializers read PlayerPrefs directly, with no clamp, and a missing key yields 0.
	/// LoadAudioVolume later overwrites both fields with clamped values that default to 1.
	/// </summary>
	public static float seVolume = PlayerPrefs.GetFloat( "PlayerSeVolume" ); 				// SE・・・自分で定義

	public static bool pushNotice = false;	//プッシュ通知 true:ON

	//=============================================
	// サーバーから取得したマスターデータ
	//
	//=============================================

	// クエスト実行用エネルギー（ap）使用最終日時
	public static int questEnergyLastUsedTime = 0;

	// 最大Apが回復する時刻までの時間（残り）
	public static string ApFullTimeString = "MAX";

	// 次のApが回復するまでの時間（残り）
	public static string TimeSpnString = string.Empty;

	// モンスター石板バトルの最新データ保有用
	public static PN_NetTowerDefenseData currentTowerDefenceData = null;

	/// <summary>
	/// プレイヤーの現在の衛兵要塞秘のインデックス番号
	/// </summary>
	public static int currentFortressNo
	{
		get
		{
			// Linear search of the fortress list for activePlayerFortressId. It returns the
			// matching position, or 0 when there is no match, which is the same value as a match
			// on the first entry.
			int tIndex = 0;
			foreach( PN_P_FortressData lFortressData in PN_P_FortressData.list )
			{
				if( lFortressData.id == PN_Player.activePlayerFortressId )
				{
					return tIndex;
				}
				tIndex++;
			}
			
			return 0;
		}
		set
		{
			// Stores the id of the entry at that position, not the position itself, so the getter
			// recovers the index by searching again.
			PN_Player.activePlayerFortressId = PN_P_FortressData.list[value].id;
		}
	}

	/// <summary>
	/// プレイヤーのガチャチケット所持数
	/// </summary>
	public static int gachaTicketNum
	{
		get
		{
			return PN_P_ItemData.GetCount( 6 );
		}
	}

	# region リソース・アイテム
	public static void Reset()
	{
		PN_SoundADX.StopAll();//スタート画面に戻ったら再生されてる音楽を止める
		MakeAll();
		PN_P_MonsterData.Reset(); //モンスターのロードからスタート
		PN_P_ItemData.Reset();  //アイテムのロードからスタート
	}

	public static void MakeAll()
	{
		PN_P_AreaData.MakeAll();
		PN_P_StageData.MakeAll();
		PN_P_QuestData.MakeAll();
		PN_P_MissionData.MakeAll();
		PN_P_UnlockFactor.MakeAll();
		PN_P_DeckData.MakeAll();
		PN_P_ItemData.Reset();
		PN_P_SoundADXData.MakeAll();
		
		// AP starts full and aura starts empty. Aura's base time is set to now, measured in
		// real-time-since-startup seconds.
		playerLife = playerLifeMax;
		playerAura = 0;
		playerAuraBaseTime = Time.realtimeSinceStartup;

		// サウンド音量をロード
		LoadAudioVolume();
	}
	# endregion

	/// <summary>
	/// サーバからマイページに来た時にデータを受け取る
	/// </summary>
	public static void GetLoginData()
	{
	}

	public static void RecoverLifeAndAura()
	{
		System.DateTime lNowTime = System.DateTime.Now;
		// Recovery is measured from the stored last-use stamp, converted by PN_CommonUtility, to
		// the local clock's now.
		System.DateTime lLastClientUpdateTime = PN_CommonUtility.GetStandardDateTimeInstance( (int)questEnergyLastUsedTime );
		System.DateTime lIntervalClock;
		lIntervalClock = new System.DateTime();
		double lIntpervalTime =  PN_Player.playerLifeGainTime; 
		lIntervalClock = lIntervalClock.AddSeconds(lIntpervalTime);

		// When playerLifeOld still equals 100, its initial value, both fields are seeded from
		// serverPlayerLife before the general update below.
		if(playerLifeOld == 100){  
			playerLifeOld = serverPlayerLife;
			playerLife = playerLifeOld;
		}

		// フレンド申請した際に規約が上がっていたら、戻って来たときに
		// ここが動かないので↓を追加してます
		playerLifeOld = playerLife;
		// Each call starts again from the server value, so repeated calls do not stack local
		// recovery on top of itself.
		playerLife = serverPlayerLife;

		int lValue = GetApRecoverOffsetValue( lNowTime, lLastClientUpdateTime, lIntpervalTime );

		// Example: server AP 3, max 5 and 4 whole intervals elapsed gives min(3+4, 5) = 5. When
		// the span is out of range, the offset equals playerLifeMax and this min clamps the total
		// to the max.
		playerLife = Mathf.Min( playerLife + lValue , playerLifeMax );
	}

	/// <summary>
	/// True means AP should be treated as full. That holds when AP already meets the max or the
	/// span's whole-day part is nonzero; for example, 25 hours gives Days = 1 and returns true.
	/// Only spans whose Days part is 0, under one day in either direction, return false.
	/// </summary>
	private static bool IsLimitOverRecoverAp(System.TimeSpan tTimeSpan)
	{
		if( playerLife >= playerLifeMax )
		{
			return true;
		}
		if( tTimeSpan.Days < 0 )
		{
			return true;
		}
		int lDaysFromLastUsed = Mathf.Abs( tTimeSpan.Days );
		if( lDaysFromLastUsed >= 7 )
		{
			return true;
		}

		if( lDaysFromLastUsed != 0 )
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// 時間変化によるAp回復値を返す
	/// </summary>
	/// <returns>The Ap recover value.</returns>
	/// <param name="tLastUsedTime">T last used time.</param>
	/// <param name="tIntervalTime">T interval time.</param>
	public static int GetApRecoverOffsetValue(System.DateTime tNowTime, System.DateTime tLastUsedTime, double tIntervalTime)
	{
		// If the device clock is earlier than the stamp, the span is negative.
		System.TimeSpan lElapsedTime = tNowTime - tLastUsedTime;

		// The out-of-range case reports playerLifeMax and sets the countdown to the full text;
		// RecoverLifeAndAura caps the sum afterwards.
		if(IsLimitOverRecoverAp(lElapsedTime))
		{
			TimeSpnString = ApFullTimeString;
			return playerLifeMax;
		}

		System.DateTime lIntervalClock;
		lIntervalClock = new System.DateTime();
		lIntervalClock = lIntervalClock.AddSeconds(tIntervalTime);

		// This rejects an interval that is not positive, which returns 0 recovery.
		if( tIntervalTime <= 0 )
		{
			Debug.LogWarning( "GetCourseMinutePoint 0 devide" );
			return 0;
		}

		double lIntervalSeconds = tIntervalTime;

		double lElapsedSeconds  = lElapsedTime.TotalSeconds;

		// Counts whole intervals elapsed; for example, a 300 s interval and 750 s elapsed gives 2.
		int lQuotient = (int)( lElapsedSeconds / lIntervalSeconds );

		int lTime = lQuotient + 1;

		// The next recovery falls at the end of interval 3, at 900 s, so in the same example 150 s
		// remain.
		double lRecoverTime = lIntervalSeconds * lTime;

		double lEstimatedAtNextApRecover = lRecoverTime - lElapsedSeconds;

		System.DateTime lRecoveryClock;
		lRecoveryClock = new System.DateTime();
		// The remaining seconds are added to a default DateTime only so that Minute and Second can
		// be read. Hours are dropped, so 3700 s displays as 01:40.
		lRecoveryClock = lRecoveryClock.AddSeconds(lEstimatedAtNextApRecover);

		// The projected AP is the whole intervals plus playerLife, which RecoverLifeAndAura has
		// just set to the server value. The returned string is discarded, because the method also
		// writes TimeSpnString.
		ConvertApRecoverTime (lRecoveryClock, lQuotient + playerLife );
		
		return lQuotient;
    }

	private static string ConvertApRecoverTime(System.DateTime tRemainingTime, int tNowAp)
	{
		// At or above the max, the countdown text becomes the full marker instead of a time.
		if (tNowAp >= playerLifeMax)
		{
			return TimeSpnString = ApFullTimeString;
		}

		int tRemainingMinute = tRemainingTime.Minute;
		string lRemainingMinuteString = string.Empty;

		// Both parts are zero-padded to two digits; for example, 2 minutes and 5 seconds gives
		// "02:05".
		if(tRemainingMinute < 10)
		{
			lRemainingMinuteString = "0" + tRemainingMinute.ToString();
		}
		else
		{
			lRemainingMinuteString = tRemainingMinute.ToString();
		}

		int tRemainingSecond = tRemainingTime.Second;
		string lRemainingSecondString = string.Empty;

		if(tRemainingSecond < 10)
		{
			lRemainingSecondString = "0" + tRemainingSecond.ToString();
		}
		else
		{
			lRemainingSecondString = tRemainingSecond.ToString();
		}

		TimeSpnString = lRemainingMinuteString + ":" + lRemainingSecondString;
		return TimeSpnString;
	}

	/// <summary>
	/// 次回体力（Ap）回復時刻までの残り時刻を返す
	/// </summary>
	/// <returns>次回体力（Ap）回復時刻までの残り時刻</returns>
	public static string GetApRecoverIntevalTimeString()
	{
		return TimeSpnString;
	}

	/// <summary>
	/// フリー体力（Ap）状態時刻かどうか
	/// </summary>
	/// <returns>フリー体力（Ap）状態時刻ならtrueを返す</returns>
	public static bool IsFreeApTime()
	{
		// A stamp of 0 means no free period has been set.
		if( Quest_Energy_Free_Period_Time == 0 )
		{
			return false;
		}
		
		System.DateTime lNowTime = System.DateTime.Now;
		System.DateTime lTime = PN_CommonUtility.GetStandardDateTimeInstance( Quest_Energy_Free_Period_Time );
		// Free AP holds up to and including the end stamp; it is compared against the local clock.
		if( lNowTime > lTime )
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// BGMの音量取得
	/// </summary>
	/// <returns>float</returns>
	public static float GetBgmVolume()
	{
		// Returns the stored BGM volume clamped to 0..1, or 1 when nothing has been saved, and
		// does not change bgmVolume.
		float lVolume = 1f;
		if( PlayerPrefs.HasKey( "PlayerBgmVolume" ) )
		{
			lVolume = PlayerPrefs.GetFloat( "PlayerBgmVolume" );
			
			if( lVolume < 0f )
			{
				lVolume = 0f;
			}
			else if( lVolume > 1f )
			{
				lVolume = 1f;
			}
		}
		else
		{
			lVolume = 1f;
		}
		return lVolume;
	}
	
	# region サウンド音量の保存・ロード
	public static void LoadAudioVolume()
	{
		// Applies the same clamp and the same default of 1 to both volume fields.
		if( PlayerPrefs.HasKey( "PlayerBgmVolume" ) )
		{
			bgmVolume = PlayerPrefs.GetFloat( "PlayerBgmVolume" );
			
			if( bgmVolume < 0f )
			{
				bgmVolume = 0f;
			}
			else if( bgmVolume > 1f )
			{
				bgmVolume = 1f;
			}
		}
		else
		{
			bgmVolume = 1f;
		}

		if( PlayerPrefs.HasKey( "PlayerSeVolume" ) )
		{
			seVolume = PlayerPrefs.GetFloat( "PlayerSeVolume" );
			
			if( seVolume < 0f )
			{
				seVolume = 0f;
			}
			else if( seVolume > 1f )
			{
				seVolume = 1f;
			}
		}
		else
		{
			seVolume = 1f;
		}
	}
	
	//サウンドの設定を保存する
	public static void SaveAudioVolume()
	{
		// Clamping before writing keeps the stored values within 0..1. PlayerPrefs.Save at the end
		// writes them to disk immediately.
		if( bgmVolume < 0f )
		{
			bgmVolume = 0f;
		}
		else if( bgmVolume > 1f )
		{
			bgmVolume = 1f;
		}
		PlayerPrefs.SetFloat( "PlayerBgmVolume", bgmVolume );
		
		if( seVolume < 0f )
		{
			seVolume = 0f;
		}
		else if( seVolume > 1f )
		{
			seVolume = 1f;
		}
		PlayerPrefs.SetFloat( "PlayerSeVolume", seVolume );

		PlayerPrefs.Save();
	}
	
	# endregion


	public static bool IsDataVersionUp( PN_NetCommonResponseParameter tCommonResponse)
	{
		// A null response counts as no version change.
		if(tCommonResponse == null)
		{
			return false;
		}

		// Any difference in either version, whether higher or lower, counts as an update.
		if(masterDataVersion != tCommonResponse.masterVersion || 
		   resourceDataVersion != tCommonResponse.resourceVersion)
		{
			return true;
		}
		
		return false;
	}
}
