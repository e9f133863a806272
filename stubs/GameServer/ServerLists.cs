// Stand-in for the game's HTTP server: the calls that read and change a user's own warriors, prayers, parties, presets,
// pregnancies and episodes. Each user's rows start from data/*.json; the execute calls change them, so the next list or info
// call answers what the client did (a sacrificed warrior has status 3, a birth adds a warrior, and so on).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
	public partial class GameServer
	{
		// Codes of WebAPIStatus.CODE answered by these calls.
		const int ShortageDokuroGold = 802;
		const int ShortageTicket = 807;

		// Prayer status of a prayer carrying a child (WebAPIData.PrayerList.status).
		const int PrayerPregnant = 2;
		// Warrior status of a sacrificed warrior, which the client leaves out of its lists.
		const int WarriorSacrificed = 3;
		// Prayer status of a prayer worn out (tiredness at its maximum), which the cure dialog counts.
		const int PrayerExhausted = 4;

		/// <summary>
		/// Answers the calls on the user's own rows; false for any other path.
		/// </summary>
		bool UserListCall(ServerUser user, string api, Dictionary<string, string> p, out JToken data, out int code)
		{
			data = null;
			code = Ok;
			switch (api)
			{
			case "/warrior/list":
				// Sacrificed warriors are no longer listed; their info still answers.
				data = ListAnswer(user, "warrior_list", w => (int)w["status"] != WarriorSacrificed);
				return true;
			case "/prayer/list":
				data = ListAnswer(user, "prayer_list");
				return true;
			case "/party/list":
				data = ListAnswer(user, "party_list");
				return true;
			case "/party/prelist":
				data = ListAnswer(user, "preset_list");
				return true;
			case "/pregnancy/list":
				data = ListAnswer(user, "pregnancy_list");
				return true;
			case "/episode/list":
				// The episodes of the prayer asked for.
				data = ListAnswer(user, "episode_list", e => (string)e["master_prayer_id"] == Param(p, "master_prayer_id"));
				return true;
			case "/album/warrior/sacrifice":
				{
					// The user's sacrificed warriors of the type asked for.
					var list = new JArray(Rows(user, "warrior_list").Where(w => (int)w["status"] == WarriorSacrificed && (string)WarriorType(w) == Param(p, "warrior_type"))
						.Select(w => { var row = (JObject)w.DeepClone(); row["warrior_type"] = WarriorType(w); return row; }));
					data = new JObject { ["total"] = list.Count, ["count"] = list.Count, ["sacrifice_list"] = list };
					return true;
				}
			case "/execute/episode/release":
				code = EpisodeRelease(user, Param(p, "master_prayer_episode_id"), Param(p, "item_type") == "2", out data);
				return true;
			case "/warrior/info":
				code = InfoAnswer(Row(user, "warrior_list", "user_warriors_id", Param(p, "user_warriors_id")), "warrior_info", out data);
				return true;
			case "/prayer/info":
				code = InfoAnswer(Row(user, "prayer_list", "user_prayers_id", Param(p, "user_prayers_id")), "prayer_info", out data);
				return true;
			case "/party/set":
				{
					JObject party = PartyRow(user, "party_list", "party_id", Param(p, "party_id"));
					if (party == null)
						code = BadRequest;
					else
					{
						for (int i = 1; i <= 3; i++)
							party["warrior" + i + "_serial_id"] = Param(p, "warrior" + i + "_serial_id");
						data = Data("party_set");
					}
					return true;
				}
			case "/party/preset":
				{
					JObject preset = PartyRow(user, "preset_list", "preset_id", Param(p, "preset_id"));
					if (preset == null)
						code = BadRequest;
					else
					{
						foreach (var field in PartyFields())
							preset[field] = Param(p, field);
						data = Data("party_preset");
					}
					return true;
				}
			case "/party/select":
				{
					// The preset becomes the first party.
					JObject preset = Row(user, "preset_list", "preset_id", Param(p, "preset_id"));
					if (preset == null)
						code = BadRequest;
					else
					{
						JObject party = PartyRow(user, "party_list", "party_id", "1");
						foreach (var field in PartyFields())
							party[field] = preset[field];
						data = Data("party_select");
					}
					return true;
				}
			}

			if (api.StartsWith("/execute/warrior/") && (api.EndsWith("/heal") || api.EndsWith("/sacrifice")))
			{
				JObject warrior = Row(user, "warrior_list", "user_warriors_id", Param(p, "warrior_serial_id"));
				if (warrior == null)
				{
					code = BadRequest;
					return true;
				}
				data = Data(api.Trim('/').Replace('/', '_'));
				if (api.EndsWith("/heal"))
				{
					code = Pay(user, Param(p, "item_type"), "user_ticket1", "charge_hp_recovery", (JObject)data);
					if (code != Ok)
						return true;
					warrior["warrior_hp_now"] = warrior["warrior_hp_max"];
					warrior["warrior_hp_max_remain"] = 0;
					// Full from now: the client counts the HP up to this time.
					warrior["warrior_hp_max_term"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
				}
				else
				{
					warrior["status"] = WarriorSacrificed;
					warrior["warrior_died_datetime"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
					// The sacrifice counts for the warrior's own type.
					data["warrior_type"] = WarriorType(warrior);
				}
				return true;
			}
			if (api == "/execute/prayer/curegroup")
			{
				code = CureGroup(user, Param(p, "item_type"), out data);
				return true;
			}
			if (api.StartsWith("/execute/prayer/"))
			{
				code = PrayerExecute(user, api.Substring("/execute/prayer/".Length), p, out data);
				return true;
			}
			if (api == "/execute/user/extend")
			{
				code = UserExtend(user, Param(p, "extend_type"), out data);
				return true;
			}
			if (api == "/execute/sharebed")
			{
				code = Sharebed(user, Param(p, "user_warriors_id"), Param(p, "user_prayers_id"), out data);
				return true;
			}
			if (api == "/execute/childbearing")
			{
				code = Childbearing(user, Param(p, "user_child_warriors_id"), out data);
				return true;
			}
			return false;
		}

		/// <summary>
		/// The user's rows of a list (data/NAME.json's field NAME, copied on first use).
		/// </summary>
		JArray Rows(ServerUser user, string name)
		{
			if (user.lists[name] == null)
			{
				string file = name == "preset_list" ? "party_prelist" : name;
				user.lists[name] = Data(file)[name].DeepClone();
			}
			return (JArray)user.lists[name];
		}

		JObject Row(ServerUser user, string name, string key, string id)
		{
			return (JObject)Rows(user, name).FirstOrDefault(r => (string)r[key] == id);
		}

		JObject ListAnswer(ServerUser user, string name, Func<JToken, bool> listed = null)
		{
			var rows = new JArray(Rows(user, name).Where(r => listed == null || listed(r)).Select(r => r.DeepClone()));
			return new JObject { ["total"] = rows.Count, ["count"] = rows.Count, [name] = rows };
		}

		/// <summary>
		/// The info of one row: the fields the list row has, over data/FILE.json for the rest.
		/// </summary>
		int InfoAnswer(JObject row, string file, out JToken data)
		{
			data = null;
			if (row == null)
				return BadRequest;
			var info = (JObject)Data(file);
			foreach (var field in row.Properties())
				info[field.Name] = field.Value.DeepClone();
			data = info;
			return Ok;
		}

		static IEnumerable<string> PartyFields()
		{
			for (int w = 1; w <= 3; w++)
			{
				yield return "warrior" + w + "_serial_id";
				for (int s = 1; s <= 4; s++)
					yield return "warrior" + w + "_slot" + s + "_prayer_id";
			}
		}

		/// <summary>
		/// The party (or preset) with this 1-based id, made empty when the user has none yet; null
		/// for an id outside 1 to the user's number of parties (user_party_max + user_party_charge_add).
		/// </summary>
		JObject PartyRow(ServerUser user, string name, string key, string id)
		{
			int no;
			if (!int.TryParse(id, out no) || no < 1 || no > (int)user.info["user_party_max"] + (int)user.info["user_party_charge_add"])
				return null;
			JObject row = Row(user, name, key, id);
			if (row == null)
			{
				row = new JObject { [key] = no };
				foreach (var field in PartyFields())
					row[field] = string.Empty;
				Rows(user, name).Add(row);
			}
			return row;
		}

		/// <summary>
		/// A prayer action: the prayer's row changes and the answer (data/execute_prayer_NAME.json)
		/// reports its new values.
		/// </summary>
		int PrayerExecute(ServerUser user, string action, Dictionary<string, string> p, out JToken data)
		{
			data = null;
			string id = action == "levelup" || action == "evolution" ? Param(p, "user_prayers_id") : Param(p, "prayer_serial_id");
			JObject prayer = Row(user, "prayer_list", "user_prayers_id", id);
			if (prayer == null || LoadData("execute_prayer_" + action) == null)
				return prayer == null ? BadRequest : InvalidApi;
			var answer = (JObject)Data("execute_prayer_" + action);
			// The paid actions take their price first.
			int paid = action == "lifeseed" ? Pay(user, Param(p, "item_type"), "user_ticket3", "charge_life_seed", answer)
				: action == "curetiredness" ? Pay(user, Param(p, "item_type"), "user_ticket5", "charge_cure_tiredness", answer) : Ok;
			if (paid != Ok)
				return paid;
			switch (action)
			{
			case "evolution":
				prayer["prayer_evolution_level"] = (int)prayer["prayer_evolution_level"] + 1;
				break;
			case "levelmaxup":
				prayer["prayer_level_max"] = (int)prayer["prayer_level_max"] + 5;
				break;
			case "levelup":
				{
					int levelup;
					if (!int.TryParse(Param(p, "levelup"), out levelup) || levelup < 1)
						return BadRequest;
					answer["prayer_level_before"] = prayer["prayer_level"];
					prayer["prayer_level"] = Math.Min((int)prayer["prayer_level"] + levelup, (int)prayer["prayer_level_max"]);
					break;
				}
			case "lifeseed":
				// life_seed holds one character a seed.
				prayer["life_seed"] = new string('1', (int)prayer["life_seed_max"]);
				break;
			case "curetiredness":
				prayer["prayer_tiredness"] = 0;
				prayer["prayer_tiredness_level"] = 0;
				break;
			case "lock":
				prayer["is_lock"] = Param(p, "is_lock") == "1" ? 1 : 0;
				break;
			case "favorite":
				{
					JToken before = Rows(user, "prayer_list").FirstOrDefault(r => (int)r["is_favorite"] == 1);
					answer["prayer_serial_id_before"] = before == null ? string.Empty : before["user_prayers_id"];
					if (before != null)
						before["is_favorite"] = 0;
					prayer["is_favorite"] = 1;
					answer["prayer_serial_id"] = id;
					break;
				}
			case "sacrifice":
				if ((int)prayer["status"] == PrayerPregnant)
					return BadRequest;
				prayer.Remove();
				// Its slots on warriors are emptied.
				foreach (var warrior in Rows(user, "warrior_list"))
				{
					var slots = (JArray)warrior["slot_list"];
					foreach (var slot in slots.Where(s => (string)s["user_prayers_id"] == id).ToList())
						slot.Remove();
					warrior["slot_count"] = slots.Count;
				}
				break;
			}
			// The answer's fields that the row also has report the row's new values.
			foreach (var field in answer.Properties().ToList())
			{
				if (prayer.Parent != null && prayer[field.Name] != null)
					answer[field.Name] = prayer[field.Name].DeepClone();
			}
			data = answer;
			return Ok;
		}

		/// <summary>
		/// The user's worn-out prayers are cured, as many as the payment covers: one recovery item
		/// (user_ticket5) each for item_type 1, charge_cure_tiredness dokuro gold each (free gold
		/// first) for item_type 2. The answer names the cured prayers.
		/// </summary>
		int CureGroup(ServerUser user, string type, out JToken data)
		{
			data = null;
			if (type != "1" && type != "2")
				return BadRequest;
			JObject info = user.info;
			int cost = type == "1" ? 1 : (int)Data("master_setting")["charge_cure_tiredness"];
			string field = type == "1" ? "user_ticket5" : "user_dokuro_gold";
			var cured = Rows(user, "prayer_list").Where(r => (int)r["status"] == PrayerExhausted).Take((int)info[field] / cost).ToList();
			var answer = (JObject)Data("execute_prayer_curegroup");
			answer["user_dokuro_gold_before"] = info["user_dokuro_gold"];
			answer["user_ticket5_before"] = info["user_ticket5"];
			int spent = cured.Count * cost;
			if (type == "2")
				SpendGold(info, spent);
			else
				info[field] = (int)info[field] - spent;
			foreach (var prayer in cured)
			{
				prayer["status"] = 1;
				prayer["prayer_tiredness"] = 0;
				prayer["prayer_tiredness_level"] = 0;
			}
			foreach (string name in new[] { "user_dokuro_gold", "user_dokuro_gold_free", "user_dokuro_gold_charge", "user_ticket5" })
				answer[name] = info[name];
			answer["count"] = cured.Count;
			answer["prayer_list"] = new JArray(cured.Select(r => r.DeepClone()));
			data = answer;
			return Ok;
		}

		/// <summary>
		/// Skull gold spent, the free gold first.
		/// </summary>
		static void SpendGold(JObject info, int spent)
		{
			int free = Math.Min(spent, (int)info["user_dokuro_gold_free"]);
			info["user_dokuro_gold"] = (int)info["user_dokuro_gold"] - spent;
			info["user_dokuro_gold_free"] = (int)info["user_dokuro_gold_free"] - free;
			info["user_dokuro_gold_charge"] = (int)info["user_dokuro_gold_charge"] - (spent - free);
		}

		/// <summary>
		/// The price of a paid action: one TICKET for item_type 1, the CHARGE setting's skull gold for item_type 2. The
		/// answer's fields that the user's info has (and their *_before) report the totals after (and before).
		/// </summary>
		int Pay(ServerUser user, string item_type, string ticket, string charge, JObject answer)
		{
			JObject info = user.info;
			bool gold = item_type == "2";
			int cost = gold ? (int)Data("master_setting")[charge] : 1;
			if ((int)info[gold ? "user_dokuro_gold" : ticket] < cost)
				return gold ? ShortageDokuroGold : ShortageTicket;
			foreach (var field in answer.Properties().Where(f => f.Name.EndsWith("_before") && info[f.Name.Replace("_before", "")] != null))
				field.Value = info[field.Name.Replace("_before", "")].DeepClone();
			if (gold)
				SpendGold(info, cost);
			else
				info[ticket] = (int)info[ticket] - cost;
			foreach (var field in answer.Properties().Where(f => info[f.Name] != null))
				field.Value = info[field.Name].DeepClone();
			return Ok;
		}

		/// <summary>
		/// A locked episode is released for its memory pieces (item_type 1) or its gold price (item_type 2);
		/// the user's episode list then shows it released.
		/// </summary>
		int EpisodeRelease(ServerUser user, string id, bool gold, out JToken data)
		{
			data = null;
			JObject episode = Row(user, "episode_list", "master_prayer_episode_id", id);
			if (episode == null || (int)episode["is_release"] == 1)
				return BadRequest;
			JObject info = user.info;
			JToken piece = info["memory_piece_list"].First(m => (int)m["memory_piece_type"] == (int)episode["memory_piece_type"]);
			var answer = (JObject)Data("execute_episode_release");
			answer["user_dokuro_gold_before"] = info["user_dokuro_gold"];
			answer["memory_piece_type"] = episode["memory_piece_type"];
			answer["memory_piece_num_before"] = piece["user_pieces"];
			int cost = (int)episode[gold ? "release_dokuro_gold" : "memory_piece_num"];
			if (gold && (int)info["user_dokuro_gold"] < cost)
				return ShortageDokuroGold;
			if (!gold && (int)piece["user_pieces"] < cost)
				return ShortageTicket;
			if (gold)
				SpendGold(info, cost);
			else
				piece["user_pieces"] = (int)piece["user_pieces"] - cost;
			episode["is_release"] = 1;
			foreach (string name in new[] { "user_dokuro_gold", "user_dokuro_gold_free", "user_dokuro_gold_charge" })
				answer[name] = info[name];
			answer["memory_piece_num"] = piece["user_pieces"];
			data = answer;
			return Ok;
		}

		/// <summary>
		/// Buys more room: extend_type 1 warriors, 2 prayers, 3 parties, 4 pregnancies, each by the
		/// step of its charge_extend_* setting up to its maximum.
		/// </summary>
		int UserExtend(ServerUser user, string type, out JToken data)
		{
			data = null;
			string[] kinds = { "warrior", "prayer", "party", "pregnant" };
			int t;
			if (!int.TryParse(type, out t) || t < 1 || t > kinds.Length)
				return BadRequest;
			string kind = kinds[t - 1];
			string[] step = ((string)Data("master_setting")["charge_extend_" + kind]).Split(',');
			string field = kind == "pregnant" ? "pregnant_charge_add" : "user_" + kind + "_charge_add";
			int before = (int)user.info[field];
			int after = Math.Min(before + int.Parse(step[0]), int.Parse(step[1]));
			user.info[field] = after;
			var answer = (JObject)Data("execute_user_extend");
			answer["extend_type"] = t;
			answer["extend_charge_add"] = after;
			answer["extend_charge_add_before"] = before;
			data = answer;
			return Ok;
		}

		/// <summary>
		/// A warrior and a prayer share a bed: the prayer carries a child (a new pregnancy row)
		/// until /execute/childbearing.
		/// </summary>
		int Sharebed(ServerUser user, string warrior_id, string prayer_id, out JToken data)
		{
			data = null;
			JObject warrior = Row(user, "warrior_list", "user_warriors_id", warrior_id);
			JObject prayer = Row(user, "prayer_list", "user_prayers_id", prayer_id);
			string seeds = (string)prayer?["life_seed"] ?? string.Empty;
			if (warrior == null || seeds.Length == 0 || (int)prayer["status"] == PrayerPregnant)
				return BadRequest;
			// One seed is used.
			prayer["life_seed"] = seeds.Substring(1);
			JArray pregnancies = Rows(user, "pregnancy_list");
			string term = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
			prayer["status"] = PrayerPregnant;
			pregnancies.Add(new JObject
			{
				["user_child_warriors_id"] = NewSerial(pregnancies, "user_child_warriors_id", "c"),
				["childbearing_term"] = term,
				["childbearing_remain"] = 0,
				["user_warriors_id"] = warrior_id,
				["master_warrior_id"] = warrior["master_warrior_id"],
				["warrior_name"] = warrior["warrior_name"],
				["warrior_level"] = warrior["warrior_level"],
				["user_prayers_id"] = prayer_id,
				["master_prayer_id"] = prayer["master_prayer_id"],
				["prayer_level"] = prayer["prayer_level"],
			});
			var answer = (JObject)Data("execute_sharebed");
			answer["childbearing_term"] = term;
			answer["childbearing_remain"] = 0;
			answer["life_seed"] = prayer["life_seed"];
			data = answer;
			return Ok;
		}

		/// <summary>
		/// The child is born: the pregnancy ends, the prayer is free again and a new warrior of the
		/// father's kind joins the user's warriors.
		/// </summary>
		int Childbearing(ServerUser user, string child_id, out JToken data)
		{
			data = null;
			JObject pregnancy = Row(user, "pregnancy_list", "user_child_warriors_id", child_id);
			if (pregnancy == null)
				return BadRequest;
			JArray warriors = Rows(user, "warrior_list");
			JObject father = Row(user, "warrior_list", "user_warriors_id", (string)pregnancy["user_warriors_id"]);
			JObject prayer = Row(user, "prayer_list", "user_prayers_id", (string)pregnancy["user_prayers_id"]);
			if (father == null || prayer == null)
				return BadRequest;
			pregnancy.Remove();
			prayer["status"] = 1;

			var answer = (JObject)Data("execute_childbearing");
			var child = (JObject)father.DeepClone();
			child["user_warriors_id"] = NewSerial(warriors, "user_warriors_id", "w");
			child["status"] = 1;
			child["is_lock"] = 0;
			child["warrior_name"] = answer["warrior_name"];
			child["warrior_level"] = answer["warrior_level"];
			child["warrior_hp_now"] = child["warrior_hp_max"];
			child["warrior_hp_max_remain"] = 0;
			child["slot_count"] = 0;
			child["slot_list"] = new JArray();
			warriors.Add(child);

			answer["user_warriors_id"] = child["user_warriors_id"];
			answer["warrior_type"] = WarriorType(child);
			answer["warrior_attribute"] = child["warrior_attribute"];
			answer["master_prayer_id"] = prayer["master_prayer_id"];
			answer["prayer_level"] = prayer["prayer_level"];
			data = answer;
			return Ok;
		}

		/// <summary>
		/// The warrior_type of a warrior's kind (data/master_warrior.json).
		/// </summary>
		JToken WarriorType(JToken warrior)
		{
			return Data("master_warrior")["master_warrior_list"].First(m => (int)m["master_warrior_id"] == (int)warrior["master_warrior_id"])["warrior_type"];
		}

		/// <summary>
		/// A serial id (prefix and a number) that no row of the list has.
		/// </summary>
		static string NewSerial(JArray rows, string key, string prefix)
		{
			int n = rows.Count + 1;
			while (rows.Any(r => (string)r[key] == prefix + n))
				n++;
			return prefix + n;
		}
	}
}
