using UnityEngine;
using Prirerex;

namespace ValriNex{
	/// <summary>
	/// The part of a wall a figure can cling to.
	/// </summary>
	public class FeatureCling : Feature {

		public FeatureCling () {}

		public override void Awake ()
		{
			base.Awake ();
		}

		public override FeatureType GetFeatureType ()
		{
			return 	FeatureType.WallCling;
		}
	}
}
