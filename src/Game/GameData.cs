/*
 * Holds the client's shared game state as static members. Initialize creates a key/value table and
 * a return-task map; SetSetting parses server settings; the Make*List methods rebuild caches of
 * warrior, prayer, pregnancy and couple wrappers from UserData and WebAPI data. Helpers turn
 * numeric types and ids into display names, icon textures and image names. Build the warrior and
 * prayer caches before the lookup, update, total-parameter, gravida and couple helpers run,
 * because those search the cached lists and change the cached objects in place. The preferred
 * prayer is saved as JSON in PlayerPrefs and mirrored in firstPrayerId.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Prirerex;

namespace Game
{
    public static class GameData
    {
        /// <summary>
        /// Pattern used both to write and to parse dates, so DateToString output can be read back
        /// by StringToDate.
        /// </summary>
        public const string dateformat = "yyyy-MM-dd HH:mm:ss";

        /// <summary>
        /// Free-form string table shared across screens; it is null until Initialize runs.
        /// ResetReturnTask removes its "return_menu" and "worldmap_return" keys.
        /// </summary>
        public static Dictionary<string, string> param;

        // 保存用タスクの管理テーブル
        public static Dictionary<TaskNode, TaskNode> return_task;

        /// <summary>
        /// Indexed by job type minus one, with wrap-around; getJobName formats the entry and
        /// getUruType reads the parallel uru_list.
        /// </summary>
        static string[] job_list = {"剣","鉈","槍","弓","鎚","爪","妖"};
        /// <summary>
        /// Runs parallel to job_list, so both arrays must keep the same length and order; the entry
        /// for a job type is its uru type.
        /// </summary>
        static int[] uru_list = {1,2,2,3,3,4,4};
        /// <summary>
        /// Indexed by group number minus one, both for group names and for the names of memory
        /// pieces with ids 1 to 6.
        /// </summary>
        static string[] group_list = {"草原","森","渓谷","島","高山","洞窟"};
        /// <summary>
        /// Four entries, matching the modulo 4 in getUruName.
        /// </summary>
        static string[] uru_name = {"天","風","火","水",};
        /// <summary>
        /// Indexed by id minus one for item type 5; ids 7 to 9 hit String.Empty entries and so
        /// produce an empty name.
        /// </summary>
        static string[] item_list = {"千年草","産声のお守り","子宝の実","大器の心臓","百日ダケ","万寿の秘薬",String.Empty,String.Empty,String.Empty,"ドクロクリスタル"};

        /// <summary>
        /// Set once by Initialize; because the setter is private, only Initialize can set it.
        /// </summary>
        public static bool isInitialized {get;private set;} = false;

        /// <summary>
        /// Creates the two shared tables, and must run before param or return_task is touched. A
        /// second call returns at once, so existing entries survive repeated initialization.
        /// </summary>
        public static void Initialize()
        {
            if(isInitialized)
                return;

            param = new Dictionary<string, string>();
            return_task = new Dictionary<TaskNode, TaskNode>();

            isInitialized = true;
        }

        /// <summary>
        /// Returns the task stored for the given key, or null when none is stored, so callers can
        /// treat null as "no return target".
        /// </summary>
        public static TaskNode GetReturnTask(TaskNode task)
        {
            TaskNode ret = null;

            if(return_task.ContainsKey(task))
                ret = return_task[task];
            return ret;
        }

        /// <summary>
        /// The indexer assignment adds a new entry or overwrites an existing one, so setting the
        /// same key twice keeps only the last target.
        /// </summary>
        public static void SetReturnTask(TaskNode task,TaskNode rtask)
        {
            return_task[task] = rtask;
        }

        /// <summary>
        /// With no argument, clears every stored return task and also drops the two return-related
        /// keys from param. With a task, removes just that entry, and a missing key is ignored.
        /// </summary>
        public static void ResetReturnTask(TaskNode task = null)
        {
            if (task == null)
            {
                return_task.Clear();
                if (param.ContainsKey("return_menu"))
                    param.Remove("return_menu");

                if (param.ContainsKey("worldmap_return"))
                    param.Remove("worldmap_return");
            }
            else
            {
                if (return_task.ContainsKey(task))
                    return_task.Remove(task);
            }
        }

        /// <summary>
        /// Maps a job type to "&lt;job&gt;の者", and any type of zero or below to "-". Example: type
        /// 3 reads job_list[2]; type 8 wraps to (8-1)%7 = 0 and reads job_list[0].
        /// </summary>
        public static string getJobName(int type)
        {
            string name = type > 0 ? String.Format("{0}の者", job_list[(type - 1) % job_list.Length]) : "-";
            return name;
        }


        /// <summary>
        /// Reads uru_list with the same wrap-around as getJobName. Example: job type 5 gives
        /// uru_list[4] = 3. Non-positive types fall back to 1.
        /// </summary>
        public static int getUruType(int jobtype)
        {
            return jobtype > 0 ? uru_list[(jobtype - 1) % uru_list.Length] : 1;
        }

        /// <summary>
        /// Only groups 1 to 6 produce "&lt;group&gt;の民"; anything outside that range returns
        /// String.Empty. Inside the range the modulo never wraps.
        /// </summary>
        public static string getGroupName(int group)
        {
            string name = String.Empty;
            if(group > 0 && group <= group_list.Length)
                name = group > 0 ? String.Format("{0}の民",group_list[(group - 1) % group_list.Length]) : String.Empty;
            return name;
        }
        
        /// <summary>
        /// Wraps every four types. Example: type 6 gives (6-1)%4 = 1 and reads uru_name[1]. Types
        /// of zero or below give String.Empty.
        /// </summary>
        public static string getUruName(int type)
        {
            string name = type > 0 ? uru_name[(type - 1) % 4] : String.Empty;
            return name;
        }

        /// <summary>
        /// Chooses a display name by item type. An unmatched type returns String.Empty. For some
        /// types the name also depends on id.
        /// </summary>
        public static string getItemName(int type,int id = 0)
        {
            string name = String.Empty;
            switch(type)
            {
                case (int)GameManager.ItemType.Warrior:
                    name = "戦士";
                    break;
                case (int)GameManager.ItemType.Prayer:
                    name = "祈り人";
                    break;
                // id must be 1 to 4 here, because it indexes a four-element array after
                // subtracting one; the default id of 0 would be out of range.
                case (int)GameManager.ItemType.WarriorUru:
                    string[] uru = { "天のウル","風のウル","火のウル","水のウル" };
                    name = uru[id - 1];
                    break;
                case (int)GameManager.ItemType.KingDokuro:
                    name = "ドクロ";
                    break;
                // Ids 1 to 10 read item_list; any other id leaves the name empty.
                case 5:
                    if(id >= 1 && id <= 10)
                        name = item_list[id - 1];
                    break;
                case (int)GameManager.ItemType.MemoryPiece:
                    // Memory pieces 1 to 6 use the built-in group names. Other ids come from the
                    // master data, and the name stays empty when no master row is found.
                    if(id >= 1 && id <= 6)
                        name = group_list[id - 1] + "のキオク";
                    else
                    {
                        var m = GeneDB.MasterMemoryPiece.ByMemoryPieceType(id);
                        if(m != null)
                            name = m.memory_piece_name;
                    }
                    break;
                case (int)GameManager.ItemType.DokuroGold:
                    name = "ドクロゴールド";
                    break;
            }
            return name;
        }

        /// <summary>
        /// Resolves an icon resource path from the item type and id, loads it, optionally assigns
        /// it to uiTexture, and returns it. Example: type WarriorUru with id 2 loads
        /// "ItemIcon/icon_uru_02". Memory pieces with ids outside 1 to 6 are fetched from a URL
        /// instead and return null.
        /// </summary>
        public static Texture getItemIcon(int item_type,int item_id = 0,UITexture uiTexture = null)
        {
            Texture tex = null;
            string name;
            if(item_type == (int)GameManager.ItemType.Warrior)
                name = "ItemIcon/item_fighter";
            else if(item_type == (int)GameManager.ItemType.Prayer)
                name = "ItemIcon/item_pray";
            else if(item_type == (int)GameManager.ItemType.WarriorUru)
                name = String.Format("ItemIcon/icon_uru_{0:D2}",item_id);
            else if(item_type == (int)GameManager.ItemType.KingDokuro)
                name = "ItemIcon/icon_dokuro_normal";
            else if(item_type == 5)
            {
                // For item type 5, ids below 10 use a numbered icon; for example, id 3 gives
                // "ItemIcon/icon_item_03". Ids of 10 and above share one fixed icon.
                if(item_id < 10)
                    name = String.Format("ItemIcon/icon_item_{0:D2}",item_id);
                else
                    name = String.Format("ItemIcon/icon_dokuro_sp2");
            }
            else if(item_type == (int)GameManager.ItemType.MemoryPiece)
                name = String.Format("ItemIcon/icon_kioku_{0:D2}",item_id);
            else if(item_type == (int)GameManager.ItemType.DokuroGold)
                name = String.Format("ItemIcon/icon_dokuro_gold");
            else
                name = "ItemIcon/item_empty";

            // Memory pieces are the one type whose path may not be a bundled resource, so this
            // type gets its own branch.
            if(item_type == (int)GameManager.ItemType.MemoryPiece)
            {
                if(item_id >= 1 && item_id <= 6)
                {
                    tex = Util.ResourceLoad<Texture2D>(name, false);
                    if(uiTexture != null)
                        uiTexture.mainTexture = tex;
                }
                else
                {
                    // Without a uiTexture there is nowhere to put an image that arrives later, so
                    // nothing is loaded and null is returned.
                    if(uiTexture != null)
                    {
                        // Clears the texture before the download starts so a previous icon does
                        // not stay visible while the new one loads.
                        uiTexture.mainTexture = null;
                        var mm = GeneDB.MasterMemoryPiece.ByMemoryPieceType(item_id);
                        if(mm != null)
                            Root.Get().StartCoroutine(GeneUtil.coTextureLoad(mm.memory_piece_image_url,
                            (Texture2D _tex)=>
                            {
                                uiTexture.mainTexture = _tex;
                            }));
                    }
                }
            }
            else
            {
                // Covers every type except memory pieces, including unknown types, which load the
                // empty-item icon.
                tex = Util.ResourceLoad<Texture2D>(name, false);
                if(uiTexture != null)
                    uiTexture.mainTexture = tex;
            }
            return tex;
        }

        /// <summary>
        /// Returns null until SetSetting has run once.
        /// </summary>
        public static Setting GetSetting()
        {
            return _Setting;
        }
        /// <summary>
        /// Builds a fresh Setting from the server master data, replacing the previous one. Scalar
        /// and raw CSV fields are copied, then each CSV field is parsed into typed objects using
        /// only its first row. int.Parse throws on non-numeric cells, and a row with too few cells
        /// throws when indexed, so the server strings must match the column counts used below.
        /// </summary>
        public static void SetSetting(WebAPIResponse.MasterSettingData setting)
        {
           _Setting = new Setting();
           _Setting.hp_recovery_amount = setting.hp_recovery_amount;
           _Setting.hp_quest_entry = setting.hp_quest_entry;
           _Setting.gacha_cost_1 = setting.gacha_cost_1;
           _Setting.gacha_cost_5 = setting.gacha_cost_5;
           _Setting.charge_hp_recovery = setting.charge_hp_recovery;
           _Setting.charge_childbirth = setting.charge_childbirth;
           _Setting.charge_life_seed = setting.charge_life_seed;
           _Setting.charge_cure_tiredness = setting.charge_cure_tiredness;
           _Setting.charge_warrior_slot = setting.charge_warrior_slot;

           _Setting.charge_extend_warrior = setting.charge_extend_warrior;
           _Setting.charge_extend_prayer = setting.charge_extend_prayer;
           _Setting.charge_extend_party = setting.charge_extend_party;
           _Setting.charge_extend_pregnant = setting.charge_extend_pregnant;

           _Setting.prayer_level_common = setting.prayer_level_common;
           _Setting.prayer_level_rare = setting.prayer_level_rare;
           _Setting.prayer_level_super_rare = setting.prayer_level_super_rare;
           _Setting.prayer_level_w_super_rare = setting.prayer_level_w_super_rare;
           _Setting.prayer_level_ultra_rare = setting.prayer_level_ultra_rare;

           _Setting.prayer_experience_common = setting.prayer_experience_common;
           _Setting.prayer_experience_rare = setting.prayer_experience_rare;
           _Setting.prayer_experience_super_rare = setting.prayer_experience_super_rare;
           _Setting.prayer_experience_w_super_rare = setting.prayer_experience_w_super_rare;
           _Setting.prayer_experience_ultra_rare = setting.prayer_experience_ultra_rare;

           _Setting.sacrifice_warrior = setting.sacrifice_warrior;
           _Setting.sacrifice_prayer = setting.sacrifice_prayer;

           _Setting.present_box_limit = setting.present_box_limit;
           _Setting.dokuro_gold_charge_limit = setting.dokuro_gold_charge_limit;
           _Setting.user_prayer_over_limit = setting.user_prayer_over_limit;
           _Setting.sacrifice_prayer_ticket = setting.sacrifice_prayer_ticket;

          // Charge-extend rows hold two columns: the extend step, then the maximum. dokuro_gold is
          // always set to 0 here. Example: "1,10" gives extend 1 and extend_max 10.
          var dlist = GeneCSV.csvparse(setting.charge_extend_warrior);
            var d = dlist[0];
            var cew = new Setting.ChargeExtend();
            cew.dokuro_gold = 0;
            cew.extend = int.Parse(d[0]);
            cew.extend_max = int.Parse(d[1]);
            _Setting.CEWarrior = cew;

            dlist = GeneCSV.csvparse(setting.charge_extend_prayer);
            d = dlist[0];
            var cep = new Setting.ChargeExtend();
            cep.dokuro_gold = 0;
            cep.extend = int.Parse(d[0]);
            cep.extend_max = int.Parse(d[1]);
            _Setting.CEPrayer = cep;

            if(setting.charge_extend_party != null && setting.charge_extend_party.Length > 0)
            {
                dlist = GeneCSV.csvparse(setting.charge_extend_party);
                d = dlist[0];
            }
            else
            {
                // 本番にのみ存在するのでとりあえず擬似データを入れとく
                d = new List<string>();
                d.Add("1");
                d.Add("10");
            }
            var cepa = new Setting.ChargeExtend();
            cepa.dokuro_gold = 0;
            cepa.extend = int.Parse(d[0]);
            cepa.extend_max = int.Parse(d[1]);
            _Setting.CEParty = cepa;

            dlist = GeneCSV.csvparse(setting.charge_extend_pregnant);
            d = dlist[0];
            var cep2 = new Setting.ChargeExtend();
            cep2.dokuro_gold = 0;
            cep2.extend = int.Parse(d[0]);
            cep2.extend_max = int.Parse(d[1]);
           _Setting.CEPregnant = cep2;
 
            // Common, rare and super rare level rows have two columns: the first evolution level,
            // then the level cap. The second evolution level is fixed at 0.
            dlist = GeneCSV.csvparse(setting.prayer_level_common);
            d = dlist[0];
            var pc = new Setting.PrayerLevel();
            pc.evolutioin_level_1 = int.Parse(d[0]);
            pc.evolutioin_level_2 = 0;
            pc.level_max = int.Parse(d[1]);
            _Setting.PrayerCommon = pc;

            dlist = GeneCSV.csvparse(setting.prayer_level_rare);
            d = dlist[0];
            var pr = new Setting.PrayerLevel();
            pr.evolutioin_level_1 = int.Parse(d[0]);
            pr.evolutioin_level_2 = 0;
            pr.level_max = int.Parse(d[1]);
            _Setting.PrayerRare = pr;

            dlist = GeneCSV.csvparse(setting.prayer_level_super_rare);
            d = dlist[0];
            var psr = new Setting.PrayerLevel();
            psr.evolutioin_level_1 = int.Parse(d[0]);
            psr.evolutioin_level_2 = 0;
            psr.level_max = int.Parse(d[1]);
            _Setting.PrayerSuperRare = psr;

            // The two highest rarities have three columns: two evolution levels, then the level
            // cap.
            dlist = GeneCSV.csvparse(setting.prayer_level_w_super_rare);
            d = dlist[0];
            var psr2 = new Setting.PrayerLevel();
            psr2.evolutioin_level_1 = int.Parse(d[0]);
            psr2.evolutioin_level_2 = int.Parse(d[1]);
            psr2.level_max = int.Parse(d[2]);
            _Setting.PrayerSuperSuperRare = psr2;

            dlist = GeneCSV.csvparse(setting.prayer_level_ultra_rare);
            d = dlist[0];
            var pur = new Setting.PrayerLevel();
            pur.evolutioin_level_1 = int.Parse(d[0]);
            pur.evolutioin_level_2 = int.Parse(d[1]);
            pur.level_max = int.Parse(d[2]);
            _Setting.PrayerUltraRare = pur;

            // Five columns, in the order none, sky, wind, fire, water.
            dlist = GeneCSV.csvparse(setting.sacrifice_warrior);
            d = dlist[0];
            var sw = new Setting.SacrificeW();
            sw.none = int.Parse(d[0]);
            sw.sky = int.Parse(d[1]);
            sw.wind = int.Parse(d[2]);
            sw.fire = int.Parse(d[3]);
            sw.water = int.Parse(d[4]);
            _Setting.SacrificeWarrior = sw;

            // Four or five columns; when the fifth is absent, ultra_rare defaults to 0.
            dlist = GeneCSV.csvparse(setting.sacrifice_prayer);
            d = dlist[0];
            var sp = new Setting.SacrificeP();
            sp.common = int.Parse(d[0]);
            sp.rare = int.Parse(d[1]);
            sp.super_rare = int.Parse(d[2]);
            sp.w_super_rare = int.Parse(d[3]);
            sp.ultra_rare = d.Count > 4 ? int.Parse(d[4]) : 0;
            _Setting.SacrificePrayer = sp;

            // Every cell of the first row becomes an int, so the list length follows the server
            // data.
            dlist = GeneCSV.csvparse(setting.sacrifice_prayer_ticket);
            d = dlist[0];
            List<int>sppt = new List<int>();
            foreach(var s in d)
            {
                sppt.Add(int.Parse(s));
            }
            _Setting.SacrificePrayerTicket = sppt;

            // Passes the recovery amount to the static field read through WarriorParam, replacing
            // its default of 1.
            WarriorParam.recovery_time = _Setting.hp_recovery_amount;
        }
        /// <summary>
        /// Backing field for GetSetting; it is public, so code can also read it directly.
        /// </summary>
        public static Setting _Setting;

        // 設定情報
        public class Setting
        {
            /// <summary>
            /// Keeps both the raw server strings and their parsed forms; the parsed objects are the
            /// ones filled in by SetSetting.
            /// </summary>
            public int hp_recovery_amount;
            public int hp_quest_entry;
            public int gacha_cost_1;
            public int gacha_cost_5;
            public int charge_hp_recovery;
            public int charge_childbirth;
            public int charge_life_seed;
            public int charge_cure_tiredness;
            public int charge_warrior_slot;

            public string charge_extend_warrior;
            public string charge_extend_prayer;
            public string charge_extend_party;
            public string charge_extend_pregnant;

            public string prayer_level_common;
            public string prayer_level_rare;
            public string prayer_level_super_rare;
            public string prayer_level_w_super_rare;
            public string prayer_level_ultra_rare;

            public string prayer_experience_common;
            public string prayer_experience_rare;
            public string prayer_experience_super_rare;
            public string prayer_experience_w_super_rare;
            public string prayer_experience_ultra_rare;

            public string sacrifice_warrior;
            public string sacrifice_prayer;

            public int present_box_limit;
            public int dokuro_gold_charge_limit;
            public int user_prayer_over_limit;
            public string sacrifice_prayer_ticket;

            public ChargeExtend CEWarrior;
            public ChargeExtend CEPrayer;
            public ChargeExtend CEParty;
            public ChargeExtend CEPregnant;

            public PrayerLevel PrayerCommon;
            public PrayerLevel PrayerRare;
            public PrayerLevel PrayerSuperRare;
            public PrayerLevel PrayerSuperSuperRare;
            public PrayerLevel PrayerUltraRare;

            public SacrificeW SacrificeWarrior;
            public SacrificeP SacrificePrayer;
            public List<int> SacrificePrayerTicket;

            /// <summary>
            /// Maps rarity 2 to 5 to its level table. Every other value, including 1 and
            /// out-of-range numbers, returns the common table.
            /// </summary>
            public PrayerLevel GetPrayerLevel(int rarity)
            {
                PrayerLevel ret = PrayerCommon;
                if(rarity == 2)
                    ret = PrayerRare;
                else if(rarity == 3)
                    ret = PrayerSuperRare;
                else if(rarity == 4)
                    ret = PrayerSuperSuperRare;
                else if(rarity == 5)
                    ret = PrayerUltraRare;
                return ret;
            }

            /// <summary>
            /// Returns the total experience needed to rise `up` levels from `level`. The per-band
            /// CSV is taken from the static GameData._Setting; rarities outside 1 to 5 use the
            /// built-in "30,40,50,60,70". Each level lv costs the sum over i = 1..lv of explist[i /
            /// 20], and i of 100 or more adds nothing.
            /// </summary>
            public int GetPrayerExp(int rarity,int level,int up)
            {
                string exp = "30,40,50,60,70";
                switch(rarity)
                {
                    case 1:
                        exp = GameData._Setting.prayer_experience_common;
                        break;
                    case 2:
                        exp = GameData._Setting.prayer_experience_rare;
                        break;
                    case 3:
                        exp = GameData._Setting.prayer_experience_super_rare;
                        break;
                    case 4:
                        exp = GameData._Setting.prayer_experience_w_super_rare;
                        break;
                    case 5:
                        exp = GameData._Setting.prayer_experience_ultra_rare;
                        break;
                }
                var d = GeneCSV.csvparse(exp)[0];
                List<int> explist = new List<int>();
                d.ForEach((string s)=>{ explist.Add(int.Parse(s)); });

                // Example with the default list: level 20, up 1 sums i = 1..19 as 19 × 30 = 570,
                // plus i = 20 at explist[1] = 40, giving 610. Levels from 80 on read explist[4],
                // so the CSV needs at least five values for them.
                int total = 0;
                // An up of zero or less skips the loop and returns 0.
                for(int lv = level; lv < level + up; lv++)
                {
                    int need = 0;
                    for(int i = 1; i <= lv; i++)
                    {
                        if(i < 100)
                            need += explist[i / 20];
                    }
                    total += need;
                }
                return total;
            }

            /// <summary>
            /// Parsed charge-extend row: the extend step and its upper limit. dokuro_gold is left
            /// at 0 by SetSetting.
            /// </summary>
            public class ChargeExtend
            {
                public int dokuro_gold;
                public int extend;
                public int extend_max;
            }

            /// <summary>
            /// Parsed level row for one prayer rarity. evolutioin_level_2 is 0 for the three lower
            /// rarities.
            /// </summary>
            public class PrayerLevel
            {
                public int evolutioin_level_1;
                public int evolutioin_level_2;
                public int level_max;
            }

            /// <summary>
            /// Values parsed from sacrifice_warrior, one per uru kind plus none.
            /// </summary>
            public class SacrificeW
            {
                public int none;
                public int sky;
                public int wind;
                public int fire;
                public int water;
            }

            /// <summary>
            /// Values parsed from sacrifice_prayer, one per rarity.
            /// </summary>
            public class SacrificeP
            {
                public int common;
                public int rare;
                public int super_rare;
                public int w_super_rare;
                public int ultra_rare;
            }
        }

        /// <summary>
        /// Shifts the local clock by difftick ticks. With difftick at 0 this is plain DateTime.Now.
        /// </summary>
        public static DateTime GetNow()
        {
            return System.DateTime.Now.AddTicks(difftick);
        }
        public static string DateToString(DateTime date)
        {
            return date.ToString(dateformat);
        }
        /// <summary>
        /// Parses a string in dateformat. Empty strings, the all-zero date string and anything that
        /// fails to parse all fall back to GetNow(), so the caller always gets a usable date.
        /// </summary>
        public static DateTime StringToDate(string str)
        {
            DateTime d = GetNow();
            DateTime parsed;
            if(str != String.Empty && str != "0000-00-00 00:00:00"
               && DateTime.TryParseExact(str,dateformat,null,System.Globalization.DateTimeStyles.None, out parsed))
                d = parsed;
            return d;
        }

        /// <summary>
        /// Tick offset applied by GetNow; a positive value moves the reported time forward.
        /// </summary>
        public static long difftick = 0;

        // 戦士情報
        public static List<WarriorParam> warriorParam;

        /// <summary>
        /// Parent data copied from warrior info by _UpdateWarriorParam. The master rows and images
        /// are set only when the parent master ids are positive.
        /// </summary>
        public class ParentInfo
        {
            public string parent_warrior_id;
            public string parent_warrior_name;
            public WebAPIData.MasterWarriorList wmaster;
            public string wimage;
            public string parent_prayers_id;
            public int prayer_evolution_level;
            public WebAPIData.MasterPrayerList pmaster;
            public string pimage;
        }

        // 戦士パラメータ
        public class WarriorParam
        {
            /// <summary>
            /// Static, so one value is shared by all warriors; SetSetting overwrites it with
            /// hp_recovery_amount.
            /// </summary>
            public static int recovery_time = 1;
            public WebAPIData.WarriorList param;
            public WebAPIData.MasterWarriorList master;
            public WebAPIResponse.WarriorInfoData info;
            public ParentInfo pinfo;
            public int uru;
            public string image;
        }
        /// <summary>
        /// Replaces the warrior cache with an empty list.
        /// </summary>
        static void InitWarriorParam()
        {
            warriorParam = new List<WarriorParam>();
        }
        // 空の戦士作成
        public static WarriorParam DummyWarriorParam()
        {
            // Placeholder with an empty user id and master id 0; it uses job type 1 for its uru
            // and the image name "warrior01_0".
            WarriorParam p = new WarriorParam();
            p.param = new WebAPIData.WarriorList();
            p.param.user_warriors_id = String.Empty;
            p.param.master_warrior_id = 0;
            p.master = new WebAPIData.MasterWarriorList();
            p.uru = getUruType(1);
            p.image = MakeWarriorImage(1);
            return p;
        }
        /// <summary>
        /// Wraps server warrior data with its master row, uru type and image name. The master row
        /// must exist, because its warrior_type is read right away.
        /// </summary>
        public static WarriorParam MakeWarriorParam(WebAPIData.WarriorList data)
        {
            WarriorParam p = new WarriorParam();
            p.param = data;
            p.master = GeneDB.MasterWarrior.ByWarriorID(data.master_warrior_id);
            p.uru = getUruType(p.master.warrior_type);
            p.image = MakeWarriorImage(p.master.warrior_type,p.param.warrior_attribute);
            return p;
        }
        /// <summary>
        /// Builds names like "warrior05_0" for type 5 with mutation 0; the type is zero-padded to
        /// two digits.
        /// </summary>
        public static string MakeWarriorImage(int type,int mutation = 0)
        {
            string n = String.Format("warrior{0:D2}_{1}",type,mutation);
            return n;
        }

        /// <summary>
        /// Rebuilds the warrior cache from UserData, skipping entries with status 3. The returned
        /// list and the cache are separate lists that hold the same objects, so later in-place
        /// updates show in both.
        /// </summary>
        public static List<WarriorParam> MakeWarriorParamList()
        {
            List<WarriorParam> list = new List<WarriorParam>();
            warriorParam = new List<WarriorParam>();
            foreach (var d in  UserData.userData.warriorList)
            {
                if(d.status != 3)
                {
                    WarriorParam w = MakeWarriorParam(d);
                    list.Add(w);
                    warriorParam.Add(w);
                }
            }
            return list;
        }

        /// <summary>
        /// Linear search of the cache by user id; returns null when the id is absent or the cache
        /// holds no match.
        /// </summary>
        public static WarriorParam GetWarriorParam(string id)
        {
            return warriorParam.Find((WarriorParam w)=>{ return w.param.user_warriors_id == id;});
        }
        /// <summary>
        /// Matches on the warrior name "ユバ" and returns the first match, or null.
        /// </summary>
        public static WarriorParam GetWarriorParamYuba()
        {
            WarriorParam ret = null;
            ret = warriorParam.Find((WarriorParam w)=>{ return w.param.warrior_name == "ユバ";});

            return ret;
        }

        /// <summary>
        /// Builds a standalone wrapper from warrior info without adding it to the cache, so
        /// GetWarriorParam will not find it. Its image field is not set here.
        /// </summary>
        public static WarriorParam GetWarriorParamFromInfo(string id,WebAPIResponse.WarriorInfoData info)
        {
            WarriorParam param = new WarriorParam();
            param.param = new WebAPIData.WarriorList();
            param.param.user_warriors_id = id;
            param.param.master_warrior_id = info.master_warrior_id;
            param.master = GeneDB.MasterWarrior.ByWarriorID(info.master_warrior_id);

            _UpdateWarriorParam(param,info);

            return param;
        }

        /// <summary>
        /// Updates only a cached warrior. For an unknown id it returns null and the info is
        /// dropped.
        /// </summary>
        public static WarriorParam UpdateWarriorParam(string id,WebAPIResponse.WarriorInfoData info)
        {
            WarriorParam p = GetWarriorParam(id);
            if(p != null)
                p = _UpdateWarriorParam(p,info);
            return p;
        }

        /// <summary>
        /// Copies the info fields into param.param in place, keeps the info object itself, and
        /// rebuilds ParentInfo. Returns the same wrapper it was given.
        /// </summary>
        static WarriorParam _UpdateWarriorParam(WarriorParam param,WebAPIResponse.WarriorInfoData info)
        {
                param.param.warrior_attribute = info.warrior_attribute;
                param.param.status = info.status;
                param.param.is_lock = info.is_lock;
                param.param.warrior_name = info.warrior_name;
                param.param.warrior_level = info.warrior_level;
                param.param.warrior_jobgene1 = info.warrior_jobgene1;
                param.param.warrior_jobgene2 = info.warrior_jobgene2;
                param.param.warrior_slot_max = info.warrior_slot_max;
                param.param.warrior_hp_max = info.warrior_hp_max;
                param.param.warrior_hp_now = info.warrior_hp_now;
                param.param.warrior_hp_max_term = info.warrior_hp_max_term;
                param.param.warrior_hp_max_remain = info.warrior_hp_max_remain;
                param.param.warrior_attack = info.warrior_attack;
                param.param.warrior_defense = info.warrior_defense;
                param.param.slot_count = info.slot_count;
                param.param.slot_list = info.slot_list;
                param.info = info;

                ParentInfo parent = new ParentInfo();
                parent.parent_warrior_id = info.parent_warrior_id;
                parent.parent_warrior_name = info.parent_warrior_name;
                // A positive parent master id means a parent warrior exists; its image uses
                // mutation 0 regardless of the parent's attribute.
                if(info.parent_master_warrior_id > 0)
                {
                    parent.wmaster = GeneDB.MasterWarrior.ByWarriorID(info.parent_master_warrior_id);
                    parent.wimage = MakeWarriorImage(parent.wmaster.warrior_type);
                }
                else
                    parent.wimage = String.Empty;
                parent.parent_prayers_id = info.parent_prayers_id;
                parent.prayer_evolution_level = info.prayer_evolution_level;
                // A positive parent prayer master id fetches the master row; otherwise the prayer
                // image is set to String.Empty.
                if(info.parent_master_prayer_id > 0)
                    parent.pmaster = GeneDB.MasterPrayer.ByPrayerID(info.parent_master_prayer_id);
                else
                    parent.pimage = String.Empty;
                param.pinfo = parent;
            return param;
        }

        // 戦士の総合パラメータ
        public class WarriorTotalParam
        {
            public int attack;
            public int defense;
            public int run;
            public int jump;
            public int swim;
            public int crash;
            public int climb;
            public int critical;
        }
        // 戦士の総合パラメータ
        public static WarriorTotalParam GetWarriorTotalParam(WarriorParam param)
        {
            // Returns null for a null warrior. Otherwise it starts from the warrior's attack and
            // defense and the initial field values for its fighter type, then adds the bonuses of
            // each slotted prayer found in the prayer cache. Slots whose prayer is not cached add
            // nothing, so the prayer cache must be built first.
            WarriorTotalParam ret = null;
            if(param != null)
            {
                ret = new WarriorTotalParam();
                ret.attack = param.param.warrior_attack;
                ret.defense = param.param.warrior_defense;
                ret.run = ValriNex.DefFighterInitialParam.GetInitialParam("run",(ValriNex.FighterType)param.master.warrior_type);
                ret.jump = ValriNex.DefFighterInitialParam.GetInitialParam("jump",(ValriNex.FighterType)param.master.warrior_type);
                ret.swim = ValriNex.DefFighterInitialParam.GetInitialParam("swim",(ValriNex.FighterType)param.master.warrior_type);
                ret.climb = ValriNex.DefFighterInitialParam.GetInitialParam("climb",(ValriNex.FighterType)param.master.warrior_type);
                ret.crash = ValriNex.DefFighterInitialParam.GetInitialParam("crash",(ValriNex.FighterType)param.master.warrior_type);
                ret.critical = ValriNex.DefFighterInitialParam.GetInitialParam("critical",(ValriNex.FighterType)param.master.warrior_type);
                foreach(var p0 in param.param.slot_list)
                {
                    PrayerParam p1 = GetPrayerParam(p0.user_prayers_id);
                    if(p1 != null)
                    {
                        // Attack and defense gain both the prayer's own stat and its skill bonus;
                        // the other six stats gain only the skill bonus.
                        ret.attack += p1.param.prayer_attack;
                        ret.attack += p1.param.skill_attack;
                        ret.defense += p1.param.prayer_defense;
                        ret.defense += p1.param.skill_defense;

                        ret.run += p1.param.skill_run;
                        ret.jump += p1.param.skill_jump;
                        ret.swim += p1.param.skill_swim;
                        ret.climb += p1.param.skill_climb;
                        ret.crash += p1.param.skill_crash;
                        ret.critical += p1.param.skill_critical;
                    }
                }
            }
            return ret;
        }

        // 武器要らない   戦園でちらつくから
        // 戦士の総合パラメータ
        public static WarriorTotalParam GetWarriorBaseParam(WarriorParam param)
        {
            // Same base values as GetWarriorTotalParam, but it never reads slot_list or the prayer
            // cache.
            WarriorTotalParam ret = null;
            if(param != null)
            {
                ret = new WarriorTotalParam();
                ret.attack = param.param.warrior_attack;
                ret.defense = param.param.warrior_defense;
                ret.run = ValriNex.DefFighterInitialParam.GetInitialParam("run",(ValriNex.FighterType)param.master.warrior_type);
                ret.jump = ValriNex.DefFighterInitialParam.GetInitialParam("jump",(ValriNex.FighterType)param.master.warrior_type);
                ret.swim = ValriNex.DefFighterInitialParam.GetInitialParam("swim",(ValriNex.FighterType)param.master.warrior_type);
                ret.climb = ValriNex.DefFighterInitialParam.GetInitialParam("climb",(ValriNex.FighterType)param.master.warrior_type);
                ret.crash = ValriNex.DefFighterInitialParam.GetInitialParam("crash",(ValriNex.FighterType)param.master.warrior_type);
                ret.critical = ValriNex.DefFighterInitialParam.GetInitialParam("critical",(ValriNex.FighterType)param.master.warrior_type);
            }
            return ret;
        }

        // 祈り人情報
        public static List<PrayerParam> prayerParam;

        // 祈り人パラメータ
        public class PrayerParam
        {
            public WebAPIData.PrayerList param;
            public WebAPIData.MasterPrayerList master;
            /// <summary>
            /// Not set by MakePrayerParam or DummyPrayerParam.
            /// </summary>
            public WebAPIData.MasterSkillList skill;
            public string image;

            // Values of param.status; 2 is pregnant, waiting for the birth.
            public static class Status
            {
                public const int Wait = 2;
            }
        }

        // Modes of the prayer list dialog besides the plain selection (0).
        public enum PrayerDeckMode
        {
            Halidom = 1,
        }
        
        public static PrayerParam DummyPrayerParam()
        {
            // Placeholder with an empty user id, master id 0, a blank master row and an empty
            // image.
            PrayerParam p = new PrayerParam();
            p.param = new WebAPIData.PrayerList();
            p.param.user_prayers_id = String.Empty;
            p.param.master_prayer_id = 0;
            p.master = new WebAPIData.MasterPrayerList();
            p.image = String.Empty;
            return p;
        }
        /// <summary>
        /// Wraps server prayer data with its master row; the image and skill fields stay unset.
        /// </summary>
        static public PrayerParam MakePrayerParam(WebAPIData.PrayerList data)
        {
            PrayerParam p = new PrayerParam();
            p.param = data;
            p.master = GeneDB.MasterPrayer.ByPrayerID(data.master_prayer_id);
            return p;
        }
        /// <summary>
        /// Builds the image name from the master row: rarity 1 to 5 picks one letter, sex 1 to 4
        /// picks another, and values outside those ranges index past the arrays. Example: group 3,
        /// character 12, evolution 1, rarity 2, sex 2 gives "03012_1_uf".
        /// </summary>
        public static string MakePrayerImage(WebAPIData.MasterPrayerList master,int prayer_evolution_level = 0)
        {
            var r = new char[] {'c','u','r','s','u'};
            var rank = r[master.prayer_rarity - 1];
            var x = new char[] {'m','f','o','o'};
            var seibetsu = x[master.prayer_sex - 1];
            var grp = master.prayer_group;
            var no = master.prayer_character_no;
            var pray = string.Format("{0:D2}{1:D3}_{2}_{3}{4}",grp,no,prayer_evolution_level,rank,seibetsu);
            return pray;
        }

        /// <summary>
        /// Rebuilds the prayer cache from UserData and refreshes each prayer's PrayerCollection
        /// entry. As with warriors, the returned list and the cache hold the same objects.
        /// </summary>
        public static List<PrayerParam> MakePrayerParamList()
        {
            List<PrayerParam> list = new List<PrayerParam>();
            prayerParam = new List<PrayerParam>();
            foreach (var d in  UserData.userData.prayerList)
            {
                PrayerParam p = MakePrayerParam(d);
                list.Add(p);
                prayerParam.Add(p);

                PrayerCollection.UpdateCollectionItem(p);
            }
            return list;
        }

        /// <summary>
        /// Linear search of the prayer cache by user id; returns null when no prayer matches.
        /// </summary>
        public static PrayerParam GetPrayerParam(string id)
        {
            return prayerParam.Find((PrayerParam p)=>{ return p.param.user_prayers_id == id;});
        }
        /// <summary>
        /// Overwrites the cached prayer's data with the info fields. The object is changed in
        /// place, so every list holding it sees the update. The id must be cached, because the
        /// lookup result is dereferenced without a check.
        /// </summary>
        public static PrayerParam UpdatePrayerPamam(string id,WebAPIResponse.PrayerInfoData info)
        {
            PrayerParam p = GetPrayerParam(id);
            p.param.status = info.status;
            p.param.status_term = info.status_term;
            p.param.status_remain = info.status_remain;
            p.param.is_lock = info.is_lock;
            p.param.is_favorite = info.is_favorite;
            p.param.prayer_evolution_level = info.prayer_evolution_level;
            p.param.upto_evolution = info.upto_evolution;
            p.param.evolution_episode_status = info.evolution_episode_status;
            p.param.prayer_level = info.prayer_level;
            p.param.prayer_level_max = info.prayer_level_max;
            p.param.prayer_experience = info.prayer_experience;
            p.param.prayer_experience_next = info.prayer_experience_next;
            p.param.prayer_experience_slot = info.prayer_experience_slot;
            p.param.prayer_groupgene1 = info.prayer_groupgene1;
            p.param.prayer_groupgene2 = info.prayer_groupgene2;
            p.param.prayer_mutation1 = info.prayer_mutation1;
            p.param.prayer_mutation2 = info.prayer_mutation2;
            p.param.prayer_slot1 = info.prayer_slot1;
            p.param.prayer_slot2 = info.prayer_slot2;
            p.param.life_seed = info.life_seed;
            p.param.life_seed_max = info.life_seed_max;
            p.param.prayer_tiredness = info.prayer_tiredness;
            p.param.prayer_tiredness_max = info.prayer_tiredness_max;
            p.param.prayer_tiredness_level = info.prayer_tiredness_level;
            p.param.user_warriors_id = info.user_warriors_id;
            p.param.quest_clear_num = info.quest_clear_num;
            p.param.evolution_quest_name = info.evolution_quest_name;
            p.param.prayer_attack = info.prayer_attack;
            p.param.prayer_defense = info.prayer_defense;
            p.param.skill_level = info.skill_level;
            p.param.skill_attack = info.skill_attack;
            p.param.skill_defense = info.skill_defense;
            p.param.skill_run = info.skill_run;
            p.param.skill_jump = info.skill_jump;
            p.param.skill_crash = info.skill_crash;
            p.param.skill_swim = info.skill_swim;
            p.param.skill_climb = info.skill_climb;
            p.param.skill_critical = info.skill_critical;
            p.param.skill_uru_type = info.skill_uru_type;
            p.param.skill_uru_num = info.skill_uru_num;
            p.param.skill_revival_hp = info.skill_revival_hp;
            p.param.skill_cure_seconds = info.skill_cure_seconds;
            p.param.skill_cure_hp = info.skill_cure_hp;

            return p;
        }

        /// <summary>
        /// Copies only the status and tiredness fields; all other prayer data is left unchanged.
        /// The id must be cached.
        /// </summary>
        public static PrayerParam UpdatePrayerTired(string id,WebAPIData.PrayerList info)
        {
            PrayerParam p = GetPrayerParam(id);
            p.param.status = info.status;
            p.param.status_term = info.status_term;
            p.param.status_remain = info.status_remain;
            p.param.prayer_tiredness = info.prayer_tiredness;
            p.param.prayer_tiredness_max = info.prayer_tiredness_max;
            p.param.prayer_tiredness_level = info.prayer_tiredness_level;

            return p;
        }


        // 子授かり中の情報
        public class GravidaParam
        {
            public string user_child_warriors_id;
            public string childbearing_term;
            public int childbearing_remain;

            /// <summary>
            /// 1 for the dummy entry and 2 for entries built from the pregnancy list.
            /// </summary>
            public int type;
            public WarriorParam warrior;
            public PrayerParam prayer;
            public string image;
        }

        public static GravidaParam DummyGravidaParam()
        {
            // Placeholder pairing the dummy prayer and dummy warrior. It takes its image from the
            // dummy warrior, so it shows "warrior01_0".
            GravidaParam p = new GravidaParam();
            p.prayer = DummyPrayerParam();
            p.warrior = DummyWarriorParam();
            p.user_child_warriors_id = String.Empty;
            p.childbearing_term = String.Empty;
            p.childbearing_remain = 0;
            p.type = 1;
            p.image = p.warrior.image;
            return p;
        }

        // 子授かり中の情報
        public static List<GravidaParam> gravidaParam;

        /// <summary>
        /// Rebuilds the pregnancy cache from the last pregnancy list response, and leaves it empty
        /// when there is none. Each entry links cached warrior and prayer objects, so both caches
        /// must be built first. Each prayer id must be present, because its image is read.
        /// </summary>
        public static List<GravidaParam> MakeGravidaParamList()
        {
            gravidaParam = new List<GravidaParam>();

            if(WebAPI._PregnancyListData != null)
            {
                foreach (var d in  WebAPI._PregnancyListData.pregnancy_list)
                {
                    GravidaParam p = new GravidaParam();
                    p.user_child_warriors_id = d.user_child_warriors_id;
                    p.childbearing_term = d.childbearing_term;
                    p.childbearing_remain = d.childbearing_remain;
                    p.warrior = GetWarriorParam(d.user_warriors_id);
                    p.prayer = GetPrayerParam(d.user_prayers_id);
                    p.type = 2;
                    p.image = p.prayer.image;

                    gravidaParam.Add(p);
                }
            }
            return gravidaParam;
        }

        /// <summary>
        /// Finds an entry by child warrior id, or returns null.
        /// </summary>
        public static GravidaParam GetGravidaParam(string id)
        {
            return gravidaParam.Find((GravidaParam g)=>{ return g.user_child_warriors_id == id;});
        }

        /// <summary>
        /// Finds the entry whose warrior and prayer ids both match. It reads each entry's warrior,
        /// so every entry needs a resolved warrior.
        /// </summary>
        public static GravidaParam GetGravidaParam2(string warrior_id,string prayer_id)
        {
            GravidaParam ret = null;
            ret = gravidaParam.Find((GravidaParam g)=>{ return g.warrior.param.user_warriors_id == warrior_id && g.prayer.param.user_prayers_id == prayer_id;});

            return ret;
        }


        // ペアリング中の情報
        static Dictionary<string,List<string>> coupleList;
        // ペアリング情報
        public static void SetCoupleList(WebAPIResponse.CoupleListData list)
        {
            // Rebuilds the map each call. Example: rows (w1, p1), (w1, p2), (w2, p3) give w1 →
            // [p1, p2] and w2 → [p3]. Duplicate rows are kept as repeated ids.
            coupleList = new Dictionary<string,List<string>>();
            foreach(var c in list.couple_list)
            {
                if(!coupleList.ContainsKey(c.user_warriors_id))
                    coupleList.Add(c.user_warriors_id,new List<string>());
                coupleList[c.user_warriors_id].Add(c.user_prayers_id);
            }
        }
        // ペアリング可能な戦士リスト
        public static List<WarriorParam> GetCoupleWarrior()
        {
            // One entry per warrior key, in dictionary enumeration order, resolved through the
            // warrior cache. SetCoupleList must have run first.
            List<WarriorParam> list = new List<WarriorParam>();
            foreach (var p in coupleList)
            {
                var w = GetWarriorParam(p.Key);
                list.Add(w);
            }
            return list;
        }

        // ペアリング可能な祈り人リスト
        public static List<PrayerParam> GetCoupleList(string wid)
        {
            // An unknown warrior id yields an empty list. Otherwise prayers come back in the order
            // their rows arrived.
            List<PrayerParam> list = new List<PrayerParam>();
            if(coupleList.ContainsKey(wid))
            {
                foreach(var p in coupleList[wid])
                {
                    var w = GetPrayerParam(p);
                    list.Add(w);
                }
            }
            return list;
        }

        // 戦士がチームに所属しているか
        public static int CheckTeamWarrior(string id)
        {
            // Returns the 1-based number of the first party that holds the warrior in any of its
            // three slots, or 0 if none does. Example: a warrior found only in the second party
            // gives 2.
            int ret = 1;
            var list = WebAPI._PartyListData.party_list;
            foreach (var item in list)
            {
                if(item.warrior1_serial_id == id
                   || item.warrior2_serial_id == id
                   || item.warrior3_serial_id == id)
                {
                    return ret;
                }
                ret++;
            }
            return 0;
        }

        public static int CheckPartyWarrior(string id)
        {
           // Encodes the party and slot as index × 10 + slot, with a 0-based party index and slots
           // 1 to 3. Example: second party, third slot gives 13; first party, first slot gives 1.
           // It returns 0 when the warrior is in no party.
           int index = 0;
           var list = WebAPI._PartyListData.party_list;
           foreach (var item in list)
           {
               if(item.warrior1_serial_id == id)
                   return index * 10 + 1;
               if(item.warrior2_serial_id == id)
                   return index * 10 + 2;
               if(item.warrior3_serial_id == id)
                   return index * 10 + 3;

               index++;
           }
           return 0;
        }

        // 優先される祈り人
        public static PrayerParam SelectFirstPrayer()
        {
            // Keeps the stored preferred prayer while it is cached and still a favorite. Otherwise
            // it picks the first favorite in cache order, and failing that the prayer with the
            // smallest user_prayers_id by string comparison, and stores the pick. Returns null
            // only when the cache is empty.
            PrayerParam first_prayer = null;

            first_prayer = GetPrayerParam(firstPrayerId);
            if(first_prayer == null || first_prayer.param.is_favorite == 0)
            {
                first_prayer = prayerParam.Find(
                (PrayerParam p)=>
                {
                    return p.param.is_favorite > 0;
                });

                if(first_prayer != null)
                    SetFirstPrayer(first_prayer);
                else if(prayerParam.Count > 0)
                {
                    // お気に入りがない場合は最初に入手した
                    foreach (var p in  prayerParam)
                    {
                        if(first_prayer == null)
                            first_prayer = p;
                        else if(first_prayer.param.user_prayers_id.CompareTo(p.param.user_prayers_id) > 0)
                            first_prayer = p;
                    }

                    SetFirstPrayer(first_prayer);
                }
            }

            return first_prayer;
        }

        /// <summary>
        /// Chooses and stores the preferred prayer, then calls end. With a favorite present, end
        /// runs at once. Otherwise the smallest-id prayer is marked favorite locally and on the
        /// server, and end runs after the request finishes. That branch expects at least one prayer
        /// in the cache.
        /// </summary>
        public static void CheckFirstPrayer(Action end)
        {
            var first_prayer = prayerParam.Find(
                (PrayerParam p)=>
                {
                    return p.param.is_favorite > 0;
                    });

            if(first_prayer != null)
            {
                SetFirstPrayer(first_prayer);
                if(end != null)
                    end.Invoke();
            }
            else
            {
                foreach (var p in prayerParam)
                {
                    if(first_prayer == null || first_prayer.param.user_prayers_id.CompareTo(p.param.user_prayers_id) > 0)
                        first_prayer = p;
                }

                SetFirstPrayer(first_prayer);
                // Marks the favorite locally right away so the cache agrees with the server
                // request sent next.
                first_prayer.param.is_favorite = 1;
                WebAPI api = new WebAPI();
                api.ExecutePrayerFavorite(first_prayer.param.user_prayers_id);
                api.RequestAllEnd(()=>
                                  { SetFirstPrayer(first_prayer); 
                                      if(end != null) 
                                          end.Invoke(); });
            }
       }
        /// <summary>
        /// Persists master id, evolution level and user id as JSON under the "FirstPrayer"
        /// PlayerPrefs key, saves at once, and updates firstPrayerId. The firstPrayer object itself
        /// is not refreshed here.
        /// </summary>
        public static void SetFirstPrayer(PrayerParam prayer)
        {
            FirstPrayer fp = new FirstPrayer();
            fp.master_prayer_id = prayer.param.master_prayer_id;
            fp.evolution_level = prayer.param.prayer_evolution_level;
            fp.user_prayer_id = prayer.param.user_prayers_id;
            var json = JsonUtil.ToJson<FirstPrayer>(fp, false, true);
            PlayerPrefs.SetString("FirstPrayer",json);
            PlayerPrefs.Save();
            firstPrayerId = prayer.param.user_prayers_id;
        }

        /// <summary>
        /// True only when the remembered id still matches a cached prayer.
        /// </summary>
        public static bool CheckFirstPrayer()
        {
            bool ret = false;
            PrayerParam p = GetPrayerParam(firstPrayerId);
            if(p != null)
                ret = true;
            return ret;
        }
        /// <summary>
        /// Loads the saved JSON into firstPrayer and firstPrayerId. When nothing is saved it
        /// returns null and leaves both unchanged.
        /// </summary>
        public static FirstPrayer GetFirstPrayer()
        {
            FirstPrayer ret = null;
            var json = PlayerPrefs.GetString("FirstPrayer",String.Empty);
            if(json != String.Empty)
            {
                firstPrayer = ret = JsonUtil.ToObject<FirstPrayer>(json, true);
                firstPrayerId = firstPrayer.user_prayer_id;
            }

            return ret;
        }
 
        /// <summary>
        /// Last value loaded by GetFirstPrayer; SetFirstPrayer does not update it.
        /// </summary>
        public static FirstPrayer firstPrayer;
        public class FirstPrayer
        {
             public int master_prayer_id;
             public int evolution_level;
             /// <summary>
             /// Defaults to an empty string so a freshly created instance never has a null id.
             /// </summary>
             public string user_prayer_id = string.Empty;
        }

        /// <summary>
        /// Reloads the id from PlayerPrefs first, so a value saved earlier takes effect even if
        /// firstPrayerId was never set in this session.
        /// </summary>
        public static PrayerParam GetFirstPrayerParam()
        {
            GetFirstPrayer();
            return GetPrayerParam(firstPrayerId);
        }

        // クエストの案内祈り人
        public static PrayerParam GetQuestPrayer(int quest_id)
        {
            // Among cached prayers whose positive master id equals the quest's guide prayer id,
            // returns the one with the highest evolution level; on a tie the earliest one is kept.
            // Returns null when none match.
            PrayerParam prayer = null;
            MasterQuestData.RowData quest = MasterQuestData.ByQuestID(quest_id);
            
            prayerParam.ForEach((PrayerParam p)=>
            { if(prayer == null || prayer.param.prayer_evolution_level < p.param.prayer_evolution_level)
                    {if(p.param.master_prayer_id > 0 && p.param.master_prayer_id  == quest.quest_guide_master_prayer_id) prayer = p;}});
            return prayer;
        }

        // 優先される祈り人ID
        public static string firstPrayerId ="";
        /// <summary>
        /// Returns the id last set by SetFirstPrayer or GetFirstPrayer, or "" if neither has run.
        /// </summary>
        public static string GetFirstPrayerID()
        {
            return firstPrayerId;
        }

         /// <summary>
         /// Scans the whole prayer cache on each call.
         /// </summary>
         public static int GetPregnancyNum()
         {
             int num = 0;
             foreach(var x in prayerParam)
             {
                 // Counts prayers with status Wait (2), the pregnant ones.
                 if(x.param.status == PrayerParam.Status.Wait)
                     num++;
             }
             return num;
         }

        /// <summary>
        /// Removes every slot holding this prayer from the warrior it is assigned to, recounts
        /// slot_count from the remaining slots, and clears the prayer's warrior link. Nothing
        /// changes when the prayer or its warrior is not cached.
        /// </summary>
        public static void RemovePrayerWarriorSlot(string pid)
        {
            PrayerParam p1 = GetPrayerParam(pid);
            if(p1 != null)
            {
                WarriorParam w = GetWarriorParam(p1.param.user_warriors_id);

                if(w != null)
                {
                    List<WebAPIData.WarriorSlotList> list = w.param.slot_list;
                    list.RemoveAll((WebAPIData.WarriorSlotList s) => {return s.user_prayers_id == pid;});
                    w.param.slot_count = list.Count;
                    p1.param.user_warriors_id = string.Empty;
                }
            }
        }

        /// <summary>
        /// Treats null, the empty string and "0" as "no id", so numeric-zero ids from the server
        /// count as unset.
        /// </summary>
        public static bool isEmpty(string id)
        {
            return id == null || id == string.Empty || id == "0";
        }

        /// <summary>
        /// Shared holder for the last quest's outcome; nothing in this class creates or reads it.
        /// </summary>
        public static QuestResult questResult;
        public class QuestResult
        {
            public int end_type;
            public int quest_boss_hp;
            public int quest_boss_hp_max;
            public int rank;
            public int time;
            public int warrior1_hp;
            public int warrior2_hp;
            public int warrior3_hp;
            public int uru1;
            public int uru2;
            public int uru3;
            public int uru4;
            public int dokuro;
            public int get_prayer_count;
            public List<WebAPIData.PrayerGetList> get_prayer_list = new List<WebAPIData.PrayerGetList>();
            public bool yuba;
            public int yuba_uru1;
            public int yuba_uru2;
            public int yuba_uru3;
            public WebAPIResponse.YubaInfoData yuba_info;
            public WarriorParam yuba_data;
        }

        /// <summary>
        /// Shared holder for a game result object; nothing in this class assigns it.
        /// </summary>
        public static ValriNex.GameResult gameResult;

        public static int _sort_type = 0;// 0:なし 1:IDソート 2:レベルソート 3:攻撃力 4:防御力
        public static int _sort_dir = 1;// 0:なし 1:昇順 -1:降順
        public static int _filter_type = 0; // 0:なし 1:戦士絞込  2:レアリティで絞込
    }
}
