/*
 * Wraps the ADX audio manager. LoadCueSheet registers the ACF and cue sheets listed in the saved
 * download list, and FreeCueSheet removes them. The BGM, SE, jingle and CV methods look a number
 * up in a PN_P_SoundADXData table and scale the entry's volume by the player's setting. They then
 * play the cue by its category-prefixed file name, tagged "bgm" or "se" so that tag-wide stop and
 * mute reach it. BGM state lives in the static fields mBGM, mBGM_Fade and mBGMNumber, which play,
 * cross-fade, pause and stop all share; a cross-fade finishes only when the OnStop callback moves
 * the incoming track into mBGM.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// ADX用のサウンド管理クラスのラッパー
/// </summary>
public class PN_SoundADX
{
	public enum BGM
	{
		Lose = 1,
		Win = 2,
		Opening = 3,
		Home = 4,
		Boss = 5,
		Giant = 6,
		Forest = 7,
		Snowfield = 8,
		Waterfall = 9,
		Remains = 10,
		Lake_which_burns = 11,
		Gacha_Fusion = 12,
		Unknown = -1
	}

	public enum CV
	{
		Last_round = 1,
		Round_start = 2,
		Round_clear = 3,
		Quest_clear = 4,
		Login_bonus = 5,
		Lucky = 6,
		Weapon_ready = 7,
		Stand_by = 8,
		Max_level = 9,
		Level_up = 10,
		Monster_get = 11,
		Rank_up = 12,
		Limit_break = 13,
		Evolution = 14,
		Lets_go = 15,
		Funya = 16,
		Continue = 17,
		One_minute_left = 18,
		One_minute = 19,
		Fight = 20,
		Go = 21,
		Hurry_Up = 22,
		Nice = 23,
		Get_friends = 24,
		Watch_out = 25,
		Victory = 26,
		Kong_latrituration = 27,
		Go_ugo_ugo_u = 28,
		Rettsubattoru = 29,
		Giant_of_thousand_years = 30,
		Nya = 31,
		Redigo = 32,
		Wow = 33,
		Power_up = 34,
		Great = 35,
		Oh_no = 36,
		Sollevik = 37,
		Link_with_fun = 38,
		Good_luck = 39,
		We_did_it = 40,
		Omedeto = 41,
		ShotOK = 42,
		CallHelp = 43,
		Miracle = 44,
		Special = 45,
		Sollevik2 = 46,
		Help01 = 47,
		Help02 = 48,
		Help03 = 49,
		CountDown10 = 50,
		CountDown09 = 51,
		CountDown08 = 52,
		CountDown07 = 53,
		CountDown06 = 54,
		CountDown05 = 55,
		CountDown04 = 56,
		CountDown03 = 57,
		CountDown02 = 58,
		CountDown01 = 59,
		Boss = 60,
		HP50p = 61,
		RareGet = 62,
		Login01 = 63,
		Login02 = 64,
		Login03 = 65,
		Login04 = 66,
		Login05 = 67,
		Level_up2 = 68,
		Unknown = -1
	}

	/// <summary>
	/// This JINGLE starts at 1, while PN_Sound.JINGLE counts from 0 as positions in a file name
	/// array, so values of the two enums cannot be swapped.
	/// </summary>
	public enum JINGLE
	{
		Completion_of_the_synthesis_success = 1,
		Completion_of_the_synthesis_a_great_success = 2,
		JNG_003_BOSS = 3,
		Unknown = -1
	}

	/// <summary>
	/// SE values are not contiguous: they step by 10 from 10 to 800, then by 1 up to 807.
	/// </summary>
	public enum SE
	{
		Open_sound = 10,
		Window_slide = 20,
		Window_deployment = 30,
		Aura = 40,
		Count_roll = 50,
		Base_sudden_acceleration1 = 60,
		Base_sudden_acceleration2 = 70,
		Base_sudden_acceleration3 = 80,
		Base_sudden_acceleration4 = 90,
		Base_sudden_acceleration6 = 100,
		Base_sudden_acceleration7 = 110,
		Base_sudden_acceleration8 = 120,
		Skill_base_fire1 = 130,
		Skill_base_fire2 = 140,
		Skill_base_fire3 = 150,
		Skill_base_fire4 = 160,
		Skill_base_fire6 = 170,
		Skill_base_fire7 = 180,
		Skill_base_fire8 = 190,
		Damage_to_azcans_base = 200,
		Gold_acquisition = 210,
		Splash = 220,
		Score_count_up = 230,
		Stamp = 240,
		Large_explosion = 250,
		Small_blow = 260,
		Large_blow = 270,
		Charge_completion = 280,
		Large_thrust = 290,
		Enemy_death = 300,
		Enemy_summons = 310,
		Throwing_large = 320,
		Bustling = 330,
		Full_of_light = 340,
		Seoul_lv_flare_up = 350,
		Tap_button_cancel = 360,
		Button_tap_decision = 370,
		Button_tap_General = 380,
		Machine_running = 390,
		Ally_death = 400,
		Ally_summons = 410,
		Unit_up_down = 420,
		Unit_insertion = 430,
		Unit_deployment = 440,
		Lever = 450,
		Level_up = 460,
		Honoo_on_jet = 470,
		Honoo_on_firing = 480,
		Billing_currency_consumption = 490,
		Bite = 500,
		Skill_base_fire5 = 510,
		Base_sudden_braking = 520,
		Base_sudden_braking5 = 530,
		Base_sudden_acceleration5 = 540,
		Base_running2 = 550,
		Sound_base_damage_azcans5 = 560,
		Emphasis = 570,
		Rebirth = 580,
		Summons = 590,
		Ascension_giant = 600,
		Ascension_friend = 610,
		Blow_medium = 620,
		Throwing_small = 630,
		Thrust_small = 640,
		Explosion = 650,
		Display = 660,
		Magic_attack2 = 670,
		Giant_death = 680,
		Stage_Appear = 690,
		Enemy_Fortress_Destory = 700,
		Round_Clear = 710,
		Unit_Move = 720,
		Limit_Count = 730,
		Fortress_Smoke = 740,
		Start_Unit_Appear = 750,
		Mission_Start = 760,
		Start_Enmey_Move = 770,
		Fortress_Levelup = 780,
		Round_Start2 = 790,
		Boss_Attack = 800,
		Boss_Attack2 = 801,
		Critical = 802,
		Gacha1 = 803,
		Gacha2 = 804,
		Gacha3 = 805,
		Gacha4 = 806,
		Gacha5 = 807
	}

	/// <summary>
	/// リザルト演出で使うキュー番号
	/// </summary>
	public static class CUE_ID
	{
		/// <summary>
		/// These alias SE.Score_count_up (230) and BGM.Lose (1) as ints, so the first goes to
		/// PlaySE and the second to PlayBGM.
		/// </summary>
		public const int RESULT_BONUS01 = (int)SE.Score_count_up;
		public const int RESULT_BONUS_BGM = (int)BGM.Lose;
	}

	/// <summary>
	/// Number of the track in mBGM, or -1 after StopBGM. PlayBGM compares it to skip restarting the
	/// same track, and SetBGMVolume uses it as the key into PN_P_SoundADXData.bgm.
	/// </summary>
	public static int mBGMNumber = -1;

	/// <summary>
	/// These equal SE.Tap_button_cancel (360), SE.Button_tap_decision (370) and
	/// SE.Button_tap_General (380), so they can be passed straight to PlaySE.
	/// </summary>
	public const int Cancel = 360;
	public const int OK = 370;
	public const int Click = 380;

	/// <summary>
	/// mBGM is the current track. During a cross-fade it is null and the incoming track sits in
	/// mBGM_Fade until OnStop promotes it.
	/// </summary>
	public static ADXAudioSource mBGM;
	public static ADXAudioSource mBGM_Fade;

	public static float pitch = 0.0f;

	/// <summary>
	/// アカウントとキューシートの登録
	/// </summary>
	public static void LoadCueSheet()
	{
		// Reads the saved download list by name with decryption. A null result (no file, empty
		// text or no CSV rows) means nothing is registered.
		PN_SoundADXList[] tList = PN_SoundADXList.Load( "SoundADXList", true, "SOUND_LIST_KEY_PLACEHOLDER", "SOUND_LIST_IV_PLACEHOLDER" );
		if( tList != null ) {
			Debug.Log( "-------- ＡＤＸのキューシートを登録！" );
			string path = CriWare.installTargetPath;
			for( int i = 0; i < tList.Length; i++ ) {
				// A row with an empty name is the ACF and uses only path[0]. Any other row is a
				// cue sheet named by its name column with up to two files.
				if( string.IsNullOrEmpty( tList[i].name ) ) {
					//ACFを登録する
					ADXAudioManager.AddAcf( path + "/" + tList[i].path[0] );
				} else {
					//CueSheetを登録する
					string path1 = null;
					string path2 = null;
					// Empty entries stay null so AddCueSheet receives null for a missing file.
					// Otherwise the install folder plus a bare "/" would be passed.
					if( !string.IsNullOrEmpty( tList[i].path[ 0 ] ) ) {
						path1 = path + "/" + tList[i].path[ 0 ];
					}
					if( !string.IsNullOrEmpty( tList[i].path[ 1 ] ) ) {
						path2 = path + "/" + tList[i].path[ 1 ];
					}
					ADXAudioManager.AddCueSheet( tList[i].name, path1, path2 );
				}
			}
		}
	}

	/// <summary>
	/// キューシートの解除
	/// </summary>
	public static void FreeCueSheet()
	{
		//キューシートの解除
		PN_SoundADXList[] tList = PN_SoundADXList.Load( "SoundADXList", true, "SOUND_LIST_KEY_PLACEHOLDER", "SOUND_LIST_IV_PLACEHOLDER" );
		// The list is read again from storage, so the rows saved now, not those LoadCueSheet saw,
		// decide what is removed.
		if( tList != null ) {
			Debug.Log( "-------- ＡＤＸのキューシートを解除！" );
			for( int i = 0; i < tList.Length; i++ ) {
				// RemoveAcf takes no name, so every empty-name row triggers the same ACF removal.
				if( string.IsNullOrEmpty( tList[i].name ) ) {
					//ACFを解除する
					ADXAudioManager.RemoveAcf();
				} else {
					//CueSheetを解除する
					ADXAudioManager.RemoveCueSheet( tList[i].name );
				}
			}
		}
	}

	/// <summary>
	/// BGMを再生する
	/// </summary>
	/// <param name="tNumber">BGMナンバー</param>
	public static void PlayBGM( int tNumber )
	{
		// The defaults are looping, no forced restart and pitch 0.
		PlayBGM( tNumber, true, false, 0.0f );
	}

	/// <summary>
	/// BGMを再生する
	/// </summary>
	/// <param name="tNumber">BGMナンバー</param>
	/// <param name="tLoop">ループ</param>
	public static void PlayBGM( int tNumber, bool tLoop )
	{
		PlayBGM( tNumber, tLoop, false, 0.0f );
	}

	/// <summary>
	/// BGMを再生する
	/// </summary>
	/// <param name="tNumber">BGMナンバー</param>
	/// <param name="tLoop">ループ</param>
	/// <param name="tRestart">リスタートするかどうか</param>
	public static void PlayBGM( int tNumber, bool tLoop, bool tRestart )
	{
		PlayBGM( tNumber, tLoop, tRestart, 0.0f );
	}

	/// <summary>
	/// BGMを再生する
	/// </summary>
	/// <param name="tNumber">BGMナンバー</param>
	/// <param name="tLoop">ループ</param>
	/// <param name="tRestart">リスタートするかどうか</param>
	/// <param name="tPitch">BGMのPitch</param>
	public static void PlayBGM( int tNumber, bool tLoop, bool tRestart, float tPitch )
	{
		//tRestartが falseのとき、同じBGMを再生中なら何もしない
		if( !tRestart && mBGM != null && mBGMNumber == tNumber && mBGM.IsPlaying() ) {
			// The skip needs the track to be actually playing, so a paused or ended track with the
			// same number is stopped and started again. With tRestart true the track always
			// restarts.
			return;
		}

		if( mBGM != null ) {
			// The old track stops before the lookup. An unknown number therefore leaves no BGM
			// playing and mBGMNumber at -1.
			StopBGM();
		}

		if( !PN_P_SoundADXData.bgm.ContainsKey( tNumber ) ) {
			Debug.Log( "Not Found BGM Number : " + tNumber );
			return;
		}

		//マスターから再生するBGMを検索
		PN_P_SoundADXData tSoundADXData = PN_P_SoundADXData.bgm[tNumber];
		if( tSoundADXData == null ) {
			return;
		}

		//Volumeの計算
		float tVolume = tSoundADXData.volume * PN_Player.bgmVolume;

		// The number is stored with the new source so SetBGMVolume can find the entry's base
		// volume later.
		mBGMNumber = tNumber;

		// The volume is the entry volume times PN_Player.bgmVolume, for example 0.8 × 0.5 = 0.4.
		// The "bgm" tag lets Mute(…, "bgm") reach the track.
		mBGM = ADXAudioManager.Play( "BGM:" + tSoundADXData.fileName, tLoop, tVolume, 0.0f, tPitch, "bgm" );
	}

	/// <summary>
	/// BGMを一時停止する
	/// </summary>
	public static bool PauseBGM()
	{
		// During a cross-fade mBGM is null, so this returns false and the track in mBGM_Fade is
		// not paused.
		if( mBGM == null ) {
			return false;
		}

		ADXAudioManager.Pause( mBGM );
		return true;
	}

	/// <summary>
	/// Pause中のBGMを再開する
	/// </summary>
	public static bool ReplayBGM()
	{
		if( mBGM == null ) {
			return false;
		}

		ADXAudioManager.Replay( mBGM );
		return true;
	}

	/// <summary>
	/// BGMをフェードで再生する
	/// </summary>
	/// <param name="tNumber">BGM Number</param>
	/// <param name="tDuration">フェードの時間</param>
	public static void PlayBGMFade( int tNumber, float tDuration )
	{
		// Note the argument order of the four-argument overload: pitch comes before duration.
		PlayBGMFade( tNumber, true, 0.0f, tDuration );
	}

	/// <summary>
	/// BGMをフェードで再生する
	/// </summary>
	/// <param name="tNumber">BGM Number</param>
	/// <param name="tLoop">ループ</param>
	/// <param name="tDuration">フェードの時間</param>
	/// <param name="tPitch">BGMのPitch</param>
	public static void PlayBGMFade( int tNumber, bool tLoop, float tPitch, float tDuration )
	{
		// Unlike PlayBGM, nothing is stopped before the lookup, so an unknown number leaves the
		// current BGM untouched. There is also no same-track check, so repeating a number
		// cross-fades into a second copy.
		if( !PN_P_SoundADXData.bgm.ContainsKey( tNumber ) ) {
			Debug.Log( "Not Found BGM Number : " + tNumber );
			return;
		}

		//マスターから再生するBGMを検索
		PN_P_SoundADXData tSoundADXData = PN_P_SoundADXData.bgm[tNumber];
		if( tSoundADXData == null ) {
			return;
		}

		//Volumeの計算
		float tVolume = tSoundADXData.volume * PN_Player.bgmVolume;


		//クロスフェードする
		if( mBGM != null ) {
			// The outgoing track fades over tDuration, and OnStop runs when that fade ends. mBGM
			// stays null until then, so IsPlayBGM, PauseBGM and SetBGMVolume see no BGM meanwhile.
			ADXAudioManager.StopFade( mBGM, tDuration, OnStop );
			mBGM = null;
		} else if( mBGM_Fade != null ) {
			// A track still fading in is faded out and replaced; the pending OnStop takes the new one.
			ADXAudioManager.StopFade( mBGM_Fade, tDuration, null );
		} else {
			// With no current BGM there is nothing to cross-fade, so the new track is current at once.
			mBGMNumber = tNumber;
			mBGM = ADXAudioManager.PlayFade( "BGM:" + tSoundADXData.fileName, tLoop, tVolume, 0.0f, tPitch, "bgm", tDuration );
			return;
		}
			// mBGMNumber is updated here so it matches the track that becomes current.
			mBGMNumber = tNumber;
			// The incoming track is parked in mBGM_Fade rather than mBGM, because OnStop is what
			// makes it current.
			mBGM_Fade = ADXAudioManager.PlayFade( "BGM:" + tSoundADXData.fileName, tLoop, tVolume, 0.0f, tPitch, "bgm", tDuration );
	}

	//フェードが終了しときのイベント
	static void OnStop( ADXAudioSource tSource )
	{
		// This clears mBGM_Fade, so the next PlayBGMFade cross-fades away from the promoted track
		// instead of replacing a pending one.
		Debug.Log( "クロスフェード終了:" + mBGM_Fade.name );
		mBGM = mBGM_Fade;
		mBGM_Fade = null;
	}

	/// <summary>
	/// BGMを止める
	/// </summary>
	public static void StopBGM()
	{
		if( mBGM != null ) {
			// A track still held in mBGM_Fade is not stopped here. Resetting mBGMNumber to -1
			// makes any later PlayBGM, even with the same number, start a fresh source.
			mBGM.volume = 0.0f;
			mBGM.Stop();
			mBGM = null;
			mBGMNumber = -1;
		}
	}

	/// <summary>
	/// BGMを再生しているか
	/// </summary>
	public static bool IsPlayBGM()
	{
		// This reports only mBGM, so a track fading in through mBGM_Fade counts as not playing.
		if( mBGM != null ) {
			return mBGM.IsPlaying();
		}
		return false;
	}
		/// <summary>
		/// BGMのボリュームを変更する
		/// </summary>
		public static void SetBGMVolume( float tVolume )
		{
			if( mBGM != null ) {
				// This recomputes the volume as PlayBGM does, with tVolume in place of
				// PN_Player.bgmVolume: a base of 0.8 and tVolume 0.25 give 0.2.
				mBGM.volume = PN_P_SoundADXData.bgm[mBGMNumber].volume * tVolume;
			}
		}

	/// <summary>
	/// BGMをフェードで止める
	/// </summary>
	/// <param name="tDuration">フェードの時間</param>
	public static void StopBGMFade( float tDuration )
	{
		// mBGM is cleared at once while the fade continues, but mBGMNumber keeps its value. A
		// following PlayBGM of the same number therefore finds mBGM null and starts the track
		// again.
		ADXAudioManager.StopFade( mBGM, tDuration, null );
		mBGM = null;

	}

	/// <summary>
	/// SE再生
	/// </summary>
	/// <param name="tNumber">SE Number</param>
	/// <returns>ADXAudioSouce</returns>
	public static ADXAudioSource PlaySE( int tNumber )
	{
		return PlaySE( tNumber, 1.0f, 0.0f, 0.0f, false );
	}

	/// <summary>
	/// SE再生
	/// </summary>
	/// <param name="tNumber">SE Number</param>
	/// <param name="tVolume">Volume</param>
	/// <returns>ADXAudioSouce</returns>
	public static ADXAudioSource PlaySE( int tNumber, float tVolume )
	{
		return PlaySE( tNumber, tVolume, 0.0f, 0.0f, false );
	}

	/// <summary>
	/// SE再生
	/// </summary>
	/// <param name="tNumber">SE Number</param>
	/// <param name="tVolume">Volume</param>
	/// <param name="tPan">Pan</param>
	/// <returns>ADXAudioSouce</returns>
	public static ADXAudioSource PlaySE( int tNumber, float tVolume, float tPan )
	{
		return PlaySE( tNumber, tVolume, tPan, 0.0f, false );
	}

	/// <summary>
	/// SE再生
	/// </summary>
	/// <param name="tNumber">SE Number</param>
	/// <param name="tVolume">Volume</param>
	/// <param name="tPan">Pan</param>
	/// <param name="tLoop">ループ</param>
	/// <returns>ADXAudioSouce</returns>
	public static ADXAudioSource PlaySE( int tNumber, float tVolume, float tPan, bool tLoop )
	{
		return PlaySE( tNumber, tVolume, tPan, 0.0f, tLoop );
	}

	/// <summary>
	/// SE再生
	/// </summary>
	/// <param name="tNumber">SE Number</param>
	/// <param name="tVolume">Volume</param>
	/// <param name="tPan">Pan</param>
	/// <param name="tPitch">Pitch</param>
	/// <param name="tLoop">ループ</param>
	/// <returns>ADXAudioSouce</returns>
	public static ADXAudioSource PlaySE( int tNumber, float tVolume, float tPan, float tPitch, bool tLoop )
	{
		// Every lookup failure returns null, and StopSEFade, PauseSE and ReplaySE treat a null
		// source as a no-op.
		if( PN_P_SoundADXData.se == null ) {
			return null;
		}
		if( !PN_P_SoundADXData.se.ContainsKey( tNumber ) ) {
			Debug.Log( "Not Found SE Number : " + tNumber );
			return null;
		}

		//マスターから再生する効果音を検索
		PN_P_SoundADXData tSoundADXData = PN_P_SoundADXData.se[tNumber];
		if( tSoundADXData == null ) {
			return null;
		}

		//Volumeの計算
		tVolume = tVolume * tSoundADXData.volume * PN_Player.seVolume;

		// The final volume is the caller factor times the entry volume times PN_Player.seVolume,
		// for example 1.0 × 0.8 × 0.5 = 0.4. The "se" tag is what StopSEAll and Mute(…, "se") act
		// on.
		return ADXAudioManager.Play( "SE:" + tSoundADXData.fileName, tLoop, tVolume, tPan, tPitch, "se" );
	}

	/// <summary>
	/// SEをフェードで止める
	/// </summary>
	/// <param name="tSource">ADXAudioSourece</param>
	/// <param name="tDuration">フェードの時間</param>
	public static void StopSEFade( ADXAudioSource tSource, float tDuration )
	{
		if( tSource == null ) {
			return;
		}

		// No SE source is kept in this class, so only the caller holding the source returned by
		// PlaySE can fade it out.
		ADXAudioManager.StopFade( tSource, tDuration, null );
	}

	/// <summary>
	/// SEを一時停止する
	/// </summary>
	public static void PauseSE( ADXAudioSource tSource )
	{
		if( tSource == null ) {
			return;
		}
		ADXAudioManager.Pause( tSource );
	}
	/// <summary>
	/// PauseしているSEを開始する
	/// </summary>
	public static void ReplaySE( ADXAudioSource tSource )
	{
		if( tSource == null ) {
			return;
		}
		ADXAudioManager.Replay( tSource );
	}

	/// <summary>
	/// JINGLE音源を再生する
	/// </summary>
	/// <param name="tNumber">JINGLE Number</param>
	/// <returns>ADXAudioSource</returns>
	public static ADXAudioSource PlayJINGLE( int tNumber )
	{
		return PlayJINGLE( tNumber, 1.0f, 0.0f, 0.0f );
	}

	/// <summary>
	/// JINGLE音源を再生する
	/// </summary>
	/// <param name="tNumber">JINGLE Number</param>
	/// <param name="tVolume">Volume</param>
	/// <param name="tPan">Pan</param>
	/// <param name="tPitch">Pitch</param>
	/// <returns>ADXAudioSource</returns>
	public static ADXAudioSource PlayJINGLE( int tNumber, float tVolume, float tPan, float tPitch )
	{
		if( PN_P_SoundADXData.jingle == null ) {
			return null;
		}
		if( !PN_P_SoundADXData.jingle.ContainsKey( tNumber ) ) {
			Debug.Log( "Not Found JINGLE Number : " + tNumber );
			return null;
		}

		//マスターから再生するジングルを検索
		PN_P_SoundADXData tSoundADXData = PN_P_SoundADXData.jingle[tNumber];
		if( tSoundADXData == null ) {
			return null;
		}

		//Volumeの計算
		tVolume = tVolume * tSoundADXData.volume * PN_Player.bgmVolume;

		// Jingles scale with PN_Player.bgmVolume like BGM but carry the "se" tag. StopSEAll
		// therefore stops them and Mute(…, "bgm") does not silence them. They never loop.
		return ADXAudioManager.Play( "JINGLE:" + tSoundADXData.fileName, false, tVolume, tPan, tPitch, "se" );
	}

	/// <summary>
	/// CV音声を再生する
	/// </summary>
	/// <param name="tNumber">CV Number</param>
	/// <returns>ADXAudioSource</returns>
	public static ADXAudioSource PlayCV( int tNumber )
	{
		return PlayCV( tNumber, 1.0f, 0.0f, 0.0f );
	}

	/// <summary>
	/// CV音声を再生する
	/// </summary>
	/// <param name="tNumber">CV Number</param>
	/// <param name="tVolume">Volume</param>
	/// <returns>ADXAudioSource</returns>
	public static ADXAudioSource PlayCV( int tNumber, float tVolume )
	{
		return PlayCV( tNumber, tVolume, 0.0f, 0.0f );
	}

	/// <summary>
	/// CV音声を再生する
	/// </summary>
	/// <param name="tNumber">CV Number</param>
	/// <param name="tVolume">Volume</param>
	/// <param name="tPan">Pan</param>
	/// <returns>ADXAudioSource</returns>
	public static ADXAudioSource PlayCV( int tNumber, float tVolume, float tPan )
	{
		return PlayCV( tNumber, tVolume, tPan, 0.0f );
	}

	/// <summary>
	/// CV音声を再生する
	/// </summary>
	/// <param name="tNumber">CV Number</param>
	/// <param name="tVolume">Volume</param>
	/// <param name="tPan">Pan</param>
	/// <param name="tPitch">Pitch</param>
	public static ADXAudioSource PlayCV( int tNumber, float tVolume, float tPan, float tPitch )
	{
		if( PN_P_SoundADXData.cv == null ) {
			return null;
		}
		if( !PN_P_SoundADXData.cv.ContainsKey( tNumber ) ) {
			Debug.Log( "Not Found CV Number : " + tNumber );
			return null;
		}

		//マスターから再生する音声を検索
		PN_P_SoundADXData tSoundADXData = PN_P_SoundADXData.cv[tNumber];
		if( tSoundADXData == null ) {
			return null;
		}

		//Volumeの計算
		tVolume = tVolume * tSoundADXData.volume * PN_Player.seVolume;

		// Voices use PN_Player.seVolume and the "se" tag and never loop. The returned source is
		// what StopCVFade needs.
		return ADXAudioManager.Play( "CV:" + tSoundADXData.fileName, false, tVolume, tPan, tPitch, "se" );
	}

	/// <summary>
	/// CVをフェードで止める
	/// </summary>
	/// <param name="tSource">ADXAudioSourece</param>
	/// <param name="tDuration">フェードの時間</param>
	public static void StopCVFade( ADXAudioSource tSource, float tDuration )
	{
		if( tSource == null ) {
			return;
		}

		ADXAudioManager.StopFade( tSource, tDuration, null );
	}

	/// <summary>
	/// 全てのSEを停止
	/// </summary>
	public static void StopSEAll()
	{
		Debug.Log( "StopSEAll" );
		// This covers everything played with the "se" tag, including the jingles and CVs started
		// here.
		ADXAudioManager.StopAll( "se" );
	}

	/// <summary>
	/// 全ての音を止める
	/// </summary>
	public static void StopAll()
	{
		// StopBGM runs after the global stop so that mBGM and mBGMNumber also record that nothing
		// plays. mBGM_Fade is left as it is.
		ADXAudioManager.StopAll();

		StopBGM();
	}

	/// <summary>
	/// サウンドをすべて消音
	/// </summary>
	/// <param name="tState">消音するか</param>
	public static void Mute( bool tState )
	{
		ADXAudioManager.Mute( tState );
	}

	/// <summary>
	/// 指定タグのサウンドを消音
	/// </summary>
	/// <param name="tState">消音するか</param>
	/// <param name="tTag">タグ</param>
	public static void Mute( bool tState, string tTag )
	{
		// The methods here tag sounds only with "bgm" or "se", so these are the tags that match
		// anything they start.
		ADXAudioManager.MuteWithTag( tState, tTag );
	}

	//別の音をつける場合は、変数で記録しておく
	private static int mOtherMusicPlaying = -1;

		/// <summary>
		/// 他の音楽プレイヤーの状態に合わせてBGMの消音を更新する
		/// </summary>
		public static void CheckOtherMusicPlayer()
		{
			int tPlayingState = 0;

			// Mute changes only when the state differs from the last one recorded. The starting
			// value -1 makes the first call always apply.
			if( tPlayingState != mOtherMusicPlaying ) {
				if( tPlayingState == 1 ) {
					//他の音楽プレイヤーが動作していれば、音声を消す。
					Mute( true, "bgm" );   //ADXから流れるのは"music"ではなく"bgm","se"などの音声タグで判定されるので用注意
				} else {
					Mute( false, "bgm" );
				}
				mOtherMusicPlaying = tPlayingState;
			}
		}
}
