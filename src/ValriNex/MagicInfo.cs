/*
 * Holds a magic's ID, prefab name, active flag, target enemy and attack info. The copy constructor
 * deep-copies the target enemy and the attack info when present and leaves them null otherwise.
 */
using UnityEngine;

namespace ValriNex
{
	/// <summary>
	/// 魔法情報.
	/// </summary>
	public class MagicInfo
	{
		public MagicInfo()
		{
		}
		
		public MagicInfo(MagicInfo info)
		{
			magicID = info.magicID;
			prefabName = info.prefabName;
			isActive = info.isActive;

			// The target is cloned as a new EnemyInfo, so changing the copy's target does not
			// alter the source's enemy state.
			if (info.targetEnemyInfo != null)
			{
				targetEnemyInfo = new EnemyInfo(info.targetEnemyInfo);
			}
			else 
			{
				targetEnemyInfo = null;
			}

			if (info.attackInfo != null)
			{
				attackInfo = new AttackInfo(info.attackInfo);
			}
			else 
			{
				attackInfo = null;
			}
		}

		/// <summary>
		/// 魔法ID
		/// </summary>
		public string magicID{ get; set; }

		public string prefabName{ get; set; }
		
		/// <summary>
		/// 攻撃情報.
		/// </summary>
		public AttackInfo attackInfo{ get; set; }

		/// <summary>
		/// ターゲットになる敵の情報.
		/// </summary>
		public EnemyInfo targetEnemyInfo{ get; set; }

		/// <summary>
		/// アクティブ状態かどうか(生成銅の場合はtrue)
		/// </summary>
		public bool isActive{ get; set; }
	}
}
