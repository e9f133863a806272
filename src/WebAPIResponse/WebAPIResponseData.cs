/*
 * Field-only types that hold the data payloads of individual API responses, with field names
 * matching the snake_case keys of the payload. Lists of WebAPIData types travel beside an integer
 * count, such as memory_piece_count with memory_piece_list. The DMM, iOS and Android login types
 * share the same five fields. Only UserInfoData has behavior: a copy method.
 */
using System.Collections.Generic;

using WebAPIData;

namespace WebAPIResponse {
	/// <summary>
	/// DMMプレログイン.
	/// </summary>
	public class DmmPreloginData{
		public	string	response_code;
		public	string	player_name;
		public	int		maintenance;
	}
	/// <summary>
	/// DMMログイン.
	/// </summary>
	public class UserLoginDmmData{
		/// <summary>
		/// Login returns key and common_key together, while UserSessionRefreshData carries only
		/// key.
		/// </summary>
		public	string	key;
		public	string	common_key;
		public	string	user_name;
		public	int		is_gacha;
		public	int		tutorial_no;
	}
	/// <summary>
	/// iOSユーザ作成.
	/// </summary>
	public class UserCreateIosData{
		public	string	user_unique_name;
	}
	/// <summary>
	/// iOSログイン.
	/// </summary>
	public class UserLoginIosData{
		public	string	key;
		public	string	common_key;
		public	string	user_name;
		public	int		is_gacha;
		public	int		tutorial_no;
	}
	/// <summary>
	/// Androidユーザ作成.
	/// </summary>
	public class UserCreateAndroidData{
		public	string	user_unique_name;
	}
	/// <summary>
	/// Androidログイン.
	/// </summary>
	public class UserLoginAndroidData{
		public	string	key;
		public	string	common_key;
		public	string	user_name;
		public	int		is_gacha;
		public	int		tutorial_no;
	}
	/// <summary>
	/// セッション更新.
	/// </summary>
	public class UserSessionRefreshData{
		public	string	key;
	}
	/// <summary>
	/// ユーザ情報.
	/// </summary>
	public class UserInfoData{
		public	string	user_name;
		public	string	user_unique_name;
		public	int		user_uru1;
		public	int		user_uru2;
		public	int		user_uru3;
		public	int		user_uru4;
		public	int		user_dokuro;
		public	int		user_dokuro_gold;
		public	int		user_dokuro_gold_free;
		public	int		user_dokuro_gold_charge;
		public	int		user_ticket1;
		public	int		user_ticket2;
		public	int		user_ticket3;
		public	int		user_ticket4;
		public	int		user_ticket5;
		public	int		user_ticket6;
		public	int		user_ticket10;
		public	int		user_warrior_max;
		public	int		user_warrior_charge_add;
		public	int		warrior_max_next_level;
		public	int		user_prayer_max;
		public	int		user_prayer_charge_add;
		public	int		prayer_max_next_level;
		public	int		user_party_max;
		public	int		user_party_charge_add;
		public	int		party_max_next_level;
		public	int		pregnant_max;
		public	int		pregnant_charge_add;
		public	int		pregnant_max_next_level;
		public	int		pyramid_level;
		public	int		pyramid_level_next;
		public	int		memory_piece_count;
		public	List<MemoryPieceList>	memory_piece_list;

		/// <summary>
		/// MemberwiseClone makes a shallow copy: every int and string field is copied, but
		/// memory_piece_list is the same List object in both. Adding or removing pieces through the
		/// copy therefore changes the original's list too.
		/// </summary>
		public UserInfoData Clone(){
			return (UserInfoData)MemberwiseClone();
		}
	}
	/// <summary>
	/// キャンペーンコード.
	/// </summary>
	public class ExecuteCampaignCodeData{
		/// <summary>
		/// present_count and present_list arrive as separate fields; nothing in this type keeps the
		/// two in step.
		/// </summary>
		public	string	campaign_name;
		public	int		present_num;
		public	int		present_count;
		public	List<PresentList>	present_list;
	}
	/// <summary>
	/// ユーザ拡張.
	/// </summary>
	public class ExecuteUserExtendData{
		/// <summary>
		/// Values come in pairs with a _before field, so the change made by the request can be
		/// computed from this payload alone.
		/// </summary>
		public	int		user_dokuro_gold;
		public	int		user_dokuro_gold_before;
		public	int		extend_type;
		public	int		extend_charge_add;
		public	int		extend_charge_add_before;
	}
	/// <summary>
	/// 設定マスタ.
	/// </summary>
	public class MasterSettingData{
		/// <summary>
		/// Costs and limits here are ints, but the charge_extend, prayer_level, prayer_experience
		/// and sacrifice entries are strings, so any numeric use of them must parse them first.
		/// </summary>
		public	int		hp_recovery_amount;
		public	int		hp_quest_entry;
		public	int		gacha_cost_1;
		public	int		gacha_cost_5;
		public	int		charge_hp_recovery;
		public	int		charge_childbirth;
		public	int		charge_life_seed;
		public	int		charge_cure_tiredness;
		public	int		charge_warrior_slot;
		public	string	charge_extend_warrior;
		public	string	charge_extend_prayer;
		public	string	charge_extend_party;
		public	string	charge_extend_pregnant;
		public	string	prayer_level_common;
		public	string	prayer_level_rare;
		public	string	prayer_level_super_rare;
		public	string	prayer_level_w_super_rare;
		public	string	prayer_level_ultra_rare;
		public	string	prayer_experience_common;
		public	string	prayer_experience_rare;
		public	string	prayer_experience_super_rare;
		public	string	prayer_experience_w_super_rare;
		public	string	prayer_experience_ultra_rare;
		public	string	sacrifice_warrior;
		public	string	sacrifice_prayer;
		public	int		present_box_limit;
		public	int		dokuro_gold_charge_limit;
		public	int		user_prayer_over_limit;
		public	string	sacrifice_prayer_ticket;
	}
}
