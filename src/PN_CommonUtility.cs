/*
 * Gathers static game helpers: a coroutine that shows a price dialog after combining, frame waits,
 * a once-a-day reboot check stored as a Unix timestamp, flash overlay playback, Unix-time and
 * relative-time conversions, small math and 2D segment intersection routines, name and length
 * validation that opens error windows, and copying of a server save bundle into the static
 * player-data holders. The time helpers share one convention: timestamps are int seconds since the
 * UTC epoch, turned into local time for display and calendar checks and back into UTC for storage.
 * A second group of classes keeps a list of customizable notification dialogs keyed by scene or
 * id. GetData or GetDataFromId selects the current entry, and IsNotify and RemoveRunTimeData then
 * act on that selection.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PN_CommonUtility
{
	/// <summary>
	/// Error code that IsInvalidName reports when a name holds a surrogate pair, a backslash or a
	/// double quote.
	/// </summary>
	private const int mInvalidStringErrorCode = 1113;
	/// <summary>
	/// Error code that IsInvalidName reports when a name is null or holds only whitespace.
	/// </summary>
	private const int mEmptyStringErrorCode = 1120;


	/// <summary>
	/// IE_PlayFlash sets this false when it starts and OnFlashDelegate sets it true when the
	/// overlay calls back; the coroutine polls it once per frame.
	/// </summary>
	private static bool mFlashFinished = false;
	public static PN_P_MonsterData mFusionBaseMonster = null;
	public static int mFusionBaseMonsterId = 0;
	/// <summary>
	/// Single notification-dialog store shared by all scenes; RemoveAllData empties it.
	/// </summary>
	public static PN_CustomzeNotifyDataManager mCustomzeNotifyData = new PN_CustomzeNotifyDataManager();

	// delegate -------->
	public delegate void OnToFusionDelegate ();
	public static OnToFusionDelegate mCallBack;
	// <---------- delegate

	private static DateTime m_UnixEpoch = new DateTime (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
	/// <summary>
	/// Minutes per hour, used when GetCourseMinutePoint folds hours into minutes.
	/// </summary>
	private const int HOUR_TO_MINUTE = 60;

	//合成の際にbattlePriceに数値が入っているならダイアログ表示
	public static IEnumerator IE_ShowPriceByCombineResultWindow()
	{
		//Result上でbattlePriceを取得した時点でダイアログを表示させる
		int tPrice = PN_Work.priceByCombineResult;
		// The stored price is cleared before the check, so each value written to PN_Work opens at
		// most one dialog.
		PN_Work.priceByCombineResult = 0;

		// A price of zero or less means nothing was earned, and the coroutine ends without opening
		// a window.
		if(tPrice <= 0)
			yield break;
		
		
		// Opens the buy window and passes the price as its last text argument.
		PN_UI_ErrorWindow tErrorWindow = PN_SceneManager.GetPlayScreen().AddView<PN_UI_ErrorWindow>("BuyWindow");
		tErrorWindow.Initialize(-1121,string.Empty,string.Empty, tPrice.ToString());

		// Keeps the caller's coroutine suspended until the window reference reads null.
		while(tErrorWindow != null)
		{
			yield return null;
		}
		yield break;
	}

	//指定フレーム待機
	public static IEnumerator IE_WaitFrame(float tFrame)
	{
		// Counts yielded frames even though the type is float: each pass adds 1, so tFrame 2.5
		// waits three frames and any value at or below 0 returns at once.
		float tElapsedTime = 0f;
		
		while (tElapsedTime < tFrame)
		{
			yield return null;
			tElapsedTime += 1f;
		}
		yield break;
	}
	
	/// <summary>
	/// The current time is stored before rebooting, so after the restart IsRebootTimingForADay
	/// compares against this moment and does not fire again right away.
	/// </summary>
	public static void RebootForADay()
	{
		SaveTimeByRebootTimingForADay ();
		PN_Network.Reboot ();
	}

	public static void SaveTimeByRebootTimingForADay()
	{
		DateTime tNow = DateTime.Now;
		// Stored as int Unix seconds through GetUnixTime and read back by IsRebootTimingForADay.
		PN_SaveManager.Instance.SetData<int>(eSaveType.RebootCheckTime, PN_CommonUtility.GetUnixTime(tNow));
	}

	public static bool IsRebootTimingForADay()
	{
		// While the player is in any of these scenes the check reports no reboot, so it never
		// interrupts gameplay, raids, downloads or the start screens.
		if (PN_SceneManager.GetInstance ().currentScene == PN_SceneManager.SCENE.GameStart ||
		    PN_SceneManager.GetInstance ().currentScene == PN_SceneManager.SCENE.Game ||
		    PN_SceneManager.GetInstance ().currentScene == PN_SceneManager.SCENE.Raid ||
		    PN_SceneManager.GetInstance ().currentScene == PN_SceneManager.SCENE.Download || 
		    PN_SceneManager.GetInstance ().currentScene == PN_SceneManager.SCENE.Logo)
		{
			return false;
		}

		// On the first run there is no baseline, so the current time is recorded and no reboot is
		// reported.
		if (PN_SaveManager.Instance.HasKey (eSaveType.RebootCheckTime) == false) {
			SaveTimeByRebootTimingForADay();
			return false;
		}

		//最後の更新を取り出す
		int tSrcReboot = PN_SaveManager.Instance.GetData<int> (eSaveType.RebootCheckTime);
		// Converted to local time so that its calendar fields compare directly with DateTime.Now.
		DateTime tRebootTime = PN_CommonUtility.GetStandardDateTimeInstance (tSrcReboot);
		
		//今を取り出す
		DateTime tNow = DateTime.Now;

		// Fields are compared from the year downward, and a larger year or month alone is enough.
		// Example: saved on the last evening of one month and checked just after midnight on the
		// next gives true.
		if (tNow.Year > tRebootTime.Year) {
			return true;
		}

		if (tNow.Month > tRebootTime.Month) {
			return true;
		}

		//2日後以降の更新だったら無条件で更新
		if (tNow.Day > tRebootTime.Day) {
			// A gap of two or more calendar days reboots unconditionally; a one-day gap reboots
			// only when the saved hour lies before or the current hour past the configured ForceRebootHour.
			if(tNow.Day - tRebootTime.Day > 1)
			    return true;
			else
			{
				// Example with ForceRebootHour 4: saved yesterday at 3 reboots because 3 < 4;
				// saved yesterday at 10 and checked at 2 does not; checked at 5 does, because 5 >
				// 4. An hour equal to the configured value satisfies neither side.
				if(tRebootTime.Hour < PN_M_GameConfigData.GetParameter(eGameConfigType.ForceRebootHour) 
				   || tNow.Hour > PN_M_GameConfigData.GetParameter(eGameConfigType.ForceRebootHour))
					return true;
			}
		}
		//同じ日（年月日が同じ）だったら
		else if (tNow.Day == tRebootTime.Day) {
			//時間が有効でなく,現在時間が有効ならリブート
			if (tRebootTime.Hour < PN_M_GameConfigData.GetParameter(eGameConfigType.ForceRebootHour) 
			    && tNow.Hour > PN_M_GameConfigData.GetParameter(eGameConfigType.ForceRebootHour)) {
				// On the same day both conditions must hold. With ForceRebootHour 4, saved at 2
				// and now 6 reboots, while saved at 2 and now 4 does not.
				return true;
			}
		}

		// Also reached when the current day of the month is earlier than the saved one within the
		// same month and year.
		return false;
	}

	#region Flash

	/// <summary>
	/// Overload with no completion callback.
	/// </summary>
	public static IEnumerator IE_PlayFlash(string tName, bool tCancel)
	{
		return IE_PlayFlash (tName, tCancel, null);
	}

	public static IEnumerator IE_PlayFlash(string tName, bool tCancel, Action tAction)
	{
		// Reset before the overlay is added, so a flag left true by an earlier flash cannot end
		// this wait at once.
		mFlashFinished = false;
		//スケール調節のための文字列取得
		PN_Work.flashName = tName;
		// フラッシュ播放
		PN_SceneManager.AddOverlayScene(PN_SceneManager.SCENE.FlashOverlay, 10.0f, OnFlashDelegate, new object[] { tName, tCancel });
		
		// The overlay receives the name and cancel flag, with OnFlashDelegate as its callback.
		// This loop yields one frame at a time until that callback fires, so tAction runs only
		// after the flash has ended.
		while(mFlashFinished == false)
		{
			yield return null;
		}
		
		if(tAction != null)
		{
			tAction();
		}

		Debug.Log("###############Finish###################");
	}

	#endregion Flash

	#region Common

	//プレイヤーの体力回復時刻を導出
	public static DateTime GetFullRecoverPlayerLifeTime(int tQuestEnergyLastUsedTime, int tServerPlayerLife, double tGainTime, int tLimit)
	{
		// Starts from the last energy use and adds tGainTime minutes once for each missing point.
		// Example: life 7 of limit 10 at 5 minutes each gives last use plus 15 minutes. If life
		// already meets or exceeds the limit, the loop does not run and the last-use time comes
		// back unchanged.
		DateTime tQuestEnergyLastUsedDateTime = GetStandardDateTimeInstance (tQuestEnergyLastUsedTime);
		DateTime tFullRecoverPlayerLifeTime = tQuestEnergyLastUsedDateTime;
		int tNeedCount = tLimit - tServerPlayerLife;

		for (int i = 0; i < tNeedCount; ++i) 
		{
			tFullRecoverPlayerLifeTime = tFullRecoverPlayerLifeTime.AddMinutes(tGainTime);
		}

		return tFullRecoverPlayerLifeTime;
	}

	// 標準基準のDateTime型を取得
	public static DateTime GetStandardDateTimeInstance(int tSrcUnixTime)
	{
		// Seconds since the UTC epoch, shifted into the device's local zone; 0 gives the epoch
		// itself expressed in local time.
		return (new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(tSrcUnixTime)).ToLocalTime();
	}

	//指定したタイムスタンプに分を足す
	public static int AddMitute(int tSrcUnixTime, int tMinutes)
	{
		// Makes a round trip from local time, adds the minutes, and converts back to UTC seconds.
		// Away from daylight-saving changes, 1000 with 2 minutes gives 1120.
		DateTime tStandardTime = GetStandardDateTimeInstance (tSrcUnixTime);
	
		tStandardTime = tStandardTime.AddMinutes (tMinutes);

		int tTimeStamp = GetUnixTime (tStandardTime);

		return tTimeStamp;
	}

    //共通基準のDateTime型からunixTimeを取得
    public static int GetUnixTime(DateTime tTargetTime)
	{
		// Converted to UTC first, so local and UTC inputs give the same stamp; the cast drops
		// fractional seconds.
		tTargetTime = tTargetTime.ToUniversalTime();
		return (int)(tTargetTime - m_UnixEpoch).TotalSeconds;
	}

	#endregion Common

	// Time
	public static string GetSubDateTimeStringFromUnixTime(int tSrcUnixTime)
	{
		// 0経過の場合、元値が不正な値を持っている場合があるので無理やり置き換える
		if (tSrcUnixTime == 0) {
			return "0年前";
		}
		
		DateTime dt = GetStandardDateTimeInstance (tSrcUnixTime);

		// Compares against the device's local clock.
		string tRelative = GetSubDataTimeToStringDateTime (dt, DateTime.Now);
	
		return tRelative;
	}

	public static string GetSubDataTimeToStringDateTime(DateTime _tSrcCmpTime, 
	                                              DateTime _tDstCmpTime)
	{
		// The span is positive when the source lies in the past. The checks run from days to hours
		// to minutes, and only the largest nonzero unit is reported: 2 h 40 min shows hours, and
		// 50 s shows one minute.
		TimeSpan cTimeSpan = _tDstCmpTime - _tSrcCmpTime;

		// Only a gap of a whole day or more into the future is reported as an error. A future time
		// less than a day ahead has Days 0 and falls through, using absolute hours and minutes.
		if (cTimeSpan.Days < 0) {
			return cTimeSpan.Days.ToString() + "以上後(エラー)";
		}

		const int LIMIT_DAY = 7;
		int absDays = Mathf.Abs(cTimeSpan.Days);
		// Seven or more days collapse into one fixed text.
		if(absDays >= LIMIT_DAY) {
			return LIMIT_DAY.ToString() + "日以上前"; 
		}

		if (absDays != 0) {
			return absDays.ToString() + "日前";
		}

		int absHours = Mathf.Abs(cTimeSpan.Hours);
		if (absHours != 0) {
			return absHours.ToString() + "時間前";
		}

		// 0だったら1分前とに表示
		int absMinutes = Mathf.Abs(cTimeSpan.Minutes);
		if(absMinutes == 0) {
			absMinutes = 1;
			// 端数を切り捨てて表示せずに１分前と表示させる
		}

		return absMinutes.ToString() + "分前";
	}

	// 経過時間(分)を取得する
	// _tSrcCmpTime		描画に使われている日時
	// _tDstCmpTime		現在の日時
	// _tCmpMinute		経過加算時間
	// _tLimit			経過加算値の最大値
	public static int GetCourseMinutePoint(DateTime _tSrcCmpTime, 
	                                       DateTime _tDstCmpTime, 
	                                       DateTime _tCmpMinute, 
	                                       int _tLimit,
	                                       int tOffsetValue = 0,
	                                       int tOldTotalValue = -1)
	{
		// The subtraction runs opposite to GetSubDataTimeToStringDateTime: drawn time minus
		// current time.
		TimeSpan cTimeSpan = _tSrcCmpTime - _tDstCmpTime;
		// Any span of one whole day or more, in either direction, returns the cap _tLimit; the
		// three checks below all lead there.
		if (cTimeSpan.Days < 0) {
			return _tLimit;
		}
		
		const int LIMIT_DAY = 7;
		int absDays = Mathf.Abs(cTimeSpan.Days);
		if(absDays >= LIMIT_DAY) {
			return _tLimit;
		}
		
		if (absDays != 0) {
			return _tLimit;
		}
		
		int absHours = Mathf.Abs(cTimeSpan.Hours);
		int absMinutes = Mathf.Abs(cTimeSpan.Minutes);
		// Seconds are dropped here: 1 h 25 min 40 s becomes 85 minutes.
		absMinutes += absHours * HOUR_TO_MINUTE;

		// 時間で割って経過時間をもとめる
		if (_tCmpMinute.Minute == 0) { 
			// _tCmpMinute is used only through its Minute and time-of-day fields. A Minute of 0
			// would divide by zero, so 0 is returned instead.
			Debug.LogWarning("GetCourseMinutePoint 0 devide");
			return (0);
		}

		// 合計値を求め、単位に変換する
		int nCourseMinutes = absMinutes;
		
		// Integer division gives whole elapsed units: 85 minutes with Minute 20 gives 4.
		int nCourseValue = nCourseMinutes / _tCmpMinute.Minute;
		
		// 秒単位の経過
		int absSeconds = Mathf.Abs(cTimeSpan.Seconds);
		
		// 前回の値と違う場合それなりの補正を掛ける
		int nTotalValue = tOffsetValue + nCourseValue;
		
		// When a previous total is passed (anything but -1) and tOffsetValue plus nCourseValue
		// differs from it, the unit's time of day in seconds is multiplied by that total minus one
		// and converted to a time. If that time's seconds field exceeds the span's seconds, one
		// unit is taken back. The offset affects only this comparison, not the returned value.
		if (tOldTotalValue != -1) {
			if (nTotalValue != tOldTotalValue) {
				int nUnixtime = (int)_tCmpMinute.TimeOfDay.TotalSeconds;
				nUnixtime *= nTotalValue - 1;
				DateTime cNodeTime = GetStandardDateTimeInstance(nUnixtime);
				if (cNodeTime.Second > absSeconds) {
					nCourseValue--;
					nCourseValue = Mathf.Clamp(nCourseValue, 0, _tLimit);
				}
			}
		}
		
		// The result is always clamped into 0.._tLimit.
		return Mathf.Clamp(nCourseValue, 0, _tLimit);
	}

	// 浮動小数点の計算誤差対策
	public static bool SafeEquals(float self, float obj, float threshold)
	{
		// The comparison is inclusive: a difference exactly equal to threshold counts as equal,
		// and a negative threshold makes every pair unequal.
		return( Mathf.Abs(self - obj) <= threshold );
	}

	// 指定した数値から、製作した城塞のIDを返す
	public static string GetCastleTextureFileName(int tLevel)
	{
		string tFileName = string.Empty;

		// Zero-pads to at least four digits: 7 gives "0007", 12345 stays "12345", and -7 gives
		// "-0007".
		string tFortLevel = string.Format("{0:D4}", tLevel);
		
		tFileName = tFileName + tFortLevel;

		return tFileName;
	}

	//Resource/.../Castle配下の城塞画像をゲットする関数
	public static Texture2D GetCastleTexture(int tLevel)
	{
		string tPicIndex = PN_CommonUtility.GetCastleTextureFileName(tLevel);

		// Loads the texture named "@" plus the padded level, so level 3 loads "@0003"; the as-cast
		// yields null if the result is not a Texture2D.
		Texture2D tCastleTexture = PN_Resources.Load("Sprites/@Castle", "@" + tPicIndex, typeof(Texture2D)) as Texture2D;

		return tCastleTexture;
	}


	public static string GetBattleTypeIconTextureName(int tType)
	{
		// Types are 1-based: 1 maps to the first icon name and 4 to the last. Anything outside
		// 1..4 logs a warning and returns an empty string, and the warning shows the decremented
		// value, so type 5 logs 4.
		tType--;
		string[] ArType = {"icon_type_balance",
						   "icon_type_guard", 
						   "icon_type_sky", 
						   "icon_type_shooting"};

		string tTextureName = string.Empty;

		int SearchMax = ArType.Length;

		if (RangeEqualOn(0f, (float)tType, SearchMax - 1) == false) {
			Debug.LogWarning("battleTypeIcon Index is invalid. TypeNum is" + tType);
			return tTextureName;
		}

		tTextureName = ArType[tType];
	
		return tTextureName;
	}

	// 区間内絶対判定(_tMin <= _tNow <= _tMax)
	public static bool RangeEqualOn(float _tMin, float _tNow, float _tMax)
	{
		// Both bounds are inclusive; the segment tests use this to accept parameters exactly 0 or
		// 1.
		if (_tMin <= _tNow && 
		    _tMax >= _tNow){
			return(true);
		}
		return(false);
	}

	// 区間内絶対判定(_tMin < _tNow < _tMax)
	public static bool RangeEqualOff(float _tMin, float _tNow, float _tMax)
	{
		// Both bounds are exclusive, so a value equal to either bound returns false.
		if (_tMin < _tNow && 
		    _tMax > _tNow){
			return(true);
		}
		return(false);
	}

	// 2乗を戻す
	public static float Sqr(float _f)
	{
		return(_f * _f);
	}
	
	// 線形2乗加速移動
	// 2乗であるのは、終わりに向かっていく特有の加速移動
	public static float LeapAccel(float _tMin, float _tMax, float _tRate)
	{
		// Squaring the rate makes motion start slowly and speed up: rate 0.5 covers a quarter of
		// the way. Mathf.Lerp clamps its t to 0..1, so any rate beyond ±1 lands on _tMax.
		return(Mathf.Lerp(
					_tMin,
					_tMax,
					Sqr(_tRate)));
	}
		
	// _tMin <= _tNow <= _tMaxのローリング
	public static int WrapAround(int min, int now, int max)
	{
		// This is not a modulo: any value above max jumps to min and any value below min jumps to
		// max. With 0..3, both 4 and 10 give 0 and -5 gives 3, so it suits stepping by one.
		if (now > max) {
			return(min);
		}
		if (now < min) {
			return(max);
		}
		return(now);
	}

	// Vectorの外積を戻す
	public static float Vector2DCcW(Vector2 _tVec0, Vector2 _tVec1)
	{
		// Z component of the 2D cross product: positive when _tVec1 turns counter-clockwise from
		// _tVec0 and zero when they are parallel; (1,0) and (0,1) give 1.
		return(_tVec0.x * _tVec1.y - _tVec0.y * _tVec1.x);
	}
	
	// 直線に対する補間値の計算(交差計算用)
	public static bool CalcLerpLineToLine2D(ref float _tOutLerpA, ref float _tOutLerpB, Vector2 lpLineAS, Vector2 lpLineAE, Vector2 lpLineBS, Vector2 lpLineBE)
	{
		// 行列式の作成
		Vector2 vA = lpLineAE - lpLineAS;
		Vector2 vB = lpLineBE - lpLineBS;
		// An exact zero determinant means parallel lines or a zero-length segment; the out
		// parameters are left untouched and false is returned.
		float det = Vector2DCcW(vA, vB);
		if (det == 0.0f) { return(false); }
		det = 1.0f / det;
		Vector2 vNow = lpLineAS - lpLineBS;
		// 行列式の計算
		float retA = Vector2DCcW(vB, vNow);
		// Cramer's rule on As + a·vA = Bs + b·vB. Example: A from (0,0) to (2,0) and B from (1,-1)
		// to (1,1) give det 4, vNow (-1,1), a = 2/4 = 0.5 and b = 0.5, meeting at (1,0).
		retA *= det;
		float retB = Vector2DCcW(vA, vNow);
		retB *= det;
		// 出力
		_tOutLerpA = retA;
		_tOutLerpB = retB;
		return(true);
	}
	
	// 線同士の交差判定
	public static bool CollisionLineToLine2D(Vector2 _tV0S, Vector2 _tV0E, Vector2 _tV1S, Vector2 _tV1E, ref Vector2 vIntersection)
	{
		float rA = 0.0f;
		float rB = 0.0f;
		// The crossing lies on both segments only if both parameters fall in 0..1; touching at an
		// endpoint counts. On failure, vIntersection keeps whatever it held.
		bool result = CalcLerpLineToLine2D(ref rA, ref rB, _tV0S, _tV0E, _tV1S, _tV1E);
		if (result == false) {
			return(false);
		}
		if (RangeEqualOn(0.0f, rA, 1.0f) == false) {
			return(false);
		}
		if (RangeEqualOn(0.0f, rB, 1.0f) == false) {
			return(false);
		}
		// The point is taken along the first segment, using its parameter.
		vIntersection = Vector2.Lerp(_tV0S, _tV0E, rA);
		return(true);
	}
	
	// 線と矩形の衝突判定
	public static int CollisionLineToRect(Vector2 _tBegin, Vector2 _tEnb, Rect _tRect, ref Vector2 _tIntersection)
	{
		// vS and vE are reused for each edge. Edges are tested top (yMax), bottom, left and right,
		// and the first hit wins with codes 4, 3, 1 and 2; 0 means no edge is crossed. A line
		// crossing two edges reports only the earlier one in this order, with that edge's point in
		// _tIntersection.
		Vector2 vS; 
		vS = new Vector2();
		Vector2 vE; 
		vE = new Vector2();
		bool result = false;
		// 上で衝突
		vS.x = _tRect.xMin;
		vS.y = _tRect.yMax;
		vE.x = _tRect.xMax;
		vE.y = _tRect.yMax;
		result = CollisionLineToLine2D(_tBegin, _tEnb, vS, vE, ref _tIntersection);
		if (result == true) {
			return(4);
		}
		// 下で衝突
		vS.x = _tRect.xMin;
		vS.y = _tRect.yMin;
		vE.x = _tRect.xMax;
		vE.y = _tRect.yMin;
		result = CollisionLineToLine2D(_tBegin, _tEnb, vS, vE, ref _tIntersection);
		if (result == true) {
			return(3);
		}
		// 左で衝突
		vS.x = _tRect.xMin;
		vS.y = _tRect.yMin;
		vE.x = _tRect.xMin;
		vE.y = _tRect.yMax;
		result = CollisionLineToLine2D(_tBegin, _tEnb, vS, vE, ref _tIntersection);
		if (result == true) {
			return(1);
		}
		// 右で衝突
		vS.x = _tRect.xMax;
		vS.y = _tRect.yMin;
		vE.x = _tRect.xMax;
		vE.y = _tRect.yMax;
		result = CollisionLineToLine2D(_tBegin, _tEnb, vS, vE, ref _tIntersection);
		if (result == true) {
			return(2);
		}
		return(0);
	}

	/// <summary>
	/// サロゲートが含まれているかをチェックする
	/// </summary>
	/// <returns><c>true</c>, if include surrogate string was ised, <c>false</c> otherwise.</returns>
	/// <param name="compare">Compare.</param>
	public static bool IsIncludeSurrogateString(string tCompare)
	{	
		// Null and empty strings contain no pair.
		if (tCompare == null) {
			return false;
		}
		
		int tLen = tCompare.Length;
		
		if (tLen == 0) {
			return false;
		}
		
		// The loop stops one short of the end because each high surrogate is checked against the
		// next char. A lone high or low surrogate is not reported, while any character outside the
		// Basic Multilingual Plane, stored as a high-low pair, returns true.
		for (int i = 0; i < tLen - 1; ++i) {
			char tCharLower = tCompare[i];
			if (0xD800 <= tCharLower && tCharLower <= 0xDBFF) {
				char tCharUpper = tCompare[i + 1];
				if (0xDC00 <= tCharUpper && tCharUpper <= 0xDFFF) {
					return true;
				}    
			}
		}     

		return false;
	}
	#region Private

	private static void OnFlashDelegate(UnityEngine.Object tObject)
	{
		// The object argument is ignored; setting the shared flag releases IE_PlayFlash's wait.
		mFlashFinished = true;
	}

	/// <summary>
	/// Copies each non-null section of a server save bundle into its static holder, and absent
	/// sections leave current values untouched. Deck names are applied before the deck contents
	/// further down.
	/// </summary>
	public static void UpdatePN_P_Datas(PN_NetCommonSaveModels tSaveModels)
	{
		if (tSaveModels == null)
		{
			return;
		}
		
		if(tSaveModels.Player_Quest != null)
		{
			PN_P_QuestData.SetNetDataByPart(tSaveModels.Player_Quest);
		}
		if(tSaveModels.Player_Area != null)
		{
			PN_P_AreaData.SetNetDataByPart(tSaveModels.Player_Area);
		}
		if(tSaveModels.Player_Stage != null)
		{
			PN_P_StageData.SetNetDataByPart(tSaveModels.Player_Stage);
		}
		if(tSaveModels.Player_Mission != null)
		{
			PN_P_MissionData.SetNetDataByPart(tSaveModels.Player_Mission);
		}
		if (tSaveModels.Player_Deck_Information != null)
		{
			PN_P_DeckData.SetNetDeckNameByPart(tSaveModels.Player_Deck_Information);
		}
		if (tSaveModels.Player_Specificability != null)
		{
			PN_P_CastleData.SetNetDataByPart(tSaveModels.Player_Specificability);
		}
		// For Player, Player_Status and Player_Login only the first element is read.
		if (tSaveModels.Player != null)
		{
			//プレイヤーのデータを更新
			PN_Player.playerId = tSaveModels.Player[0].id;
			PN_Player.playerName = tSaveModels.Player[0].name;
			PN_Player.playerLevel = tSaveModels.Player[0].level;
			PN_Player.serverPlayerLife = tSaveModels.Player[0].quest_energy;
			PN_Player.playerAura = tSaveModels.Player[0].raid_energy;
			PN_Player.playerMoney = tSaveModels.Player[0].game_money;
			PN_Player.playerOrb = tSaveModels.Player[0].real_money;
			PN_Player.playerSocialPoint = tSaveModels.Player[0].social_point;
			PN_Player.questEnergyLastUsedTime = tSaveModels.Player[0].quest_energy_last_used_time;
		}
		
		if (tSaveModels.Player_Status != null)
		{
			PN_Player.activePlayerFortressId = tSaveModels.Player_Status[0].active_player_fortress_id;
			PN_Player.currentDeckNo = tSaveModels.Player_Status[0].active_player_deck_group_number;
			PN_Player.icon_graphic_id = tSaveModels.Player_Status[0].icon_graphic_id;
			PN_Player.icon_graphic_type = tSaveModels.Player_Status[0].icon_graphic_type;
			PN_Player.invite_player_id = tSaveModels.Player_Status[0].invite_player_id;
			PN_Player.invite_count = tSaveModels.Player_Status[0].invite_count;
			PN_Player.invite_code = tSaveModels.Player_Status[0].invite_code;
		}
		
		if (tSaveModels.Player_Fortress != null)
		{
			PN_P_FortressData.SetNetDataByPart(tSaveModels.Player_Fortress);
		}
		
		if (tSaveModels.Player_Monster != null)
		{
			PN_P_MonsterData.SetNetDataByPart(tSaveModels.Player_Monster);
		}
		
		if(tSaveModels.Player_Deck != null)
		{
			PN_P_DeckData.SetNetDataByPart(tSaveModels.Player_Deck);
		}
		
		if(tSaveModels.Player_Item != null)
		{
			Debug.Log("****************** PN_P_ItemData Update ******************");
			PN_P_ItemData.SetNetDataByPartOfPlayerItem(tSaveModels.Player_Item);
		}
		
		if(tSaveModels.Player_UnlockFactor != null)
		{
			PN_P_UnlockFactor.SetNetDataByPart(tSaveModels.Player_UnlockFactor);
		}
		if(tSaveModels.Player_Tutorial != null)
		{
			PN_TutorialManager.Instance.SetNetDataForTutorial(tSaveModels.Player_Tutorial);
		}

		if (tSaveModels.Player_Login != null)
		{
			PN_Player.totalLoginCount = tSaveModels.Player_Login[0].total_login_count;
			PN_Player.continualLoginCount = tSaveModels.Player_Login[0].continual_login_count;
			PN_Player.lastLoginDate = tSaveModels.Player_Login[0].last_login_date;
			PN_Player.createdAt = tSaveModels.Player_Login[0].created_at;
			PN_Player.updatedAt = tSaveModels.Player_Login[0].updated_at;
		}		

		//ここでフリー時間取得
		if (PN_Player.Quest_Energy_Free_Period_Time == 0)
		{
			// The free-period time is taken from the bundle only while the stored value is 0, so
			// the first nonzero value received stays for later calls. This runs even when every
			// section above is null.
			PN_Player.Quest_Energy_Free_Period_Time = tSaveModels.Quest_Energy_Free_Period;
		}
	}

	/// <summary>
	/// 空文字かどうかを判定する
	/// </summary>
	/// <returns><c>true</c>, if empty text was ised, <c>false</c> otherwise.</returns>
	/// <param name="text">nullの場合はtrue 文字列が存在しない場合はtrue 正常な文字列はfalse</param>
	public static bool IsEmptyText(string tText)
	{
		if (tText == null) {
			return true;
		}

		// \S+ finds any non-whitespace character, so "", "   " and tab-only text count as empty,
		// while " a " does not.
		System.Text.RegularExpressions.Regex invalidStringRegularExpression = new System.Text.RegularExpressions.Regex(@"\S+");
		return !invalidStringRegularExpression.IsMatch(tText);
	}

	/// <summary>
	/// 利用不可の文字があるかどうかを判定する
	/// </summary>
	/// <returns><c>true</c>, if invalid string was ised, <c>false</c> otherwise.</returns>
	/// <param name="text">非常識な文字が入っている場合はtrue 入っていない場合はfalse</param>
	public static bool IsInvalidString(string tText)
	{
		// Matches a backslash or a double quote anywhere in the text. IsInvalidName calls this
		// only after IsEmptyText has ruled out null.
		System.Text.RegularExpressions.Regex invalidStringRegularExpression = new System.Text.RegularExpressions.Regex(@"[\\""]+");
		return invalidStringRegularExpression.IsMatch(tText);
	}

	/// <summary>
	/// 名前が非正規か判定する
	/// </summary>
	/// <returns><c>true</c>, if invalid string was ised, <c>false</c> otherwise.</returns>
	/// <param name="text">非常識な文字が入っている場合はtrue 入っていない場合はfalse</param>
	public static bool IsInvalidName(string tText)
	{
		int tErrorCode;
		
		// The error code is discarded.
		return IsInvalidName(tText, out tErrorCode);
	}
	
	/// <summary>
	/// 名前が非正規か判定する
	/// </summary>
	/// <returns><c>true</c>, if invalid string was ised, <c>false</c> otherwise.</returns>
	/// <param name="text">非常識な文字が入っている場合はtrue 入っていない場合はfalse</param>
	public static bool IsInvalidName(string tText, out int tErrorCode)
	{
		// Checks run in the order empty, surrogate, then forbidden characters, and the first
		// failure sets the code. "  " gives mEmptyStringErrorCode, a text containing a double
		// quote gives mInvalidStringErrorCode, and "abc" returns false with -1.
		if( IsEmptyText(tText) )
		{
			tErrorCode = mEmptyStringErrorCode;
			return true;
		}
		
		if( IsIncludeSurrogateString(tText) )
		{
			tErrorCode = mInvalidStringErrorCode;
			return true;
		}
		
		if( IsInvalidString(tText) )
		{
			tErrorCode = mInvalidStringErrorCode;
			return true;
		}
		
		tErrorCode = -1;
		return false;
	}

	/// <summary>
	/// 利用不可文字列チェック
	/// </summary>
	/// <returns><c>true</c>, if invalid name window was opened, <c>false</c> otherwise.</returns>
	/// <param name="text">Text.</param>
	public static bool IsOpenInvalidNameWindow(string tText)
	{
		int tErrorCode;
		
		if(IsInvalidName(tText, out tErrorCode))
		{
			// Shows an alert carrying the code from IsInvalidName; returning true tells the caller
			// the window is open.
			PN_UI_ErrorWindow tErrorWindow = PN_SceneManager.GetPlayScreen().AddView<PN_UI_ErrorWindow>("AlertWindow");
			tErrorWindow.Initialize(tErrorCode, "Invalid Text");
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// 文字列が最大値をオーバーしているかチェックする
	/// </summary>
	/// <returns><c>true</c>, if invalid string length was ised, <c>false</c> otherwise.</returns>
	public static bool IsInvalidStringLength(string tText, int tMax)
	{
		return IsInvalidStringLength (tText, 0, tMax);
	}
	
	/// <summary>
	/// 文字列が最小値と最大値の間にあるかチェックする
	/// </summary>
	/// <returns><c>true</c>, if it's a invalid string length, <c>false</c> otherwise.</returns>
	public static bool IsInvalidStringLength(string tText, int tMin, int tMax )
	{
		// The range is inclusive and counts UTF-16 chars, so a surrogate pair counts as 2. With
		// 0..10, an 11-char text is invalid and a 10-char text is not.
		return (tMin > tText.Length) || (tMax < tText.Length);
	}
	
	/// <summary>
	/// 文字列が最大値をオーバーしているかのチェックとエラーの表示
	/// </summary>
	/// <returns><c>true</c>, if string length error window was opened, <c>false</c> otherwise.</returns>
	/// <param name="text">Text.</param>
	public static bool IsOpenStringLengthErrorWindow(string tText, int tMax, int tErrorCode)
	{
		// A minimum of 0 means only an over-long text fails.
		return IsOpenStringLengthErrorWindow (tText, 0, tMax, tErrorCode );
	}
	
	/// <summary>
	/// 文字列が最小値と最大値の間にあるかチェックとエラーの表示
	/// </summary>
	/// <returns><c>true</c>, if string length error window was opened, <c>false</c> otherwise.</returns>
	/// <param name="text">Text.</param>
	public static bool IsOpenStringLengthErrorWindow(string tText, int tMin, int tMax, int tErrorCode)
	{
		if(IsInvalidStringLength(tText, tMin, tMax))
		{
			PN_UI_ErrorWindow tErrorWindow = PN_SceneManager.GetPlayScreen().AddView<PN_UI_ErrorWindow>("AlertWindow");
			tErrorWindow.Initialize(tErrorCode, "Invalid Text");
			return true;
		}
		return false;
	}

	public static string GetBoostIconFileName(int tID)
	{
		// Indexed by tID - 1: ID 1 gives "soul" and 12 gives "castle", and several names repeat.
		// Valid IDs are 1..12.
		string[] tFileNameArray = new string[]
		{
			"soul",
			"monster",
			"time",
			"gold",
			"EXP",
			"monster",
			"EXP",
			"sp",
			"gold",
			"luck",
			"time",
			"castle",
		};

		Debug.Log ("tFileName = " + tFileNameArray [tID - 1]);

		return tFileNameArray [tID - 1];
	}

	/// <summary>
	/// 有効な塔攻めイベント情報を返す
	/// </summary>
	public static System.Collections.Generic.List<PN_M_Event_TowerDefence> GetCurrentTDEvent()
	{
		// Local now is converted to Unix seconds and compared with each event's inclusive start
		// and end stamps.
		int serverUnixTime = GetUnixTime (DateTime.Now);

		System.Collections.Generic.List<PN_M_Event_TowerDefence> tTDList = new System.Collections.Generic.List<PN_M_Event_TowerDefence> ();
		// The list stays empty until the tutorial is finished.
		if (PN_TutorialManager.Instance.isTutorialFinished == false) {
			return tTDList;
		}
		// Master-list order is kept, and entries with enable_flag false are skipped.
		foreach(PN_M_Event_TowerDefence item in PN_M_Event_TowerDefence.list){
			if(item.enable_flag == false) {
				continue;
			}
			if(item.start_unixtime <= serverUnixTime && serverUnixTime <= item.end_unixtime){
				tTDList.Add(item);
			}
		}

		return tTDList;
	}

	/// <summary>
	/// 塔攻めイベント詳細情報を返す
	/// </summary>
	public static System.Collections.Generic.List<PN_M_EventTowerDefenceDetail> GetTDEventDetailData(int tGroupId)
	{
		System.Collections.Generic.List<PN_M_EventTowerDefenceDetail> tReturnValue = new System.Collections.Generic.List<PN_M_EventTowerDefenceDetail>();
		// Collects every detail whose campaign_id equals tGroupId; the list is empty when none
		// match.
		foreach(PN_M_EventTowerDefenceDetail item in PN_M_EventTowerDefenceDetail.list){
			if(item.campaign_id == tGroupId)
			{
				tReturnValue.Add(item);
			}
		}
		return tReturnValue;
	}
	#endregion Private

	public static void SendMail(string tTo, string tSubject, string tBody)
	{
		// The address goes through EscapeUriString, which leaves characters such as @ as they are.
		// Subject and body use EscapeDataString, so &, ? and spaces are percent-encoded and cannot
		// break the query string.
		UnityEngine.Application.OpenURL(
			"mailto:" + Uri.EscapeUriString(tTo) +
			"?subject=" + Uri.EscapeDataString(tSubject) +
			"&body=" + Uri.EscapeDataString(tBody)
			);
	}
}

public class PN_CustomzeNotifyExistDisc {
	/// <summary>
	/// Lookup key for GetData, matching dialogs registered for this scene.
	/// </summary>
	public PN_SceneManager.SCENE mScene;
}
/// <summary>
/// Lookup key for GetDataFromId: Id is compared with the dialog data's id, and Remove false stops
/// RemoveRunTimeData from removing the entry found.
/// </summary>
public class PN_CustomzeNotifyExistidDisc {
	public bool Remove;
	public int Id;
}
/// <summary>
/// One queued dialog: the server data, the scene it belongs to, and an enable flag that AddData
/// sets true.
/// </summary>
public class PN_CustomizeDlgData {
	public bool mEnableDlg;
	public PN_SceneManager.SCENE mScene;
	public PN_NetCustomizeDlgParts mData;
}
public class PN_CustomzeNotifyDataManager
{
	private List<PN_CustomizeDlgData> mArData = new List<PN_CustomizeDlgData>();
	/// <summary>
	/// Every lookup sets this true, and GetDataFromId clears it when the key's Remove is false.
	/// </summary>
	private bool mEnableRemove;
	/// <summary>
	/// Holds the last entry found by GetData or GetDataFromId, which IsNotify and RemoveRunTimeData
	/// act on. A failed lookup or RemoveAllData leaves it unchanged.
	/// </summary>
	private PN_CustomizeDlgData mData;
	
	private PN_SceneManager.SCENE mNextScene;
	public PN_SceneManager.SCENE NextScene { get { return mNextScene; } }

	public void SetUpNextSceneFromString(string tSceneName)
	{
		float tSceneValue = 0;
		// The text is parsed as a float and then truncated, so "3" and "3.9" both give Gacha.
		// Unparsable text, and any number without a case, gives Non.
		if( float.TryParse (tSceneName, out tSceneValue) == false)
		{
			
			mNextScene = PN_SceneManager.SCENE.Non;
			
			return;
		}
		
		int iScene = (int)tSceneValue;
		
		switch(iScene)
		{
		case 1: mNextScene = PN_SceneManager.SCENE.Title;
			break;
		case 2: mNextScene = PN_SceneManager.SCENE.MyFarm;
			break;
		case 3: mNextScene = PN_SceneManager.SCENE.Gacha;
			break;
		case 4: mNextScene = PN_SceneManager.SCENE.Deck;
			break;
		case 5: mNextScene = PN_SceneManager.SCENE.Fusion;
			break;
		case 6: mNextScene = PN_SceneManager.SCENE.Friend;
			break;
		case 7: mNextScene = PN_SceneManager.SCENE.Shop;
			break;
		case 8: mNextScene = PN_SceneManager.SCENE.Privilege;
			break;
		case 16: mNextScene = PN_SceneManager.SCENE.Campaign;
			break;	
		default:
			mNextScene = PN_SceneManager.SCENE.Non;
			break;
		}
	}
	
	public void RemoveRunTimeData()
	{
		// Removes the last selected entry only if the most recent lookup allowed it. If that entry
		// is already gone, or mData is null, List.Remove just returns false.
		if(mEnableRemove == false)
			return;
		mArData.Remove(mData);
	}
	public void RemoveAllData()
	{	
		// mData is kept, so Data may still return an entry that is no longer in the list.
		mArData.Clear();
		mNextScene = PN_SceneManager.SCENE.Non;
	}
	public void AddData(PN_NetCustomizeDlgParts _tData, PN_SceneManager.SCENE _tScene)
	{
        if (mArData == null)
        {
            return;
	}

		// Null data is ignored. Duplicates are not checked, so adding the same data twice gives
		// two entries.
		if (_tData == null)
		{
			return;
		}
		
		PN_CustomizeDlgData tData = new PN_CustomizeDlgData();
		tData.mData = _tData;
		tData.mScene = _tScene;
		tData.mEnableDlg = true;
		
		mArData.Add(tData);
	}
	public PN_CustomizeDlgData Data { get { return mData; } }
	
	private bool IsExistDataSimple(ref PN_CustomzeNotifyExistDisc _tData1, PN_CustomizeDlgData _tData2)
	{
		if(_tData2 == null)
			return false;
		// Matches on scene alone; the ref parameter is only read.
		if(_tData1.mScene != _tData2.mScene)
			return false;
		return true;
	}
	private bool IsExistDataSimpleFromId(ref PN_CustomzeNotifyExistidDisc _tData1, PN_CustomizeDlgData _tData2)
	{
		if(_tData2 == null)
			return false;
		if(_tData2.mData == null)
			return false;
		if(_tData1.Id != _tData2.mData.id)
			return false;
		return true;
	}
	public PN_CustomizeDlgData GetData(ref PN_CustomzeNotifyExistDisc _tData)
	{	
		// Returns the first enabled entry for the scene in insertion order and also stores it in
		// mData. When nothing matches, mData keeps its earlier value but removal is still enabled.
		mEnableRemove = true;
		foreach(PN_CustomizeDlgData tData in mArData)
		{
			if(IsExistDataSimple(ref _tData, tData) == false)
				continue;
			if(tData.mEnableDlg == false)
				continue;
			
			mData = tData;
			return mData;
		}
		return null;
	}
	public PN_CustomizeDlgData GetDataFromId(ref PN_CustomzeNotifyExistidDisc _tData)
	{
		mEnableRemove = true;
		foreach(PN_CustomizeDlgData tData in mArData)
		{			
			if(IsExistDataSimpleFromId(ref _tData, tData) == false)
				continue;
			if(tData.mEnableDlg == false)
				continue;
			// A key with Remove false disables RemoveRunTimeData for this selection.
			if(_tData.Remove == false)
				mEnableRemove = false;
			
			mData = tData;
			return mData;
		}
		return null;
	}
	public static string GetPrefsKey(int _tIndex)
	{
		// PlayerPrefs key per dialog id, so id 5 gives "customDlg5"; IsNotify writes 0 there the
		// first time the id is seen.
		string tKey = "customDlg" + _tIndex;
		return tKey;
	}
	public static string GetPrefsTimerKey(int _tIndex)
	{
		string tKey = "customDlgTimer" + _tIndex;
		return tKey;
	}
	
	private bool IsTimeEnable()
	{
		return false;
	}
	private bool IsEscapeNotify(PN_CustomizeDlgData tData)
	{
		if(tData == null)
			return false;
		
		int tCount = PN_Work.CustomDlgIdArray.Count;
		if(tCount == 0)
		{
			PN_Work.CustomDlgIdArray.Add(tData.mData.id);
			return true;
		}
		
		foreach(int tId in PN_Work.CustomDlgIdArray)
		{
			if(tId != tData.mData.id)
				continue;
			return false;
		}
		
		PN_Work.CustomDlgIdArray.Add(tData.mData.id);
		return true;
	}
	private bool IsShowDlgFromTime()
	{
		// Deletes the timer key for the current selection and always returns true, so IsNotify
		// never stops at this step. mData must already be set by a lookup.
		string tKey = GetPrefsTimerKey(mData.mData.id);
		PlayerPrefs.DeleteKey(tKey);

		return true;
	}
	
	public bool IsNotify(ref PN_CustomzeNotifyExistDisc _tData)
	{
		// GetData fills mData first, then the shared test runs with the stored checkbox value
		// honoured.
		if(GetData(ref _tData) == null)
			return false;
		return IsNotify(ref mData, true);
	}
	public bool IsNotify(ref PN_CustomzeNotifyExistidDisc _tData)
	{
		// Passes false, so a stored value of 1 does not suppress a dialog found by id.
		if(GetDataFromId(ref _tData) == null)
			return false;
		return IsNotify(ref mData, false);
	}
	
	/// <summary>
	/// Always called with mData, so _tData and mData are the same entry here. The first time an id
	/// is seen, 0 is written and the dialog shows. After that, a stored 1 with bCheckBox suppresses
	/// it; otherwise it shows again only if repeat_flag is set. Example: an id seen before with 0
	/// stored and repeat_flag false returns false.
	/// </summary>
	private bool IsNotify(ref PN_CustomizeDlgData _tData, bool bCheckBox)
	{
		if (_tData.mData == null)
		{
			return false;
		}

		if(IsShowDlgFromTime() == false)
			return false;

		string tKey = GetPrefsKey(_tData.mData.id);
		if (PlayerPrefs.HasKey(tKey) == false)
		{
			// Marks the id as seen with value 0; nothing in this class writes 1.
			PlayerPrefs.SetInt(tKey, 0);
			return true;
		}
		
		int tNotify = PlayerPrefs.GetInt(tKey);
		if (tNotify == 1 && bCheckBox == true)
		{
			return false;
		}
		
		if (mData.mData.repeat_flag == false)
		{
			return false;
		}
		return true;
	}
}
