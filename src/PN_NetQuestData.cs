/*
 * Holds one player quest progress record. The constructor copies each snake_case key into a
 * camelCase field with GetInt, and a reply's player_quest object or player_quests elements are
 * passed to it.
 */
using System;

[Serializable]
public class PN_NetQuestData
{
	// ID
	public int id;

	// プレイヤーID
	public int playerId;

	// プレイヤーステージID
	public int playerStageId;

	// クエストID
	public int questId;

	// プレイ回数
	public int playCount;

	// クリア回数
	public int clearCount;

	// 最後にプレイした時間
	public int lastPlayedTime;
	
	public PN_NetQuestData(JSONObject o)
	{
		id = o.GetInt("id");
		playerId = o.GetInt("player_id");
		playerStageId = o.GetInt("player_stage_id");
		questId = o.GetInt("quest_id");
		playCount = o.GetInt("play_count");
		clearCount = o.GetInt("clear_count");
		lastPlayedTime = o.GetInt("last_played_time");
	}
}
