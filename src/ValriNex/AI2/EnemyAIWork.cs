using UnityEngine;
using Prirerex;

namespace ValriNex.AI2 {
	//================================================================================
	/// <summary>
	/// 敵AI用イベント用パラメータ
	/// </summary>
	public class EnemyAIWork : AIWork
	{
		public EnemyAIWork(EnemyPlug plug, StageWayGraph stgraph) : base(plug, stgraph) {
			enemyPlug = plug;
			enemySerial = plug.enemyInfo.serial;
			// Starts false; the normal approach state sets it after the first range-based attack,
			// which turns on the random interval attacks.
			attackIntervalEnabled = false;
		}
		public override void UpdateWorkSub ()
		{
		}

		/// <summary>
		/// 攻撃間隔有効
		/// </summary>
		/// <value><c>true</c> if attack interval enabled; otherwise, <c>false</c>.</value>
		public bool attackIntervalEnabled { get; set; }
	
		/// <summary>
		/// ロックオンしている戦士
		/// </summary>
		public FighterPlug lockOnFighterPlug { get; set; }
		/// <summary>
		/// 敵プラグ
		/// </summary>
		/// <value>The enemy plug.</value>
		public EnemyPlug enemyPlug { get; set; }
		public int enemySerial { get; private set; }

		/// <summary>
		/// ロックオンしている戦士の移動点 ロックオンしていない場合は null
		/// </summary>
		/// <value>The lock on fighter pin.</value>
		public WayPoint lockOnFighterPin {
			get {
				if (lockOnFighterPlug == null || !lockOnFighterPlug.isAlive) {
					Log.Warning("ロックオンしている戦士のpinを取得できない");
					return null;
				} else {
					return lockOnFighterPlug.ai.work.wrkPinWayPoint;
				}
			}
		}
	}
}
