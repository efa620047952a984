using UnityEngine;

using ICSharpCode.SharpZipLib.Zip;

/// <summary>
/// PN_Battle
/// 説明:
///		戦闘画面クラス
/// </summary>
public partial class PN_Battle
{
	#region ユニット特殊能力 ====================================================

	/// <summary>
	/// ユニット特殊能力の種類
	/// </summary>
	public enum eUnitSpecialAbilityType
	{
		/// <summary>
		/// The comments give the effect per step; the numeric values of these members follow
		/// declaration order, so inserting a member renumbers every member after it.
		/// </summary>
		None = 0,
	
		AttackSpeedUp,					// 攻撃速度1％アップ
		MoveSpeedUp,					// 移動速度1％アップ
		WeightUp,						// 重さ	10％アップ
		CriticalUp,						// 渾身の一撃発動率	1％アップ
		CoolDownDown,					// クールダウン短縮	1％ダウン

		PowerUpByFire,					// 攻撃力2％アップ（炎に対して）
		PowerUpByWater,					// 攻撃力2％アップ（氷に対して）
		PowerUpByWood,					// 攻撃力2％アップ（雷に対して）
		PowerUpByNormal,				// 攻撃力2％アップ（風に対して）
		PowerUpByFly,					// 攻撃力10％アップ（メカ系に対して）
		PowerUpByNonFly,				// 攻撃力10％アップ（動物系に対して）
		PowerUpByAttack,				// 攻撃力1％アップ（攻撃タイプに対して）
		PowerUpByDeffence,				// 攻撃力1％アップ（防御タイプに対して）
		PowerUpByLongAttack,			// 攻撃力1％アップ（遠距離攻撃タイプに対して）
		PowerUpByBoss,					// 攻撃力10％アップ（ボスに対して）

		AttackSpeedUpAndMoveSpeed,		// 攻撃速度と移動速度1％アップ
		PowerUpAndHpUp,					// 攻撃力1％アップとHP1％アップ
		WeightUpAndMoveSpeedDown,		// 重さ10％アップ、移動速度1％ダウン
		PowerUpAndCriticalUp,			// 攻撃力1％と渾身の一撃1％アップ
		HpUpAndAttackSpeedUpAndMoveSpeedUp,	// HP1％アップと攻撃速度1％アップと移動速度1％アップ

		PowerUpByFireAndPreventDamageByFire,	// 姿焼攻撃力2％アップと炎まとい5％ダメージ軽減
		PowerUpByWaterAndPreventDamageByWater,	// 凍死攻撃力2％アップと氷まとい5％ダメージ軽減
		PowerUpByWoodAndPreventDamageByWood,	// 感電攻撃力2％アップと雷まとい5％ダメージ軽減

		HpUp,							// HP	1％アップ
		PowerUpByNormalAndPreventDamageByNormal,	// 真空斬り攻撃力2％アップと風まとい5％ダメージ軽減
		PreventDamageByFire,			// 炎まとい5％ダメージ軽減
		PreventDamageByWater,			// 氷まとい5％ダメージ軽減
		PreventDamageByWood,			// 雷まとい5％ダメージ軽減
		PreventDamageByNormal,			// 風まとい5％ダメージ軽減
	}

	/// <summary>
	/// 攻略に影響する特殊効果種類
	/// </summary>
	public enum eSpecialAbilityType
	{
		/// <summary>
		/// Explicitly starts at 0, so these values can serve as indices.
		/// </summary>
		PowerUp = 0,					// 攻撃力UP
		CoolDownDown,					// クールダウンダウン
		HpUp,							// HP UP
		CriticalUp,						// クリティカルUP
		SpeedUp,						// スピードUP
		KnockbackDown,					// ノックバックダウン

		PowerUpOnlyUnitType,			// 攻撃タイプ攻撃力UP
		CoolDownDownOnlyUnitType,		// 攻撃タイプクールダウンダウン
		HpUpOnlyUnitType,				// 攻撃タイプHP UP
		CriticalUpOnlyUnitType,			// 攻撃タイプクリティカルUP
		SpeedUpOnlyUnitType,			// 攻撃タイプスピードUP
		KnockbackDownOnlyUnitType,		// 攻撃タイプノックバックダウン
	
