using System;
using System.Collections.Generic;

/// <summary>
/// リスト型のデータ群用
/// </summary>
namespace WebAPIData {
	/// <summary>
	/// お気に入り登録用.
	/// </summary>
	public class MasterIDList {
		/// <summary>
		/// Field names here match the JSON keys of server replies, so renaming a field breaks
		/// mapping for that key.
		/// </summary>
		public int	master_id;
	}
	/// <summary>
	/// 各データ削除用.
	/// </summary>
	public class SerialIDList {
		/// <summary>
		/// Serial IDs are carried as strings, unlike the integer master IDs.
		/// </summary>
		public string	serial_id;
	}
	/// <summary>
	/// フリーコメント用
	/// </summary>
	public class TextList {
		public string	text_data;
	}
	/// <summary>
	/// 言葉のデータ.
	/// </summary>
	public class MasterArticleList{
		public	int		charge_article_id;
		/// <summary>
		/// 1 means a line of dialogue and 2 a voice; other values are not described here.
		/// </summary>
		public	int		charge_article_type;		// 1.セリフ 2.ボイス 
		public	string	charge_article_name;
		public	string	charge_article_explanation;
		public	string	charge_article_image_url;
		public	string	charge_article_base_image_url;
		public	string	charge_article_item_id;
		public	int		portal_point;
		public	int		purchase_num;
		/// <summary>
		/// purchase_num is read against purchase_num_limit for the same article.
		/// </summary>
		public	int		purchase_num_limit;
	}
	/// <summary>
	/// スキルのデータ.
	/// </summary>
	public class MasterSkillList{
		public	int		master_skill_id;
		public	int		skill_effect_id;
		public	string	skill_name;			// 名前
		public	string	skill_explanation;	// 解説
	}
	/// <summary>
	/// ワリオのデータ.
	/// </summary>
	public class MasterWarriorList{
		public	int		master_warrior_id;
		public	int		warrior_type;
		public	int		warrior_sex;			// 性別
		public	string	warrior_explanation;	// 解説
	}
	/// <summary>
	/// プレイヤー情報.
	/// </summary>
	public class MasterPrayerList{
		public	int		master_prayer_id;
		/// <summary>
		/// Groups prayers by the target ID named in the existing comment; several prayer records
		/// may share one value.
		/// </summary>
		public	int		prayer_group;				// 拝み倒し対象ID
		/// <summary>
		/// Picks the sprite sheet to draw from, not an ID into another record.
		/// </summary>
		public	int		prayer_character_no;		// スプライト表示シート番号
		public	int		prayer_album_no;
		public	int		prayer_rarity;
		public	int		prayer_evolution_level_max;
		public	int		prayer_sex;
		public	string	prayer_name;
		public	string	prayer_explanation;
		public	int		prayer_groupgene1;
		public	int		prayer_groupgene2;
		public	string	skill_name;
		public	string	skill_explanation;
		public	int		life_seed_max;
		public	int		evolution_quest_id1;
		public	string	evolution_quest_name1;
		public	int		evolution_quest_id2;
		public	string	evolution_quest_name2;
		public	string	character_voice;
		public	string	quest_guide_evolution0;
		public	string	quest_guide_evolution1;
		public	string	quest_guide_evolution2;
		public	string	release_quest_name;
	}
	/// <summary>
	/// プレゼントBOX.
	/// </summary>
	public class PresentList{
		// 共通
		public	string	user_present_box_id;	// ユーザプレゼントBOXID(文字列)
		public	string	present_user_name;		// プレゼント送付ユーザ名
		public	string	present_title;			// プレゼントタイトル
		/// <summary>
		/// The same numbering of item types recurs in the stamp, reward and event records below.
		/// </summary>
		public	int		item_type;				// アイテムタイプ 1:八卦牌	2:言葉	3:メモリーズピース	4:女の子	5:神様	6:修繕数
		public	int		item_id;
		public	int		item_level;
		public	int		item_num;
		/// <summary>
		/// Kept as the server's date text, not parsed.
		/// </summary>
		public	string	updated_at;				// 日付
	}
	/// <summary>
	/// スタンプカード.
	/// </summary>
	public class StampSquareList{
		// 共通（プレゼント、フレンド報酬）
		public	int		stamp_card_square;
		// アイテム情報
		public	int		item_type;			// 1:八卦牌 2:言葉 3:メモリーズピース 4:女の子 5:神様 6:修繕数
		public	int		item_id;
		public	int		item_level;
		public	int		item_num;
	}
	/// <summary>
	/// カップル情報.
	/// </summary>
	public class CoupleList{
		public	string	user_warriors_id;		// ユーザワリオID(文字列)
		public	int		master_warrior_id;		// マスタワリオID
		public	int		warrior_attribute;		// 属性
		public	string	warrior_name;			// ワリオ名
		public	int		warrior_level;			// ワリオレベル
		public	string	user_prayers_id;		// ユーザプレイヤーID(文字列)
		public	int		master_prayer_id;		// マスタプレイヤーID
		public	int		prayer_level;			// プレイヤーレベル
		/// <summary>
		/// A decimal kept as text with two places, for example "12.50"; parse it before doing any
		/// arithmetic.
		/// </summary>
		public	string	life_seed;				// 生命の種割合（小数点第2位まで）
		public	int		life_seed_max;			// 生命の種最大値
	}
	/// <summary>
	/// 妊娠情報.
	/// </summary>
	public class PregnancyList{
		public	string	user_child_warriors_id; // ユーザ妊娠ワリオID(文字列)
		/// <summary>
		/// The absolute time and the remaining seconds below describe the same moment; code that
		/// rewrites one should rewrite the other.
		/// </summary>
		public	string	childbearing_term;		// 出産完了予定日時(Ymd H:i:s形式)
		/// <summary>
		/// The replay recorder sets this to 2400, matching a term 2400 seconds after the current
		/// time.
		/// </summary>
		public	int		childbearing_remain;	// 出産完了予定日時までの残り時間(秒)
		public	string	user_warriors_id;		// ユーザワリオID(文字列)
		public	int		master_warrior_id;		// マスタワリオID
		public	string	warrior_name;			// ワリオ名
		public	int		warrior_level;			// ワリオレベル
		public	string	user_prayers_id;		// ユーザプレイヤーID(文字列)
		public	int		master_prayer_id;		// マスタプレイヤーID
		public	int		prayer_level;			// プレイヤーレベル
	}
	/// <summary>
	/// ワリオ所持スロット.
	/// </summary>
	public class WarriorSlotList{
		public	int		user_warriors_slot;
		public	string	user_prayers_id;
		public	int		master_prayer_id;
		public	int		status;
		public	int		prayer_evolution_level;
		public	int		prayer_level;
	}
	/// <summary>
	/// 子孫ワリオ情報.
	/// </summary>
	public class WarriorFamilyList{
		public	string	user_warriors_id;
		public	int		master_warrior_id;
		public	int		warrior_attribute;		// 属性
		public	int		status;
		public	string	warrior_name;
		public	int		warrior_level;
		public	int		parent_warrior_child_no;
	}
	/// <summary>
	/// ワリオのリスト.
	/// </summary>
	public class WarriorList{
		public	string	user_warriors_id;		// ユーザワリオシリアルID(文字列)
		public	int		master_warrior_id;		// マスタワリオマスタID
		public	int		warrior_attribute;		// 属性
		/// <summary>
		/// The status values listed here differ from those of PrayerList.status, though both fields
		/// share the name.
		/// </summary>
		public	int		status;					// 状態 1.クエスト待機中 2.クエスト出発中	3.エクストラクエスト出発中
		public	int		is_lock;				// 所持解除
		public	string	warrior_name;			// ワリオ名
		public	int		warrior_level;			// ワリオレベル
		/// <summary>
		/// Value 0 means the warrior fits none of the listed families.
		/// </summary>
		public	int		warrior_jobgene1;		// 種族特性１属性（0：いずれにも当てはまらない 1：スライム系 2：ドラゴン系 3：ゴーレム系 4：草花系 5：怨嗟系 6：心霊系 7：妖精系 8：悪魔精霊系 9：部品系）
		public	int		warrior_jobgene2;		// 種族特性２属性（0,1…）
		public	int		warrior_slot_max;		// 所持可能スロット数
		public	int		warrior_hp_max;			// 耐久値
		public	int		warrior_hp_now;			// 残り耐久値
		/// <summary>
		/// Paired with warrior_hp_max_remain; one gives a time of day and the other the seconds
		/// left until it.
		/// </summary>
		public	string	warrior_hp_max_term;	// 最大耐久値回復予定日時(Ymd H:i:s形式)
		public	int		warrior_hp_max_remain;	// 最大耐久値回復予定日時までの残り時間(秒)
		public	int		warrior_attack;			// 攻撃力
		public	int		warrior_defense;		// 防御力
		/// <summary>
		/// Count of entries sent alongside slot_list; nothing here checks that the two agree.
		/// </summary>
		public	int		slot_count;				// 拝み倒し枠（件数）
		public	List<WarriorSlotList>	slot_list;// 拝み倒し枠
	}
	/// <summary>
	/// プレイヤーのリスト.
	/// </summary>
	public class PrayerList{
		public	string	user_prayers_id;
		public	int		master_prayer_id;
		/// <summary>
		/// Values run 1 to 9; value 8 marks a prayer already taken through the slot process.
		/// </summary>
		public	int		status;						// 状態 1.仮契約中 2.契約手続中 3.本契約中 4.リクルート中 5.契約済 6.契約解除済 7.移動手続中 8.拝み倒し済	9:特殊契約for
		public	string	status_term;				// 拝み倒し完了予定日時(Ymd H:i:s形式)
		public	int		status_remain;				// 拝み倒し完了予定日時までの残り時間(秒)
		public	int		is_lock;					// 所持解除
		public	int		is_favorite;				// お気に入り
		public	int		prayer_evolution_level;		// 進化段階
		/// <summary>
		/// Drives the wake-up icon; 1 and 2 mean a quest can be tried and a quest is cleared but
		/// not yet shown.
		/// </summary>
		public	int		upto_evolution;				// 1.進化クエスト挑戦可能	2.進化クエストクリア済（進化演出未視聴）	起こしアイコン表示用
		/// <summary>
		/// 1 and 2 stand for zero and one evolution clears, at levels 30 and 80 as the comment
		/// gives.
		/// </summary>
		public	int		evolution_episode_status;	// 起き様々アイコン表示用	進化クエストステータス（1:進化クエストクリア回数 = 0 (LV=30 1進化未クリア)2:進化クエストクリア回数 = 1 (LV=80 2進化未クリア)) 
		public	int		prayer_level;				// プレイヤーレベル
		public	int		prayer_level_max;			// プレイヤー最大レベル
		public	int		prayer_experience;			// プレイヤー経験値
		public	int		prayer_experience_next;		// プレイヤーレベルまでの残り経験値
		public	int		prayer_experience_slot;		// プレイヤー成長リリースしたスロット数
		public	int		prayer_groupgene1;			// 遺伝子発現属性１
		public	int		prayer_groupgene2;			// 遺伝子発現属性２
		public	int		prayer_mutation1;			// 遺伝子属性変異１
		public	int		prayer_mutation2;			// 遺伝子属性変異２
		public	int		prayer_slot1;				// 遺伝子進化
		public	int		prayer_slot2;				// 遺伝子成長
		/// <summary>
		/// Remaining life seed as text, in the same two-decimal form as CoupleList.life_seed.
		/// </summary>
		public	string	life_seed;					// 生命の種残り
		public	int		life_seed_max;				// 生命の種最大
		public	int		prayer_tiredness;			// 疲労値
		public	int		prayer_tiredness_max;		// 疲労値最大
		/// <summary>
		/// A prayer whose fatigue is at or above 80% of its maximum cannot sortie, per the
		/// reference note here.
		/// </summary>
		public	int		prayer_tiredness_level;		// 1.疲れていない2.やや疲れている3.疲れている	（参考）プレイヤー出撃時疲労が80%以上のプレイヤーは出撃出来ない
		public	string	user_warriors_id;			// ユーザワリオシリアルID
		/// <summary>
		/// Counts evolutions: 0 before any, 1 after the first, 2 after the second.
		/// </summary>
		public	int		quest_clear_num;			// 進化カウント = クエストクリア回数（0:進化前 1:１進化後 2:２進化後）
		public	string	evolution_quest_name;		// 進化クエスト名称
		public	int		prayer_attack;				// プレイヤー攻撃力
		public	int		prayer_defense;				// プレイヤー防御力
		public	int		skill_level;				// スキルLv
		public	int		skill_attack;				// 攻撃
		public	int		skill_defense;				// 防御
		public	int		skill_run;					// かけっこ
		public	int		skill_jump;					// とびこえ
		public	int		skill_crash;				// のりきり
		public	int		skill_swim;					// およぎ
		public	int		skill_climb;				// クライミング
		public	int		skill_critical;				// 必殺スキル
		public	int		skill_uru_type;				// ルルの券対象
		public	int		skill_uru_num;				// ルルの券の枚数
		public	int		skill_revival_hp;			// 復活ターン
		public	int		skill_cure_seconds;			// 状態異常回復_秒
		public	int		skill_cure_hp;				// 毎ターン体力回復
	}
	/// <summary>
	/// パーティのデータ.
	/// </summary>
	public class PartyList{
		/// <summary>
		/// Each party holds three warriors with four prayer slots each, all as string serial IDs.
		/// </summary>
		public	int		party_id;
		public	string	warrior1_serial_id;
		public	string	warrior1_slot1_prayer_id;
		public	string	warrior1_slot2_prayer_id;
		public	string	warrior1_slot3_prayer_id;
		public	string	warrior1_slot4_prayer_id;
		public	string	warrior2_serial_id;
		public	string	warrior2_slot1_prayer_id;
		public	string	warrior2_slot2_prayer_id;
		public	string	warrior2_slot3_prayer_id;
		public	string	warrior2_slot4_prayer_id;
		public	string	warrior3_serial_id;
		public	string	warrior3_slot1_prayer_id;
		public	string	warrior3_slot2_prayer_id;
		public	string	warrior3_slot3_prayer_id;
		public	string	warrior3_slot4_prayer_id;
	}
	/// <summary>
	/// クエストリストのデータ.
	/// </summary>
	public class QuestLevelList{
		public	int		quest_level;
		public	int		entry_cost_num;
		public	int		quest_boss_hp_max;
		/// <summary>
		/// The reward aim is free text.
		/// </summary>
		public	string	quest_reward_aim;
	}

