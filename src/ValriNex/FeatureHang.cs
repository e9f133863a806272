using UnityEngine;
using Prirerex;

namespace ValriNex{
	/// <summary>
	/// One link of a hanging foothold (a vine) a figure can hang from by its head receiver. The
	/// links sit under a FeatureHangParent, which sets featureHangParent and turns hanging on/off.
	/// </summary>
	public class FeatureHang : Feature {

		public FeatureHang () {}

		public override void Awake ()
		{
			base.Awake ();
		}

		public override FeatureType GetFeatureType ()
		{
			return 	FeatureType.Hang;
		}

		/// <summary>
		/// Whether a figure may hang from this link now.
		/// </summary>
		public bool hangEnable{
			get; set;
		}

		public FeatureHangParent featureHangParent{
			get; set;
		}
	}
}
