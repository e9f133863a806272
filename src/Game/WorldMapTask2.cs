using System.Collections.Generic;
using UnityEngine;
using Prirerex;
using ValriNex;

namespace Game
{
	/// <summary>
	/// Task that loads the world map scene additively, routes its home, return and party events to
	/// sibling tasks through the fade task, and starts a quest through the loading task.
	/// </summary>
	public class WorldMapTask2 : TaskNode
	{
		private WorldMapStage2 worldMapStage;

		public override void OnReady(TaskTransitionInfo info)
		{
			Log.Info("WorldMapTask OnReady");
			Root.Get().SceneLoad<WorldMapStage2>(Root.SceneType.worldmap2, OnSceneLoadEnd, SceneLoader.LoadType.Additive);
		}

		private void OnSceneLoadEnd(WorldMapStage2 stage)
		{
			worldMapStage = stage;
			worldMapStage.onHome += OnHome;
			worldMapStage.onReturn += OnReturn;
			worldMapStage.onPartySet += OnPartySet;
			worldMapStage.onQuestStart += OnQuestStart;
			// The task is ready only once the quest and event lists have arrived.
			worldMapStage.WebLoad(() => { ReadyEnd(); });
		}

		public override void OnSwitched(TaskTransitionInfo info)
		{
			worldMapStage.OnStart();
		}

		public override void OnExit(TaskTransitionInfo info)
		{
			Object.Destroy(worldMapStage.gameObject);
			worldMapStage = null;
		}

		private void OnHome()
		{
			GameData.ResetReturnTask();
			GetSibling<FadeTask>(true).SetCurrentTo(GetSibling<HomeTask>(true));
		}

		/// <summary>
		/// A stored return task is used once; otherwise the map returns home.
		/// </summary>
		private void OnReturn()
		{
			TaskNode task = GameData.GetReturnTask(this);
			if (task != null)
			{
				GameData.ResetReturnTask(this);
				GetSibling<FadeTask>(true).SetCurrentTo(task);
				return;
			}
			if (GameData.param.ContainsKey("return_menu"))
			{
				GameData.param["return_menu"] = "@" + GameData.param["return_menu"];
			}
			GetSibling<FadeTask>(true).SetCurrentTo(GetSibling<HomeTask>(true));
		}

		/// <summary>
		/// Party set comes back here through the "worldmap_return" param the stage stored before
		/// this call.
		/// </summary>
		private void OnPartySet()
		{
			GetSibling<FadeTask>(true).SetCurrentTo(GetSibling<PartySetTask2>(true));
		}

		/// <summary>
		/// Starts the quest on the server with the selected party, builds the battle data from the
		/// answer and moves to the battle through the loading task; the battle returns here.
		/// </summary>
		private void OnQuestStart(MasterQuestData.RowData quest)
		{
			UserData user = UserData.userData;
			WebAPIData.PartyList party = user.partyList[user.selectSlot];
			WebAPI api = new WebAPI();
			api.QuestStart(quest.master_event_id, quest.master_event_quest_id, quest.master_quest_id, party.party_id);
			api.RequestAllEnd(() => {
				ActionPartDataMaker maker = new ActionPartDataMaker();
				maker.Initialize(() => {
					ActionPartTask partTask = GetSibling<ActionPartTask>(true);
					SetQuestData(maker, partTask, quest, WebAPI._QuestStartData);
					partTask.nextTask = this;
					// The "@" mark lets the map reopen the quest's info when the battle returns here.
					if (GameData.param.ContainsKey("worldmap_return"))
					{
						GameData.param["worldmap_return"] = "@" + GameData.param["worldmap_return"];
					}
					partTask.gameEndReport = (GameResult result, System.Action end) => { QuestEndReport(maker, result, end); };
					GetSibling<LoadingTask>(true).SetCurrentTo(partTask);
				});
			});
		}

