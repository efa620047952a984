/*
 * Aggregates the my-page reply; the login bonus, supporter requests, dialogs and events are built
 * recursively by Initialize.
 */
using System;

[Serializable]
public class PN_NetMyPageData : PN_NetDataBase
{
	public PN_NetLoginBonusData login_bonus;
	public PN_NetSupporterRequestData[] supporter_request_list;
	public PN_NetCustomizeDlg dialog;
	public PN_NetCustomizeDlg news_dialog;
	public int friend_count;
	public int now_news_count;	
	public int gacha_executable_count;
    public PN_NetEventInfoData[] events;
}
