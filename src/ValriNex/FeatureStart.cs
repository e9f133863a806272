/*
 * Feature that reports the Start type for a stage starting point; Awake only defers to the base
 * class.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex{
	/// <summary>
	/// ステージ開始点に用いる
	/// </summary>
	public class FeatureStart : Feature {

		public FeatureStart (){}

		public override void Awake ()
		{
			base.Awake ();
		}

		public override FeatureType GetFeatureType ()
		{
			return 	FeatureType.Start;
		}
	}
}
