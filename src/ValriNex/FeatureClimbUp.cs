using UnityEngine;
using Prirerex;

namespace ValriNex{
	/// <summary>
	/// The strip at the top of a wall where a clinging figure climbs up.
	/// </summary>
	public class FeatureClimbUp : Feature {

		public FeatureClimbUp () {}

		public override void Awake ()
		{
			base.Awake ();
		}

		public override FeatureType GetFeatureType ()
		{
			return 	FeatureType.WallClimbUp;
		}
	}
}
