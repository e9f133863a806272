/*
 * Runs a route search from each of several pins under a caller-supplied predicate and keeps the
 * shortest successful result. The class holds one AStarAlgorithm instance, which Clear resets.
 */
namespace ValriNex
{
	using System.Collections.Generic;
	using UnityEngine;
	using Prirerex;
	using System;

	/// <summary>
	/// 条件付き経路探索
	/// </summary>
	public class FunctionalPath
	{
		/// <summary>
		/// 条件を付けるための情報
		/// </summary>
		public class FunctionalInfo
		{
			public FunctionalInfo()
			{
			}
		}

		public FunctionalPath(StageWayGraph graph)
		{
			this.aStarAlgorighm = new AStarAlgorithm();
		}

		public void Clear()
		{
			this.aStarAlgorighm.Clear();
		}

		/// <summary>
		/// ウェイポイントから、目標地点までの移動時間が短くなる経路を選択して、最短ルートを返す
		/// </summary>
		public AStarResult Search(List<WayPin> pins1, Func<FunctionalInfo, AStarAlgorithm.Node, bool> predicate)
		{
			AStarResult ret = null;
			foreach(WayPin pin in pins1)
			{
				AStarResult res = this.Search(pin, predicate);
				// Null or failed results are ignored. Only a strictly shorter total distance
				// replaces the current best, so on ties the earlier pin wins.
				if(res != null && res.calcSuccess)
				{
                    // より短い経路なら、それを返す（条件付けられるため）
					if(ret == null || res.totalDistance < ret.totalDistance)
					{
						ret = res;
                    }
                }
            }
			// When no pin yields a successful route, including when pins1 is empty, a result built
			// from null is returned instead of null.
			if(ret == null)
			{
				return new AStarResult(null);
			}

			return ret;
		}

        public AStarResult Search(WayPin pin, Func<FunctionalInfo, AStarAlgorithm.Node, bool> predicate)
        {
            return null;
		}

		/*
		 * private
		 */

		private AStarAlgorithm aStarAlgorighm;
	}
}