		private void SetQuestData(ActionPartDataMaker maker, ActionPartTask partTask, MasterQuestData.RowData quest, WebAPIResponse.QuestStartData data)
		{
			StageInfo stageinfo = maker.MakeStageInfo((uint)quest.master_quest_id);
			PartyInfo partyinfo = new PartyInfo();
			partyinfo.partyID = UserData.userData.selectSlot.ToString();
			// Fighters come in party slot order, each with the prayers the server lists for it.
			List<WebAPIData.QuestWarriorList> warriors = new List<WebAPIData.QuestWarriorList>(data.quest_warrior_list);
			warriors.Sort((a, b) => a.party_slot.CompareTo(b.party_slot));
			FighterPlace[] places = new FighterPlace[] { FighterPlace.First, FighterPlace.Second, FighterPlace.Third };
			for (int i = 0; i < warriors.Count; i++)
			{
				// The fighter takes the values the server started the quest with; the shared fields
				// of the quest row fill a warrior row.
				WebAPIData.WarriorList warrior = JsonUtil.ToObject<WebAPIData.WarriorList>(JsonUtil.ToJson(warriors[i]));
				FighterInfo fighter = maker.MakeFighterInfo(places[i], warrior);
				foreach (WebAPIData.QuestPrayerList p in data.quest_prayer_list)
				{
					if (p.user_warriors_id != warriors[i].user_warriors_id)
					{
						continue;
					}
					GameData.PrayerParam prayer = GameData.GetPrayerParam(p.user_prayers_id);
					fighter.prayerInfoList.Add(maker.MakePrayerInfo(stageinfo, fighter.serial, p.master_prayer_id, prayer.param));
				}
				partyinfo.fighterInfoList.Add(fighter);
			}
			List<PrayerInfo> candidates = new List<PrayerInfo>();
			foreach (WebAPIData.PrayerCandidateList c in data.candidate_list)
			{
				candidates.Add(maker.MakeCandidatePrayerInfo(c));
			}
			partTask.stageInfo = stageinfo;
			partTask.partyInfo = partyinfo;
			partTask.bossHP = data.quest_boss_hp;
			partTask.bossMaxHP = data.quest_boss_hp_max;
			partTask.bossRank = quest.quest_level;
			partTask.bossFightCount = quest.quest_boss_challenge_num;
			// The server sends the drop rate in percent.
			partTask.prayerDropRate = data.quest_prayer_drop_rate / 100f;
			partTask.prayerCandidateList = candidates;
		}
	
		/// <summary>
		/// Reports the end of the quest to the server; the result gets the user's uru and skull
		/// totals from the answer, and the part before this quest as its start score.
		/// </summary>
		private void QuestEndReport(ActionPartDataMaker maker, GameResult result, System.Action end)
		{
			UruSkullScore score = result.stageScore.uruSkullScore;
			List<WebAPIData.PrayerGetList> prayers = new List<WebAPIData.PrayerGetList>();
			foreach (PrayerInfo p in result.resultReward.GetDropPrayerInfoList())
			{
				WebAPIData.PrayerGetList one = new WebAPIData.PrayerGetList();
				one.candidate_id = p.candidateID;
				prayers.Add(one);
			}
			List<FighterInfo> fighters = result.afterFighterInfoList;
			WebAPI api = new WebAPI();
			api.QuestEnd(result.resultReason == ResultReason.Retreat ? 1 : 0, result.afterBossHP, (int)result.clearRank, (int)result.progressTime,
				FighterHP(fighters, 0), FighterHP(fighters, 1), FighterHP(fighters, 2),
				score.GetUruScore(MatterType.Sky), score.GetUruScore(MatterType.Wind), score.GetUruScore(MatterType.Fire), score.GetUruScore(MatterType.Water),
				score.skullScore, prayers.Count, prayers);
			api.RequestAllEnd(() => {
				WebAPIResponse.QuestEndData data = WebAPI._QuestEndData;
				UruSkullScore total = maker.MakeUruSkullScore(data.user_uru1, data.user_uru2, data.user_uru3, data.user_uru4, data.user_dokuro);
				UruSkullScore start = new UruSkullScore(total);
				foreach (MatterType type in new MatterType[] { MatterType.Sky, MatterType.Wind, MatterType.Fire, MatterType.Water })
				{
					start.SetUruScore(type, total.GetUruScore(type) - score.GetUruScore(type));
				}
				start.skullScore = total.skullScore - score.skullScore;
				result.resultReward.SetStartUruSkullScore(start);
				result.resultReward.SetTotalUruSkullScore(total);
				// The end action must always run, or the end of the game is never reported.
				end();
			});
		}

		static int FighterHP(List<FighterInfo> fighters, int index)
		{
			return index < fighters.Count ? fighters[index].hp : 0;
		}
	}
}
