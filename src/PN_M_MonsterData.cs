/*
 * Loads monster definitions from a named table into the static list and indexes them by id.
 * LoadAll reads every row through LoadSlow, then MakeHash builds hash if LoadAllBase returned a
 * non-negative count. GetByIndex reads list by position and GetById scans list linearly, so
 * neither depends on hash, but both need list to be loaded first.
 */
using System;
using System.Collections.Generic;
[Serializable]
public class PN_M_MonsterData : PN_MasterDataBase
{
    /// <summary>
    /// Each field is filled from the CSV column of the same name in LoadSlow, so adding a field
    /// means adding its column read there.
    /// </summary>
    public int id;
    /// <summary>
    /// Read with GetBoolean, like transferable_flag, while the other non-string fields use GetInt
    /// or GetFloat to match their declared types.
    /// </summary>
    public bool enabled;
    public string name;
    public int rarity;
    public int group_number;
    public int element_type;
    public int battle_type;
    public int role_type;
    public int monster_size;
    public int boss_flg;
    public int boss_id;
    public int initial_level;
    public int level_max;
    public int initial_experience;
    public int initial_limit_break_count;
    public int limit_break_count_max;
    public int increase_level_of_limit_break;
    /// <summary>
    /// dps_base and dps_max are floats while hp_base and hp_max are ints, so each is read with the
    /// matching getter.
    /// </summary>
    public float dps_base;
    public float dps_max;
    public int hp_base;
    public int hp_max;
    public int possession_skill_group_number;
    public int attack_speed_rank;
    public float attack_speed;
    public float attack_speed_cost_correction;
    public int move_speed_rank;
    public float move_speed;
    public float move_speed_cost_correction;
    public int critical_rank;
    public float critical;
    public int weight_rank;
    public float weight;
    public int monster_knock_back_id;
    public float attack_range;
    public float safety_range;
    public int summon_cost;
    public float summon_cost_correction;
    public float cooldown_correction;
    public float flaresoul_correction;
    public int race;
    public int genus;
    public int evolution_rank;
    public int monster_id_of_evolution;
    public int level_for_evolution;
    public float attack_detection_delay;
    public int attack_se;
    public int attack_hit_se;
    public int sprite_identifier;
    public float battle_graphic_scale;
    public int longattack_sprite_identifier;
    public int hit_sprite_identifier;
    public int collision_x;
    public int collision_y;
    public int collision_width;
    public int collision_height;
    public int height_from_the_ground;
    public float menu_graphic_scale;
    public int menu_x;
    public int menu_y;
    public int initial_sale_price;
    public bool transferable_flag;
    public string description;


    /// <summary>
    /// Rows as loaded; GetByIndex positions refer to places in this list, not to ids.
    /// </summary>
    public static List<PN_M_MonsterData> list;
    /// <summary>
    /// Filled only by MakeHash, so it stays null until the first LoadAll that reaches MakeHash.
    /// </summary>
    public static Dictionary<int, PN_M_MonsterData> hash = null;

    public static int Count()
    {
        if (PN_M_MonsterData.list == null) return 0;
        return PN_M_MonsterData.list.Count;
    }

    public static bool LoadAll(string tName)
    {
        int tLoadCount = LoadAllBase<PN_M_MonsterData>(tName, ref PN_M_MonsterData.list);
        if (tLoadCount < 0) return false;
        MakeHash();
        return true;
    }

