/*
 * Holds the game's quest rows as static state: table keeps them in order, map indexes them by
 * quest_id, and daily_table backs ByDailyNo. Rows come from a bundled CSV, which Initialize loads
 * only while table is null, or from server responses. SetQuestData and SetEventQuestData reset all
 * three collections and then append through the Add methods, so each Set call replaces the earlier
 * load. SplitYubaQuest moves high-id events out of WebAPI's event list into _YubaQuest, which
 * checkYubaQuest then searches. Lookups by quest, stage or daily number read whatever set was
 * loaded last.
 */
using System.Collections.Generic;
using Game;
using Prirerex;
using UnityEngine;
using System;

public class MasterQuestData
{
    /// <summary>
    /// The Add methods derive the first group of fields from server data; the rest copy server
    /// quest and event fields.
    /// </summary>
    public class RowData
    {
        public int quest_id;
        public int stage_id;
        public string name;
        public string detail;
        public int difficulty;
        public bool is_new;
        public bool is_clear;
        public int quest_num;
        public int quest_group;
        public int quest_kind;

        public int master_quest_id;
        public int quest_stage_id;
        public string quest_number;
        public string quest_name;
        public string quest_detail;
        public int quest_type;
        public int quest_guide_master_prayer_id;
        public int is_quest_release_prayer;
        public int is_boss;
        public string boss_revival_term;
        public int boss_revival_remain;
        public int quest_level_max;
        public int quest_level;
        public int quest_boss_challenge_num;
        public int quest_boss_hp;
        public int quest_boss_hp_max;
        public int quest_clear_rank;
        public int quest_clear_num;
        public int quest_status;
        public int quest_level_count;
        public List<WebAPIData.QuestLevelList> quest_level_list;
        public WebAPIData.QuestCondition quest_condition;
        public int master_event_id;
        public int master_event_quest_id;
        public int entry_cost_num;
        public int release_event_quest_id;
        public string release_event_quest_name;
        public int release_achievement_id;
        public string release_conditions_text;
        public int quest_deliver_type;
        public string quest_term;
        public int quest_remain;
    }

    public static List<RowData> table { get;  set; }
    public static Dictionary<int,RowData> map { get;  set; }
    /// <summary>
    /// ByDailyNo reads this list; the Set methods reset it to empty.
    /// </summary>
    public static List<RowData> daily_table { get;  set; }

    // YubaQuest
    public static WebAPIResponse.EventListData _YubaQuest { get; set; }

    public static void Initialize()
    {
        // Returns early once any table exists, including one set from server data, so the CSV is
        // read only while table is null.
        if (table != null)
        {
            return;
        }
        TextAsset asset = Util.ResourceLoad<TextAsset>("MasterDB/table_master_quest.csv", true);
        loadCSV(asset.text);
    }

    public static void loadCSV(string csv)
    {
        // Replaces table and map but leaves daily_table unchanged; a repeated quest_id keeps the
        // last row in map.
        table = GeneCSV.ToObject<RowData>(csv);
        map = new Dictionary<int, RowData>();
        foreach (var m in table)
        {
            map[m.quest_id] = m;
        }
    }

    public static bool checkYubaQuest(RowData row)
    {
        bool ret = false;
        // Returns false when the row is null or SplitYubaQuest has not run. Otherwise it returns
        // true if any Yuba event with the row's master_event_id lists its master_quest_id.
        if (row != null && _YubaQuest != null)
        {
            _YubaQuest.event_list.ForEach(e => {
                if (e.master_event_id == row.master_event_id)
                {
                    e.event_quest_list.ForEach(q => {
                        if (q.master_quest_id == row.master_quest_id)
                        {
                            ret = true;
                        }
                    });
                }
            });
        }
        return ret;
    }

