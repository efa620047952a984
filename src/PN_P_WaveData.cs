/*
 * Wraps one wave master row, found by its private id, and reads wave settings from it. Every
 * property goes through master, which looks up PN_M_WaveData.hash on each access; when the id is
 * missing it logs the id and returns null, and the property that asked then fails on the null.
 * GetListByGroup is the way wrappers get their id: it collects every master row of a group and
 * sorts them by wave number. The AI status, AI switch and event arrays are rebuilt on every read
 * by scanning their master tables for a group number, and the nested classes copy rates out of
 * PN_M_AiMonsterStatusRateTable.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

/// <summary>
/// 対ウェーブデータ
/// </summary>
[Serializable]
public class PN_P_WaveData : PN_PlayerDataBase
{
	/// <summary>
	/// Set by GetListByGroup; a wrapper made only with the public constructor keeps 0 and looks up
	/// id 0.
	/// </summary>
	private int masterId;

	public PN_P_WaveData(){}
	private PN_M_WaveData master{
		get{
			// A missing id is logged and yields null; the properties below do not check for null.
			if(PN_M_WaveData.hash.ContainsKey(masterId))return PN_M_WaveData.hash[masterId];
			Debug.Log("wave master error = " + masterId);
			return null;
		}
	}

    /// <summary>
    /// ウェーブグループ
    /// </summary>
	public int groupNumber{
		// If master returned null, reading a field here throws.
		get{return master.group_number;}
	}

    /// <summary>
    /// 何番目のウェーブか
    /// </summary>
	public int index{
		get{return master.wave_number;}
	}

    /// <summary>
    /// ステータス変更用ID
    /// </summary>
	public int aiStatusGroup{
		get{return master.default_ai_information_group_number;}
	}

    /// <summary>
    /// ステータス変更用データ
    /// </summary>
	public AiStatusData[] aiStatusData{
		// Each read rescans the whole AI information table and builds a new array, so read it once
		// when it is used in a loop.
		get{return GetAiStatusData( aiStatusGroup );}
	}

    /// <summary>
    /// ステータス変更条件用ID
    /// </summary>
	public int aiSwitchGroup{
		get{return master.ai_switching_condition_group_number;}
	}

    /// <summary>
    /// ステータス変更条件用データ
    /// </summary>
	public AiSwitchData[] aiSwitchData{
		get{return GetAiSwitchData( aiSwitchGroup );}
	}

	public int eventGroup{
		get{return master.manual_ai_infomation_group_number;}
	}

	public EventData[] eventData{
		get{return GetEventData( eventGroup );}
	}

    /// <summary>
    /// 城ＩＤ
    /// </summary>
	public int enemyFortressId{
		get{return master.enemy_fortress_id;}
	}

    /// <summary>
    /// 城体力
    /// </summary>
	public int enemyFortressHp{
		get{return master.enemy_fortress_hp;}
	}

    /// <summary>
    /// 撃破時魂値
    /// </summary>
	public int enemySoulGain{
		get{return master.enemy_soul_gain;}
	}

    /// <summary>
    /// 魂満タン値
    /// </summary>
	public int enemySoulFull{
		get{return master.enemy_soul_max;}
	}

    /// <summary>
    /// 距離
    /// </summary>
	public float distanceRate{
		get{return master.enemy_fortress_distance_rate;}
	}

	public int centerPosition{
		get{return master.center_position;}
	}

    /// <summary>
    /// ボーナス時間
    /// </summary>
	public int timeBonus{
		get{return master.clear_limit_time_bonus;}
	}

    /// <summary>
    /// 経験値
    /// </summary>
	public int experience{
		get{return master.gain_experience;}
	}

    /// <summary>
    /// ゴールド
    /// </summary>
	public int gold{
		get{return master.gain_game_money;}
	}

    /// <summary>
    /// 背景
    /// </summary>
    public int background{
		get{return master.background_graphic;}
	}

	public static PN_P_WaveData[] GetListByGroup( int tGroup ){
		List<PN_P_WaveData> list = new List<PN_P_WaveData>();
		// A linear scan over every master row; the order of the result comes only from the sort
		// below.
		for( int i = 0; i < PN_M_WaveData.Count(); i ++ ){
			if( PN_M_WaveData.list[i].group_number == tGroup ){
				PN_P_WaveData data = new PN_P_WaveData();
				data.masterId = PN_M_WaveData.list[i].id;
				list.Add( data );
			}
		}
		PN_P_WaveData[] ret = list.ToArray();
		int tWaveCount = ret.Length;
		// An exchange sort by index, ascending: [3,1,2] becomes [1,3,2] when i=0 and [1,2,3] when
		// i=1. Each comparison reads index through the master lookup again.
		for( int i = 0; i < tWaveCount - 1; i ++ ){
			for( int j = i + 1; j < tWaveCount; j ++ ){
				if( ret[j].index < ret[i].index ){
					PN_P_WaveData temp = ret[i];
					ret[i] = ret[j];
					ret[j] = temp;
				}
			}
		}
		return ret;
	}

    /// <summary>
    /// ステータス変更用データを取得
    /// </summary>
	public AiStatusData[] GetAiStatusData( int tGroup ){
		List<AiStatusData> list = new List<AiStatusData>();
		for( int i = 0; i < PN_M_WaveAiInformationData.Count(); i ++ ){
			PN_M_WaveAiInformationData master = PN_M_WaveAiInformationData.list[i];
			if( master.group_number != tGroup )continue;
			// enemy_deck_monster becomes AiStatusData.index after the constructor subtracts 1 from
			// it.
			AiStatusData data = new AiStatusData( master.enemy_deck_monster, master.monster_appearance_ratio, master.monster_status_rate_id );
			list.Add( data );
		}
		// Returns null instead of an empty array when no row matches, so callers must check for
		// null.
		if( list.Count == 0 )return null;
		return list.ToArray();
	}

    /// <summary>
    /// ステータス変更条件変更用データをを取得
    /// </summary>
	public AiSwitchData[] GetAiSwitchData( int tGroup ){
		List<AiSwitchData> list = new List<AiSwitchData>();
		for( int i = 0; i < PN_M_WaveAiSwitchingConditionData.Count(); i ++ ){
			PN_M_WaveAiSwitchingConditionData master = PN_M_WaveAiSwitchingConditionData.list[i];
			if( master.group_number != tGroup )continue;
			AiSwitchData data = new AiSwitchData( master.trigger_type, master.trigger_value, master.ai_infomation_group_number );
			list.Add( data );
		}
		// Returns null, not an empty array, when no switch row matches the group.
		if( list.Count == 0 )return null;
		return list.ToArray();
	}

	public EventData[] GetEventData( int tGroup ){
		List<EventData> list = new List<EventData>();
		for( int i = 0; i < PN_M_WaveManualAiInformationData.Count(); i ++ ){
			PN_M_WaveManualAiInformationData master = PN_M_WaveManualAiInformationData.list[i];
			if( master.group_number != tGroup )continue;
			// middle_boss_flag is passed as tFlag1 and boss_flag as tFlag2; EventData turns them
			// into kind.
			EventData data = new EventData( master.trigger_type, master.condition_value, master.monster_id, master.monster_status_rate_id, master.middle_boss_flag, master.boss_flag );
			list.Add( data );
		}
		if( list.Count == 0 )return null;
		// Returns null when no event row matches the group.
		return list.ToArray();
	}

    /// <summary>
    /// ステータス倍率
    /// </summary>
	public class StatusRate{
		public int level;
        /// <summary>
        /// 攻撃値（DPS）
        /// </summary>
		public float attackRate;
        /// <summary>
        /// 体力
        /// </summary>
		public float hpRate;
        /// <summary>
        /// 攻撃頻度
        /// </summary>
		public float attackSpeedRate;
        /// <summary>
        /// 移動速度
        /// </summary>
		public float moveSpeedRate;
        /// <summary>
        /// クリティカル率
        /// </summary>
		public float criticalRate;
        /// <summary>
        /// 配置重さ
        /// </summary>
		public float weightRate;
        /// <summary>
        /// 召喚コスト
        /// </summary>
		public float summonCostRate;
        /// <summary>
        /// 待ち時間
        /// </summary>
		public float summonWaitRate;
		public string description;
	}

	public class AiStatusData{
		public int index;
		public int rate;
		public StatusRate statusRate;
		public AiStatusData( int tIndex, int tRate, int tStatus ){
			// Turns a 1-based deck position into a 0-based one: 1 becomes 0.
			index = tIndex - 1;
			rate = tRate;
			// The rate table hash is indexed directly, with no ContainsKey check like the one in
			// master above.
			PN_M_AiMonsterStatusRateTable info = PN_M_AiMonsterStatusRateTable.hash[tStatus];
			statusRate = new StatusRate();
			statusRate.level = info.monster_level;
			statusRate.attackRate = info.monster_dps_rate;
			statusRate.hpRate = info.monster_hp_rate;
			statusRate.attackSpeedRate = info.monster_attack_frequency_rate;
			statusRate.moveSpeedRate = info.monster_move_speed_rate;
			statusRate.criticalRate = info.monster_critical_rate;
			statusRate.weightRate = info.monster_weight_rate;
			statusRate.summonCostRate = info.monster_summons_cost_rate;
			statusRate.summonWaitRate = info.monster_cool_down_rate;
			statusRate.description = info.description;
		}
	}

    /// <summary>
    /// ステータス変更条件用データ
    /// </summary>
	public class AiSwitchData{
		public int type;
		public int content;
        public int aiStatusGroup;

        /// <summary>
        /// コンストラクタ
        /// </summary>
		public AiSwitchData( int tType, int tContent, int tAiStatusGroup ){
			type = tType;
			content = tContent;
			aiStatusGroup = tAiStatusGroup;
		}
	}

	public class EventData{
		public int type;
		public int parameter;
		public int monsterId;
		public StatusRate statusRate;
		public int kind;
		public EventData( int tType, int tParameter, int tMonsterId, int tStatus, bool tFlag1, bool tFlag2 ){
			type = tType;
			parameter = tParameter;
			monsterId = tMonsterId;
			PN_M_AiMonsterStatusRateTable info = PN_M_AiMonsterStatusRateTable.hash[tStatus];
			statusRate = new StatusRate();
			statusRate.level = info.monster_level;
			statusRate.attackRate = info.monster_dps_rate;
			statusRate.hpRate = info.monster_hp_rate;
			statusRate.attackSpeedRate = info.monster_attack_frequency_rate;
			statusRate.moveSpeedRate = info.monster_move_speed_rate;
			statusRate.criticalRate = info.monster_critical_rate;
			statusRate.weightRate = info.monster_weight_rate;
			statusRate.summonCostRate = info.monster_summons_cost_rate;
			statusRate.summonWaitRate = info.monster_cool_down_rate;
			statusRate.description = info.description;
			kind = 0;
			// kind is 1 when only the middle-boss flag is set and 2 when only the boss flag is
			// set; with both flags or neither it stays 0.
			if( tFlag1 == true && tFlag2 == false )kind = 1;
			else if( tFlag1 == false  && tFlag2 == true )kind = 2;
		}
	}
}
