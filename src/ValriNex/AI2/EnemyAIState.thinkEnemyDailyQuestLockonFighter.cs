/*
 * Chooses a target fighter using the same steps as BossFighterWeight. It zeroes the neighborhood
 * weights and weighs each living fighter whose pin is in the neighborhood by 10 × (1 −
 * Slope.Grade(distance, 0, 30)). It then takes the heaviest fighter, but keeps the previous target
 * unless RandomRangeInt(0, 10) returns 0.
 */
using System.Collections.Generic;
using UnityEngine;
using Prirerex;

namespace ValriNex.AI2 {
	public class EnemyFighterDailyQuestWeight
	{
		public EnemyFighterDailyQuestWeight(EnemyAI enemyai) {
			work = enemyai.enemyAIWork;
			fighterWeight = new Dictionary<FighterPlug, float>();
		}
		
		public void UpdateState() {
			FighterPlug lastTargetFighter = targetFighter;
			targetFighter = null;
			
			fighterWeight.Clear();
			
			foreach(FigureNeighborhood.Info info in work.wrkNeighborhood) {
				info.enemyWeight = 0;
			}
			
			if (work.wrkPinWayPoint == null) {
				return;
			}
			
			UnityEngine.Vector2 enemyPosition = work.wrkPinWayPoint.position;
			// The grade range is fixed at 30 instead of coming from the action parameters.
			float maxWeightDistance = 30;
			foreach(FighterPlug fighter in PlugCtl.Get().fighterPlugSet) {
				if (!fighter.isAlive) {
					continue;
				}
				WayPoint fighterWayPoint = fighter.fighterAI.work.wrkPinWayPoint;
				if (fighterWayPoint == null) {
					continue;
				}
				
				FigureNeighborhood.Info info = work.wrkNeighborhood.GetInfo(fighterWayPoint);
				
				if (info == null) {
					continue;
				}
				
				float weight = (1 -Slope.Grade(info.fromPinDistance, 0, maxWeightDistance)) * 10f;
				
				fighterWeight[fighter] = weight;
				
				info.enemyWeight = weight;
			}
			
			FighterPlug maxFighter = null;
			foreach(KeyValuePair<FighterPlug, float> pair in fighterWeight) {
				// Strict comparison keeps the first fighter seen when weights are equal, and the
				// dictionary's enumeration order decides which fighter that is.
				if (maxFighter == null || pair.Value > fighterWeight[maxFighter]) {
					maxFighter = pair.Key;
				}
			}
			
			if (lastTargetFighter != null && fighterWeight.ContainsKey(lastTargetFighter) && ActionUtil.RandomRangeInt(0, 10) != 0) {
				maxFighter = lastTargetFighter;
			}
			
			targetFighter = maxFighter;
		}

		public FighterPlug targetFighter { get; private set; }
		private EnemyAIWork work;
		private Dictionary<FighterPlug, float> fighterWeight;
	}
}
