/*
 * Loads quest definitions from a named table into the static list and indexes them by id in hash.
 * Each row carries stage placement, display graphics, four mission ids, an enemy deck, drop rates,
 * reward group numbers, sounds, an open condition and Unix-time start and end values. LoadAll
 * rebuilds hash through MakeHash only when LoadAllBase returns a non-negative count, and Count
 * reports 0 while list is null.
 */
using System;
using System.Collections.Generic;
[Serializable]
public class PN_M_QuestData : PN_MasterDataBase
{
    public int id;
    public int stage_id;
    public int stage_identification_number;
    /// <summary>
    /// index and order_number are separate columns, and nothing in this class sorts list by either,
    /// so list keeps the order LoadAllBase gave it.
    /// </summary>
    public int index;
    public int order_number;
    public string name;
    public int icon_graphic;
    public float icon_graphic_scale;
    public int background_graphic;
    public float background_graphic_scale;
    public int sortie_ready_background_graphic;
    public float sortie_ready_background_graphic_scale;
    /// <summary>
    /// The four mission slots are plain fields rather than an array, so code that walks a quest's
    /// missions must name each of mission1_id to mission4_id.
    /// </summary>
    public int mission1_id;
    public int mission2_id;
    public int mission3_id;
    public int mission4_id;
    public int enemy_deck_id;
    /// <summary>
    /// Piece-count rates are ints, one column per count from 0 to 3 for eggs and 0 to 2 for
    /// treasure, while the per-rarity drop rates below are floats.
    /// </summary>
    public int egg_drop_0pieces_rate;
    public int egg_drop_1pieces_rate;
    public int egg_drop_2pieces_rate;
    public int egg_drop_3pieces_rate;
    public int treasure_drop_0pieces_rate;
    public int treasure_drop_1pieces_rate;
    public int treasure_drop_2pieces_rate;
    public float normal_egg_drop_rate;
    public float rare_egg_drop_rate;
    public float normal_treasure_drop_rate;
    public float rare_treasure_drop_rate;
    public float high_rare_treasure_drop_rate;
    public int first_clear_reward_group_number;
    public int normal_clear_reward_group_number;
    public int normal_egg_reward_group_number;
    public int rare_egg_reward_group_number;
    public int normal_treasure_reward_group_number;
    public int rare_treasure_reward_group_number;
    public int high_rare_treasure_reward_group_number;
    public int initial_sound_id;
    public int boss_sound_id;
    public int limit_time;
    public int open_conditon_quest_id;
    public bool open_enable_flag;
    public int type;
    /// <summary>
    /// Read with GetInt, so these hold 32-bit Unix times like the Lapis consumption window.
    /// </summary>
    public int start_unixtime;
    public int end_unixtime;

    /// <summary>
    /// hash points at the same row objects as this list, so a change made to a row through either
    /// one is seen through the other.
    /// </summary>
    public static List<PN_M_QuestData> list;

    public static Dictionary<int, PN_M_QuestData> hash = null;
    public static int Count()
    {
        if (PN_M_QuestData.list == null) return 0;
        return PN_M_QuestData.list.Count;
    }

    public static bool LoadAll(string tName)
    {
        int tLoadCount = LoadAllBase<PN_M_QuestData>(tName, ref PN_M_QuestData.list);
        if (tLoadCount < 0) return false;
        MakeHash();
        return true;
    }

