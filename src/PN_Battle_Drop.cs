/*
 * Rolls drops during a quest from the quest's reward tables and keeps each drop as a
 * cRewardResource. Init picks the egg and box caps by weighted roll, loads the five reward tables
 * and clears earlier drops, so it must run before GetDrop. GetDrop picks egg or box, then kind,
 * then item, each by the weighted pick in ChoisIndex. The wave clear totals are read lazily from
 * the owner's end data and cached. Reading rewardResource sorts the stored list in place, which
 * changes what the index-based accessors return.
 */
using UnityEngine;
using System.Collections.Generic;

public class PN_Battle_Drop
{
    /// <summary>
    /// Values run from -1 to 6. Drop types are stored as these ints and used as the atlas name
    /// index in GetRewardAtlasName.
    /// </summary>
    public enum DROP_TYPE { 
        NOWN = -1, 
        NOWN2 = 0, 
        NEGG,       // モンスター
        REGG,       // レアモンスター
        NBOX,       // ノーマルボックス
        RBOX,       // レアボックス
        HBOX,       // ハイレア
        __MAX
    }

    // クエストスケジュールから引っ張ってくる
    private PN_P_QuestData mPQuest;
    private PN_P_QuestData.Reward[] mNomalEggDropTable;
    private PN_P_QuestData.Reward[] mRareEggDropTable;
    private PN_P_QuestData.Reward[] mNomalBoxDropTable;
    private PN_P_QuestData.Reward[] mRareBoxDropTable;
    private PN_P_QuestData.Reward[] mHighRareBoxDropTable;
    /// <summary>
    /// Weights for normal and rare eggs, at indices 0 and 1.
    /// </summary>
    private int [] mEggRateTable;
    /// <summary>
    /// Weights for normal, rare and high rare boxes, at indices 0, 1 and 2.
    /// </summary>
    private int [] mBoxRateTable;
    private int mEggDropMaxNum = 0;
    private int mBoxDropMaxNum = 0;
    private int mGetEggNum = 0;
    private int mGetBoxNum = 0;

    /// <summary>
    /// -1 marks these caches as not yet computed. The getters below fill them on first read.
    /// </summary>
    private int mGetWaveClearGold = -1;
    private int mWaveClearLapis = -1;
    private int mGetQuestExp = -1;

    private PN_Battle mOwner;

    public int eggMax
    {
        get { return mEggDropMaxNum; }
    }

    public int boxMax
    {
        get { return mBoxDropMaxNum; }
    }

    /// <summary>
    /// 獲得してるタマゴの数
    /// </summary>
    public int eggNum 
    {
        get { return mGetEggNum; }
    }

    /// <summary>
    /// 獲得してるボックスの数
    /// </summary>
    public int boxNum 
    {
        get { return mGetBoxNum; }
    }

    /// <summary>
    /// ウェーブクリアのゴールド
    /// </summary>
    public int get_wave_clear_gold 
    {
        get 
        { 
            // After the first read the sum is fixed, even if wave_clear_resources changes later. A
            // null list caches 0.
            if (mGetWaveClearGold != -1) return mGetWaveClearGold;
            mGetWaveClearGold = 0;

            if (mOwner.netTDEndData.wave_clear_resources == null) return mGetWaveClearGold;
            foreach (PN_NetSaveResourceData resource_item in mOwner.netTDEndData.wave_clear_resources) 
            {
                if (resource_item.resource_type == (int)eSaveResourceType.Gold)
                {
                    mGetWaveClearGold += resource_item.resource_value;
                }
            }

            return mGetWaveClearGold;
        }
    }

    public int get_wave_clear_lapis
    {
        get
        {
            if (mWaveClearLapis != -1) return mWaveClearLapis;
            mWaveClearLapis = 0;

            if (mOwner.netTDEndData.wave_clear_resources == null) return mWaveClearLapis;
            foreach (PN_NetSaveResourceData resource_item in mOwner.netTDEndData.wave_clear_resources)
            {
                if (resource_item.resource_type == (int)eSaveResourceType.Lapis)
                {
                    mWaveClearLapis += resource_item.resource_value;
                }
            }

            return mWaveClearLapis;
        }
    }

    /// <summary>
    /// クエストで得る経験値
    /// </summary>
    public int get_quest_exp
    {
        get
        {
            if (mGetQuestExp != -1) return mGetQuestExp;
            mGetQuestExp = 0;

            if (mOwner.netTDEndData.wave_clear_resources == null) return mGetQuestExp;
            foreach (PN_NetSaveResourceData resource_item in mOwner.netTDEndData.wave_clear_resources)
            {
                if (resource_item.resource_type == (int)eSaveResourceType.Exp)
                {
                    mGetQuestExp += resource_item.resource_value;
                }
            }

            return mGetQuestExp;
        }
    }

