/*
 * Keeps the results of a quest from its end to the handing out of rewards: reward entries, end
 * totals and fusion results. SetDropData builds rewardList from the battle drop list, whose getter
 * sorts it by drop type, and then puts saved resources in after the leading egg entries.
 * CreateFusionResult rebuilds fusion results from saved resource data and groups them by the
 * monster's id after fusion. CreateAutoCombineResult turns those groups into combine animations in
 * PN_Work. Each cRewardResultData reads the PN_Battle singleton when it is built, so a battle
 * instance must exist first.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;

using String = System.String;

using UnityEngine;

/// <summary>
/// クエスト開始から報酬をもらうまでのリクエストの結果。 json レスポンスの json を格納する。
/// </summary>
public class CTDNetResult 
{
    void dbgout(String ts)
    {
    }

    /// <summary>
    /// クエストの終了情報
    /// </summary>
    public cTDEndResult tdResult = null;
    /// <summary>
    /// 報酬のリスト
    /// </summary>
    public List<cRewardResultData> rewardList = new List<cRewardResultData>();


    /// <summary>
    /// cRewardResultData の配列
    /// </summary>
    public cRewardResultData[] rewardArray
    {
        get { return rewardList.ToArray(); }
    }

    /// <summary>
    /// PN_Battle_Drop から、報酬をセットする
    /// ここで、報酬データと配列を連結する!
    /// </summary>
    public void SetDropData(PN_Battle_Drop tDrop, PN_NetSaveResourceData[] tResources)
    {
        // Clearing first means each call replaces the rewards rather than adding to them.
        rewardList.Clear();

        if(tDrop != null)
        {
            foreach(PN_Battle_Drop.cRewardResource tDropData in tDrop.rewardResource)
            {
                cRewardResultData tData = new cRewardResultData(tDropData);
                rewardList.Add(tData);
            }
        }

        // Counts entries whose drop type is below 2 (NOWN, NOWN2, NEGG). Because the drop list
        // arrives sorted by type, these sit at the front of rewardList, and the count is the index
        // where resources go. This test is not the same as isEgg, which also counts type 6.
        int eggs = 0;
        foreach(cRewardResultData data in rewardList)
        {
            if (data.dropped_type < 2) eggs++;
        }

        // リワードのリソースを連結する
        if (tResources != null)
        {
            foreach(PN_NetSaveResourceData resData in tResources)
            {
                cRewardResultData data = new cRewardResultData(resData);
                // eggs is not updated inside the loop, so every resource is inserted at the same
                // index and later ones land before earlier ones. Example: types [1,1,3] give eggs
                // = 2; inserting A and then B gives [1,1,B,A,3]. When no box follows the eggs,
                // resources are appended in their given order.
                if(eggs < rewardList.Count)
                {
                    rewardList.Insert(eggs, data);
                }
                else
                {
                    rewardList.Add(data);
                }
            }
        }
    }

    /// <summary>
    /// 報酬の数を返す
    /// 報酬の数はキューブと連結したりするので、ＰＮ宝箱＋タマゴ＋キューブの数となる
    /// </summary>
    public int GetRewardNum()
    {
        // Includes the saved resources joined in by SetDropData as well as the battle drops.
        return rewardList.Count;
    }

    /// <summary>
    /// 報酬のうち、エッグの数をかぞえる。
    /// </summary>
    public int GetRewardEggNum()
    {
        int eggs = 0;
        foreach(cRewardResultData data in rewardList)
        {
            // Uses isEgg, so saved resources (drop type 6) count as eggs here.
            if (data.isEgg) eggs++;
        }
        return eggs;
    }

    /// <summary>
    /// 報酬のうち、ボックスの数を数える。
    /// </summary>
    public int GetRewardBoxNum()
    {
        // Example: 5 rewards of which 2 pass isEgg gives 3. The clamp keeps the result at 0 or
        // above.
        int d = rewardList.Count - GetRewardEggNum();
        if (d < 0) d = 0;
        return d;
    }

    /// <summary>
    /// 保存できたデータから、合成を逆算して表示する。
    /// </summary>
    public static Dictionary<int, cFusionResultData> CreateFusionResult(PN_NetSaveResourceData[] tResourceArray)
    {
        Dictionary<int, cFusionResultData> result = new Dictionary<int, cFusionResultData>();

        // Resources with no save_options or no fusion_result are skipped.
        for (int j = tResourceArray.Length, i = 0; i < j; i++ )
        {
            PN_NetSaveResourceData rd = tResourceArray[i];
            if (rd.save_options != null && rd.save_options.fusion_result != null)
            {
                for (int k = rd.save_options.fusion_result.Length, l = 0; l < k; l++)
                {
                    PN_NetFusionResultData fd = rd.save_options.fusion_result[l];
                    cFusionResultData data = new cFusionResultData();
                    // SetData returns the id of the monster after fusion, and that id is the
                    // dictionary key, so fusions into the same monster are merged into one entry.
                    int index = data.SetData(fd);
                    // On a repeated key, the newly built object is thrown away except for its
                    // materials. Price, experience and success type stay those of the first entry.
                    // Example: two entries that both end as monster id 42 give one entry, with the
                    // second entry's materials appended to the first.
                    if (result.ContainsKey(index))
                    {
                        cFusionResultData c = result[index];
                        c.AddMatelialMonster(fd.material_player_monsters);
                    }
                    else
                    {
                        result.Add(index, data);
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// 合成リザルトを一気に作ります
    /// </summary>
    public static int CreateAutoCombineResult( PN_NetSaveResourceData[] tDataArray )
    {
        // Turns the grouped fusion results into combine animations and returns how many were made,
        // which is one per distinct monster id after fusion.
        Debug.Log("AutoComb 01");
        int result = 0;
        Dictionary<int, cFusionResultData> data = CTDNetResult.CreateFusionResult(tDataArray);
        // The shared animation list is emptied first, so it ends up holding only this call's
        // results.
        PN_Work.combineAniamtion.Clear();
        foreach (cFusionResultData cFusion in data.Values)
        {
            PN_CombineAnimation combData = new PN_CombineAnimation();
            combData.SetToFusionData(cFusion);
            PN_Work.combineAniamtion.Add(combData);
            result++;
            PN_Debug.Log("CreateAutoCombineResult create: " + result);
        }

        // 合成リストの取得
        PN_Work.CheckCombineAnimationByPriceMonster();
        return result;
    }

    /// <summary>
    /// 報酬のデータ
    /// </summary>
    public class cRewardResultData
    {
        public int    resource_type    = 0;
        public int    resource_content = 0;
        public int    resource_value   = 0;
        public bool   new_flag         = false;
        public int    dropped_monster_id = 0;
        public int    dropped_type     = 0;
        public int    save_type = 0;

        /// <summary>
        /// data_conv から
        /// </summary>
        public cRewardResultData(PN_Battle_Drop.cRewardResource tDropData)
        {
            resource_type       = tDropData.resource_type;
            resource_content    = tDropData.resource_content;
            resource_value      = tDropData.resource_value;
            dropped_monster_id  = tDropData.dropped_monster_id;
            dropped_type        = tDropData.dropped_type;
            save_type = 0;
            
            CheckNewMonster();
        }

        /// <summary>
        /// イベントユニット　もしくは　監視員たち　を復旧させる
        /// </summary>
        public cRewardResultData(PN_NetSaveResourceData tDropData)
        {
            resource_type = tDropData.resource_type;
            resource_content = tDropData.resource_content;
            resource_value = tDropData.resource_value;
            dropped_monster_id = tDropData.resource_content;
            dropped_type = (int)PN_Battle_Drop.DROP_TYPE.__MAX;  // たまごとして画像などを復元を試みる
            save_type = 0;

            CheckNewMonster();
        }

        /// <summary>
        /// Only resource type 1 is checked. new_flag becomes true when resource_content is missing
        /// from the current battle's player monster id list. Any other type leaves it false.
        /// </summary>
        private void CheckNewMonster()
        {
            new_flag = false;
            if (resource_type == 1)
            {
                PN_Battle Battle = PN_Battle.GetInstance();
                foreach (int monsterId in Battle.currentPlayerMonsterIdList)
                {
                    if (monsterId == resource_content)
                    {
                        new_flag = false;
                        return;
                    }
                }
                new_flag = true;
                return;
            }
        }

        /// <summary>
        /// たまごかどうか
        /// </summary>
        public bool isEgg
        {
            // True for drop types below 2 and for 6. Types 2 through 5, including REGG (2), return
            // false.
            get { return (dropped_type >= 2 && dropped_type != 6) ? false : true; }
        }

        /// <summary>
        /// 新規獲得かどうか
        /// </summary>
        public bool isNew
        {
            get { return new_flag; }
        }
        
    }

    /// <summary> プライヤーモンスターの情報 </summary>
    public class cFusionPlayerMonster
    {
        private string tag;
        public int id;
        public int player_id;
        public int monster_id;
        public int level;
        public int experience;
        public int limit_break_count;
        public int boost_count;

        public cFusionPlayerMonster( String tTag, int tId, int tPlayer_id, int tMonster_id, int tLevel, int tExperience, int tlimit_break_count, int tboost_count )
        {
            tag = tTag;
            id = tId;
            player_id = tPlayer_id;
            monster_id = tMonster_id;
            level = tLevel;
            experience = tExperience;
            limit_break_count = tlimit_break_count;
            boost_count = tboost_count;
        }

        public cFusionPlayerMonster(PN_P_MonsterData tMonster, String tTag)
        {
            tag = tTag;
            id = tMonster.id;
            player_id = PN_Player.playerId;
            monster_id = tMonster.masterId;
            level = tMonster.level;
            experience = tMonster.experience;
            limit_break_count = tMonster.limitBreak;
            boost_count = tMonster.boost;
        }

        public cFusionPlayerMonster( PN_NetPlayerMonsterData tData, String tTag )
        {
            // Null network data gives id -1 and monster_id 2, leaves the other fields at 0 and
            // leaves the tag null.
            if (tData == null)
            {
                id = -1;
                monster_id = 2;
                return;
            }
            tag = tTag;
            id = tData.id;
            player_id = tData.player_id;
            monster_id = tData.monster_id;
            level = tData.level;
            experience = tData.experience;
            limit_break_count = tData.limit_break_count;
            boost_count = tData.boost_count;
        }

        /// <summary>
        /// 経験値の割合を０．０ｆ～１．０ｆでさしょうします。
        /// </summary>
        public float expProgressBarState()
        {
            PN_P_MonsterData tData = new PN_P_MonsterData();
            tData.level = level;
            tData.masterId = monster_id;
            tData.limitBreak = limit_break_count;
            tData.experience = experience;
            tData.boost = boost_count;

            int tLeftExp = 0;
            return PN_UI_TDCombineBase.GetExpState(tData, ref tLeftExp);
        }

    }

    /// <summary> 合成結果 </summary>
    public class cFusionResultData
    {
        public cFusionPlayerMonster base_player_monster_before_fusion;
        public cFusionPlayerMonster base_player_monster_after_fusion;
        public cFusionPlayerMonster material_player_monsters;
        public List<cFusionPlayerMonster> material_player_monsters_list = new List<cFusionPlayerMonster>();
        public int increase_experience;
        public int success_type;
        public bool execute_evolution_flag;
        public int price;




        /// <summary>
        /// PN に要求したレスポンスの中の値を、そのままくみたてる
        /// </summary>
        public int SetData(PN_NetFusionResultData tData)
        {
            price = tData.price;
            base_player_monster_before_fusion = new cFusionPlayerMonster(tData.base_player_monster_before_fusion, "befor");
            base_player_monster_after_fusion = new cFusionPlayerMonster(tData.base_player_monster_after_fusion, "after");
            for (int i = 0; i < tData.material_player_monsters.Length; ++i)
            {
                var b = tData.material_player_monsters[i];
                cFusionPlayerMonster c = new cFusionPlayerMonster(b, "material_" + i);
                material_player_monsters_list.Add(c);
            }
            increase_experience = tData.increase_experience;
            success_type = tData.success_type;
            execute_evolution_flag = tData.execute_evolution_flag;

            return base_player_monster_after_fusion.id;
        }

        /// <summary>
        /// 保存したリザルトデータには、経験値の違いを出すために素材の情報を一個ずつ保存しています。
        /// </summary>
        public int AddMatelialMonster( PN_NetPlayerMonsterData[] tMatelialArray )
        {
            if (tMatelialArray == null)
            {
                return 0;
            }
            int result = 0;
            // The "matelial_" tags restart at 0 on every call, so materials added by different
            // calls can share a tag.
            int max = tMatelialArray.Length;
            // Takes every element. The return value is the number of monsters added.
            for (result = 0; result < max; result++)
            {
                cFusionPlayerMonster c = new cFusionPlayerMonster(tMatelialArray[result], "matelial_" + result);
                material_player_monsters_list.Add(c);
            }
            return result;
        }



        public int id
        {
            get { return base_player_monster_after_fusion.id; }
        }
        /** 経験値の差（＋、－で返る） */
        public int diffExp
        {
            get { return base_player_monster_after_fusion.experience - base_player_monster_before_fusion.experience; }
        }
        /// <summary>
        /// Example: level 10 before and 13 after gives 3.
        /// </summary>
        public int levelupCount
        {
            get { return base_player_monster_after_fusion.level - base_player_monster_before_fusion.level; }
        }
        public float startExpState
        {
            get { return base_player_monster_before_fusion.expProgressBarState(); }
        }
        public float endExpState
        {
            get { return base_player_monster_after_fusion.expProgressBarState(); }
        }
        /// <summary>
        /// A difference in limit break count, not a true/false flag: 1 before and 3 after gives 2.
        /// </summary>
        public int isLimitBreak
        {
            get { return base_player_monster_after_fusion.limit_break_count - base_player_monster_before_fusion.limit_break_count; }
        }
        /// <summary>
        /// 合成後の進化IDを確認し、違うモンスターだったら進化したと返す
        /// </summary>
        public int isEvolution
        {
            get
            {
                if (base_player_monster_before_fusion.monster_id != base_player_monster_after_fusion.monster_id)
                {
                    return 1;
                }
                return 0;
            }
        }
        public int successType
        {
            get { return success_type; }
        }
        public int beforBoost
        {
            get { return base_player_monster_before_fusion.boost_count; }
        }
        public int afterBoost
        {
            get { return base_player_monster_after_fusion.boost_count; }
        }
        public int beforLimitBreak
        {
            get { return base_player_monster_before_fusion.limit_break_count; }
        }
        public int afterLimitBreak
        {
            get { return base_player_monster_after_fusion.limit_break_count; }
        }

        
    }

    /// <summary>
    /// クエスト終了時の情報
    /// </summary>
    public class cTDEndResult
    {
        /// <summary>獲得ゴールド数</summary>
        public int get_gold = 0;
        /// <summary>獲得経験値数</summary>
        public int get_exp;
        /// <summary>獲得ジェム数</summary>
        public int get_lapis;
        /// <summary>mission を初めてクリアした</summary>
        public bool is_first_clear_mission = false;
        /// <summary>現在のクエスト番号</summary>
        public int cleared_quest_id;
        /// <summary>次のクエスト番号</summary>
        public int next_quest_id;
        /// <summary>報酬内容</summary>
        private List<cRewardResultData> rewardData = new List<cRewardResultData>();

        /// <summary>合成結果</summary>
        public Dictionary<int, cFusionResultData> fusionData2 = new Dictionary<int, cFusionResultData>();


        /// <summary>
        /// 報酬のタマゴのかずを返す。
        /// </summary>
        public int GetEggNum()
        {
            int result = 0;
            foreach (cRewardResultData data in rewardData)
            {
                if (data.isEgg) result++;
            }
            return result;
        }

        public int GetBoxNum()
        {
            // The remaining rewards are the ones that fail isEgg.
            return rewardData.Count - GetEggNum();
        }


    }
}
