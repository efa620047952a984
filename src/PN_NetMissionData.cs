/*
 * Holds one quest's clear count and four mission IDs. The constructor reads them from snake_case
 * keys such as mission1_id, one GetInt call per field.
 */
using System;

[Serializable]
public class PN_NetMissionData
{
	// クリア回数
	public int clearCount;

	// クエストID
	public int questId;

	// ミッション1のID
	public int mission1Id;

	// ミッション2のID
	public int mission2Id;

	// ミッション3のID
	public int mission3Id;

	// ミッション4のID
	public int mission4Id;

	public PN_NetMissionData(JSONObject o)
	{
		clearCount = o.GetInt("clear_count");
		questId = o.GetInt("quest_id");
		mission1Id = o.GetInt("mission1_id");
		mission2Id = o.GetInt("mission2_id");
		mission3Id = o.GetInt("mission3_id");
		mission4Id = o.GetInt("mission4_id");
	}
}
