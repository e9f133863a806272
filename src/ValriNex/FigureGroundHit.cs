using UnityEngine;
using Prirerex;

namespace ValriNex{
	/// <summary>
	/// The box a figure stands on the ground with (the "GroundHit" child).
	/// </summary>
	[RequireComponent(typeof(BoxCollider2D))]
	public class FigureGroundHit : MonoBehaviour {

		private BoxCollider2D mBoxCollider2D;

		public BoxCollider2D boxCollider2D{
			get{
				if(mBoxCollider2D == null){
					mBoxCollider2D = Util.GetComponent<BoxCollider2D>(gameObject, true);
				}
				return mBoxCollider2D;
			}
		}
	}
}