    /// <summary>
    /// 獲得してる宝箱＆タマゴの総数
    /// </summary>
    public int allRewardNum
    {
        // Counts successful GetDrop calls only. Refused or empty rolls do not count.
        get { return mGetEggNum + mGetBoxNum;}
    }

    public void Init( PN_P_QuestData tPQuest ,PN_Battle tOwner )
    {
        mOwner = tOwner;
        // mPQuest must be assigned before the table loads below, because GetTableArray returns
        // null when it is unset.
        mPQuest = tPQuest;
        mNomalEggDropTable = GetTableArray(tPQuest.eggRewardGroupList[(int)PN_P_QuestData.QuestRewardEggListIndex.NORMAL]);
        mRareEggDropTable = GetTableArray(tPQuest.eggRewardGroupList[(int)PN_P_QuestData.QuestRewardEggListIndex.RARE]);
        mNomalBoxDropTable = GetTableArray(tPQuest.treasureRewardGroupList[(int)PN_P_QuestData.QuestRewardListIndex.NORMAL]);
        mRareBoxDropTable = GetTableArray(tPQuest.treasureRewardGroupList[(int)PN_P_QuestData.QuestRewardListIndex.RARE]);
        mHighRareBoxDropTable = GetTableArray(tPQuest.treasureRewardGroupList[(int)PN_P_QuestData.QuestRewardListIndex.HIGH_RARE]);

        // The cap is the index picked by weight. Example: weights [10,30,60] give a cap of 0, 1 or
        // 2 with 10%, 30% or 60% chance.
        mEggDropMaxNum = ChoisIndex(mPQuest.eggDropWeightList, 999999); 

        // イベントの設定でタマゴの数を増やす
        if (PN_GameEventManager.Instance.IsEventExistedInQuestByCategory(
             eEventCategory.MonsterGetCampaign,
             PN_P_QuestData.hash[PN_Player.selectedQuestId]))
        {
            // A running MonsterGetCampaign event for the selected quest replaces the rolled egg
            // cap with 2.
            mEggDropMaxNum = 2;
        }

        mBoxDropMaxNum = ChoisIndex(mPQuest.treasureDropWeightList, 999999); 

        mEggRateTable = new int[]
        {
            (int)tPQuest.eggKindWeightList[(int)PN_P_QuestData.QuestRewardEggListIndex.NORMAL],
            (int)tPQuest.eggKindWeightList[(int)PN_P_QuestData.QuestRewardEggListIndex.RARE]
        };
        mBoxRateTable = new int[]
        {
            (int)tPQuest.treasureKindWeightList[(int)PN_P_QuestData.QuestRewardListIndex.NORMAL],
            (int)tPQuest.treasureKindWeightList[(int)PN_P_QuestData.QuestRewardListIndex.RARE],
            (int)tPQuest.treasureKindWeightList[(int)PN_P_QuestData.QuestRewardListIndex.HIGH_RARE],
        };
        // Clearing here keeps drops from an earlier quest out of this one.
        mcRewardResource.Clear();
    }

