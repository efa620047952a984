/*
 * Holds Lapis cost rows keyed by id and picks the cost for a category at the current time. LoadAll
 * fills the static list and builds the id dictionaries. GetCost then scans list directly, so it
 * needs a successful LoadAll first but does not use hash or hashOfIndex.
 */
using System;
using System.Collections.Generic;
public class PN_M_LapisConsumption : PN_MasterDataBase
{
    public int id;
    public int category;
    public int consumption;
    public bool enable_flag;
    public int priority;
    public int start_unixtime;
    public int end_unixtime;


    public static List<PN_M_LapisConsumption> list;

    public static Dictionary<int, PN_M_LapisConsumption> hash = null;
    public static Dictionary<int, PN_M_LapisConsumption> hashOfIndex = null;
    /// <summary>
    /// Returns the consumption of the best row for tType. That row must be enabled, have a matching
    /// category, and have the current Unix time inside start_unixtime..end_unixtime, with both ends
    /// inclusive.
    /// </summary>
    public static int GetCost(eLapisConsumptionCategoryType tType)
    {
        PN_M_LapisConsumption data = null;
        foreach (PN_M_LapisConsumption l in PN_M_LapisConsumption.list)
        {
            if (l.enable_flag == false) continue;
            if (l.category != (int)tType) continue;
            int time = PN_CommonUtility.GetUnixTime(DateTime.Now);
            // A row with start 1000 and end 2000 is used at times 1000 through 2000 and skipped at
            // 999 or 2001.
            if ((time < l.start_unixtime) || (time > l.end_unixtime)) continue;
            if (data == null) data = l;
            else
            {
                // The highest priority wins, and the <= lets a later row replace an earlier one of
                // equal priority: with rows of priority 2, 5, 5 in list order, the third is
                // chosen.
                if (data.priority <= l.priority)
                {
                    data = l;
                }
            }
        }
        // When no row matches, Continue and RecoverAP fall back to a cost of 100; any other category costs nothing.
        if (data == null)
        {
            switch (tType)
            {
                case eLapisConsumptionCategoryType.Continue:
                    return 100;
                case eLapisConsumptionCategoryType.RecoverAP:
                    return 100;
            }
            return 0;
        }
        return data.consumption;
    }
    public static int Count()
    {
        if (PN_M_LapisConsumption.list == null) return 0;
        return PN_M_LapisConsumption.list.Count;
    }

    public static bool LoadAll(string tName)
    {
        int tLoadCount = LoadAllBase<PN_M_LapisConsumption>(tName, ref PN_M_LapisConsumption.list);
        if (tLoadCount < 0) return false;
        MakeHash();
        return true;
    }

    public override bool LoadSlow(CSVObject tCSV, Dictionary<string, int> i)
    {
        id = tCSV.GetInt(i["id"]);
        // Rows with an id of zero or below return false before the cost fields are read.
        if (id <= 0) return false;
        category = tCSV.GetInt(i["category"]);
        consumption = tCSV.GetInt(i["consumption"]);
        enable_flag = tCSV.GetBool(i["enable_flag"]);
        priority = tCSV.GetInt(i["priority"]);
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
        hash = new Dictionary<int, PN_M_LapisConsumption>();
        {
            int im = PN_M_LapisConsumption.list.Count;
            for (int i = 0; i < im; i++)
            {
                int key = PN_M_LapisConsumption.list[i].id;
                // A repeated id keeps its first row in both hash and hashOfIndex, which are keyed
                // the same way.
                if (hash.ContainsKey(key) == false) hash.Add(key, PN_M_LapisConsumption.list[i]);
            }
        }
        if (hashOfIndex != null)
        {
            hashOfIndex.Clear();
            hashOfIndex = null;
        }
        hashOfIndex = new Dictionary<int, PN_M_LapisConsumption>();
        {
            int im = PN_M_LapisConsumption.list.Count;
            for (int i = 0; i < im; i++)
            {
                int key = PN_M_LapisConsumption.list[i].id;
                if (hashOfIndex.ContainsKey(key) == false) hashOfIndex.Add(key, PN_M_LapisConsumption.list[i]);
            }
        }
    }

}
