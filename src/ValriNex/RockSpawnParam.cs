namespace ValriNex
{
	using UnityEngine;
	using Prirerex;

    public class RockSpawnParam
    {
		public RockSpawnParam()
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
		/// 出現するRockのID
		/// </summary>
		public string rockID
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
		/// 移動速度
		/// </summary>
		public Vector2 velocity
		{
			get;
			set;
		}

		/// <summary>
		/// 回転速度(角速度)
		/// </summary>
		public float angularVelocity
		{
			get;
			set;
		}

		/// <summary>
		/// 停止する速度の閾値(これ以下の速度で移動しているなら止まる)
		/// </summary>
		public float stopThresholdSpeed
		{
			// Speeds at or below this value count as stopped.
			get;
			set;
		}

        public override string ToString()
        {
            // Shows only the ID and the spawn position.
            return string.Format("[rockID:{0} spawnPosition:{1}]", this.rockID, this.spawnPosition);
        }
	}
}
