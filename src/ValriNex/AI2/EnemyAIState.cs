/*
 * Base class for every enemy AI state node. At construction it caches the owning EnemyAI along
 * with that AI's work, plug and serial, and it provides a lookup for another figure's pin within
 * this enemy's neighborhood.
 */
using System;
using Prirerex;

namespace ValriNex.AI2 {
	public class EnemyAIState : StateNode
	{
		public EnemyAIState(EnemyAI _ai) {
			enemyAI = _ai;
			work = enemyAI.enemyAIWork;
			enemyPlug = enemyAI.enemyPlug;
			enemySerial = enemyPlug.enemyInfo.serial;
		}
		public EnemyAI enemyAI { get; private set; }
		public EnemyPlug enemyPlug { get; private set; }
		public EnemyAIWork work { get; private set; }
		public int enemySerial { get; private set; }
	
		/// <summary>
		/// 移動点を取得 取得できない場合は null
		/// </summary>
		/// <returns>The for fighter.</returns>
		/// <param name="fighter">Fighter.</param>
		public WayPoint FigurePinInNeighborhood(FigurePlug plug) {
			// Returns null unless the plug is active, has a pin, and that pin lies in this enemy's
			// own neighborhood.
			if (   !plug.isActive
				|| plug.ai.work.wrkPinWayPoint == null 
				|| !work.wrkNeighborhood.Contains(plug.ai.work.wrkPinWayPoint))
			{
				return null;
			} else {
				return plug.ai.work.wrkPinWayPoint;
			}
		}
	}
}
