/*
 * Client-side store for the signed-in player. One lazily created UserData instance holds the
 * server's user info, home info and the warrior, prayer and party lists, plus a local model of
 * party slots built by InitSaveData. Each slot has three teams, and each team has one warrior id
 * and four prayer ids held as strings, where empty or "0" means unset. The checks read the
 * selected slot or scan every slot, RepairTeamSet resets ids that no longer exist, and SaveSlot
 * sends the slots back. InitSaveData needs the user info and party list to be loaded first.
 */
using UnityEngine;
using System;
using Prirerex;
using Game;
using System.Collections.Generic;

public class FighterData
{
    public string name;
    public int sex;
    public int job;
    public int Personality;
    public int generation;
    public int father;
    public int mother;
    public int state;
    public int counter;
    public int hp;
    public int hp_max;
    public int hp_recover;
    public int exp;
    public int level;
    public int attribute;
    public int attack;
    public int defense;
    public int slot1;
    public int slot2;
    public int slot3;
    public int slot4;
    public int slot1_state;
    public int slot2_state;
    public int slot3_state;
    public int slot4_state;
    public int skill1_state;
    public int skill2_state;
    public int skill3_state;
    public int skill4_state;
    public int gene_exp1;
    public int gene_exp2;
    public int gene_exp3;
    public int gene_exp4;
    public int job_level;
    public int job_exp;
    public int achievement;
    public int pollution;
    public int critical;
    public int abnomal_stete;
    public int quest_num;
    public int pledge;
    public int birth;
}

public class PrayerData
{
    public string name;
    public int sex;
    public int race_kind;
    public int special_kind;
    public int effect_kind;
    public int rarelity;
    public int pp;
    public int pp_max;
    public int pp_init;
    public int pp_recover;
    public int exp;
    public int exp2;
    public int level;
    public int attribute;
    public int seed;
    public int slot;
    public int condition;
    public int pledge;
    public int birth;
    public int abnomal_state;
    public int counter;
}
#pragma warning disable 414
public class UserData {
	//プレイヤー情報
	public class _UserData {
		public string user_name = null;
		public string user_unique_name = null;
		public int user_uru1 = 0;
		public int user_uru2 = 0;
		public int user_uru3 = 0;
		public int user_uru4 = 0;
		public int user_dokuro = 0;
		public int user_dokuro_gold = 0;
		public int user_ticket1 = 0;
		public int user_ticket2 = 0;
		public int user_ticket3 = 0;
		public int user_ticket4 = 0;
		public int user_ticket5 = 0;
		public int user_ticket6 = 0;
		public int user_warrior_max = 0;
		public int user_warrior_charge_add = 0;
		public int warrior_max_next_level = 0;
		public int user_prayer_max = 0;
		public int user_prayer_charge_add = 0;
		public int prayer_max_next_level = 0;
		public int user_party_max = 0;
		public int user_party_charge_add = 0;
		public int party_max_next_level = 0;
		public int pregnant_max = 0;
		public int pregnant_charge_add = 0;
		public int pregnant_max_next_level = 0;
		public int pyramid_level = 0;
		public int pyramid_level_next = 0;
	};

	//******ここからクライアントローカルの保存情報***********************
	//ゲームプレイヤー情報
	private static UserData _userData;
	/// <summary>
	/// Replaced as a whole by SetUserData. The getter below seeds it with an empty instance, so
	/// reads before login do not hit null.
	/// </summary>
	public WebAPIResponse.UserInfoData data;
	public List<WebAPIData.PresentList> presentList;
    public List<WebAPIData.CoupleList> coupleList;
    public List<WebAPIData.WarriorList> warriorList;
    public List<WebAPIData.PrayerList> prayerList;
    
    public List<WebAPIData.PartyList> partyList;
    public WebAPIResponse.YubaInfoData yubaInfo;
    public WebAPIResponse.HomeInfoData home_info_data;

	//一時的なパーティ編成セーブ情報
	public class PartyTeam {
		public int selectCharacter = 0;
		public string warrior = string.Empty;
		/// <summary>
		/// Four prayer slots per team, each starting as an empty string. The checks below treat
		/// both empty and "0" as unset.
		/// </summary>
		public string[] prayer = new string[] { string.Empty, string.Empty, string.Empty, string.Empty };
	}
	//全パーティセーブ
	public class PartySlot {
		/// <summary>
		/// Three teams per slot, filled by InitSaveData.
		/// </summary>
		public List<PartyTeam> partyTeam;
		public int selectParty = 0;
	}

