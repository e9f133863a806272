/*
 * Chooses the fighter a boss should target. UpdateState zeroes the neighborhood weights. For each
 * living fighter whose pin is in the boss's neighborhood, it stores 10 × (1 − Slope.Grade(distance
 * from pin, 0, 30)) both in a dictionary and on that neighborhood info. It then picks the heaviest
 * fighter. ThinkBossAIState calls this on every tick and reads targetFighter.
 */
using System.Collections.Generic;
using UnityEngine;
using Prirerex;

namespace ValriNex.AI2 {
	public class BossFighterWeight
	{
		public BossFighterWeight(EnemyAI enemyai) {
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
			
			// Without a pin, targetFighter stays null, and ThinkBossAIState then falls back to
			// wandering while the game is running.
			if (work.wrkPinWayPoint == null) {
				return;
			}
			
			UnityEngine.Vector2 enemyPosition = work.wrkPinWayPoint.position;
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
				if (maxFighter == null || pair.Value > fighterWeight[maxFighter]) {
					maxFighter = pair.Key;
				}
			}
			
			// The previous target is kept whenever it still has a weight and RandomRangeInt(0, 10)
			// does not return 0, so a switch to a heavier fighter happens only occasionally.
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
