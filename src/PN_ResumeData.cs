/*
 * Plain data holding the state needed to resume a quest: scalar progress values plus arrays of
 * unit, reward, help and help history values.
 */
using UnityEngine;

/// <summary>
/// Marks the class as serializable so that serializers can write and read its public fields.
/// </summary>
[System.Serializable]
public class PN_ResumeData
{
    public int questId;
    public int playerQuestResultId;
    public int waveNumber;
    public int missionCount;
    public int conditionFailed;
    public int missionCleared;
    public int flareSoulLevel;
    public float flareSoul;
    public float limitTime;
    public float skillPowerNow;
    public float fortressHp;
    public float elapsedTime;
    public int helpState;
    public int getEggNum;
    public int getBoxNum;

    public int[] unitId;               //ユニットID
    public float[] unitHp;
    public int[] unitHelpFlag;         //enum HELP_SELECT { NO=0,HELP_ON,PLUGIN,HELP_ON_OTHER}
    public int[] unitBoost;            //ブーストカウント
    public int[] unitLimitBreakCount;  //リミットブレイクのカウント
    public int[] unitLevel;            //ユニットのレベル

    public int[] reward;
    public int[] dropType;
    public int[] monsterMasterId;


    public int[] helpId;
    public float[] helpTime;
    public int[] helpMonsterId;
    public int[] helpLevel;
    public int[] helpUserId;
    public string[] helpUserName;
    public int[] helpBoost;
    public int[] helpLimitBreakCount;
    public int[] homeLevel;
    public int[] avaterTypep;
    public int[] avaterId;
    public int[] helpHistoryId;
    public int[] helpHistoryUserId;
    public int[] helpHistoryUnitId;
    public string[] helpHistoryUserName;
    public int[] helpHistoryHomeLevel;
    public int[] helpUseId;
}