		PowerUpOnlyUnitElement,			// 属性攻撃力UP
		HpUpOnlyUnitElement,			// 属性HP UP

		MaxFlareSoulUp,					// フレア魂最大数UP
		FlareSoulGainSpeedUp,			// フレア魂発生量UP
		FlareSoulInitialPointUp,		// コスト初期値UP
		FlareSoulGetEnemyDie,			// 敵を倒すとフレア魂UP
		TimeSpeedDown,					// 時間経過の遅延
	}

	#endregion

	#region リザルト ========================================================

	/// <summary>
	/// キャラクター種類
	/// </summary>
	private enum CHARA_TYPE
	{
		YUBI = 0,
		BANZAI,
		DORE,
		NAKI,
	}

	/// <summary>
	/// 獲得パラメータ
	/// </summary>
	private enum EXP_PARAM
	{
		GOLD = 0,
		EXP,
		LAPIS,
	}

	/// <summary>
	/// 勝利リザルト状態
	/// </summary>
	private enum RESULTWIN_STATE
	{
		NONE = -1,
		SERVER_ACCESS = 0,
		INIT,
		CAMEREA_IN,
		CAMERA_WAIT,
		FORTRESS_IN,
		REWARD_POP,
		REWARD_WAIT,
		LABEL_IN,
		LABEL_EFFECT,
		RESULT_UI_CHANGE,
		UNIT_CHECK,
		UNIT_OUT,
		BONUS_IN,
		BONUS_GET,
		BONUS_OUT,
		EVOL_MONSTER,
		EVOL_MONSTER_LOOP,
		EVOL_MOSNTER_END,
		TREASURE_IN,
		TREASURE_GET,
		TREASURE_OUT,
		FIRST_CLEAR_PRICE,
		MODULE_IN,
		MODULE_LARGE_STAMP,
		MODULE_TEXT_EFFECT,
		MODULE_SMOLE_STAMP,
		MODULE_NEXT_IN,
		MODULE_NEXT_EFFECT,
		MODULE_OUT,
		COMBINE_CHECK,
		COMBINE,
		COMBINE_END,
		OTASUKE_IN,
		OTASUKE_LOOP,
		OTASUKE_OUT,
		FORTRESS_GETRIDE,
		FORTRESS_OUT,
		GRIDEFFECT_IN,
		INPUT_WAIT,
		FINISH,
	}

	/// <summary>
	/// ウェーブクリア状態
	/// </summary>
	private enum WAVE_CLEAR_STATE
	{
		eINIT = 0,
		eCAMERA_IN,
		eFORTRESS_IN,
		eFORTRESS_WAIT,
		eLABEL_IN,
		eLABEL_WAIT,
		eLABEL_OUT,
		eMONSTER_COLLECTION,
		eFORTRESS_MOVE_OUT,
		eGRID_IN,
		eGRID_IN_WAIT,
		eLOAD_BG_WAIT,
		eGRID_OUT,
		eGRID_OUT_WAIT,
		eFINISH,
	}

	#endregion

	#region アラート ========================================================

	/// <summary>
	/// アラートのボタン番号 (いいえ, はい の順)
	/// </summary>
	public enum eUI_AlertResult
	{
		Cancel = 0,			// いいえ
		Ok,					// はい
	}

	#endregion

	#region ヘルプ演出 ======================================================

	/// <summary>
	/// ヘルプ演出状態
	/// </summary>
	public enum eBattleHelpState
	{
		Wait = 0,			// 待機
		Check,				// ステート確認
		HelpEnable,			// ヘルプ可能
		Finish,				// 終了
	}

	#endregion

	#region バトル再開 ======================================================

	/// <summary>
	/// バトル再開状態
	/// </summary>
	private enum eBattleResumeState
	{
		None = 0,
		Start,
		Start2,
		Playing,
	}

	#endregion

	#region チュートリアル ==================================================

