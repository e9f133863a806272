// Stand-in for the game's HTTP server: the home's calls on a user's own present box, rewards (achievements, ordeals,
// friend rewards and friend achievements) and temple (pyramid) level. Each user's rows start from data/*.json; a reward
// taken goes into the present box, a present taken goes into the user's info, so the next call answers what was done.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
	public partial class GameServer
	{
		// Codes of WebAPIStatus.CODE answered by these calls.
		const int InvalidData = 101;
		const int InvalidOperation = 212;
		const int UnknownUserPresent = 220;
		const int PyramidLevelLimit = 221;
		const int UnknownOrdeal = 700;
		const int NotConditionOrdeal = 702;
		const int UnknownAchievement = 710;
		const int NotConditionAchievement = 712;
		const int UnknownPyramidEpisode = 713;
		const int CampaignCodeUsed = 752;
		const int ShortageDokuro = 801;

		// Status of a reward row (achievement, ordeal, friend reward): 1 under way, 2 reached, 3 taken.
		const int RewardReached = 2;
		const int RewardTaken = 3;

		/// <summary>
		/// Answers the home's calls on the user's own box, rewards and temple; false for any other path.
		/// </summary>
		bool HomeCall(ServerUser user, string api, Dictionary<string, string> p, out JToken data, out int code)
		{
			data = null;
			code = Ok;
			switch (api)
			{
			case "/present/list":
				data = ListAnswer(user, "present_list");
				return true;
			case "/present/get":
				code = PresentGet(user, Param(p, "present_get_all") == "1", Param(p, "user_present_box_id"), out data);
				return true;
			case "/achievement/list":
				data = ListAnswer(user, "achievement_list");
				return true;
			case "/ordeal/list":
				data = ListAnswer(user, "ordeal_list");
				return true;
			case "/friend/achievement/list":
				data = ListAnswer(user, "friend_achievement_list");
				return true;
			case "/friend/reward/list":
				data = ListAnswer(user, "friend_reward_list");
				data["friend_num"] = Data("friend_reward_list")["friend_num"];
				return true;
			case "/achievement/reward":
				code = TakeReward(user, "achievement_list", "user_achievements_id", Param(p, "user_achievements_id"), UnknownAchievement, NotConditionAchievement, out data);
				return true;
			case "/ordeal/reward":
				code = TakeReward(user, "ordeal_list", "user_ordeal_id", Param(p, "user_ordeal_id"), UnknownOrdeal, NotConditionOrdeal, out data);
				return true;
			case "/friend/reward/get":
				code = TakeReward(user, "friend_reward_list", "user_friend_reward_id", Param(p, "user_friend_reward_id"), InvalidData, InvalidOperation, out data);
				return true;
			case "/friend/achievement/get":
				code = TakeReward(user, "friend_achievement_list", "user_friend_achievements_id", Param(p, "user_friend_achievements_id"), InvalidData, InvalidOperation, out data);
				return true;
			case "/execute/achievement/review":
				// The review achievement is reached by asking for the review.
				foreach (var row in Rows(user, "achievement_list").Where(r => (int)r["is_review_leading"] == 1 && (int)r["status"] < RewardReached))
				{
					row["status"] = RewardReached;
					row["achievement_count"] = row["achievement_count_max"];
				}
				data = new JObject { ["present_num"] = Rows(user, "present_list").Count };
				return true;
			case "/execute/pyramid/levelup":
				code = PyramidLevelup(user, out data);
				return true;
			case "/pyramid/episode":
				{
					var text = Data("pyramid_episode")["episodes"][Param(p, "pyramid_episode_type") + "_" + Param(p, "pyramid_episode_type_id")];
					if (text == null)
						code = UnknownPyramidEpisode;
					else
						data = new JObject { ["episode_text"] = text };
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Adds presents (rows of the present box without their id) to the user's box, each under a new id.
		/// </summary>
		void AddPresents(ServerUser user, IEnumerable<JToken> presents)
		{
			JArray box = Rows(user, "present_list");
			foreach (var present in presents)
			{
				// Ids are never given twice, so a present taken is not confused with a later one.
				int serial = ((int?)user.lists["present_serial"] ?? 0) + 1;
				user.lists["present_serial"] = serial;
				var row = (JObject)present.DeepClone();
				row["user_present_box_id"] = "g" + serial;
				row["updated_at"] = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
				box.Add(row);
			}
		}

		/// <summary>
		/// Takes one present (by its id) or all of them out of the box into the user's info.
		/// </summary>
		int PresentGet(ServerUser user, bool all, string id, out JToken data)
		{
			data = null;
			JArray box = Rows(user, "present_list");
			var taken = box.Where(r => all || (string)r["user_present_box_id"] == id).ToList();
			if (!all && taken.Count == 0)
				return UnknownUserPresent;
			foreach (var present in taken)
			{
				Receive(user, (int)present["item_type"], (int)present["item_id"], (int)present["item_num"]);
				present.Remove();
			}
			data = new JObject();
			return Ok;
		}

		/// <summary>
		/// An item received: item_type 3 uru (by id), 4 skulls, 5 tickets (by id), 6 memory pieces (by type),
		/// 10 skull gold (free). Warriors and prayers (1, 2) are not made by this stand-in.
		/// </summary>
		void Receive(ServerUser user, int type, int id, int num)
		{
			JObject info = user.info;
			switch (type)
			{
			case 3:
				info["user_uru" + id] = (int)info["user_uru" + id] + num;
				break;
			case 4:
				info["user_dokuro"] = (int)info["user_dokuro"] + num;
				break;
			case 5:
				info["user_ticket" + id] = (int)info["user_ticket" + id] + num;
				break;
			case 6:
				{
					var piece = info["memory_piece_list"].FirstOrDefault(m => (int)m["memory_piece_type"] == id);
					if (piece != null)
						piece["user_pieces"] = (int)piece["user_pieces"] + num;
					break;
				}
			case 10:
				info["user_dokuro_gold_free"] = (int)info["user_dokuro_gold_free"] + num;
				info["user_dokuro_gold"] = (int)info["user_dokuro_gold"] + num;
				break;
			}
		}

		/// <summary>
		/// A reached reward is taken: each of its reward items (item type above 0) becomes a present.
		/// A reward taken before is answered again without a second gift (the client asks twice:
		/// the balloon and the dialog after it).
		/// </summary>
		int TakeReward(ServerUser user, string list, string key, string id, int unknown, int notReached, out JToken data)
		{
			data = null;
			JObject row = Row(user, list, key, id);
			if (row == null)
				return unknown;
			int status = (int)row["status"];
			if (status < RewardReached)
				return notReached;
			if (status == RewardReached)
			{
				row["status"] = RewardTaken;
				string title = (string)(row["achievement_name"] ?? row["friend_reward_name"] ?? row["friend_achievement_name"] ?? row["ordeal_message"]);
				var presents = new List<JToken>();
				for (int i = 1; i <= 2; i++)
				{
					if ((int)row["reward" + i + "_item_type"] > 0)
					{
						presents.Add(new JObject
						{
							["present_user_name"] = string.Empty,
							["present_title"] = title,
							["item_type"] = row["reward" + i + "_item_type"],
							["item_id"] = row["reward" + i + "_item_id"],
							["item_level"] = row["reward" + i + "_item_level"],
							["item_num"] = row["reward" + i + "_item_num"],
						});
					}
				}
				AddPresents(user, presents);
			}
			data = new JObject { ["present_num"] = Rows(user, "present_list").Count };
			return Ok;
		}

		/// <summary>
		/// The temple rises one level for pyramid_level_next skulls (0: the top level), and the
		/// user's limits become those of the new level (data/pyramid_level.json).
		/// </summary>
		int PyramidLevelup(ServerUser user, out JToken data)
		{
			data = null;
			JObject info = user.info;
			int cost = (int)info["pyramid_level_next"];
			int dokuro = (int)info["user_dokuro"];
			if (cost == 0)
				return PyramidLevelLimit;
			if (dokuro < cost)
				return ShortageDokuro;
			int level = (int)info["pyramid_level"] + 1;
			var next = Data("pyramid_level")["levels"].First(l => (int)l["pyramid_level"] == level);
			info["pyramid_level"] = level;
			info["user_dokuro"] = dokuro - cost;
			foreach (var field in new[] { "pyramid_level_next", "user_warrior_max", "user_prayer_max", "user_party_max", "pregnant_max" })
				info[field] = next[field];
			data = new JObject
			{
				["pyramid_level"] = level,
				["pyramid_level_next"] = info["pyramid_level_next"],
				["user_dokuro"] = info["user_dokuro"],
				["user_dokuro_before"] = dokuro,
				["user_dokuro_gold"] = info["user_dokuro_gold"],
				["user_dokuro_gold_before"] = info["user_dokuro_gold"],
				["user_dokuro_gold_free"] = info["user_dokuro_gold_free"],
				["user_dokuro_gold_charge"] = info["user_dokuro_gold_charge"],
				["user_warrior_max"] = info["user_warrior_max"],
				["user_prayer_max"] = info["user_prayer_max"],
				["user_party_max"] = info["user_party_max"],
				["pregnant_max"] = info["pregnant_max"],
				["uru_type"] = 0,
				["user_uru"] = 0,
				["user_uru_before"] = 0,
				["ticket_type"] = 0,
				["ticket_num"] = 0,
				["ticket_num_before"] = 0,
			};
			return Ok;
		}
	}
}