    public DROP_TYPE GetDrop( int mMyMasterID )
    {
        DROP_TYPE tResultType = DROP_TYPE.NOWN;
        PN_P_QuestData.Reward mGetItem = null;

        int tEggRate = 50;

        // Random.Range with ints excludes the top, so 0 to 49 (half of the values) take the egg
        // path. When the chosen path is at its cap, the method returns NOWN and does not try the
        // other path.
        if (Random.Range(0, 100) < tEggRate)
        {
            // 指定ドロップ数より多く出ないようにする（個数設定もあり）
            if (mEggDropMaxNum == 0) return DROP_TYPE.NOWN;
            if (mGetEggNum < mEggDropMaxNum)
            {
                // Index 0 picks the normal table and 1 the rare one. Any other index leaves
                // mGetItem null, which returns NOWN.
                int tRateResult = ChoisIndex(mEggRateTable, 100);
                switch (tRateResult)
                {
                    case 0:
                        mGetItem = ChoisQuestRewardTableIndex(mNomalEggDropTable);
                        tResultType = DROP_TYPE.NEGG;
                        break;
                    case 1:
                        mGetItem = ChoisQuestRewardTableIndex(mRareEggDropTable);
                        tResultType = DROP_TYPE.REGG;
                        break;
                }
                // 報酬がなかったらアウト
                if (mGetItem == null) return DROP_TYPE.NOWN;
                PN_Debug.Log("reward BOX[" + tResultType + "] :" + mGetItem.String());
                // mMyMasterID is stored as the dropping monster's id. The count goes up only after
                // a reward is actually kept.
                SetGetRewardId(mGetItem, tResultType, mMyMasterID);
                mGetEggNum++;
            }
            else
            {
                return DROP_TYPE.NOWN;
            }
        }
        else
        {
            // 指定ドロップ数より多く出ないようにする（個数設定もあり）
            if (mBoxDropMaxNum== 0) return DROP_TYPE.NOWN;
            if (mGetBoxNum < mBoxDropMaxNum)
            {
                int tRateResult = ChoisIndex(mBoxRateTable, 100);

                switch (tRateResult)
                {
                case 0:
                    mGetItem = ChoisQuestRewardTableIndex(mNomalBoxDropTable);
                    tResultType = DROP_TYPE.NBOX;
                    break;
                case 1:
                    mGetItem = ChoisQuestRewardTableIndex(mRareBoxDropTable);
                    tResultType = DROP_TYPE.RBOX;
                    break;
                case 2:
                    mGetItem = ChoisQuestRewardTableIndex(mHighRareBoxDropTable);
                    tResultType = DROP_TYPE.HBOX;
                    break;
                }
                // 報酬がなかったらアウト
                if (mGetItem == null) return DROP_TYPE.NOWN;
                PN_Debug.Log("reward BOX[" + tResultType + "] :" + mGetItem.String());
                SetGetRewardId(mGetItem, tResultType, mMyMasterID);
                mGetBoxNum++;
            }
            else
            {
                return DROP_TYPE.NOWN;
            }
        }

        return tResultType;
    }


    /// <summary>
    /// 報酬テーブルのインデックスを返す
    /// </summary>
    public int GetRewardTableIndex( PN_P_QuestData.Reward tReward, DROP_TYPE tType )
    {
        PN_P_QuestData.Reward [] tTable = GetRewardTable(tType);
        if (tTable == null)
        {
            return -1;
        }
        int tIndex = 0;
        foreach (PN_P_QuestData.Reward tLocalReward in tTable)
        {
            // Compares object references, so a different Reward instance with equal values does
            // not match. It returns -1 for an unknown type or no match.
            if ((object)tLocalReward == (object)tReward) return tIndex;
            tIndex++;
        }
        return -1;
    }

    /// <summary>
    /// 指定した報酬を引っ張ってくる
    /// </summary>
    public PN_P_QuestData.Reward GetReward( int tIndex, DROP_TYPE tType)
    {
        return GetRewardTable(tType)[tIndex];
    }

    /// <summary>
    /// 各項目の報酬を返す
    /// </summary>
    public PN_P_QuestData.Reward[] GetRewardTable(DROP_TYPE tType)
    {
        switch (tType)
        {
            case DROP_TYPE.NEGG :
                return mNomalEggDropTable;
            case DROP_TYPE.REGG :
                return mRareEggDropTable;
            case DROP_TYPE.NBOX :
                return mNomalBoxDropTable;
            case DROP_TYPE.RBOX :
                return mRareBoxDropTable;
            case DROP_TYPE.HBOX :
                return mHighRareBoxDropTable;
        }
        return null;
    }

    /// <summary>
    /// 獲得した報酬のIDを保存しとく
    /// </summary>
    public void SetGetRewardId( PN_P_QuestData.Reward tReward, DROP_TYPE tType, int tMonsterMasterId )
    {
        // NOWN drops and null rewards are not recorded.
        if (tType == DROP_TYPE.NOWN) return;
        if (tReward == null) return;

        cRewardResource tNewResource = new cRewardResource();
        tNewResource.tRewardData = tReward;

        tNewResource.mMonsterId = tMonsterMasterId;
        tNewResource.mDropType = (int)tType;

        mcRewardResource.Add(tNewResource);
    }

    /// <summary>
    /// A recorded drop. Its properties read through to the kept Reward (type, parameter, quantity)
    /// and feed the cRewardResultData constructor.
    /// </summary>
    public class cRewardResource
    {
        public int mMonsterId;
        public int mDropType;
        public PN_P_QuestData.Reward tRewardData;

        public int resource_type 
        {
            get {return tRewardData.type;}
        }
        public int resource_content 
        {
            get {return tRewardData.parameter;}
        }
        public int resource_value
        {
            get {return tRewardData.quantity;}
        }
        public int dropped_monster_id
        {
            get {return mMonsterId;}
        }
        public int dropped_type
        {
            get {return mDropType;}
        }

    }

    private List<cRewardResource> mcRewardResource = new List<cRewardResource>();