	/// <summary>
	/// Playback state of the tutorials, both the regular ones and the one-off tutorials.
	/// </summary>
	public enum eTutorialState
	{
		Wait = 0,
		PlayMode,
		PrepareShowTutorial,
		ShowTutorial,
		PrepareOneOffTutorial,
		ShowOneOffTutorial,
	}

	#endregion

	#region 親ユニット攻略演出を追加 ==========================================

	/// <summary>
	/// ミッション発生タイミング
	/// </summary>
	public enum eTDTrigger
	{
		None = 0,
		OnFortressDamaged,
		FlareSoulPoint,
		PrevSummonBoss,
		Time,
		WaveStart,	// ウェーブが始まるたびにチェック
	}
	
	/// <summary>
	/// 条件達成ミッション種類(総合)
	/// </summary>
	public enum eMissionType
	{
		None = 0,
		// [ 攻略(消費フレア魂のみ) ]
		ClearByUseFSOver = 1,					// 消費コスト以下で攻略
		ClearByUSeFSUnder,						// 消費コスト以上で攻略
		ClearByFSLevelMaxAndFSMax,				// コスト力Level5＆消費コスト0で攻略
		ClearByFSLevelMax,						// コスト力Level5で攻略

		// [ 攻略(消費FSが0のみ) ]
		ClearByNoFSValueMax,					// 消費コスト0で攻略
		ClearByUnusedFSLevelUp,					// コスト力レベルを一度も上げずに攻略

		// [ 攻略(派遣のみ) ]
		KillBossByHelp,							// 派遣で親ユニットを倒す
		KillFortressByHelp,						// 派遣で親ユニットに大ダメージ
		KillEnemiesByHelp,						// 派遣で敵のユニットを１１体以上撃破する
		SummonHelp,								// 派遣を呼ぶ
		UnusedHelp,								// 派遣を一度も呼ばずに攻略

		// [ 攻略(MAPスキルのみ) ]
		UnusedBossSkill,						// 親ユニットスキルを一度も使用せずに攻略
		CancelBossSkill,						// 親ユニットスキルをユーザーがキャンセルする

		// [ 攻略(親ユニットのみ) ]
		ClearByFortressHpOver,					// HP○○％以上残して攻略
		ClearByFortressHpUnder,					// HP○○％以下で攻略
		ClearBySpecificFortress,				// ○○の親ユニットで攻略
		ClearByFortressLevelMax,				// 親ユニットレベルMAXで攻略

		// [ 攻略(MAPスキル/親ユニットスキルのみ) ]
		UseFotressSkillOver,					// 親スキル○回以上使用
		UseFotressSkillUnder,					// 親スキル○回以下使用
		KillBossByFotressSkill,					// 親ユニットスキルで ボスを倒す
		KillEnemiesByFortressSkill,				// 親ユニットスキルで 敵ユニットを5体以上撃破
		BlastEnemiesByFortressFanSkillAtOnce,	// 送風機能力で 敵ユニットを2体以上撃破する
		KillEnemiesByFrotressBombSkillAtOnce,	// 爆弾放り投げ能力で 敵ユニットを5体以上撃破する
		KillEnemiesByFortressGlassSkillAtOnce,	// 散弾能力で　敵ユニットを6体以上撃破する
		ShockEnemiesByFortressElectricSkillAtOnce,	// 電撃能力で　敵ユニットを3体以上撃破する
		HypnotizeEnemiesByFortressHypnotizeSkillAtOnce,	// 紙芝居能力で 敵ユニットを3体以上撃破する

		// [ 攻略(ユニットスキルのみ) ]
		KillBossByBigLightUnit,					// 大ケムリ草でボスを倒す
		GiantGrowthUnit,						// 巨大化能力使用後 敵を4体以上撃破する

		// [ 攻略(ユニットのみ) ]
		KillEnemiesByMecaUnit,					// メカユニットで 敵ユニットを5体以上撃破
		
		// [ 攻略(制限時間関係) ]
		ClearByTimeUnder,						// 制限時間２５％以下の時に攻略
		ClearByLastTimeUnder,					// 制限時間残５秒以下の時に攻略

