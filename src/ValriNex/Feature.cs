using UnityEngine;
using Prirerex;

namespace ValriNex{
	/// <summary>
	/// A trigger area on the stage that a figure's FeatureReceivers can enter. A WayGroup makes
	/// its features, sets itself as their wayGroup and lays them out through objectAnchor.
	/// </summary>
	[RequireComponent(typeof(BoxCollider2D))]
	public abstract class Feature : MonoBehaviour {

		private BoxCollider2D mBoxCollider2D;
		private ObjectAnchor mObjectAnchor;

		public abstract FeatureType GetFeatureType();

		public virtual void Awake(){
			// Features only sense; they never block a figure.
			boxCollider2D.isTrigger = true;
		}

		/// <summary>
		/// The way group that made this feature; null for one placed on its own.
		/// </summary>
		public WayGroup wayGroup{
			get; set;
		}

		public BoxCollider2D boxCollider2D{
			// Found on first use, since a way group may read it before this Awake has run.
			get{
				if(mBoxCollider2D == null){
					mBoxCollider2D = Util.AddComponentIfNotExist<BoxCollider2D>(gameObject);
				}
				return mBoxCollider2D;
			}
		}

		/// <summary>
		/// Fits this feature's box between anchor transforms; added on first use.
		/// </summary>
		public ObjectAnchor objectAnchor{
			get{
				if(mObjectAnchor == null){
					mObjectAnchor = Util.AddComponentIfNotExist<ObjectAnchor>(gameObject);
				}
				return mObjectAnchor;
			}
		}
	}
}
