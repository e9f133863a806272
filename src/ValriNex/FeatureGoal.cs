using UnityEngine;
using Prirerex;

namespace ValriNex{
	/// <summary>
	/// The goal area; a fighter whose receivers enter it has reached the goal.
	/// </summary>
	public class FeatureGoal : Feature {

		public FeatureGoal () {}

		public override void Awake ()
		{
			base.Awake ();
		}

		public override FeatureType GetFeatureType ()
		{
			return 	FeatureType.Goal;
		}
	}
}
