/*
 * Feature that reports the WallSide type; side records which side of the wall it sits on, as set
 * in the inspector.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex{
	//壁を側面に持つことを示すフィーチャー
	public class FeatureWallSide : Feature {

		[Header("壁の右ならばR,壁の左側ならばL")]
		public Facing side;

		public FeatureWallSide () {}

		public override void Awake ()
		{
			base.Awake ();
		}

		public override FeatureType GetFeatureType ()
		{
			return 	FeatureType.WallSide;
		}
	}
}
