/*
 * Describes one enemy deck row read from a CSV master table: eight numbered monster slots, a
 * middle boss and a boss, plus five sets of per-slot drop rates. LoadAll runs the base loader,
 * which fills the static list through the ref argument by calling LoadSlow once per row, and then
 * calls MakeHash to index the rows by id. If the base loader reports a negative result, LoadAll
 * returns false and leaves hash as it was.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PN_M_QuestEnemyDeckTable : PN_MasterDataBase
{
    public int id;
    /// <summary>
    /// Slots one to eight hold monster ids. The slot number in each name ties a monster to the
    /// drop-rate fields with the same number below.
    /// </summary>
    public int monster1_id;
    public int monster2_id;
    public int monster3_id;
    public int monster4_id;
    public int monster5_id;
    public int monster6_id;
    public int monster7_id;
    public int monster8_id;
    /// <summary>
    /// The two boss ids have no drop-rate fields of their own in this row.
    /// </summary>
    public int middle_boss_id;
    public int boss_id;
    /// <summary>
    /// Rates are whole numbers read with GetInt, in five groups of eight: normal egg, rare egg,
    /// normal treasure, rare treasure and high rare treasure, each indexed by slot number.
    /// </summary>
    public int monster1_normal_egg_drop_rate;
    public int monster2_normal_egg_drop_rate;
    public int monster3_normal_egg_drop_rate;
    public int monster4_normal_egg_drop_rate;
    public int monster5_normal_egg_drop_rate;
    public int monster6_normal_egg_drop_rate;
    public int monster7_normal_egg_drop_rate;
    public int monster8_normal_egg_drop_rate;
    public int monster1_rare_egg_drop_rate;
    public int monster2_rare_egg_drop_rate;
    public int monster3_rare_egg_drop_rate;
    public int monster4_rare_egg_drop_rate;
    public int monster5_rare_egg_drop_rate;
    public int monster6_rare_egg_drop_rate;
    public int monster7_rare_egg_drop_rate;
    public int monster8_rare_egg_drop_rate;
    public int monster1_normal_treasure_drop_rate;
    public int monster2_normal_treasure_drop_rate;
    public int monster3_normal_treasure_drop_rate;
    public int monster4_normal_treasure_drop_rate;
    public int monster5_normal_treasure_drop_rate;
    public int monster6_normal_treasure_drop_rate;
    public int monster7_normal_treasure_drop_rate;
    public int monster8_normal_treasure_drop_rate;
    public int monster1_rare_treasure_drop_rate;
    public int monster2_rare_treasure_drop_rate;
    public int monster3_rare_treasure_drop_rate;
    public int monster4_rare_treasure_drop_rate;
    public int monster5_rare_treasure_drop_rate;
    public int monster6_rare_treasure_drop_rate;
    public int monster7_rare_treasure_drop_rate;
    public int monster8_rare_treasure_drop_rate;
    /// <summary>
    /// The high rare treasure group is the last of the five. A new field here needs a matching
    /// GetInt line in LoadSlow with the exact CSV header name.
    /// </summary>
    public int monster1_high_rare_treasure_drop_rate;
    public int monster2_high_rare_treasure_drop_rate;
    public int monster3_high_rare_treasure_drop_rate;
    public int monster4_high_rare_treasure_drop_rate;
    public int monster5_high_rare_treasure_drop_rate;
    public int monster6_high_rare_treasure_drop_rate;
    public int monster7_high_rare_treasure_drop_rate;
    public int monster8_high_rare_treasure_drop_rate;

    /// <summary>
    /// Filled by the base loader in LoadAll and null until the first load, which Count treats as an
    /// empty table.
    /// </summary>
    public static List<PN_M_QuestEnemyDeckTable> list = null;
    /// <summary>
    /// Keyed by id and rebuilt wholesale by MakeHash, so it matches list only after MakeHash has
    /// run.
    /// </summary>
    public static Dictionary<int, PN_M_QuestEnemyDeckTable> hash = null;

    public static int Count()
    {
        if (list == null) return 0;
        return list.Count;
    }

    public static bool LoadAll(string tName)
    {
        // Base処理にて読み込み.
        int tRes = LoadAllBase<PN_M_QuestEnemyDeckTable>(tName, ref list);
        if (tRes < 0) return false;

        // ハッシュ化.
        MakeHash();
        return true;
    }

    /// <summary>
    /// Each column is found by its header name through i, so the CSV may order columns freely, but
    /// a header missing from i throws KeyNotFoundException from the dictionary indexer.
    /// </summary>
    public override bool LoadSlow(CSVObject tCSV, Dictionary<string, int> i)
    {
        id = tCSV.GetInt(i["id"]);
        // A row with id 0 or below returns false at once, without reading any slot or rate column.
        if (id <= 0) return false;
        // The header strings here must match the CSV exactly, so renaming a column means changing
        // the string as well as the field.
        monster1_id = tCSV.GetInt(i["monster1_id"]);
        monster2_id = tCSV.GetInt(i["monster2_id"]);
        monster3_id = tCSV.GetInt(i["monster3_id"]);
        monster4_id = tCSV.GetInt(i["monster4_id"]);
        monster5_id = tCSV.GetInt(i["monster5_id"]);
        monster6_id = tCSV.GetInt(i["monster6_id"]);
        monster7_id = tCSV.GetInt(i["monster7_id"]);
        monster8_id = tCSV.GetInt(i["monster8_id"]);
        middle_boss_id = tCSV.GetInt(i["middle_boss_id"]);
        boss_id = tCSV.GetInt(i["boss_id"]);
        // Forty rate columns follow, eight per group, in the same group order as the field
        // declarations.
        monster1_normal_egg_drop_rate = tCSV.GetInt(i["monster1_normal_egg_drop_rate"]);
        monster2_normal_egg_drop_rate = tCSV.GetInt(i["monster2_normal_egg_drop_rate"]);
        monster3_normal_egg_drop_rate = tCSV.GetInt(i["monster3_normal_egg_drop_rate"]);
        monster4_normal_egg_drop_rate = tCSV.GetInt(i["monster4_normal_egg_drop_rate"]);
        monster5_normal_egg_drop_rate = tCSV.GetInt(i["monster5_normal_egg_drop_rate"]);
        monster6_normal_egg_drop_rate = tCSV.GetInt(i["monster6_normal_egg_drop_rate"]);
        monster7_normal_egg_drop_rate = tCSV.GetInt(i["monster7_normal_egg_drop_rate"]);
        monster8_normal_egg_drop_rate = tCSV.GetInt(i["monster8_normal_egg_drop_rate"]);
        monster1_rare_egg_drop_rate = tCSV.GetInt(i["monster1_rare_egg_drop_rate"]);
        monster2_rare_egg_drop_rate = tCSV.GetInt(i["monster2_rare_egg_drop_rate"]);
        monster3_rare_egg_drop_rate = tCSV.GetInt(i["monster3_rare_egg_drop_rate"]);
        monster4_rare_egg_drop_rate = tCSV.GetInt(i["monster4_rare_egg_drop_rate"]);
        monster5_rare_egg_drop_rate = tCSV.GetInt(i["monster5_rare_egg_drop_rate"]);
        monster6_rare_egg_drop_rate = tCSV.GetInt(i["monster6_rare_egg_drop_rate"]);
        monster7_rare_egg_drop_rate = tCSV.GetInt(i["monster7_rare_egg_drop_rate"]);
        monster8_rare_egg_drop_rate = tCSV.GetInt(i["monster8_rare_egg_drop_rate"]);
        monster1_normal_treasure_drop_rate = tCSV.GetInt(i["monster1_normal_treasure_drop_rate"]);
        monster2_normal_treasure_drop_rate = tCSV.GetInt(i["monster2_normal_treasure_drop_rate"]);
        monster3_normal_treasure_drop_rate = tCSV.GetInt(i["monster3_normal_treasure_drop_rate"]);
        monster4_normal_treasure_drop_rate = tCSV.GetInt(i["monster4_normal_treasure_drop_rate"]);
        monster5_normal_treasure_drop_rate = tCSV.GetInt(i["monster5_normal_treasure_drop_rate"]);
        monster6_normal_treasure_drop_rate = tCSV.GetInt(i["monster6_normal_treasure_drop_rate"]);
        monster7_normal_treasure_drop_rate = tCSV.GetInt(i["monster7_normal_treasure_drop_rate"]);
        monster8_normal_treasure_drop_rate = tCSV.GetInt(i["monster8_normal_treasure_drop_rate"]);
        monster1_rare_treasure_drop_rate = tCSV.GetInt(i["monster1_rare_treasure_drop_rate"]);
        monster2_rare_treasure_drop_rate = tCSV.GetInt(i["monster2_rare_treasure_drop_rate"]);
        monster3_rare_treasure_drop_rate = tCSV.GetInt(i["monster3_rare_treasure_drop_rate"]);
        monster4_rare_treasure_drop_rate = tCSV.GetInt(i["monster4_rare_treasure_drop_rate"]);
        monster5_rare_treasure_drop_rate = tCSV.GetInt(i["monster5_rare_treasure_drop_rate"]);
        monster6_rare_treasure_drop_rate = tCSV.GetInt(i["monster6_rare_treasure_drop_rate"]);
        monster7_rare_treasure_drop_rate = tCSV.GetInt(i["monster7_rare_treasure_drop_rate"]);
        monster8_rare_treasure_drop_rate = tCSV.GetInt(i["monster8_rare_treasure_drop_rate"]);
        monster1_high_rare_treasure_drop_rate = tCSV.GetInt(i["monster1_high_rare_treasure_drop_rate"]);
        monster2_high_rare_treasure_drop_rate = tCSV.GetInt(i["monster2_high_rare_treasure_drop_rate"]);
        monster3_high_rare_treasure_drop_rate = tCSV.GetInt(i["monster3_high_rare_treasure_drop_rate"]);
        monster4_high_rare_treasure_drop_rate = tCSV.GetInt(i["monster4_high_rare_treasure_drop_rate"]);
        monster5_high_rare_treasure_drop_rate = tCSV.GetInt(i["monster5_high_rare_treasure_drop_rate"]);
        monster6_high_rare_treasure_drop_rate = tCSV.GetInt(i["monster6_high_rare_treasure_drop_rate"]);
        monster7_high_rare_treasure_drop_rate = tCSV.GetInt(i["monster7_high_rare_treasure_drop_rate"]);
        monster8_high_rare_treasure_drop_rate = tCSV.GetInt(i["monster8_high_rare_treasure_drop_rate"]);

        return true;
    }

    public static void MakeHash()
    {
        // An existing dictionary is emptied before it is replaced, so code still holding the old
        // hash reference sees it become empty rather than stale.
        if (hash != null)
        {
            hash.Clear();
            hash = null;
        }
        hash = new Dictionary<int, PN_M_QuestEnemyDeckTable>();
        PN_M_QuestEnemyDeckTable data;
        // list is read without a null check, so MakeHash must run only after list has been
        // assigned, as LoadAll does.
        int i, max = list.Count;
        for (i = 0; i < max; i++)
        {
            data = list[i];
            // Add throws ArgumentException on a repeated id, so ids must be unique across the
            // loaded rows.
            hash.Add(data.id, data);
        }
    }
}