    /// <summary>
    /// Each column is found by header name through i, so column order in the file does not matter.
    /// A missing header makes the indexer throw KeyNotFoundException.
    /// </summary>
    public override bool LoadSlow(CSVObject tCSV, Dictionary<string, int> i)
    {
        id = tCSV.GetInt(i["id"]);
        // Rows with an id of zero or below return false before any other column is read.
        if (id <= 0) return false;
        stage_id = tCSV.GetInt(i["stage_id"]);
        stage_identification_number = tCSV.GetInt(i["stage_identification_number"]);
        index = tCSV.GetInt(i["index"]);
        order_number = tCSV.GetInt(i["order_number"]);
        name = tCSV.GetString(i["name"]);
        icon_graphic = tCSV.GetInt(i["icon_graphic"]);
        icon_graphic_scale = tCSV.GetFloat(i["icon_graphic_scale"]);
        background_graphic = tCSV.GetInt(i["background_graphic"]);
        background_graphic_scale = tCSV.GetFloat(i["background_graphic_scale"]);
        sortie_ready_background_graphic = tCSV.GetInt(i["sortie_ready_background_graphic"]);
        sortie_ready_background_graphic_scale = tCSV.GetFloat(i["sortie_ready_background_graphic_scale"]);
        mission1_id = tCSV.GetInt(i["mission1_id"]);
        mission2_id = tCSV.GetInt(i["mission2_id"]);
        mission3_id = tCSV.GetInt(i["mission3_id"]);
        mission4_id = tCSV.GetInt(i["mission4_id"]);
        enemy_deck_id = tCSV.GetInt(i["enemy_deck_id"]);
        egg_drop_0pieces_rate = tCSV.GetInt(i["egg_drop_0pieces_rate"]);
        egg_drop_1pieces_rate = tCSV.GetInt(i["egg_drop_1pieces_rate"]);
        egg_drop_2pieces_rate = tCSV.GetInt(i["egg_drop_2pieces_rate"]);
        egg_drop_3pieces_rate = tCSV.GetInt(i["egg_drop_3pieces_rate"]);
        treasure_drop_0pieces_rate = tCSV.GetInt(i["treasure_drop_0pieces_rate"]);
        treasure_drop_1pieces_rate = tCSV.GetInt(i["treasure_drop_1pieces_rate"]);
        treasure_drop_2pieces_rate = tCSV.GetInt(i["treasure_drop_2pieces_rate"]);
        normal_egg_drop_rate = tCSV.GetFloat(i["normal_egg_drop_rate"]);
        rare_egg_drop_rate = tCSV.GetFloat(i["rare_egg_drop_rate"]);
        normal_treasure_drop_rate = tCSV.GetFloat(i["normal_treasure_drop_rate"]);
        rare_treasure_drop_rate = tCSV.GetFloat(i["rare_treasure_drop_rate"]);
        high_rare_treasure_drop_rate = tCSV.GetFloat(i["high_rare_treasure_drop_rate"]);
        first_clear_reward_group_number = tCSV.GetInt(i["first_clear_reward_group_number"]);
        normal_clear_reward_group_number = tCSV.GetInt(i["normal_clear_reward_group_number"]);
        normal_egg_reward_group_number = tCSV.GetInt(i["normal_egg_reward_group_number"]);
        rare_egg_reward_group_number = tCSV.GetInt(i["rare_egg_reward_group_number"]);
        normal_treasure_reward_group_number = tCSV.GetInt(i["normal_treasure_reward_group_number"]);
        rare_treasure_reward_group_number = tCSV.GetInt(i["rare_treasure_reward_group_number"]);
        high_rare_treasure_reward_group_number = tCSV.GetInt(i["high_rare_treasure_reward_group_number"]);
        initial_sound_id = tCSV.GetInt(i["initial_sound_id"]);
        boss_sound_id = tCSV.GetInt(i["boss_sound_id"]);
        limit_time = tCSV.GetInt(i["limit_time"]);
        open_conditon_quest_id = tCSV.GetInt(i["open_conditon_quest_id"]);
        // open_enable_flag is the only boolean column, and it is read with GetBoolean.
        open_enable_flag = tCSV.GetBoolean(i["open_enable_flag"]);
        type = tCSV.GetInt(i["type"]);
        start_unixtime = tCSV.GetInt(i["start_unixtime"]);
        end_unixtime = tCSV.GetInt(i["end_unixtime"]);
        return true;
    }

    public static void MakeHash()
    {
        if (hash != null)
        {
            hash.Clear();
            hash = null;
        }
        hash = new Dictionary<int, PN_M_QuestData>();
        {
            int im = PN_M_QuestData.list.Count;
            // Dictionary.Add throws ArgumentException on a repeated id, so quest ids must be
            // unique for LoadAll to complete.
            for (int i = 0; i < im; i++) hash.Add(PN_M_QuestData.list[i].id, PN_M_QuestData.list[i]);
        }
    }

}
