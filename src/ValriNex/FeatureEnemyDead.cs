using UnityEngine;
using Prirerex;

namespace ValriNex{
	/// <summary>
	/// An area where an enemy that enters it dies (EnemyFigure hands it to its EnemyPlug).
	/// </summary>
	public class FeatureEnemyDead : Feature {

		public FeatureEnemyDead () {}

		public override void Awake ()
		{
			base.Awake ();
		}

		public override FeatureType GetFeatureType ()
		{
			return 	FeatureType.EnemyDead;
		}
	}
}
