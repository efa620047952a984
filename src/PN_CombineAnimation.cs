/*
 * Carries the before and after state of a monster combine, taken from a server fusion result.
 * SetToFusionData copies the base monster's two snapshots, the experience inputs, flags, price and
 * material ids into the fields. It then calls CalcAddExp, which turns the start and end experience
 * fractions and the level-up count into addExp and resets workExpState and addExpStep. IsEvolution
 * and IsLimitBreak read the stored values. GetBeforePNPMonster and GetAfterPNPMonster rebuild
 * PN_P_MonsterData objects from the before and after fields.
 */
using UnityEngine;
using System.Collections.Generic;

public class PN_CombineAnimation
{
	public int monsterId;			// モンスター
	public int beforeMonsterId;		// 合成前のモンスター
	public int afterMonsterId;		// 合成後のモンスター

	public int beforBoost;			// 開始時のブースト数
	public int afterBoost;			// 合成後のブースト

	public int beforLimitBreak;		// 合成前のレベル100以上となる開花値
	public int afterLimitBreak;		// 合成後のレベル100以上となる開花値

	public int beforeExperience;		// 合成前の経験値
	public int afterExperience;		// 合成後の経験値
	public int type;				// 合成内容 0：失敗、1：レベルアップ、2：進化成功、3：進化＆開化成功

	public int price;				// 合成費用

	public int limitBreakCount;
	public int evolutionCount;
	public int levelupCount;

	public float startExpState;		// 開始時のモンスター経験値
	public float stopExpState;		// 終了時のモンスター経験値
	public float addExpStep;		// 加算ステップ値
	public float workExpState;		// 計算途中の経験値

	public int mMasterId;			// 対象モンスター

	public int addExp;				// 増加値

	public int beforeLevel;			// 合成前のレベル
	public int afterLevel;			// 合成後のレベル

	public int isLevelUp;			// レベルアップ
	public int materialCount;		// モンスターの数
	public List<int> materialList = new List<int>();		// 素材モンスターのMasterId

	public int greatSuccess;		// 0:大成功 1:通常成功

	/// <summary>
	/// Sets the experience counting step to 0.01. beforeMonsterId and afterMonsterId stay at their
	/// default 0, so IsEvolution is false until data is loaded.
	/// </summary>
	public PN_CombineAnimation()
	{
		monsterId = 0;
		type = 0;
		limitBreakCount = 0;
		levelupCount = 0;
		startExpState = 0;
		stopExpState = 0;
		addExpStep = 0.01f;
		workExpState = 0;
		greatSuccess = 0;

		beforBoost = afterBoost = 0;
		beforLimitBreak = afterLimitBreak = 0;

		price = 0;
	}

	/// <summary>
	/// Adds the part from startExpState up to 1.0, plus 1.0 per levelupCount, plus stopExpState,
	/// then scales the sum by 100 and truncates toward zero. For example, startExpState 0.25,
	/// levelupCount 2 and stopExpState 0.5 give 0.75 + 2 + 0.5 = 3.25, so addExp is 325. The three
	/// inputs must be set first, as SetToFusionData does.
	/// </summary>
	public void CalcAddExp()
	{
		float st = 1.0f - startExpState;	// 開始値カウント
		st = st + (1.0f * (float)levelupCount) + stopExpState;		// レベルアップ分

		addExp = (int)(st * 100);					// 増加値

		// Each run restarts counting from the start value and puts the step back to 0.01.
		workExpState = startExpState;			// 計算途中の経験値

		addExpStep = 0.01f;
	}

	public bool IsEvolution {
		get {
			return	beforeMonsterId != afterMonsterId;
		}
	}

	/// <summary>
	/// limitBreakCount holds the server's isLimitBreak value, so any positive value counts.
	/// </summary>
	public bool IsLimitBreak {
		get {
			return (limitBreakCount > 0);
		}
	}

	/// <summary>
	/// Builds a new PN_P_MonsterData from the before fields only, so each call returns a separate
	/// object.
	/// </summary>
	public PN_P_MonsterData GetBeforePNPMonster()
	{
		PN_P_MonsterData tData = new PN_P_MonsterData();

		tData.masterId = beforeMonsterId;
		tData.level = beforeLevel;
		tData.boost = beforBoost;
		tData.limitBreak = beforLimitBreak;
		tData.experience = beforeExperience;

		Debug.Log("beforeLevel = "+beforeLevel+" GetBeforePNPMonster = "+beforBoost+" limitBreak"+beforLimitBreak+" limitLevel = "+tData.limitMaxLevel);

		return tData;
	}

	public PN_P_MonsterData GetAfterPNPMonster()
	{
		PN_P_MonsterData tData = new PN_P_MonsterData();
		
		tData.masterId = afterMonsterId;
		tData.level = afterLevel;
		tData.boost = afterBoost;
		tData.limitBreak = afterLimitBreak;
		tData.experience = afterExperience;
		
		Debug.Log("afterLevel = "+afterLevel+" GetAfterPNPMonster = "+afterBoost+" limitBreak"+afterLimitBreak+"limitLevel = "+tData.limitMaxLevel);
		
		return tData;
	}

	/// <summary>
	/// The experience inputs are stored before CalcAddExp runs, because it reads them.
	/// </summary>
	public void SetToFusionData( CTDNetResult.cFusionResultData tData )
	{
		beforeMonsterId = tData.base_player_monster_before_fusion.monster_id;
		beforeLevel = tData.base_player_monster_before_fusion.level;
		beforBoost = tData.base_player_monster_before_fusion.boost_count;
		beforLimitBreak = tData.base_player_monster_before_fusion.limit_break_count;
		beforeExperience = tData.base_player_monster_before_fusion.experience;

		afterMonsterId = tData.base_player_monster_after_fusion.monster_id;
		afterLevel = tData.base_player_monster_after_fusion.level;
		afterBoost = tData.base_player_monster_after_fusion.boost_count;
		afterLimitBreak = tData.base_player_monster_after_fusion.limit_break_count;
		afterExperience = tData.base_player_monster_after_fusion.experience;

		levelupCount = tData.levelupCount;
		startExpState = tData.startExpState;
		stopExpState = tData.endExpState;
		CalcAddExp();

		limitBreakCount = tData.isLimitBreak;

		evolutionCount = tData.isEvolution;
		greatSuccess = tData.successType;

		price = tData.price;

		// When the material list is null, materialCount and materialList keep their previous
		// values. Ids are appended without clearing materialList, so a second call on the same
		// object adds to the earlier ids.
		if (tData.material_player_monsters_list != null)
		{
			materialCount = tData.material_player_monsters_list.Count;

			foreach(CTDNetResult.cFusionPlayerMonster fm in tData.material_player_monsters_list )
			{
				materialList.Add(fm.monster_id);
			}
		}
	}
}
