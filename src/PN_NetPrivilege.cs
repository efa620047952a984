/*
 * Serializable privilege banner data. PN_NetPrivilegeData describes a banner with an optional
 * serial code bar, an int Unix display window and its buttons. Each button is a
 * PN_NetPrivilegeCustomizeButton.
 */
using System;

[Serializable]
public class PN_NetPrivilegeData : PN_NetDataBase
{
	public int id;
	public string title;							//!< バナータイトル
	public int banner_graphic;						//!< バナー画像タイプ		
	public bool input_serialcode_flag;					//!< シリアルコード入力バー表示フラグ
	public int input_serialcode_bar_display_position;	//!< シリアルコード入力バー表示位置
	public PN_NetPrivilegeCustomizeButton [] privilege_customize_button_group_number;	//!< 購入ボタンデータ
	public int start_unixtime;						//!< 表示開始日時	（Unixタイム）	
	public int end_unixtime;						//!< 表示終了日時	（Unixタイム）	
	public string description;						//!< 説明
}

/// <summary>
/// Same fields as PN_NetCustomizeDlgButton, plus a button_type.
/// </summary>
[Serializable]
public class PN_NetPrivilegeCustomizeButton : PN_NetDataBase
{
	public string name;					//!< ボタン名称	
	public int button_type;				//!< ボタン種別		
	public int display_position;		//!< 表示位置	
	public int action_status;			//!< Action種別	
	public string action_detail;			//!< Action詳細	
	public int campaign_id;
}
