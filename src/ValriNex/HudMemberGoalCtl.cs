/*
 * In normal quests, shows the goal-member panel. Each fighter that enters the goal is added with a
 * goal-in animation. On result, the goal-in display ends only if at least one fighter reached the
 * goal. Other quest types hide the panel and skip the subscriptions, and End returns early for
 * them.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex
{
	/// <summary>
	/// メンバー・ゴールUIコントロール
	/// </summary>
	public class HudMemberGoalCtl : Ctl
	{
		HudGoalMember goalMember;

		public HudMemberGoalCtl()
		{
		}

		public override void Ready()
		{
			// goalMember is cached before the quest-type check, but only normal quests initialize
			// it and clear it in End.
			goalMember = Context.hud.goalMember;
			if(Logic.status.questType != QuestType.Normal){
				Context.hud.goalMember.gameObject.SetActive(false);
				return;
			}

			goalMember.gameObject.SetActive(true);
			goalMember.Initialize(Service.serviceAsset.characterDataMaker);
            
			Logic.logicEvent.onEnterGoal += OnEnterGoal;
			Logic.logicEvent.onResult += OnResult;
		}
		public override void Start()
		{
            if (Logic.status.questType != QuestType.Normal)
            {
                return;
            }
		}
		public override void End()
		{

            if (Logic.status.questType != QuestType.Normal)
            {
                return;
            }
			Logic.logicEvent.onEnterGoal -= OnEnterGoal;
			Logic.logicEvent.onResult -= OnResult;
			goalMember.Clear();
		}

		private void OnEnterGoal(FighterInfo fighter)
		{
			goalMember.AddFighter(fighter);
			goalMember.ShowGoalIn();
		}
		private void OnResult()
		{
			// 誰も到達していなかったら表示しないで終了
			if(Logic.status.GetGoalFighterCount() > 0){
				// 抜ける
				goalMember.EndGoalIn();
			}
		}
	}
}
