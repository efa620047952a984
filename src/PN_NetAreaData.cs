/*
 * Holds one area progress record, copied in the constructor from a JSON object by reading each
 * snake_case key with GetInt.
 */
using System;

[Serializable]
public class PN_NetAreaData
{
	// ID
	public int id;

	// プレイヤーID
	public int playerId;

	// エリアID
	public int areaId;

	// プレイ回数
	public int playCount;

	// クリアフラグ
	public int clearFlag;
	
	// 最後にプレイした時間
	public int lastPlayedTime;

	public PN_NetAreaData(JSONObject o)
	{
		id = o.GetInt("id");
		playerId = o.GetInt("player_id");
		areaId = o.GetInt("area_id");
		playCount = o.GetInt("play_count");
		clearFlag = o.GetInt("clear_flag");
		lastPlayedTime = o.GetInt("last_played_time");
	}
}