    public static void SplitYubaQuest()
    {
        // Takes the current event list, puts a fresh list in WebAPI._EventListData, and routes
        // each event by id: below 100000 it goes back there, and 100000 or above goes to
        // _YubaQuest. For example, id 99999 stays and 100000 moves.
        WebAPIResponse.EventListData top = WebAPI._EventListData;
        WebAPI._EventListData = new WebAPIResponse.EventListData();
        WebAPI._EventListData.event_list = new List<WebAPIData.EventList>();
        _YubaQuest = new WebAPIResponse.EventListData();
        _YubaQuest.event_list = new List<WebAPIData.EventList>();
        foreach (var e in top.event_list)
        {
            if (e.master_event_id < 100000) WebAPI._EventListData.event_list.Add(e);
            else _YubaQuest.event_list.Add(e);
        }
        // total and count become the number of events kept on each side, not the values from the
        // original response.
        WebAPI._EventListData.total = WebAPI._EventListData.event_list.Count;
        WebAPI._EventListData.count = WebAPI._EventListData.event_list.Count;
        _YubaQuest.total = _YubaQuest.event_list.Count;
        _YubaQuest.count = _YubaQuest.event_list.Count;
    }

    public static void SetQuestData(WebAPIResponse.QuestListData quest_list)
    {
        // The fresh collections drop rows from any earlier load before the new list is added.
        table = new List<RowData>();
        map = new Dictionary<int, RowData>();
        daily_table= new List<RowData>();
        AddQuestData(quest_list);
    }
    public static void AddQuestData(WebAPIResponse.QuestListData quest_list)
    {
        foreach (WebAPIData.QuestList ql in quest_list.quest_list)
        {
            RowData row = new RowData();
            row.quest_id = ql.master_quest_id;
            row.stage_id = ql.quest_stage_id;
            row.name = ql.quest_name;
            // A clear rank of 0 marks the quest as new; a nonzero clear count marks it cleared.
            row.is_new = ql.quest_clear_rank == 0;
            row.is_clear = ql.quest_clear_num > 0;
            row.difficulty = 1;
            // These come from digits of the id. For 3001024, quest_num is 1024 (id % 10000) and
            // quest_kind is 3 (id / 1000000).
            row.quest_num = ql.master_quest_id % 10000;
            row.quest_group = ql.quest_stage_id;
            row.quest_kind = ql.master_quest_id / 1000000;

            row.master_quest_id = ql.master_quest_id;
            row.quest_stage_id = ql.quest_stage_id;
            row.quest_number = ql.quest_number;
            row.quest_name = ql.quest_name;
            row.quest_detail = ql.quest_detail;
            row.quest_type = ql.quest_type;
            row.quest_guide_master_prayer_id = ql.quest_guide_master_prayer_id;
            row.is_quest_release_prayer = ql.is_quest_release_prayer;
            row.is_boss = ql.is_boss;
            row.boss_revival_term = ql.boss_revival_term;
            row.boss_revival_remain = ql.boss_revival_remain;
            row.quest_level_max = ql.quest_level_max;
            row.quest_level = ql.quest_level;
            row.quest_boss_challenge_num = ql.quest_boss_challenge_num;
            row.quest_boss_hp = ql.quest_boss_hp;
            row.quest_boss_hp_max = ql.quest_boss_hp_max;
            row.quest_clear_rank = ql.quest_clear_rank;
            row.quest_clear_num = ql.quest_clear_num;
            row.quest_status = ql.quest_status;
            row.quest_level_count = ql.quest_level_count;
            row.quest_level_list = ql.quest_level_list;
            row.quest_condition = ql.quest_condition;

            // Regular quests carry no event data: ids are zero, texts are empty, deliver type is
            // 1, and quest_term is a zero date string.
            row.master_event_id = 0;
            row.master_event_quest_id = 0;
            row.entry_cost_num = 0;
            row.release_event_quest_id = 0;
            row.release_event_quest_name = string.Empty;
            row.release_achievement_id = 0;
            row.release_conditions_text = string.Empty;
            row.quest_deliver_type = 1;
            row.quest_term = "0000-00-00 00:00:00";
            row.quest_remain = 0;

            // table keeps every row even when ids repeat, while map holds only the latest row for
            // each quest_id.
            table.Add(row);
            if (map.ContainsKey(row.quest_id)) 
            {
                map[row.quest_id] = row;
            }
            else
            {
                map.Add(row.quest_id, row);
            }
        }
    }

