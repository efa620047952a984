/*
 * Holds one player stage progress record. The constructor copies each snake_case key with GetInt;
 * the clear flag is kept as an int, not a bool.
 */
using System;

[Serializable]
public class PN_NetStageData
{
	// ID
	public int id;

	// プレイヤーID
	public int playerId;

	// ステージID
	public int stageId;

	// プレイヤーエリアID
	public int playerAreaId;

	// プレイ回数
	public int playCount;

	// クリアフラグ
	public int clearFlag;

	// 最後にプレイした時間
	public int lastPlayedTime;
	
	public PN_NetStageData(JSONObject o)
	{
		id = o.GetInt("id");
		playerId = o.GetInt("player_id");
		stageId = o.GetInt("stage_id");
		playerAreaId = o.GetInt("player_area_id");
		playCount = o.GetInt("play_count");
		clearFlag = o.GetInt("clear_flag");
		lastPlayedTime = o.GetInt("last_played_time");
	}
}
