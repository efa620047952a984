using System;

[Serializable]
public class PN_NetMonsterData
{
	/// <summary>
	/// ID
	/// </summary>
	public int id;

	/// <summary>
	/// プレイヤーID
	/// </summary>
	public int playerId;

	/// <summary>
	/// モンスターID
	/// </summary>
	public int monsterId;

	/// <summary>
	/// 現在レベル
	/// </summary>
	public int level;

	/// <summary>
	/// 経験値
	/// </summary>
	public int experience;

	/// <summary>
	/// 限界突破回数
	/// </summary>
	public int limitBreakCount;

	/// <summary>
	/// ブースト回数
	/// </summary>
	public int boostCount;

	/// <summary>
	/// 最大基礎攻撃力を加味した評価値
	/// </summary>
	public int score;

	/// <summary>
	/// Copies every key directly. score is the rating that takes the maximum base attack into
	/// account, as described above.
	/// </summary>
	public PN_NetMonsterData(JSONObject o)
	{
		id = o.GetInt("id");
		playerId = o.GetInt("player_id");
		monsterId = o.GetInt("monster_id");
		level = o.GetInt("level");
		experience = o.GetInt("experience");
		limitBreakCount = o.GetInt("limit_break_count");
		boostCount = o.GetInt("boost_count");
		score = o.GetInt("score");
	}
}
