/*
 * Feature that reports the Water type; it has no trigger handling and adds nothing to the base
 * Awake.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex{
	/// <summary>
	/// 水に浸かっていることを示すフィーチャー
	/// いろいろ鑑みて結局void Triggerは使わない（重くなる）
	/// </summary>
	public class FeatureWater : Feature {

		public FeatureWater () {}

		public override void Awake ()
		{
			base.Awake ();
		}

		public override FeatureType GetFeatureType ()
		{
			return 	FeatureType.Water;
		}
	}
}
