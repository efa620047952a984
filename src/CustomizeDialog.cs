/*
 * Serializable data for customizable dialogs. PN_NetCustomizeDlg holds one array of dialog parts
 * per screen. Each PN_NetCustomizeDlgParts carries a title, display settings, a start/end window
 * and its buttons. Each PN_NetCustomizeDlgButton carries a name, a position, an action and a
 * campaign id.
 */
using UnityEngine;

/// <summary>
/// カスタムダイアログボタンデータ
/// </summary>
[System.Serializable]
public class PN_NetCustomizeDlgButton : PN_NetDataBase
{
	public string name;
	public int display_position;
	public string action_detail;
	public int action_status;
	public int campaign_id;
}
/***********************************************************
 * カスタムダイアログ
 */
[System.Serializable]
public class PN_NetCustomizeDlgParts : PN_NetDataBase
{
	public int id;
	public string title;
	public int type;
	public int display_type;
	public string display_detail;
	public int display_timming;
	/// <summary>
	/// Button array for this dialog; each entry has its own display position and action.
	/// </summary>
	public PN_NetCustomizeDlgButton [] button;
	public int display_time_limit;
	public int invalid_flag_position;

	public int display_scene;
	public string display_graphic;
	public int display_scene_detail;

	public bool repeat_flag;
	/// <summary>
	/// The start and end of the display window are 32-bit int Unix seconds.
	/// </summary>
	public int start_unixtime;
	public int end_unixtime;
}
/// <summary>
/// キャンペーンダイアログ
/// </summary>
[System.Serializable]
public class PN_NetCustomizeDlg : PN_NetDataBase
{
	public PN_NetCustomizeDlgParts [] MyHome;
	public PN_NetCustomizeDlgParts [] Title;
	public PN_NetCustomizeDlgParts [] Gacha;
	public PN_NetCustomizeDlgParts [] Shop;
	public PN_NetCustomizeDlgParts [] Stage;
	public PN_NetCustomizeDlgParts [] News;
}