	//ゲームプレイヤー情報
	public static UserData userData {
		// The instance is created on first access together with an empty user info, so later code
		// can read fields before SetUserData runs.
		get { 
			if (_userData == null) {
				_userData = new UserData ();
				_userData.data = new WebAPIResponse.UserInfoData ();
			}
			return _userData;
		}
	}
	public void SetUserData(WebAPIResponse.UserInfoData info) {
		data = info;
		// A missing memory piece list is replaced by an empty one, so callers can iterate it
		// without a null check.
		if (data.memory_piece_list == null)
		{
			data.memory_piece_list = new List<WebAPIData.MemoryPieceList>();
		}
	}

	//クエストの出撃条件に使うやつ
	//出撃サポートユバが居れば true を返す
	public bool CheckYubaTeam() {
		bool yubaTeam = false;
		int cnt = 0;
		// Reads only the selected slot, so selectSlot must be a valid index into partySlot.
		UserData.PartySlot info = partySlot[selectSlot];
		foreach( var t in info.partyTeam ) {
			if ( t.warrior.Length > 0 && t.warrior != "0" ) {
				var warrior = GameData.GetWarriorParam(t.warrior);
				if (warrior != null) {
					// The flag is overwritten for each warrior found, so it reflects only the last
					// one. The result is true only when exactly one warrior is set and it has the
					// fixed name: one such warrior gives true, two warriors give false.
					yubaTeam = (warrior.param.warrior_name == "ユバ");
					++cnt;
				}
			}
		}
		return yubaTeam && cnt == 1;
	}

	public void SetHomeInfoData(WebAPIResponse.HomeInfoData _home_info_data)
	{
		home_info_data = _home_info_data;
	}

	//出撃条件チェック
	public bool CheckTeamSet() {
		bool flag = false;
		bool GuruFlag = false;	//ヤバいやつの有無

		UserData.PartySlot info = partySlot[selectSlot];
		foreach( var t in info.partyTeam ) {
			if ( t.warrior.Length > 0 && t.warrior != "0" ) {
				var warrior = GameData.GetWarriorParam(t.warrior);
				if (warrior != null) {
					flag = true;
					if (warrior.param.status == 2) {
						GuruFlag = true;
					}
					foreach (var id in t.prayer) {
						var prayer = GameData.GetPrayerParam(id);
						if (prayer != null) {
							if (prayer.param.status == 2) {
								GuruFlag = true;
							}
						}
					}
				} else {
					GuruFlag = true;
				}
				
			}
		}
		// A warrior id that resolves counts as a team. A warrior or prayer with status 2, or a
		// warrior id that does not resolve, blocks the sortie. Teams {valid, empty, empty} give
		// true, {valid, unknown, empty} give false, and all empty gives false.
		flag = flag && !GuruFlag;
		return flag;
	}

	//ヤバいやつ削除
	public bool RepairTeamSet() {
		bool change = false;

		// Removes status 3 warriors from the cached list first, so the lookup below treats them as
		// gone.
		warriorList.RemoveAll(w =>
			{
				return w.status == 3;
			}
		);

		foreach( var slot in partySlot ) {
			foreach( var party in slot.partyTeam ) {
				if ( party.warrior.Length > 0 && party.warrior != "0" ) {
					// Scans every slot, not just the selected one, and resets to "0" any warrior
					// id or prayer id that is not in the cached lists. Prayers are checked only
					// under teams whose warrior id is set.
					var warrior = warriorList.Find( w =>
						{
							return w.user_warriors_id == party.warrior;
						}
					);
					if (warrior == null) {
						party.warrior = "0";
						change = true;
					}

					for( int i = 0; i < party.prayer.Length; i++ ) {
						if ( party.prayer[i].Length > 0 && party.prayer[i] != "0" ) {
							var prayer = prayerList.Find( p => {
									return p.user_prayers_id == party.prayer[i];
								}
							);
							if (prayer == null) {
								party.prayer[i] = "0";
								change = true;
							}
						}
					}
				}
			}
		}

		return change;	//何かに解雇or解呪した場合はtrueを返す
	}

