namespace ValriNex
{
	using System;
	using UnityEngine;
	using Prirerex;

	public class EnemySpawnParam
	{
		public EnemySpawnParam()
		{
		}

		/// <summary>
		/// 出現座標
		/// </summary>
		public Vector2 spawnPosition
		{
			get;
			set;
		}

		/// <summary>
		/// 出現する敵のID
		/// </summary>
		public string spawnEnemyID
		{
			get;
			set;
		}

		/// <summary>
		/// 敵のレベル
		/// </summary>
		public int spawnEnemyLevel
		{
			get;
			set;
		}

		/// <summary>
		/// 出現地点のステージポインタ
		/// </summary>
		public StageWayPoint startStageWayPoint
		{
			get;
			set;
		}

		/// <summary>
		/// 移動範囲1のステージポインタ
		/// </summary>
		public StageWayPoint moveRange1
		{
			get;
			set;
		}

		/// <summary>
		/// 移動範囲2のステージポインタ
		/// </summary>
		public StageWayPoint moveRange2
		{
			get;
			set;
		}

		/// <summary>
		/// 引数の座標が、moveRange1-2までの範囲に入っているか調べる
		/// </summary>
		public bool InMoveRangePosition(Vector2 p)
		{
			// Only x is checked, so a 2D side view ignores height. The two range points may come
			// in either order. Both ends are inclusive, so with ranges at x=5 and x=2, x=2 and x=5
			// are both inside.
			float r1 = Math.Min(this.moveRange1.position.x, this.moveRange2.position.x);
			float r2 = Math.Max(this.moveRange1.position.x, this.moveRange2.position.x);
			return (r1 <= p.x) && (p.x <= r2);
		}
	}
}
