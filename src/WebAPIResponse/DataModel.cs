/*
 * Declares response containers, one class under each Japanese heading comment, grouped into the
 * sections those comments name. Each class holds only public fields, with no methods, constructors
 * or initializers, so every value comes from whatever code assigns it. Many list responses pair
 * total and count integers with a List whose element type comes from WebAPIData. Several of those
 * element types recur across classes, so code written for one element type can serve every
 * response that carries it. Until assigned, every int is 0 and every string and List is null, so
 * an unset value looks the same as a zero or null that was actually sent.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WebAPIResponse {
    // MASTER系
    //====================================================
    //アルティメット図鑑一覧取得
    public class MasterArticleData
    {
        /// <summary>
        /// total and count are plain ints stored beside the list, and nothing in this class ties
        /// either one to the list's Count, so loops should use the list itself.
        /// </summary>
        public int total;
        public int count;
        /// <summary>
        /// An unassigned list stays null rather than empty, so check for null before iterating,
        /// e.g. before reading master_article_list.Count.
        /// </summary>
        public List<WebAPIData.MasterArticleList> master_article_list;
    }

    //最強戦士名鑑一覧取得
    public class MasterWarriorData
    {
        public int total;
        public int count;
        public List<WebAPIData.MasterWarriorList> master_warrior_list;
    }

    //最強君主図鑑一覧取得
    public class MasterPrayerData
    {
        public int total;
        public int count;
        public List<WebAPIData.MasterPrayerList> master_prayer_list;
    }

    //思い出のかけら一覧取得
    public class MasterMemoryPieceData
    {
        public int total;
        public int count;
        public List<WebAPIData.MasterMemoryPieceList> master_memory_piece_list;
    }

    //強さ指標マスタ一覧取得
    public class MasterYubaLevelListData
    {
        /// <summary>
        /// Same total, count and list shape as the other master classes; only the element type
        /// differs, here WebAPIData.MasterYubaLevelList.
        /// </summary>
        public int total;
        public int count;
        public List<WebAPIData.MasterYubaLevelList> master_yuba_level_list;
    }

    // AUTH系
    //====================================================
    //パスコードの発行
    public class PasscodeGetData
    {
        /// <summary>
        /// Held as a string, so any leading zeros or letters in the code are kept exactly as
        /// assigned.
        /// </summary>
        public string pass_code;
    }

    //パスコードを使った機種引っ越し
    public class PasscodePutData
    {
        public string user_unique_name;
    }

    // PRESENT
    //====================================================
    //プレゼント一覧取得
    public class PresentListData
    {
        public int total;
        public int count;
        /// <summary>
        /// WebAPIData.PresentList is also the element type of QuestEndData.present_list, so one
        /// handler can process presents from both responses.
        /// </summary>
        public List<WebAPIData.PresentList> present_list;
    }

    //プレゼント受け取り
    public class PresentGetData
    {
    }

    // HOME
    //====================================================
    //ホーム情報取得
    public class HomeInfoData
    {
        /// <summary>
        /// The dokuro gold total and its free and charge parts are three separate fields, and
        /// nothing here makes the parts add up to the total, so don't assume that a total of 100
        /// splits as 60 free plus 40 charge without reading both parts.
        /// </summary>
        public int user_dokuro;
        public int user_dokuro_gold;
        public int user_dokuro_gold_free;
        public int user_dokuro_gold_charge;
        public int user_dokuro_home;
        public int user_dokuro_gold_home;
        public int daily_dokuro_gold;

        public int warrior_num;
        /// <summary>
        /// Six fixed fields, group1 to group6, with no array, so code that picks a group by number
        /// needs its own mapping, and a seventh group would need a new field here and in that
        /// mapping.
        /// </summary>
        public int prayer_group1_num;
        public int prayer_group2_num;
        public int prayer_group3_num;
        public int prayer_group4_num;
        public int prayer_group5_num;
        public int prayer_group6_num;
        public int pregnancy_num;
        public int present_num;

        /// <summary>
        /// Seven warrior types each have three fields, level, experience and experience_next, 21
        /// fields in all; choosing type 3 means reading the three warrior_type3_ fields by name,
        /// because no indexable collection exists.
        /// </summary>
        public int warrior_type1_level;
        public int warrior_type1_experience;
        public int warrior_type1_experience_next;
        public int warrior_type2_level;
        public int warrior_type2_experience;
        public int warrior_type2_experience_next;
        public int warrior_type3_level;
        public int warrior_type3_experience;
        public int warrior_type3_experience_next;
        public int warrior_type4_level;
        public int warrior_type4_experience;
        public int warrior_type4_experience_next;
        public int warrior_type5_level;
        public int warrior_type5_experience;
        public int warrior_type5_experience_next;
        public int warrior_type6_level;
        public int warrior_type6_experience;
        public int warrior_type6_experience_next;
        public int warrior_type7_level;
        public int warrior_type7_experience;
        public int warrior_type7_experience_next;

        /// <summary>
        /// Declared as int, not bool, so callers compare numbers, and a value that was never
        /// assigned reads as 0.
        /// </summary>
        public int is_new_stamp;
        public int stamp_card_square;
        public int total_sacrifice_warrior_num;
        public int total_sacrifice_prayer_num;
        public int total_sharebed_num;
        public int total_quest_num;
        public int total_quest_clear;
        public int total_play_days;
        public int last_party_id;
        public int new_achieve_ordeal_count;
        /// <summary>
        /// The ordeal list holds WebAPIData.SerialIDList items and has a count beside it but no
        /// total, unlike the paged lists elsewhere.
        /// </summary>
        public List<WebAPIData.SerialIDList> new_achieve_ordeal_list;
        public int new_achievement_count;
        /// <summary>
        /// WebAPIData.AchievementList is shared with AchievementListData.achievement_list, so new
        /// achievements here have the same shape as the full list.
        /// </summary>
        public List<WebAPIData.AchievementList> new_achievement_list;
        /// <summary>
        /// tutorial_no also appears in TutorialGetData, ExecuteTutorialStepData and the three debug
        /// user classes, each as a separate int.
        /// </summary>
        public int tutorial_no;
        /// <summary>
        /// Kept as raw text; no parsing or format check happens in this class.
        /// </summary>
        public string gacha_update;
    }

    //スタンプカード情報取得
    public class HomeStampcardData
    {
        public int count;
        /// <summary>
        /// This list has count but no total, unlike most list responses in this file.
        /// </summary>
        public List<WebAPIData.StampSquareList> stamp_square_list;
    }

    // PYRAMID
    //====================================================
    //ピラミッドのレベルアップ
    public class ExecutePyramidLevelupData
    {
        public int pyramid_level;
        public int pyramid_level_next;
        public int user_dokuro;
        public int user_dokuro_gold_free;
        public int user_dokuro_gold_charge;
        /// <summary>
        /// Current and _before values are stored side by side and nothing is computed, so a change
        /// such as 500 before and 300 now, a difference of 200, is worked out by the caller.
        /// </summary>
        public int user_dokuro_before;
        /// <summary>
        /// Each limit is paired with a _next_level field: warrior, prayer, party and pregnant.
        /// </summary>
        public int user_warrior_max;
        public int warrior_max_next_level;
        public int user_prayer_max;
        public int prayer_max_next_level;
        public int user_party_max;
        public int party_max_next_level;
        public int pregnant_max;
        public int pregnant_max_next_level;
        public int user_dokuro_gold;
        public int user_dokuro_gold_before;
        public int uru_type;
        public int user_uru;
        public int user_uru_before;
        public int ticket_type;
        public int ticket_num;
        public int ticket_num_before;
    }

    // COUPLE
    //====================================================
    //インタビュー可能カップル一覧取得
    public class CoupleListData
    {
        public int total;
        public int count;
        public List<WebAPIData.CoupleList> couple_list;
    }

    // PREGNANCY
    //====================================================
    //妊娠一覧取得
    public class PregnancyListData
    {
        public int total;
        public int count;
        public List<WebAPIData.PregnancyList> pregnancy_list;
    }

    //過密同棲の実行
    public class ExecuteSharebedData
    {
        public int sharebed_result;
        /// <summary>
        /// childbearing_term is a string while childbearing_remain is an int, so the two can only
        /// be compared after the caller converts one of them.
        /// </summary>
        public string childbearing_term;
        public int childbearing_remain;
        /// <summary>
        /// life_seed is a string here, in PrayerInfoData and in ExecutePrayerLifeseedData, while
        /// PrayerInfoData.life_seed_max is an int.
        /// </summary>
        public string life_seed;
        public int prayer_mutation1;
        public int prayer_mutation2;
        public int prayer_slot1;
        public int prayer_slot2;
        public string episode_text;
    }

    //出産
    public class ExecuteChildbearingData
    {
        public int user_dokuro_gold;
        public int user_dokuro_gold_free;
        public int user_dokuro_gold_charge;
        public int user_dokuro_gold_before;
        public int user_ticket2;
        public int user_ticket2_before;
        /// <summary>
        /// The user warrior identifier is a string while master_prayer_id below is an int, so the
        /// two kinds of id can't be compared directly.
        /// </summary>
        public string user_warriors_id;
        /// <summary>
        /// The select_ fields and the warrior_ fields below share suffixes, jobgene, mutation and
        /// slot, but this class keeps them as independent values.
        /// </summary>
        public int select_jobgene1;
        public int select_jobgene2;
        public int select_mutation1;
        public int select_mutation2;
        public int select_slot1;
        public int select_slot2;
        public int warrior_type;
        public int warrior_attribute;
        public string warrior_name;
        public int warrior_level;
        public int warrior_jobgene1;
        public int warrior_jobgene2;
        public int warrior_mutation1;
        public int warrior_mutation2;
        public int warrior_slot1;
        public int warrior_slot2;
        public int master_prayer_id;
        public int prayer_level;
        public int prayer_evolution_level;
        public int prayer_groupgene1;
        public int prayer_groupgene2;
        public int prayer_mutation1;
        public int prayer_mutation2;
        public int prayer_slot1;
        public int prayer_slot2;
    }

    // WARRIOR
    //====================================================
    //戦士一覧取得
    public class WarriorListData
    {
        public int total;
        public int count;
        public List<WebAPIData.WarriorList> warrior_list;
    }

    //戦士情報取得
    public class WarriorInfoData
    {
        public int master_warrior_id;
        /// <summary>
        /// warrior_attribute also appears in ExecuteChildbearingData, QuestPrayerCandidateData and
        /// GachaStartData as a plain int.
        /// </summary>
        public int warrior_attribute;
        public int status;
        public int is_lock;
        public string warrior_name;
        public int warrior_personality;
        public int warrior_level;
        public int warrior_jobgene1;
        public int warrior_jobgene2;
        public int warrior_mutation1;
        public int warrior_mutation2;
        public int warrior_slot1;
        public int warrior_slot2;
        public int warrior_slot_max;
        public int warrior_hp_max;
        public int warrior_hp_now;
        /// <summary>
        /// The term is text and the remaining amount is an int, the same pairing used by
        /// status_term and status_remain in the prayer classes.
        /// </summary>
        public string warrior_hp_max_term;
        public int warrior_hp_max_remain;
        public int warrior_attack;
        public int warrior_defense;
        public int warrior_generation;
        /// <summary>
        /// parent_warrior_id and parent_prayers_id are strings, but parent_master_warrior_id and
        /// parent_master_prayer_id are ints.
        /// </summary>
        public string parent_warrior_id;
        public int parent_master_warrior_id;
        public string parent_warrior_name;
        public string parent_prayers_id;
        public int parent_master_prayer_id;
        public int prayer_evolution_level;
        public int parent_family_count;
        /// <summary>
        /// The parent and child family lists share WebAPIData.WarriorFamilyList; the parent list
        /// has only a count, while the child list also has child_family_total.
        /// </summary>
        public List<WebAPIData.WarriorFamilyList> parent_family_list;
        public int child_family_total;
        public int child_family_count;
        public List<WebAPIData.WarriorFamilyList> child_family_list;
        public int party_id;
        public int party_slot;
        public int slot_count;
        /// <summary>
        /// slot_count sits beside slot_list as a separate int and is not derived from the list.
        /// </summary>
        public List<WebAPIData.WarriorSlotList> slot_list;
        public int quest_num;
        /// <summary>
        /// Stored as an unparsed string; turning it into a time is left to callers.
        /// </summary>
        public string warrior_died_datetime;
    }

    //戦士の生贄処理
    public class ExecuteWarriorSacrificeData
    {
        public int warrior_type;
        public int warrior_type_level;
        public int warrior_type_level_before;
        public int warrior_type_experience;
        public int warrior_type_experience_before;
        public int warrior_type_experience_next;
        public int user_dokuro;
        /// <summary>
        /// The level, experience and dokuro fields each come in current and _before pairs, and
        /// warrior_type says which type they belong to.
        /// </summary>
        public int user_dokuro_before;
    }

    //戦士の回復実行
    public class ExecuteWarriorHealData
    {
        public int user_dokuro_gold;
        public int user_dokuro_gold_free;
        public int user_dokuro_gold_charge;
        public int user_dokuro_gold_before;
        public int user_ticket1;
        /// <summary>
        /// Each ticket number is used by different classes: ticket1 in heal, ticket2 in
        /// childbearing, ticket3 in lifeseed, ticket4 in slot, ticket5 in both tiredness cures, and
        /// ticket6 in prayer sacrifice and level-max-up.
        /// </summary>
        public int user_ticket1_before;
    }

    //戦士の延命実行
    public class ExecuteWarriorApothanasiaData
    {
        public int user_sacrifice_point;
        public int user_sacrifice_point_before;
        public int warrior_restlife;
        /// <summary>
        /// warrior_restlife and warrior_restlife_max are separate ints; no bound between them is
        /// enforced here.
        /// </summary>
        public int warrior_restlife_max;
    }

    //戦士スロット解放実行
    public class ExecuteWarriorSlotData
    {
        public int user_dokuro_gold;
        public int user_dokuro_gold_free;
        public int user_dokuro_gold_charge;
        public int user_dokuro_gold_before;
        public int user_ticket4;
        public int user_ticket4_before;
        /// <summary>
        /// The same field name appears in WarriorInfoData, so a caller can copy this value across
        /// to refresh the cached detail.
        /// </summary>
        public int warrior_slot_max;
    }

    //戦士の保護実行
    public class ExecuteWarriorLockData
    {
        /// <summary>
        /// This lock result is an int, like WarriorInfoData.is_lock, so both can be compared the
        /// same way.
        /// </summary>
        public int is_lock;
    }

    // PRAYER
    //====================================================
    //君主一覧取得
    public class PrayerListData
    {
        public int total;
        public int count;
        /// <summary>
        /// WebAPIData.PrayerList is also the element type of
        /// ExecutePrayerCureGroupData.prayer_list.
        /// </summary>
        public List<WebAPIData.PrayerList> prayer_list;
    }

    //君主情報取得
    public class PrayerInfoData
    {
        public int master_prayer_id;
        public int status;
        /// <summary>
        /// status, status_term and status_remain reappear with the same types in
        /// ExecutePrayerEvolutionData.
        /// </summary>
        public string status_term;
        public int status_remain;
        public int is_lock;
        public int is_favorite;
        public int prayer_evolution_level;
        public int upto_evolution;
        public int evolution_episode_status;
        public int prayer_level;
        public int prayer_level_max;
        public int prayer_experience;
        public int prayer_experience_next;
        public int prayer_experience_slot;
        public int prayer_groupgene1;
        public int prayer_groupgene2;
        public int prayer_mutation1;
        public int prayer_mutation2;
        public int prayer_slot1;
        public int prayer_slot2;
        /// <summary>
        /// life_seed is text while life_seed_max is an int, so the two cannot be compared without
        /// conversion.
        /// </summary>
        public string life_seed;
        public int life_seed_max;
        public int prayer_tiredness;
        public int prayer_tiredness_max;
        public int prayer_tiredness_level;
        public string user_warriors_id;
        public int user_warriors_slot;
        public int quest_clear_num;
        public string evolution_quest_name;
        public int prayer_attack;
        public int prayer_defense;
        /// <summary>
        /// The skill fields are all plain ints; which of them apply to a given prayer is not
        /// expressed in this class.
        /// </summary>
        public int skill_level;
        public int skill_attack;
        public int skill_defense;
        public int skill_run;
        public int skill_jump;
        public int skill_crash;
        public int skill_swim;
        public int skill_climb;
        public int skill_critical;
        public int skill_uru_type;
        public int skill_uru_num;
        public int skill_revival_hp;
        public int skill_cure_seconds;
        public int skill_cure_hp;
    }

    //君主のレベルアップ実行
    public class ExecutePrayerLevelupData
    {
        public int uru_type;
        public int user_uru;
        public int user_uru_before;
        public int prayer_level;
        public int prayer_level_max;
        /// <summary>
        /// prayer_level_before lets the caller compare against prayer_level; the class itself
        /// computes no difference.
        /// </summary>
        public int prayer_level_before;
        public int prayer_experience;
        public int prayer_experience_next;
        public int prayer_experience_slot;
        public int upto_evolution;
        public int prayer_tiredness;
        public int prayer_tiredness_max;
        public int prayer_tiredness_level;
        /// <summary>
        /// release_episode_num is also declared in ExecutePrayerEvolutionData, QuestStartData and
        /// QuestEndData, each as a separate int.
        /// </summary>
        public int release_episode_num;
    }

    //君主の進化実行
    public class ExecutePrayerEvolutionData
    {
        public int prayer_evolution_level;
        public int upto_evolution;
        public int status;
        public string status_term;
        public int status_remain;
        public int prayer_tiredness;
        public int prayer_tiredness_max;
        public int prayer_tiredness_level;
        public int release_episode_num;
    }

    //君主の解放実行
    public class ExecutePrayerReleaseData
    {
        public int user_sacrifice_point;
        public int user_sacrifice_point_before;
        /// <summary>
        /// mana_type sits beside the user_mana current and _before pair; this class does not link
        /// them.
        /// </summary>
        public int mana_type;
        public int user_mana;
        public int user_mana_before;
    }

    //君主の生贄実行
    public class ExecutePrayerSacrificeData
    {
        public int uru_type;
        public int user_uru;
        public int user_uru_before;
        public int user_dokuro;
        public int user_dokuro_before;
        public int user_dokuro_gold;
        public int user_dokuro_gold_free;
        public int user_dokuro_gold_charge;
        public int user_dokuro_gold_before;
        public int user_ticket6;
        public int user_ticket6_before;
        /// <summary>
        /// episode_text also appears in ExecuteSharebedData, EpisodeGetData, PyramidEpisodeData and
        /// EventEpisodeGetData as a plain string.
        /// </summary>
        public string episode_text;
    }

    //君主の再種付け実行
    public class ExecutePrayerLifeseedData
    {
        public int user_dokuro_gold;
        public int user_dokuro_gold_free;
        public int user_dokuro_gold_charge;
        public int user_dokuro_gold_before;
        public int user_ticket3;
        public int user_ticket3_before;
        public string life_seed;
        public int prayer_mutation1;
        public int prayer_mutation2;
        public int prayer_slot1;
        public int prayer_slot2;
    }

    //君主の限界値上昇実行
    public class ExecutePrayerLevelmaxupData
    {
        public int user_ticket6;
        public int user_ticket6_before;
        public int prayer_level_max;
    }

    //君主の過労回復実行
    public class ExecutePrayerCuretirednessData
    {
        public int user_dokuro_gold;
        public int user_dokuro_gold_free;
        public int user_dokuro_gold_charge;
        public int user_dokuro_gold_before;
        public int user_ticket5;
        public int user_ticket5_before;
        public int status;
        public int prayer_tiredness;
        public int prayer_tiredness_max;
        public int prayer_tiredness_level;
    }

    //君主の同グループの過労回復実行
    public class ExecutePrayerCureGroupData
    {
        public int user_dokuro_gold;
        public int user_dokuro_gold_free;
        public int user_dokuro_gold_charge;
        public int user_dokuro_gold_before;
        public int user_ticket5;
        public int user_ticket5_before;
        public int count;
        /// <summary>
        /// Carries a count and a list but no total; the list uses the same element type as
        /// PrayerListData.
        /// </summary>
        public List<WebAPIData.PrayerList> prayer_list;
    }

    //君主の保護実行
    public class ExecutePrayerLockData
    {
        public int is_lock;
    }

    //君主のお気に入り実行
    public class ExecutePrayerFavoriteData
    {
        /// <summary>
        /// Both serial ids are strings, holding the current value and the value before the call.
        /// </summary>
        public string prayer_serial_id;
        public string prayer_serial_id_before;
    }

    // YUBA
    //====================================================
    //強さ指標のレベルアップ情報取得
    public class YubaInfoData
    {
        /// <summary>
        /// YubaInfoData and ExecuteYubaLevelupData declare the same six fields but are distinct
        /// types, so passing one where the other is expected needs a field-by-field copy.
        /// </summary>
        public int hp_level;
        public int hp_exp;
        public int atk_level;
        public int atk_exp;
        public int def_level;
        public int def_exp;
    }

    //強さ指標の全強化実行
    public class ExecuteYubaLevelupData
    {
        public int hp_level;
        public int hp_exp;
        public int atk_level;
        public int atk_exp;
        public int def_level;
        public int def_exp;
    }

    // PARTY
    //====================================================
    //一覧取得
    public class PartyListData
    {
        public int total;
        public int count;
        public List<WebAPIData.PartyList> party_list;
    }

    //スロット情報取得
    public class PartySlotData
    {
    }

    //編成設定実行
    public class PartySetData
    {
    }

    //編成解除実行
    public class PartyReleaseData
    {
    }

    //プリセット実行
    public class PartyPresetData
    {
    }

    //プリセット予想リスト取得
    public class PartyPrelistData
    {
        public int total;
        public int count;
        public List<WebAPIData.PresetList> preset_list;
    }

    //現在の編成済みパーティー変更
    public class PartySelectData
    {
    }

    //パーティー全回復実行
    public class ExecutePartyRecoveryData
    {

        /// <summary>
        /// The lists use WebAPIData.QuestWarriorList and QuestPrayerList, the same element types as
        /// the quest_ lists in QuestStartData and QuestEndData, though the field names differ.
        /// </summary>
        public int user_dokuro_gold;
        public int user_dokuro_gold_before;
        public int warrior_count;
        public List<WebAPIData.QuestWarriorList> warrior_list;
        public int prayer_count;
        public List<WebAPIData.QuestPrayerList> prayer_list;
    }

    // QUEST
    //====================================================
    //未クリアのクエスト有りなしチェック
    public class QuestChecknewData
    {
        /// <summary>
        /// Only count and the list, with no total, unlike QuestListData.
        /// </summary>
        public int count;
        public List<WebAPIData.NewQuestList> new_quest_list;
    }

    //クエスト一覧取得
    public class QuestListData
    {
        public int total;
        public int count;
        public List<WebAPIData.QuestList> quest_list;
    }

    //クエスト開始実行
    public class QuestStartData
    {
        public int quest_prayer_drop_rate;
        public int user_dokuro;
        public int user_dokuro_before;
        public int user_dokuro_gold;
        public int user_dokuro_gold_free;
        public int user_dokuro_gold_charge;
        public int user_dokuro_gold_before;
        /// <summary>
        /// quest_boss_hp and quest_boss_hp_max are separate ints with no bound enforced here.
        /// </summary>
        public int quest_boss_hp;
        public int quest_boss_hp_max;
        public int warrior_count;
        public List<WebAPIData.QuestWarriorList> quest_warrior_list;
        public int prayer_count;
        public List<WebAPIData.QuestPrayerList> quest_prayer_list;
        public int candidate_count;
        /// <summary>
        /// WebAPIData.PrayerCandidateList is shared with QuestPrayerCandidateData and
        /// GachaStartData, so one candidate handler can serve all three responses.
        /// </summary>
        public List<WebAPIData.PrayerCandidateList> candidate_list;
        public int release_episode_num; 
        public int episode_text_count;
        /// <summary>
        /// episode_text_count is its own int beside episode_text_list, the same pairing
        /// QuestEndData uses.
        /// </summary>
        public List<WebAPIData.TextList> episode_text_list;
    }

    //クエスト終了実行
    public class QuestEndData
    {
        /// <summary>
        /// Four fixed fields, uru1 to uru4, unlike the uru_type plus user_uru pair used by the
        /// prayer and pyramid classes.
        /// </summary>
        public int user_uru1;
        public int user_uru2;
        public int user_uru3;
        public int user_uru4;
        public int user_dokuro;
        public int user_dokuro_gold;
        public int user_dokuro_gold_free;
        public int user_dokuro_gold_charge;
        public int master_event_id;
        public int event_reward_id;
        public int event_item_num;
        public int event_item_power;
        public int event_item_get_num;
        public int treasure_count;
        /// <summary>
        /// treasure_count is stored separately from treasure_list, so read the list's own length
        /// when iterating.
        /// </summary>
        public List<WebAPIData.TreasureList> treasure_list;
        public int warrior_count;
        public List<WebAPIData.QuestWarriorList> quest_warrior_list;
        public int prayer_count;
        public List<WebAPIData.QuestPrayerList> quest_prayer_list;
        public int present_count;
        public List<WebAPIData.PresentList> present_list;
        public int release_episode_num; 
        public int episode_text_count;
        public List<WebAPIData.TextList> episode_text_list;
    }

    //クエストクリア時の君主候補情報取得
    public class QuestPrayerCandidateData
    {
        /// <summary>
        /// The warrior header fields match GachaStartData's from user_warriors_id onward; the two
        /// types are still distinct.
        /// </summary>
        public string user_warriors_id;
        public int master_warrior_id;
        public int warrior_attribute;
        public string warrior_name;
        public int warrior_personality;
        public int warrior_level;
        public int candidate_count;
        public List<WebAPIData.PrayerCandidateList> candidate_list;
    }

    // GACHA
    //====================================================
    //誕生開始実行
    public class GachaStartData
    {
        public int user_dokuro_gold;
        public int user_dokuro_gold_free;
        public int user_dokuro_gold_charge;
        public int user_dokuro_gold_before;
        public string user_warriors_id;
        public int master_warrior_id;
        public int warrior_attribute;
        public string warrior_name;
        public int warrior_personality;
        public int warrior_level;
        public int candidate_count;
        public List<WebAPIData.PrayerCandidateList> candidate_list;
    }

    //候補した際の実行
    public class GachaEndData
    {
    }


    // EVENT
    //====================================================
    //現在開催中のイベント情報取得API
    public class EventListData
    {
        public int total;
        public int count;
        public List<WebAPIData.EventList> event_list;
    }

    //累計報酬情報取得API
    public class EventRewardListData
    {
        public string event_item_name;
        /// <summary>
        /// The image location is held as a plain string; nothing here checks its format.
        /// </summary>
        public string event_item_image_url;
        public int event_item_num;
        public int event_reward_id;
        public int total;
        public int count;
        /// <summary>
        /// Besides total and count, this response carries event item details and an
        /// event_reward_id, which is also declared in QuestEndData.
        /// </summary>
        public List<WebAPIData.EventRewardList> event_reward_list;
    }

    //イベントのエピソードを取得する
    public class EventEpisodeGetData
    {
        public string episode_name;
        public string episode_text;
    }

    // ALBUM
    //====================================================
    //図鑑情報取得
    public class AlbumListData
    {
        public int total;
        public int count;
        public List<WebAPIData.AlbumList> album_list;
    }

    //戦士図鑑情報取得
    public class AlbumWarriorListData
    {
        public int total;
        public int count;
        /// <summary>
        /// This album_list has the same field name as AlbumListData.album_list and
        /// AlbumPrayerListData.album_list, but its element type is WebAPIData.WarriorAlbumList.
        /// </summary>
        public List<WebAPIData.WarriorAlbumList> album_list;
    }

    //君主図鑑情報取得
    public class AlbumPrayerListData
    {
        public int total;
        public int count;
        /// <summary>
        /// Here album_list holds WebAPIData.PrayerAlbumList items, so code written for another
        /// album response won't accept this list.
        /// </summary>
        public List<WebAPIData.PrayerAlbumList> album_list;
    }

    //戦士生贄情報取得
    public class AlbumWarriorSacrificeData
    {
        public int total;
        public int count;
        public List<WebAPIData.WarriorSacrificeList> sacrifice_list;
    }

    // ORDEAL
    //====================================================
    //修羅場の挑戦者一覧取得
    public class OrdealListData
    {
        public int total;
        public int count;
        public List<WebAPIData.OrdealList> ordeal_list;
    }

    //修羅場報酬を受け取る
    public class OrdealRewardData
    {
        /// <summary>
        /// present_num is the only field in several reward classes, the ordeal, achievement, review
        /// and friend ones, each declared separately.
        /// </summary>
        public int present_num;
    }

    // ACHIEVEMENT
    //====================================================
    //一覧取得
    public class AchievementListData
    {
        public int total;
        public int count;
        public List<WebAPIData.AchievementList> achievement_list;
    }

    //達成報酬受取
    public class AchievementRewardData
    {
        public int present_num;
    }

    //達成をレビュー実行
    public class ExecuteAchievementReviewData
    {
        public int present_num;
    }

    // COMPLETE
    //====================================================
    //コンプリートエピソード取得
    public class PyramidEpisodeData
    {
        public string episode_text;
    }

    // FRIEND
    //====================================================
    //フレンドコード取得
    public class FriendCodeGetData
    {
        public string friendcode;
    }

    //友達の登録する
    public class FriendCodePutData
    {
        public int present_num;
    }

    //友だち報酬一覧
    public class FriendRewardListData
    {
        /// <summary>
        /// friend_num is a further int beside total and count.
        /// </summary>
        public int friend_num;
        public int total;
        public int count;
        public List<WebAPIData.FriendRewardList> friend_reward_list;
    }

    //友だち達成報酬一覧
    public class FriendAchievementListData
    {
        public int total;
        public int count;
        public List<WebAPIData.FriendAchievementList> friend_achievement_list;
    }

    //友だち報酬を受け取る
    public class FriendRewardGetData
    {
        public int present_num;
    }

    //友だち達成報酬を受け取る
    public class FriendAchievementGetData
    {
        public int present_num;
    }

    // TUTORIAL
    //====================================================
    //チュートリアル取得
    public class TutorialGetData
    {
        public int tutorial_no;
    }

    //チュートリアルの実行
    public class ExecuteTutorialStepData
    {
        public int tutorial_no;
    }

    //チュートリアルの途中保存
    public class ExecuteTutorialSaveData
    {
    }

    // EPISODE
    //====================================================
    //エピソード一覧
    public class EpisodeListData
    {
        public int count;
        public List<WebAPIData.EpisodeList> episode_list;
    }

    //エピソード取得
    public class EpisodeGetData
    {
        public string episode_text;
    }

    //エピソード開放実行
    public class ExecuteEpisodeReleaseData
    {
        public int user_dokuro_gold;
        public int user_dokuro_gold_free;
        public int user_dokuro_gold_charge;
        public int user_dokuro_gold_before;
        public int memory_piece_type;
        /// <summary>
        /// memory_piece_num and its _before value pair with memory_piece_type, the same shape used
        /// elsewhere for uru and mana.
        /// </summary>
        public int memory_piece_num;
        public int memory_piece_num_before;
    }

    //  ANNOUNCE
    //====================================================
    //お知らせメッセージ一覧
    public class AnnounceMessageData
    {
        public int total;
        public int count;
        public List<WebAPIData.AnnounceMessageList> message_list;
    }

    //お知らせ広告バナー一覧
    public class AnnounceAdvertiseData
    {
        public int total;
        public int count;
        public List<WebAPIData.AnnounceAdvertiseList> advertise_list;
    }

    //お知らせバナー一覧
    public class AnnounceBannerData
    {
        public int total;
        public int count;
        public List<WebAPIData.AnnounceBannerList> banner_list;
    }

    //  PAYMENT
    //====================================================
    //DMMの支払い予約
    public class PaymentDmmReserveData
    {
        /// <summary>
        /// The three reserve classes for DMM, iOS and Android each hold only a sku_id string; they
        /// are separate types with the same shape.
        /// </summary>
        public string sku_id;
    }

    //支払い確定実行
    public class PaymentDmmExecuteData
    {
        /// <summary>
        /// is_gacha is an int, also declared in the debug user classes, so callers test it
        /// numerically.
        /// </summary>
        public int is_gacha;
    }

    //iOSの支払い予約
    public class PaymentIosReserveData
    {
        public string sku_id;
    }

    //iOSの支払い確認実行
    public class PaymentIosExecuteData
    {
        public int is_gacha;
    }

    //Androidの支払い予約
    public class PaymentAndroidReserveData
    {
        public string sku_id;
    }

    //Androidの支払い確認実行
    public class PaymentAndroidExecuteData
    {
        public int is_gacha;
    }

    //決済履歴一覧
    public class PaymentHistoryData
    {
        public int total;
        public int count;
        public List<WebAPIData.PaymentList> payment_list;
    }

    // DMM PAYMENT
    //====================================================
    //DMMの支払い
    public class DmmPaymentData
    {
        /// <summary>
        /// response_code is a string here and in DmmLifecycleData, so comparing it with a number
        /// needs conversion.
        /// </summary>
        public string response_code;
    }

    //DMMの支払い中断、戻る
    public class DmmLifecycleData
    {
        public string response_code;
    }

    // DBG TYPE
    //====================================================
    //DB型確認用API
    public class DebugTypeData
    {
        /// <summary>
        /// Every database type is carried as int except the two bigint fields and _string.
        /// </summary>
        public int _bool;
        public int _tinyint;
        public int _utinyint;
        public int _smallint;
        public int _usmallint;
        public int _int;
        public int _uint;
        /// <summary>
        /// Held as strings because C# int is 32-bit and tops out at 2,147,483,647, too small for
        /// 64-bit values.
        /// </summary>
        public string _bigint;
        public string _ubigint;
        public string _string;
    }

    // DBG NGWORD
    //====================================================
    //NGワード
    public class DebugNgwordData
    {
        /// <summary>
        /// ok is a plain int; the meaning of its values is not given in this class.
        /// </summary>
        public int ok;
    }

    // USER
    //====================================================
    //アカウント作成
    public class DebugUserCreateData
    {
        /// <summary>
        /// The create, login and forced-login classes declare the same five fields but are separate
        /// types that cannot be assigned to one another.
        /// </summary>
        public string key;
        public string common_key;
        public string user_name;
        public int is_gacha;
        public int tutorial_no;
    }
    //ログイン
    public class DebugUserLoginData
    {
        public string key;
        public string common_key;
        public string user_name;
        public int is_gacha;
        public int tutorial_no;
    }
    //強制ログイン
    public class DebugUserLoginUnique_nameData
    {
        public string key;
        public string common_key;
        public string user_name;
        public int is_gacha;
        public int tutorial_no;
    }
    //ログアウト
    public class DebugUserLogoutData
    {
    }

    // その他
    //====================================================
    //DBG_API番の排出データサンプル
    public class DebugLotteryData
    {
        public int count;
        /// <summary>
        /// Unlike the other lists, the elements are PrayerData rather than a WebAPIData type, and
        /// the field has no count partner beyond count above.
        /// </summary>
        public List<PrayerData> prayer; 
    }
    //====================================================
    //web_apiサンプル
    public class DebugRestapitestData
    {
        public int id;            // ID
        public string nickname;   // 名前
        public string thumbnailUrl;  // サムネイルURL
        public string gender;   // 性別
        public int age;        // お歳
        /// <summary>
        /// hasApp is typed PrayerData, not bool, so it holds an object reference that is null until
        /// assigned.
        /// </summary>
        public PrayerData hasApp;
    }
    //====================================================
    //暗号化文字列生成API（テスト用）
    public class DebugEncryptData
    {
        /// <summary>
        /// Holds the encrypted result as a string; DebugDecryptData.plain is the matching field for
        /// the other direction.
        /// </summary>
        public string encrypt;
    }
    //====================================================
    //復号化文字列生成API（テスト用）
    public class DebugDecryptData
    {
        public string plain;
    }
    //====================================================
    //DMM叩く為のAPIが確認できるページ
    public class DebugDmmapiCallbackData
    {
    }
    //====================================================
    //テキストメッセージ
    public class TextMessageData
    {
        /// <summary>
        /// title and message are plain strings with no length or content limits in this class.
        /// </summary>
        public string title;
        public string message;
    }
}