	//チームに編成されているかをチェックする(戻り値に1始まりでパーティが返る)
	public int CheckTeamPrayer(string id) {
		// Returns the 1-based index of the first slot whose teams hold the id in any prayer
		// position, or 0 if none do. A prayer in the second slot gives 2.
		int ret = 0;
		foreach( var slot in partySlot ) {
			++ret;
			foreach( var party in slot.partyTeam ) {
				for( int i = 0; i < 4; i++ ) {
					if ( party.prayer[i] == id ) {
						return ret;
					}
				}
			}
		}

		return 0;
	}

	/// <summary>
	/// Same numbering as CheckTeamPrayer, matched against each team's warrior id instead.
	/// </summary>
	public int CheckTeamWarrior(string id) {
		int ret = 0;
		foreach( var slot in partySlot ) {
			++ret;
			foreach( var party in slot.partyTeam ) {
				if (party.warrior == id) return ret;
			}
		}

		return 0;
	}

	public void SaveSlot(Action end = null) {
		WebAPI request = new WebAPI ();
		int slot = 1;
		foreach (var p in partySlot) {
			// Sends the three warrior ids of each slot, numbering parties from 1; prayer ids are
			// not passed here. A party list request joins the same batch, and end runs after all
			// requests have ended.
			request.PartySet(slot++, p.partyTeam[0].warrior, p.partyTeam[1].warrior, p.partyTeam[2].warrior);
		}
		request.PartyList (0, 1000);

		request.RequestAllEnd( () => {
            if(end != null)
            {
                end();
            }
        });
	}

	public void InitSaveData() {
		int save_version = PlayerPrefs.GetInt("save_version", 0);
		string party_dat = PlayerPrefs.GetString("save_party", string.Empty);

		//パーティ編成画面での保存情報　保存データを作り起こす
		partySlot = new List<PartySlot>();
		

		UserData data = userData;
		// One empty slot per allowed party, counting the base maximum plus the charged additions:
		// 3 + 2 gives five slots of three empty teams.
		for( int j = 0; j < (data.data.user_party_max + data.data.user_party_charge_add); j++ ) {
			PartySlot ps = new PartySlot();
			var t1 = new PartyTeam ();
			var t2 = new PartyTeam ();
			var t3 = new PartyTeam ();
			ps.partyTeam = new List<PartyTeam>();
			ps.partyTeam.Add(t1);
			ps.partyTeam.Add(t2);
			ps.partyTeam.Add(t3);
			partySlot.Add( ps );
		}

		var list = WebAPI._PartyListData.party_list;
		foreach (var p in list) {
			// party_id is counted from 1 and must be no larger than the slot count. The server's
			// teams replace that slot's empty teams.
			var s = partySlot[p.party_id - 1];
			var t1 = new PartyTeam ();
			var t2 = new PartyTeam ();
			var t3 = new PartyTeam ();
			t1.warrior = p.warrior1_serial_id;
			t1.prayer[0] = p.warrior1_slot1_prayer_id;
			t1.prayer[1] = p.warrior1_slot2_prayer_id;
			t1.prayer[2] = p.warrior1_slot3_prayer_id;
			t1.prayer[3] = p.warrior1_slot4_prayer_id;
			t2.warrior = p.warrior2_serial_id;
			t2.prayer[0] = p.warrior2_slot1_prayer_id;
			t2.prayer[1] = p.warrior2_slot2_prayer_id;
			t2.prayer[2] = p.warrior2_slot3_prayer_id;
			t2.prayer[3] = p.warrior2_slot4_prayer_id;
			t3.warrior = p.warrior3_serial_id;
			t3.prayer[0] = p.warrior3_slot1_prayer_id;
			t3.prayer[1] = p.warrior3_slot2_prayer_id;
			t3.prayer[2] = p.warrior3_slot3_prayer_id;
			t3.prayer[3] = p.warrior3_slot4_prayer_id;
			s.partyTeam = new List<PartyTeam> ();
			s.partyTeam.Add (t1);
			s.partyTeam.Add (t2);
			s.partyTeam.Add (t3);
		}

		// The selected slot index comes from local prefs and defaults to 0.
		selectSlot   = PlayerPrefs.GetInt("select_slot", 0);

		// Also written to the shared instance, so calling this on another instance still updates
		// the data the rest of the game reads.
		userData.partySlot = partySlot;
		userData.selectSlot = selectSlot;
		userData.partyList = list;
	}

	public List<PartySlot> partySlot;
	public int selectSlot = 0;
};
#pragma warning restore 414
