/*
 * Turns a tower defense start reply into the values a battle needs. The constructor parses the
 * reply reflectively into a private PN_NetTDStartData, then exposes the quest result ID and
 * flattens each supporter into a PN_Supporter.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class PN_NetTowerDefenseData
{
	public int player_quest_result_id;
	public int status;
	private PN_NetTDStartData netTDStartData;

	public List<PN_Supporter> supporters = new List<PN_Supporter>();

	public PN_NetTowerDefenseData(JSONObject o)
	{
		netTDStartData = new PN_NetTDStartData();
		netTDStartData.Initialize(o);

		if(netTDStartData.player_quest_result != null)
		{
			// Stays 0 when the reply has no player_quest_result.
			player_quest_result_id = netTDStartData.player_quest_result.id;
		}

		if(netTDStartData.supporters != null)
		{
			if(supporters != null)
			{
				supporters.Clear();
			}

			// A supporter that lacks player_monster, player or player_icon is dropped. For
			// example, three supporters with the second missing player_icon leave two entries.
			foreach(PN_NetSpporterData tSData in netTDStartData.supporters)
			{
				PN_Supporter tData = new PN_Supporter();
				tData.id = tSData.id;
				if(tSData.player_monster == null)
				{
					continue;
				}
				if(tSData.player == null)
				{
					continue;
				}
				if(tSData.player_icon == null)
				{
					continue;
				}
				tData.monster_id = tSData.player_monster.monster_id;
				tData.level = tSData.player_monster.level;
				tData.limit_break_count = tSData.player_monster.limit_break_count;
				tData.boost_count = tSData.player_monster.boost_count;
				tData.user_name = tSData.player.name;
				tData.player_id = tSData.player.id;
				tData.home_level = tSData.player.level;
				tData.icon_graphic_type = tSData.player_icon.icon_graphic_type;
				tData.icon_graphic_id = tSData.player_icon.icon_graphic_id;

				supporters.Add(tData);
			}
		}
	}


	/// <summary>
	/// Flattened supporter view that combines fields from the supporter's monster, player and icon
	/// records.
	/// </summary>
	public class PN_Supporter
	{
		// 助太刀情報
		public int id;

		// 名前
		public string user_name;

		// 要塞レベル
		public int home_level;

		// プレイヤーID
		public int player_id;

		// モンスターID
		public int monster_id;
		
		// 現在レベル
		public int level;
		
		// 限界突破回数
		public int limit_break_count;
		
		// ブースト回数
		public int boost_count;

		// アイコンのタイプ
		public int icon_graphic_type;

		// アイコンID
		public int icon_graphic_id;
	}
}