	/// <summary>
	/// クエストリストのデータ.
	/// </summary>
	public class NewQuestList{
		public	int		master_quest_id;
		public	int		master_prayer_id;
		/// <summary>
		/// Although the name reads like text, this field is declared as an integer.
		/// </summary>
		public	int		quest_release_prayer_text;
	}

	/// <summary>
	/// クエストリストのデータ.
	/// </summary>
	public class QuestList{
		public	int		master_quest_id;
		public	int		quest_stage_id;
		public	string	quest_number;
		public	string	quest_name;
		public	string	quest_detail;
		public	int		quest_type;
		public	int		quest_guide_master_prayer_id;
		public	int		is_quest_release_prayer;
		public	int		is_boss;
		public	string	boss_revival_term;
		public	int		boss_revival_remain;
		public	int		quest_level_max;
		public	int		quest_level;			// 挑戦したレベル
		public	int		quest_boss_challenge_num;
		public	int		quest_boss_hp;
		public	int		quest_boss_hp_max;
		/// <summary>
		/// The rank goes from 0 for not cleared up to 6 for SS.
		/// </summary>
		public	int		quest_clear_rank;		// 0:未クリア 1:D 2:C 3:B 4:A 5:S 6:SS
		public	int		quest_clear_num;		// 0:進化未 1:1進化済 2:2進化済
		/// <summary>
		/// 0 means cleared up to A, 1 means full clear at S and 2 means end clear at SS.
		/// </summary>
		public	int		quest_status;			// Aまでしかない状態は０	Sで完全クリアで１	SSでさらにエンドクリアで２
		/// <summary>
		/// Count of entries sent alongside quest_level_list.
		/// </summary>
		public	int		quest_level_count;		// 選択レベル件数
		public	List<QuestLevelList>	quest_level_list;
		public	QuestCondition			quest_condition;
	}
	/// <summary>
	/// クエストワリオのデータ.
	/// </summary>
	public class QuestWarriorList{
		public	int		party_id;						// パーティID
		public	int		party_slot;						// パーティ内のワリオ番号
		public	string	user_warriors_id;				// ユーザワリオID
		public	int		master_warrior_id;				// マスタワリオID
		public	int		warrior_attribute;				// ワリオ属性
		public	string	warrior_name;					// ワリオ名
		public	int		warrior_personality;			// 性格: 0:まじめ 1:はんちょのくせに 2:いさぎよい 3:ふれんどり― 4:しっかりもの 5:おおざっぱ 6:ぼんやり 7:つまらない 8:わすれもん 9:よく鳴く
		public	int		warrior_level;					// ワリオレベル
		public	int		warrior_slot_max;				// 最大拝み倒し枠数
		public	int		warrior_hp_max;					// 最大耐久値
		public	int		warrior_hp_now;					// 現在の耐久値
		public	string	warrior_hp_max_term;			// 最大耐久値復活の期間
		public	int		warrior_hp_max_remain;			// 最大耐久値復活の残り
		public	int		warrior_attack;					// ワリオ攻撃
		public	int		warrior_defense;				// ワリオ防御
	}
	/// <summary>
	/// クエストプレイヤーのデータ.
	/// </summary>
	public class QuestPrayerList{
		public	string	user_warriors_id;				// ワリオID
		/// <summary>
		/// Only slots 1 to 6 that hold a prayer are listed; empty slots send no entry.
		/// </summary>
		public	int		user_warriors_slot;				// 拝み倒しスロットの1～6（空枠(プレイヤーが乗ってない)のスロットは含まない）
		public	string	user_prayers_id;				// プレイヤーID
		public	int		master_prayer_id;				// マスタープレイヤーID
		public	int		status;							// 状態
		public	int		prayer_evolution_level;			// 進化段階
		public	int		upto_evolution;					// 1.進化クエスト挑戦可能 2.進化クエストクリア済（進化演出未視聴）
		public	int		prayer_level;					// プレイヤーレベル
		public	int		prayer_tiredness;				// 疲労値
		public	int		prayer_tiredness_max;			// 疲労値最大
		public	int		prayer_tiredness_level;			// 1.疲れていない2.やや疲れている3.疲れている
		public	int		event_item_power;				// EVENT_ITEM_POWER
	}
	/// <summary>
	/// ガチャ結果のプレイヤーデータ.
	/// </summary>
	public class PrayerCandidateList{
		public	int		candidate_id;
		public	int		master_prayer_id;
		public	int		is_new;
		public	int		prayer_warranty;
		public	int		prayer_experience_next;
		public	int		prayer_experience_slot;
		public	string	life_seed;
		public	int		prayer_groupgene1;
		public	int		prayer_groupgene2;
		public	int		prayer_mutation1;
		public	int		prayer_mutation2;
		public	int		prayer_slot1;
		public	int		prayer_slot2;
	}
	/// <summary>
	/// ガチャ結果の受け取り件数データ.
	/// </summary>
	public class PrayerGetList{
		public	int		candidate_id;
	}
	/// <summary>
	/// クエストクリア時の報酬.
	/// </summary>
	public class TreasureList{
		public	int		item_type;
		public	int		item_id;
		public	int		item_num;
	}
	/// <summary>
	/// プレイヤーアルバムデータ.
	/// </summary>
	public class AlbumList{
		public	int		master_prayer_id;		// マスタプレイヤーID
		public	int		prayer_evolution_level;	// 進化段階
	}
	/// <summary>
	/// ワリオアルバムデータ.
	/// </summary>
	public class WarriorAlbumList{
		public	int		warrior_type;			// ワリオの種類
		public	int		warrior_attribute;		// 属性
	}
	/// <summary>
	/// プレイヤーアルバムデータ.
	/// </summary>
	public class PrayerAlbumList{
		public	int		master_prayer_id;
		public	int		prayer_evolution_level;
	}
	/// <summary>
	/// アルバムで出力するプレイヤーの最大数を持っているワリオ.
	/// </summary>
	public class WarriorSacrificeList{
		public	string	user_warriors_id;		// 神隠しされた（＝亡くなった）ユーザワリオシリアルID(文字列)
		public	int		master_warrior_id;		// マスタワリオマスタID
		/// <summary>
		/// Warrior types 1 to 5 are the kinds named in this comment.
		/// </summary>
		public	int		warrior_type;			// ワリオの種類（１．コボルト ２．サント ３．チキン ４．オネエ ５．大仏），
		public	int		warrior_attribute;		// 属性
		public	string	warrior_name;			// ワリオ名
		public	int		warrior_level;			// ワリオレベル
		/// <summary>
		/// The server uses this date to count the warriors lost before automatic revival.
		/// </summary>
		public	string	warrior_died_datetime;	// ワリオ消滅日付(文字列　神隠しされてから自動復活するまでの人数カウントに使用）
	}
	/// <summary>
	/// 苦行情報のデータ.
	/// </summary>
	public class OrdealList{
		public	string	user_ordeal_id;					// ユーザ苦行ID(文字列)
		public	int		ordeal_type;						// 苦行ID
		public	int		status;								// 進捗状態	1.進捗中	2.達成(未受取)	3.報酬受取済
		/// <summary>
		/// ordeal_message is filled only when the category is 1.
		/// </summary>
		public	int		ordeal_category;					// セリフ種別（１．メッセージ　２．ガチャ加算　３．特殊プレイヤーガチャ）
		public	string	ordeal_message;						// セリフ（種別が１のときに取得可能）
		/// <summary>
		/// Date and record types send only 0 or 1; planned types send 1 or more, with 1 meaning
		/// achieved.
		/// </summary>
		public	int		ordeal_count;						// 実績や日付型の場合は１か０のみ、予定は１以上、１で達成（すでに判断済みの場合は０）
		public	int		ordeal_count_max;					// 目標値
		/// <summary>
		/// Free display text whose form depends on the ordeal type; do not parse it as a date.
		/// </summary>
		public	string	ordeal_transmission_term;			// 日付の場合はmm月dd日、予定の場合は○日　○時間が残り　○分が残り　○秒残り：とする
		public	int		ordeal_transmission_remain;			// 期限切れまでの残り時間（秒）
		public	int		reward1_item_type;					// 1:八卦牌 2:言葉 3:メモリーズピース 4:女の子 5:神様	6:拝み倒し回数
		public	int		reward1_item_id;
		public	int		reward1_item_level;
		public	int		reward1_item_num;
		public	int		reward2_item_type;					// 1:八卦牌 2:言葉 3:メモリーズピース 4:女の子 5:神様	6:拝み倒し回数
		public	int		reward2_item_id;
		public	int		reward2_item_level;
		public	int		reward2_item_num;
	}
	/// <summary>
	/// 実績情報のデータ.
	/// </summary>
	public class AchievementList{
		public	string	user_achievements_id;				// ユーザ実績ID(文字列)
		public	int		master_achievement_id;				// 実績ID
		public	int		status;								// 進捗状態	1.進捗中	2.達成(未受取)	3.報酬受取済
		public	string	achievement_name;					// 称号名
		public	string	achievement_outline;				// 報酬の概要	例）「前世からの行商人」報酬　まとめて八卦牌 Lv5 を 5個ゲット！
		/// <summary>
		/// Counts follow the same rules as OrdealList.ordeal_count.
		/// </summary>
		public	int		achievement_count;					// 実績や日付型の場合は１か０のみ、予定は１以上、１で達成（すでに判断済みの場合は０）
		public	int		achievement_count_max;				// 目標値
		public	int		is_pyramid_episode;					// ピラミッドの演出有無（１．有　０．無）
		public	int		is_review_leading;					// レビュー称号有無
		public	int		reward1_item_type;					// 1:八卦牌 2:言葉 3:メモリーズピース 4:女の子 5:神様	6:拝み倒し回数
		public	int		reward1_item_id;
		public	int		reward1_item_level;
		public	int		reward1_item_num;
		public	int		reward2_item_type;					// 1:八卦牌 2:言葉 3:メモリーズピース 4:女の子 5:神様	6:拝み倒し回数
		public	int		reward2_item_id;
		public	int		reward2_item_level;
		public	int		reward2_item_num;
		public	string	achievement_transmission_term;		// 期間限定実績の有効期限
	}
	/// <summary>
	/// 購入履歴.
	/// </summary>
	public class PaymentList{
		public	int		charge_article_id;	// 課金アイテムID
		public	int		charge_num;			// 購入個数
		public	int		portal_point;		// ポイント
		public	string	updated_at;			// 購入日
	}
	/// <summary>
	/// メモリーズピース.
	/// </summary>
	public class MemoryPieceList{
		public	int		memory_piece_type;	// ピースの種類（女の子マスタの女の子番号）
		public	int		user_pieces;		// 所持数
	}
	/// <summary>
	/// お知らせ情報.
	/// </summary>
	public class MessageDetailList{
		public	int		message_detail_id;				// お知らせ詳細ID
		/// <summary>
		/// Type 2 is an image, and only then does message_image_height apply.
		/// </summary>
		public	int		message_detail_type;			// お知らせ詳細種別 : 1.テキスト 2.画像 3.改行付テキスト
		public	string	message_detail;					// お知らせ詳細（本文）
		public	int		message_image_height;			// お知らせ詳細画像の高さ(お知らせ詳細種別=2の時のみ)
		/// <summary>
		/// 1 means no screen change; 2 means jump_url is opened.
		/// </summary>
		public	int		jump_id;						// ジャンプ先の種別 : 1.なし(画面遷移しない) 2.URL直指定
		public	string	jump_url;						// ジャンプ先URL
	}
	/// <summary>
	/// お知らせ情報.
	/// </summary>
	public class AnnounceMessageList{
		public	int		announce_message_id;			// お知らせID
		public	string	distribute_start;				// 配信開始日時(yyyy-MM-dd HH:mm:ss)
		public	string	message_title;					// タイトル
		/// <summary>
		/// Marked obsolete; body text now comes in message_detail_list.
		/// </summary>
		[Obsolete("削除予定")]
		public	string	message_detail;					// [削除予定]お知らせ詳細（本文）
		/// <summary>
		/// Count of entries sent alongside message_detail_list.
		/// </summary>
		public	int		message_detail_count;			// お知らせ詳細の数
		public	List<MessageDetailList>	message_detail_list;
	}
	/// <summary>
	/// アドバタイズ情報.
	/// </summary>
	public class AnnounceAdvertiseList{
		public	int		announce_advertise_id;		// アドバタイズID
		/// <summary>
		/// sort_id sets the display order of advertisements and banners.
		/// </summary>
		public	int		sort_id;					// 表示順
		public	string	advertise_image_url;		// アドバタイズ画像URL
	}
	/// <summary>
	/// アナウンスバナー情報.
	/// </summary>
	public class AnnounceBannerList{
		public	int		announce_banner_id;		// バナーID
		public	int		sort_id;				// 表示順
		public	string	banner_image_url;		// バナー画像URL
		public	int		jump_id;				// ジャンプ先の種別 : 1.なし(画面遷移しない) 2.URL直指定
		public	string	jump_url;				// ジャンプ先URL
	}
	/// <summary>
	/// プレイヤー心象風景リストのプレイヤー.
	/// </summary>
	public class EpisodeList{
		public	int		master_prayer_episode_id;
		public	int		master_prayer_id;
		public	int		prayer_evolution_level;
		public	int		prayer_level;
		public	int		master_quest_id;
		public	string	quest_number;
		public	string	quest_name;
		public	int		quest_clear_rank;
		public	int		episode_id;
		public	int		episode_type;
		public	int		memory_piece_type;
		public	int		memory_piece_num;
		public	int		release_dokuro_gold;
		public	string	episode_name;
		public	int		is_release;
	}
	/// <summary>
	/// メモリーズピースリストのプレイヤー.
	/// </summary>
	public class MasterMemoryPieceList{
		public	int		memory_piece_type;
		public	int		is_visible;
		public	string	memory_piece_name;
		public	string	memory_piece_image_url;
	}
	/// <summary>
	/// ゆばレベルのデータ.
	/// </summary>
	public class MasterYubaLevelList{
		public	int		type;
		public	int		level;
		public	int		experience;
		public	int		param;
		/// <summary>
		/// Kept as raw text from the server.
		/// </summary>
		public	string	condition;
	}
	/// <summary>
	/// イベントリスト報酬情報.
	/// </summary>
	public class EventRewardList{
		public	int		event_reward_id;
		public	int		is_feature;
		public	int		event_item_num;
		public	int		item_type;			// 1:八卦牌 2:言葉 3:メモリーズピース 4:女の子 5:神様	6:拝み倒し回数
		public	int		item_id;
		public	int		item_level;
		public	int		item_num;
	}
	/// <summary>
	/// イベントリストクエスト一覧.
	/// </summary>
	public class EventQuestList{
		public	int		master_event_quest_id;
		public	int		master_quest_id;
		public	int		quest_stage_id;
		public	string	quest_number;
		public	string	quest_name;
		public	string	quest_detail;
		public	int		entry_cost_num;
		public	int		is_boss;
		public	string	boss_revival_term;
		public	int		boss_revival_remain;
		public	int		quest_boss_challenge_num;
		public	int		quest_boss_hp;
		public	int		quest_boss_hp_max;
		public	int		quest_clear_rank;		// 0:未クリア 1:D 2:C 3:B 4:A 5:S 6:SS
		public	int		quest_clear_num;		// 0:進化未 1:1進化済 2:2進化済
		/// <summary>
		/// Follows QuestList.quest_status, but only the values 1 and 2 are described here.
		/// </summary>
		public	int		quest_status;			// Sで完全クリアで１	SSでさらにエンドクリアで２
		public	int		release_event_quest_id;
		public	string	release_event_quest_name;
		public	int		release_achievement_id;
		public	string	release_conditions_text;
		public	int		quest_deliver_type;
		public	string	quest_term;
		public	int		quest_remain;
		public	QuestCondition	quest_condition;
	}
	/// <summary>
	/// イベントリスト報酬情報.
	/// </summary>
	public class EventSpecialPrayerList{
		public	int		master_prayer_id;
		public	int		event_item_power;
	}
	/// <summary>
	/// イベントリスト.
	/// </summary>
	public class EventList{
		public	int		master_event_id;
		public	int		sort_id;
		public	string	event_name;
		public	string	event_image_url;
		public	string	event_tab_image_url;
		public	string	event_term_image_url;
		public	string	event_howto_image_url;
		public	string	event_rewardlist_image_url;
		public	string	event_item_name;
		public	string	event_item_image_url;
		public	int		event_item_num;
		public	int		event_reward_id;
		public	int		is_deliver_prologue;
		public	int		is_deliver_epilogue;
		public	int		event_deliver_type;
		public	string	event_term;
		public	int		event_remain;
		/// <summary>
		/// Each count field below pairs with the list that follows it.
		/// </summary>
		public	int		event_reward_count;						// イベント報酬リストの件数
		public	List<EventRewardList>	event_reward_list;
		public	int		event_special_prayer_count;				// 特別プレイヤー件数
		public	List<EventSpecialPrayerList>	event_special_prayer_list;
		public	int		event_quest_count;						// メインクエスト件数
		public	List<EventQuestList>	event_quest_list;
	}
	/// <summary>
	/// クエスト報酬表示.
	/// </summary>
	public class QuestCondition{
		public	int		master_quest_id;
		/// <summary>
		/// Flags 1 to 5 switch on the matching condition texts 1 to 5; 0 means that condition is
		/// absent.
		/// </summary>
		public	int		quest_condition1;						// 1:ワリオ数指定有り	0:無し
		public	int		quest_condition2;						// 1:プレイヤー総数指定有り	0:無し
		public	int		quest_condition3;						// 1:特殊プレイヤー指定有り	0:無し
		public	int		quest_condition4;						// 1:属性指定指定有り	0:無し
		public	int		quest_condition5;						// 1:プレイヤー性別指定有り	0:無し
		public	string	quest_condition_text1;					// この人数以下で
		public	string	quest_condition_text2;					// このプレイヤー数で…
		public	string	quest_condition_text3;					// このプレイヤーを含む…
		public	string	quest_condition_text4;					// この属性のワリオ…
		public	string	quest_condition_text5;					// 男の子で
		/// <summary>
		/// Text 6 has no flag of its own.
		/// </summary>
		public	string	quest_condition_text6;					// ノーペナルティで
	}
	/// <summary>
	/// パーティプリセットデータ.
	/// </summary>
	public class PresetList{
		/// <summary>
		/// Same layout as PartyList, keyed by preset_id instead of party_id.
		/// </summary>
		public	int		preset_id;
		public	string	warrior1_serial_id;
		public	string	warrior1_slot1_prayer_id;
		public	string	warrior1_slot2_prayer_id;
		public	string	warrior1_slot3_prayer_id;
		public	string	warrior1_slot4_prayer_id;
		public	string	warrior2_serial_id;
		public	string	warrior2_slot1_prayer_id;
		public	string	warrior2_slot2_prayer_id;
		public	string	warrior2_slot3_prayer_id;
		public	string	warrior2_slot4_prayer_id;
		public	string	warrior3_serial_id;
		public	string	warrior3_slot1_prayer_id;
		public	string	warrior3_slot2_prayer_id;
		public	string	warrior3_slot3_prayer_id;
		public	string	warrior3_slot4_prayer_id;
	}
	/// <summary>
	/// フレンド報酬リスト.
	/// </summary>
	public class FriendRewardList{
		public	string	user_friend_reward_id;		// ユーザ(フレンド)報酬ID(文字列)
		public	int		master_friend_reward_id;	// 報酬ID
		public	int		status;						// 進捗状態	1.進捗中	2.達成(未受取)	3.報酬受取済
		public	string	friend_reward_name;			// 称号名
		public	string	friend_reward_outline;		// 報酬の概要	例）「前世からの行商人」報酬　まとめて八卦牌 Lv5 を 5個ゲット！
		/// <summary>
		/// The number of friends needed to unlock this reward.
		/// </summary>
		public	int		friend_num;					// 報酬開放に必要なフレンド数
		public	int		is_pyramid_episode;			// ピラミッドの演出有無（１．有　０．無）
		public	int		reward1_item_type;			// 1:八卦牌 2:言葉 3:メモリーズピース 4:女の子 5:神様	6:拝み倒し回数
		public	int		reward1_item_id;
		public	int		reward1_item_level;
		public	int		reward1_item_num;
		public	int		reward2_item_type;			// 1:八卦牌 2:言葉 3:メモリーズピース 4:女の子 5:神様	6:拝み倒し回数
		public	int		reward2_item_id;
		public	int		reward2_item_level;
		public	int		reward2_item_num;
		public	string	achievement_transmission_term;	// 期間限定のフレンド報酬の有効期限
	}
	/// <summary>
	/// フレンド実績情報.
	/// </summary>
	public class FriendAchievementList{
		public	string	user_friend_achievements_id;		// ユーザ(フレンド)実績ID(文字列)
		public	int		master_friend_achievement_id;		// フレンド実績ID
		public	int		status;								// 進捗状態	1.進捗中	2.達成(未受取)	3.報酬受取済
		public	string	friend_achievement_name;			// 称号名
		public	string	friend_achievement_outline;			// 報酬の概要	例）「前世からの行商人」報酬　まとめて八卦牌 Lv5 を 5個ゲット！
		public	int		is_pyramid_episode;					// ピラミッドの演出有無（１．有　０．無）
		public	int		reward1_item_type;					// 1:八卦牌 2:言葉 3:メモリーズピース 4:女の子 5:神様	6:拝み倒し回数
		public	int		reward1_item_id;
		public	int		reward1_item_level;
		public	int		reward1_item_num;
		public	int		reward2_item_type;					// 1:八卦牌 2:言葉 3:メモリーズピース 4:女の子 5:神様	6:拝み倒し回数
		public	int		reward2_item_id;
		public	int		reward2_item_level;
		public	int		reward2_item_num;
		public	string	achievement_transmission_term;		// 期間限定のフレンド報酬の有効期限
	}
}
