/*
 * Chooses a target fighter for a normal enemy and records each candidate's weight on its
 * neighborhood info. Candidates are living fighters whose pin is in the neighborhood, within
 * aiTargettingDistance of the enemy's pin and inside the enemy's spawn move range. Each weight is
 * 10 × (1 − Slope.Grade(distance, 0, aiTargettingDistance)), minus 3 for every other enemy already
 * locked onto that fighter. The heaviest candidate wins, but the previous target is kept unless
 * RandomRangeInt(0, 10) returns 0.
 */
using System.Collections.Generic;
using UnityEngine;
using Prirerex;

namespace ValriNex.AI2 {
	public class EnemyFighterWeight
	{
		public EnemyFighterWeight(EnemyAI enemyai) {
			work = enemyai.enemyAIWork;
			fighterWeight = new Dictionary<FighterPlug, float>();
		}
	
		public void UpdateState() {
			FighterPlug lastTargetFighter = targetFighter;
			targetFighter = null;
	
			fighterWeight.Clear();
	
			// The weights are reset before the early return below, so stale values never remain on
			// the neighborhood.
			foreach(FigureNeighborhood.Info info in work.wrkNeighborhood) {
				info.enemyWeight = 0;
			}
	
			if (work.wrkPinWayPoint == null) {
				return;
			}
	
			UnityEngine.Vector2 enemyPosition = work.wrkPinWayPoint.position;
			float maxWeightDistance = work.actionParamInfo.aiTargettingDistance;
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
	
				if (info.fromPinDistance > maxWeightDistance) {
					continue;
				}
	
				if (!work.enemyPlug.enemySpawnParam.InMoveRangePosition(fighterWayPoint.position)) {
					continue;
				}
	
				float weight = (1 -Slope.Grade(info.fromPinDistance, 0, maxWeightDistance)) * 10f;
				// Example: a fighter scoring 8 that two other enemies have locked onto ends at 2.
				weight -= LockedCount(fighter) * 3;
	
				fighterWeight[fighter] = weight;
	
				info.enemyWeight = weight;
			}
	
			FighterPlug maxFighter = null;
			foreach(KeyValuePair<FighterPlug, float> pair in fighterWeight) {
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
	
		/// <summary>
		/// Counts the enemies other than this one whose work has lockOnFighterPlug equal to the
		/// given fighter.
		/// </summary>
		private int LockedCount(FighterPlug fighter) {
			int _lockedCount = 0;
			foreach(EnemyPlug _enemyPlug in PlugCtl.Get().enemyPlugSet) {
				if (_enemyPlug == work.enemyPlug) {
					continue;
				}
	
				if (_enemyPlug.enemyAI.enemyAIWork.lockOnFighterPlug == fighter) {		// ロックオン済みの場合
					++_lockedCount;
	
					continue;
				}
			}
	
			return _lockedCount;
		}
	}
}
