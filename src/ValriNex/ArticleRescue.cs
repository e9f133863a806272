using UnityEngine;

namespace ValriNex{
	/// <summary>
	/// Rescue point. A fighter stuck for too long is moved here.
	/// </summary>
	public class ArticleRescue : Article {
		/// <summary>
		/// x of this point less x of pos; positive when the point is to the right.
		/// </summary>
		public float GetDiffx(Vector3 pos){
			return transform.position.x - pos.x;
		}

		/// <summary>
		/// Distance in x
		/// </summary>
		public float GetDistanceX(Vector3 pos){
			return Mathf.Abs(GetDiffx(pos));
		}
	}
}
