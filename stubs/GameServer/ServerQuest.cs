// Stand-in for the game's HTTP server: the quest and gacha answers made from the user's own rows. /quest/start lists the
// warriors of the chosen party with the prayers they carry, /quest/end adds what the client reports to the user's
// totals, and /gacha/end gives the user the candidates of its last /gacha/start that the client rescued.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
	public partial class GameServer
	{
		/// <summary>
		/// Answers the quest and gacha calls; false for any other path.
		/// </summary>
		bool QuestCall(ServerUser user, string api, Dictionary<string, string> p, out JToken data, out int code)
		{
			data = null;
			code = Ok;
			switch (api)
			{
			case "/quest/start":
				code = QuestStart(user, Param(p, "party_id"), out data);
				return true;
			case "/quest/end":
				{
					var answer = (JObject)Data("quest_end");
					foreach (string name in new[] { "uru1", "uru2", "uru3", "uru4", "dokuro" })
					{
						int got;
						if (!int.TryParse(Param(p, name), out got))
						{
							code = BadRequest;
							return true;
						}
						user.info["user_" + name] = (int)user.info["user_" + name] + got;
						answer["user_" + name] = user.info["user_" + name];
					}
					data = answer;
					return true;
				}
			case "/gacha/start":
				data = Data("gacha_start");
				// The candidates the user may rescue at /gacha/end.
				user.lists["gacha_candidates"] = data["candidate_list"].DeepClone();
				// Until /gacha/end, a login answers that a gacha is under way (the title resumes it).
				user.is_gacha = 1;
				return true;
			case "/gacha/end":
				code = GachaEnd(user, p, out data);
				return true;
			}
			return false;
		}

		int QuestStart(ServerUser user, string party_id, out JToken data)
		{
			data = null;
			JObject party = Row(user, "party_list", "party_id", party_id);
			if (party == null)
				return BadRequest;
			var answer = (JObject)Data("quest_start");
			var warriors = new JArray();
			var prayers = new JArray();
			for (int slot = 1; slot <= 3; slot++)
			{
				JObject warrior = Row(user, "warrior_list", "user_warriors_id", (string)party["warrior" + slot + "_serial_id"]);
				if (warrior == null)
					continue;
				var row = new JObject { ["party_id"] = party["party_id"], ["party_slot"] = slot };
				foreach (string name in new[] { "user_warriors_id", "master_warrior_id", "warrior_attribute", "warrior_name", "warrior_personality",
					"warrior_level", "warrior_slot_max", "warrior_hp_max", "warrior_hp_now", "warrior_hp_max_term", "warrior_hp_max_remain",
					"warrior_attack", "warrior_defense" })
					row[name] = warrior[name]?.DeepClone() ?? 0;
				warriors.Add(row);
				foreach (var carried in warrior["slot_list"])
				{
					JObject prayer = Row(user, "prayer_list", "user_prayers_id", (string)carried["user_prayers_id"]);
					if (prayer == null)
						continue;
					var one = new JObject { ["user_warriors_id"] = warrior["user_warriors_id"], ["user_warriors_slot"] = carried["user_warriors_slot"] };
					foreach (string name in new[] { "user_prayers_id", "master_prayer_id", "status", "prayer_evolution_level", "upto_evolution",
						"prayer_level", "prayer_tiredness", "prayer_tiredness_max", "prayer_tiredness_level" })
						one[name] = prayer[name].DeepClone();
					prayers.Add(one);
				}
			}
			answer["warrior_count"] = warriors.Count;
			answer["quest_warrior_list"] = warriors;
			answer["prayer_count"] = prayers.Count;
			answer["quest_prayer_list"] = prayers;
			data = answer;
			return Ok;
		}

		/// <summary>
		/// Each rescued candidate (candidate_id0 ... of get_prayer_count) becomes a new prayer of the user; a candidate
		/// that the user's last /gacha/start did not give, or that was already taken, is refused.
		/// </summary>
		int GachaEnd(ServerUser user, Dictionary<string, string> p, out JToken data)
		{
			data = null;
			int count;
			var given = (JArray)user.lists["gacha_candidates"] ?? new JArray();
			if (!int.TryParse(Param(p, "get_prayer_count"), out count))
				return BadRequest;
			var rescued = new List<JToken>();
			for (int i = 0; i < count; i++)
			{
				JToken candidate = given.FirstOrDefault(c => (string)c["candidate_id"] == Param(p, "candidate_id" + i));
				if (candidate == null || rescued.Contains(candidate))
					return BadRequest;
				rescued.Add(candidate);
			}
			JArray rows = Rows(user, "prayer_list");
			foreach (var candidate in rescued)
			{
				var prayer = (JObject)Data("prayer_list")["prayer_list"][0];
				foreach (var field in ((JObject)candidate).Properties().Where(f => prayer[f.Name] != null))
					prayer[field.Name] = field.Value.DeepClone();
				prayer["user_prayers_id"] = NewSerial(rows, "user_prayers_id", "p");
				prayer["user_warriors_id"] = string.Empty;
				rows.Add(prayer);
				candidate.Remove();
			}
			user.is_gacha = 0;
			data = Data("gacha_end");
			return Ok;
		}
	}
}