    public List<cRewardResource> rewardResource
    {
        get
        {
            // Returns the stored list itself, sorted in place by ascending drop type, so eggs (1,
            // 2) come before boxes (3 to 5). List.Sort is not stable, so entries of the same type
            // may change order.
            List<cRewardResource> tResult = mcRewardResource;
            tResult.Sort((a, b) => { return (a.dropped_type - b.dropped_type); });
            return tResult;
        }
    }


    public string GetRewardAtlasName( int tIndex )
    {
        // Indexed by drop type value. For example, NEGG (1) maps to "item_0001" and __MAX (6) to
        // "item_0003".
        string[] tDropItemKind  = { "no data", "item_0001", "item_0002", "item_0101", "item_0102", "item_0103", "item_0003"};
        return tDropItemKind[tIndex];
    }


    public string GetRewardAtlasNameForTable( int tIndex )
    {
        // Uses the list's current order, which is sorted only if rewardResource has been read.
        // ToArray copies the list on each call.
        return GetRewardAtlasName(mcRewardResource.ToArray()[tIndex].dropped_type);
    }

    /// <summary>
    /// -- １ならタマごのリスト
    /// -- ０ならボックスのリスト
    /// </summary>
    public int IsBoxOrEgg( int tIndex )
    {
        // Returns 1 for egg types, 0 for box types and -1 for anything else. The two accessors
        // below rely on this.
        DROP_TYPE tType = (DROP_TYPE)mcRewardResource.ToArray()[tIndex].dropped_type;

        switch (tType)
        {
            case DROP_TYPE.NEGG :
            case DROP_TYPE.REGG :
                return 1;
            case DROP_TYPE.NBOX :
            case DROP_TYPE.RBOX :
            case DROP_TYPE.HBOX :
                return 0;
        }

        return -1;
    }

    /// <summary>
    /// タマゴのマスタIDを返す
    /// </summary>
    public int GetRewardMonsterMasterId( int tIndex )
    {
        if (IsBoxOrEgg(tIndex) == 1)
        {
            // For an egg this is the reward parameter. A non-egg gives -1.
            return mcRewardResource.ToArray()[tIndex].resource_content;
        }
        return -1;
    }

    /// <summary>
    /// たまごが持っているモンスターのIDを返す
    /// </summary>
    public int GetRewardMonsterValue( int tIndex )
    {
        if (IsBoxOrEgg(tIndex) == 1)
        {
            // For an egg this is the reward quantity. A non-egg gives -1.
            return mcRewardResource.ToArray()[tIndex].resource_value;
        }
        return -1;
    }

    public PN_P_QuestData.Reward[] GetTableArray( int tDropGroup)
    {
        if (mPQuest == null) return null;
        return mPQuest.GetRewardByGroup(tDropGroup);
    }

    /// <summary>
    /// Null entries are left out of the weight list and of the list the picked index is applied
    /// to.
    /// </summary>
    public PN_P_QuestData.Reward ChoisQuestRewardTableIndex( PN_P_QuestData.Reward[] tTable )
    {
        if (tTable == null) return null;
        int [] tWeightTable;
        List<int> tReunionList = new List<int>();
        List<PN_P_QuestData.Reward> tValidList = new List<PN_P_QuestData.Reward>();
        foreach (PN_P_QuestData.Reward tValue in tTable)
        {
            // Weights and rewards are added in pairs, so the index picked from the weights points
            // at the matching reward in tValidList.
            if (tValue != null) { tReunionList.Add(tValue.weight); tValidList.Add(tValue); }
        }
        tWeightTable = tReunionList.ToArray();
        int tIndex = ChoisIndex(tWeightTable, 100);

        return tValidList[tIndex];
    }

    /// <summary>
    /// ランダムで項番を返す
    /// </summary>
    public static int ChoisIndex(int[] tTable, int tMax)
    {
        // Sums the weights, takes a point in [0, total) and subtracts each weight until the point
        // falls below one. Example: [20,30,50] with point 45 goes 45 to 25, and 25 < 30 gives
        // index 1.
        int tTatalpoint = 0;

        for (int tidx = 0; tidx < tTable.Length; ++tidx)
        {
            tTatalpoint = tTatalpoint + tTable[tidx];
        }
        
        // --　乱数を今の合計から抽出
        int tPoint = Random.Range(0, tTatalpoint);

        // --　空のとこを指している場合の処理
        int tIndex = -1;
        // If the point never falls below a weight, the loop ends on the last index. An empty table
        // gives -1.
        for (int tidx = 0; tidx < tTable.Length; ++tidx)
        {
            tIndex = tIndex + 1;

            // --　もしポイントがテーブルよりも小さかったら抽選終わり
            if (tPoint < tTable[tidx])
            {
                break;
            }
            tPoint = tPoint - tTable[tidx];
        }
        return tIndex;
    }
}