		// [ 攻略(デッキに入れたユニットのみ)の条件 ]
		ClearBySummonUnitOver,					// ○体(以上)以上ユニットを出して攻略
		ClearBySummonUnitUnder,					// ○体(以下)でクリア

		// [ 攻略(デッキに入れた指定ユニットの条件) ]
		ClearBySummonSpecificUnitOver,			// ○体のみユニットを出して攻略
		ClearBySummonSpecificUnitUnder,			// ○体未満のみユニットを出して攻略
		ClearBySummonElementUnitOver,			// ○属性のみユニットを出して攻略
		ClearBySummonElementUnitOnly,			// ○属性ユニット○体最大で攻略
		ClearByUnSummonElementUnit,				// ○属性ユニットを出さずに攻略
		ClearBySummonAllElementUnit,			// 全属性ユニットを出して攻略
		ClearBySummonUnitTypeOver,				// ○タイプのみユニットを出して攻略
		ClearBySummonUnitTypeOnly,				// ○タイプのみユニットを○体出して攻略
		ClearByUnSummonUnitType,				// ○タイプユニットを出さずに攻略
		ClearBySummonAllUnitType,				// 全タイプのユニットを出して攻略
	
		SummonUnitsLimitTime,					// ユニットを5回出すまでの時間を計測

		// [ 攻略(希少度による条件) ]
		ClearBySummonRareUnitOverNum,			// ○レア度以上ユニットを○体出して攻略
		ClearBySummonRareUnitOnly,				// ○レア度のみユニットを出して攻略
		ClearBySummonRareUnitUnderOnly,			// ○レア度以下のみユニットを出して攻略
		ClearBySummonRareUnitOverOnly,			// ○レア度以上のみユニットを出して攻略
		// [ 攻略(進化回数による条件) ]
		ClearBySummonEvolutionUnitOver,			// 進化○回以上ユニットを出して攻略
		ClearBySummonEvolutionUnitUnder,		// 進化○回以下ユニットを出して攻略
		// [ 攻略(ランク数による条件) ]
		ClearBySummonRankOverUnitsOver,			// ランク○以上のユニットを○回出して攻略
		ClearBySummonRankOverUnitsUnder,		// ランク○以下のユニットを○回出して攻略

		// [ 早送りによる攻略クリア ]
		ClearByUnusedFastForward,				// 早送りをせずに攻略
		ClearByUseFastForward,					// 早送りを○回以上使用して攻略

		// [ デッキに入れるユニットのIDの条件 ]
		ClearByDeckUnitIdUnder,					// デッキに入れたユニットを全て○以下のIDのユニットで攻略(何体出してもいい)

		// [ 攻略(主力ユニットのみ) ]
		ClearByAllUnitLevelMax,					// 主力ユニットレベルMAXで攻略

		// [ 攻略(敵に対する設定) ]
		ClearByKillEnemiesOver,					// 敵ユニットを○体以上倒して攻略
		ClearByKillEnemiesUnder,				// 敵ユニットを○体以下倒して攻略
		ClearByKillSpecificEnemyOver,			// 敵ユニットを○体以上○ユニットを倒して攻略
		ClearByDiePlayerUnitUnder,				// 主力ユニットを○体以下失って攻略（ボスは選べない）
		ClearByDiePlayerUnitOver,				// 主力ユニットを○体以上失って攻略（ボスは選べない）

		// [ 攻略(ボスに対する設定) ]
		KillBossByAttackUnder,					// ダメージ○の攻撃でボスを倒して攻略
		KillBossByUnitType,						// ○ユニットでボスを倒して攻略
		KillBossByElementUnit,					// ○属性ユニットでボスを倒して攻略
		KillBossByRareUnit,						// ○レア度ユニットでボスを倒して攻略
		KillBossByRareUnderUnit,				// ○レア度以下ユニットでボスを倒して攻略
		KillBossByRareOverUnit,					// ○レア度以上ユニットでボスを倒して攻略
		KillBossByEvolutionUnit,				// 進化回数○回ユニットでボスを倒して攻略
		KillBossByRankOverUnit,					// ランク○以上ユニットでボスを倒して攻略

	}

	#endregion
}