    /// <summary>
    /// Each column is looked up by header name through i, so the column order in the file does not
    /// matter. A header missing from i makes the indexer throw KeyNotFoundException.
    /// </summary>
    public override bool LoadSlow(CSVObject tCSV, Dictionary<string, int> i)
    {
        id = tCSV.GetInt(i["id"]);
        // An id of zero or below returns false at once, leaving every other field of the row at
        // its default value.
        if (id <= 0) return false;
        enabled = tCSV.GetBoolean(i["enabled"]);
        name = tCSV.GetString(i["name"]);
        rarity = tCSV.GetInt(i["rarity"]);
        group_number = tCSV.GetInt(i["group_number"]);
        element_type = tCSV.GetInt(i["element_type"]);
        battle_type = tCSV.GetInt(i["battle_type"]);
        role_type = tCSV.GetInt(i["role_type"]);
        monster_size = tCSV.GetInt(i["monster_size"]);
        boss_flg = tCSV.GetInt(i["boss_flg"]);
        boss_id = tCSV.GetInt(i["boss_id"]);
        initial_level = tCSV.GetInt(i["initial_level"]);
        level_max = tCSV.GetInt(i["level_max"]);
        initial_experience = tCSV.GetInt(i["initial_experience"]);
        initial_limit_break_count = tCSV.GetInt(i["initial_limit_break_count"]);
        limit_break_count_max = tCSV.GetInt(i["limit_break_count_max"]);
        increase_level_of_limit_break = tCSV.GetInt(i["increase_level_of_limit_break"]);
        dps_base = tCSV.GetFloat(i["dps_base"]);
        dps_max = tCSV.GetFloat(i["dps_max"]);
        hp_base = tCSV.GetInt(i["hp_base"]);
        hp_max = tCSV.GetInt(i["hp_max"]);
        possession_skill_group_number = tCSV.GetInt(i["possession_skill_group_number"]);
        attack_speed_rank = tCSV.GetInt(i["attack_speed_rank"]);
        attack_speed = tCSV.GetFloat(i["attack_speed"]);
        attack_speed_cost_correction = tCSV.GetFloat(i["attack_speed_cost_correction"]);
        move_speed_rank = tCSV.GetInt(i["move_speed_rank"]);
        move_speed = tCSV.GetFloat(i["move_speed"]);
        move_speed_cost_correction = tCSV.GetFloat(i["move_speed_cost_correction"]);
        critical_rank = tCSV.GetInt(i["critical_rank"]);
        critical = tCSV.GetFloat(i["critical"]);
        weight_rank = tCSV.GetInt(i["weight_rank"]);
        weight = tCSV.GetFloat(i["weight"]);
        monster_knock_back_id = tCSV.GetInt(i["monster_knock_back_id"]);
        attack_range = tCSV.GetFloat(i["attack_range"]);
        safety_range = tCSV.GetFloat(i["safety_range"]);
        summon_cost = tCSV.GetInt(i["summon_cost"]);
        summon_cost_correction = tCSV.GetFloat(i["summon_cost_correction"]);
        cooldown_correction = tCSV.GetFloat(i["cooldown_correction"]);
        flaresoul_correction = tCSV.GetFloat(i["flaresoul_correction"]);
        race = tCSV.GetInt(i["race"]);
        genus = tCSV.GetInt(i["genus"]);
        evolution_rank = tCSV.GetInt(i["evolution_rank"]);
        monster_id_of_evolution = tCSV.GetInt(i["monster_id_of_evolution"]);
        level_for_evolution = tCSV.GetInt(i["level_for_evolution"]);
        attack_detection_delay = tCSV.GetFloat(i["attack_detection_delay"]);
        attack_se = tCSV.GetInt(i["attack_se"]);
        attack_hit_se = tCSV.GetInt(i["attack_hit_se"]);
        sprite_identifier = tCSV.GetInt(i["sprite_identifier"]);
        battle_graphic_scale = tCSV.GetFloat(i["battle_graphic_scale"]);
        longattack_sprite_identifier = tCSV.GetInt(i["longattack_sprite_identifier"]);
        hit_sprite_identifier = tCSV.GetInt(i["hit_sprite_identifier"]);
        collision_x = tCSV.GetInt(i["collision_x"]);
        collision_y = tCSV.GetInt(i["collision_y"]);
        collision_width = tCSV.GetInt(i["collision_width"]);
        collision_height = tCSV.GetInt(i["collision_height"]);
        height_from_the_ground = tCSV.GetInt(i["height_from_the_ground"]);
        menu_graphic_scale = tCSV.GetFloat(i["menu_graphic_scale"]);
        menu_x = tCSV.GetInt(i["menu_x"]);
        menu_y = tCSV.GetInt(i["menu_y"]);
        initial_sale_price = tCSV.GetInt(i["initial_sale_price"]);
        transferable_flag = tCSV.GetBoolean(i["transferable_flag"]);
        description = tCSV.GetString(i["description"]);

        // Every row that passes the id check returns true here.
        return true;
    }
    public static void MakeHash()
    {
        if (hash != null)
        {
            // Clearing the old dictionary before dropping it also empties it for any caller that
            // kept a reference.
            hash.Clear();
            hash = null;
        }
        hash = new Dictionary<int, PN_M_MonsterData>();
        {
            int im = PN_M_MonsterData.list.Count;
            // Dictionary.Add throws ArgumentException on a repeated id, so every id in list must
            // be unique for MakeHash, and therefore LoadAll, to finish.
            for (int i = 0; i < im; i++) hash.Add(PN_M_MonsterData.list[i].id, PN_M_MonsterData.list[i]);
        }
    }


    /// <summary>
    /// Out-of-range positions return null instead of throwing: with 10 rows loaded, -1 and 10 both
    /// give null and 9 gives the last row.
    /// </summary>
    public static PN_M_MonsterData GetByIndex(int tIndex)
    {
        if ((tIndex < 0) || (tIndex >= PN_M_MonsterData.list.Count)) return null;
        return PN_M_MonsterData.list[tIndex];
    }
    /// <summary>
    /// Walks list from the start and returns the first row with a matching id, or null when none
    /// matches. It costs one comparison per row rather than a hash lookup.
    /// </summary>
    public static PN_M_MonsterData GetById(int tId)
    {
        int im = PN_M_MonsterData.list.Count;
        for (int i = 0; i < im; i++)
        {
            if (PN_M_MonsterData.list[i].id == tId) return PN_M_MonsterData.list[i];
        }
        return null;
    }
}
