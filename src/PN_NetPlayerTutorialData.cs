/*
 * Serializable tutorial record holding a category number for a player.
 */
using System;

[Serializable]
public class PN_NetPlayerTutorialData : PN_NetDataBase
{
	public int				id;
	public int				player_id;			//!< プレイヤーID
	public int				category;			//!< 分類番号

}
