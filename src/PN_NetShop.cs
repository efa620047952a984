/*
 * Serializable shop data: gacha entries, showcase entries and real money increase campaigns. Two
 * lookups check the campaigns against the local time, converted by PN_CommonUtility.GetUnixTime.
 * IsLapisCampaignValid also applies each campaign's use limit; CurrentCampaignData does not.
 */
using System;

/***********************************************************
 * Shop
 */
[Serializable]
public class PN_NetReaqlMoneyIncreaseCampaignData : PN_NetDataBase
{
    public int log_count;
    public int start_unixtime;    //!< 開始時
    public int end_unixtime;    //!< 終了時刻
    public int id;
    public int campaign_id;
    public int limitation;  //!< 交換回数上限数
    public int incremental_rate;
    public string description; //!< 説明文字列
}

[Serializable]
public class PN_NetShopData : PN_NetDataBase
{
	public PN_NetGachaData [] gachas;
	public PN_NetGachaShowCaseData [] gacha_showcases;
	public PN_NetReaqlMoneyIncreaseCampaignData [] realmoney_increase_campaigns;

    /// <summary>
    /// True when any campaign's inclusive window holds now and its cap is not reached, where
    /// limitation 0 means no cap. Example: limitation 3 with log_count 3 fails; limitation 0 with
    /// log_count 10 passes.
    /// </summary>
    public bool IsLapisCampaignValid()
    {
        if (realmoney_increase_campaigns == null) return false;

        int nowTime = PN_CommonUtility.GetUnixTime(DateTime.Now);

        foreach (var realmoney_increase_campaign in realmoney_increase_campaigns)
        {
            if (nowTime >= realmoney_increase_campaign.start_unixtime && nowTime <= realmoney_increase_campaign.end_unixtime)
            {
                if (realmoney_increase_campaign.log_count < realmoney_increase_campaign.limitation || realmoney_increase_campaign.limitation == 0)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Returns the first campaign, in array order, whose inclusive window holds now. It ignores
    /// log_count and limitation, so it may return a campaign that IsLapisCampaignValid rejects.
    /// Returns null when the array is null or no window matches.
    /// </summary>
    public PN_NetReaqlMoneyIncreaseCampaignData CurrentCampaignData()
    {
        if (realmoney_increase_campaigns == null) return null;

        int nowTime = PN_CommonUtility.GetUnixTime(DateTime.Now);

        foreach (var realmoney_increase_campaign in realmoney_increase_campaigns)
        {
            if (nowTime >= realmoney_increase_campaign.start_unixtime && nowTime <= realmoney_increase_campaign.end_unixtime)
            {
                return realmoney_increase_campaign;
            }
        }

        return null;
    }
}