    public static void SetEventQuestData(WebAPIResponse.EventListData event_list)
    {
        // Clears everything, so rows from SetQuestData are gone until they are set again.
        table = new List<RowData>();
        map = new Dictionary<int, RowData>();
        daily_table = new List<RowData>();
        AddEventQuestData(event_list);
    }
    public static void AddEventQuestData(WebAPIResponse.EventListData event_list)
    {
        foreach (WebAPIData.EventList el in event_list.event_list)
        {
            foreach (var ql in el.event_quest_list)
            {
                RowData row = new RowData();
                row.quest_id = ql.master_quest_id;
                row.stage_id = ql.quest_stage_id;
                row.name = ql.quest_name;
                row.is_new = ql.quest_clear_rank == 0;
                row.is_clear = ql.quest_clear_num > 0;
                row.difficulty = 1;
                row.quest_num = ql.master_quest_id % 10000;
                row.quest_group = ql.quest_stage_id;
                row.quest_kind = ql.master_quest_id / 1000000;

                row.master_quest_id = ql.master_quest_id;
                row.quest_stage_id = ql.quest_stage_id;
                row.quest_number = ql.quest_number;
                row.quest_name = ql.quest_name;
                row.quest_detail = ql.quest_detail;
                // Event quests get fixed values: quest_type 3, no prayer data, a single level and
                // an empty level list.
                row.quest_type = 3;
                row.quest_guide_master_prayer_id = 0;
                row.is_quest_release_prayer = 0;
                row.is_boss = ql.is_boss;
                row.boss_revival_term = ql.boss_revival_term;
                row.boss_revival_remain = ql.boss_revival_remain;
                row.quest_level_max = 1;
                row.quest_level = 1;
                row.quest_boss_challenge_num = ql.quest_boss_challenge_num;
                row.quest_boss_hp = ql.quest_boss_hp;
                row.quest_boss_hp_max = ql.quest_boss_hp_max;
                row.quest_clear_rank = ql.quest_clear_rank;
                row.quest_clear_num = ql.quest_clear_num;
                row.quest_status = ql.quest_status;
                row.quest_level_count = 0;
                row.quest_level_list = new List<WebAPIData.QuestLevelList>();
                row.quest_condition = ql.quest_condition;

                // The event id comes from the enclosing event, not from the quest entry.
                row.master_event_id = el.master_event_id;
                row.master_event_quest_id = ql.master_event_quest_id;
                row.entry_cost_num = ql.entry_cost_num;
                row.release_event_quest_id = ql.release_event_quest_id;
                row.release_event_quest_name = ql.release_event_quest_name;
                row.release_achievement_id = ql.release_achievement_id;
                row.release_conditions_text = ql.release_conditions_text;
                row.quest_deliver_type = ql.quest_deliver_type;
                row.quest_term = ql.quest_term;
                row.quest_remain = ql.quest_remain;

                table.Add(row);
                if (map.ContainsKey(row.quest_id))
                {
                    map[row.quest_id] = row;
                }
                else
                {
                    map.Add(row.quest_id, row);
                }
            }
        }
    }


    public static int CheckStage(int stage_id)
    {
        int result = 0;
        // Returns 0 when the stage has no rows with quest_status 1, 2 when any of them has clear
        // rank 0, and 1 otherwise. For example, ranks {3, 0} give 2 and {3, 2} give 1.
        List<RowData> list = ByStageID(stage_id);

        if (list != null && list.Count > 0)
        {
            result = 1;
            foreach (var m in list)
            {
                if (m.quest_clear_rank == 0)
                {
                    result = 2;
                }
            }
        }
        return result;
    }

    public static RowData ByQuestID( int qust_id )
    {
		RowData row = null;
        if (map != null)
        {
            // Returns null when map is unset or the id is unknown.
            map.TryGetValue(qust_id, out row);
        }
		return row;
    }
    public static List<RowData> ByStageID( int stage_id ){
        // Returns only rows with quest_status 1, and needs table to be loaded first.
        return table.FindAll(a=>{return a.stage_id==stage_id&&a.quest_status==1;});
    }
	public static RowData ByDailyNo( int no ){
		RowData row = null;
		// no is 1-based: 1 returns daily_table[0], while 0 or any value past Count returns null.
		if ( no > 0 && no <= daily_table.Count ){
			row = daily_table[no-1];
		}
		return row;
    }
}
