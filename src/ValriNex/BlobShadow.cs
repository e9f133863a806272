using UnityEngine;
using Prirerex;

namespace ValriNex{
	/// <summary>
	/// The round shadow of a figure (the "Shadow" child). Each frame it is put on the ground below
	/// the figure's body and gets smaller the higher the body is; with no ground in reach it is
	/// hidden.
	/// </summary>
	public class BlobShadow : MonoBehaviour {

		[Header("地面を探す最大距離")]
		public float maxDistance = 5.0f;

		private Figure figure;
		private Renderer[] renderers;
		private Vector3 baseScale;

		void Awake(){
			figure = Util.GetComponentInParent<Figure>(gameObject, true);
			renderers = GetComponentsInChildren<Renderer>(true);
			baseScale = transform.localScale;
		}

		void LateUpdate(){
			Vector2 from = figure.bodyPosition;
			RaycastHit2D hit = Physics2D.Raycast(from, -Vector2.up, maxDistance, 1 << ActionLayer.actionGroundLayer);
			bool show = (bool)hit;

			foreach(Renderer r in renderers){
				r.enabled = show;
			}
			if(!show){
				return;
			}

			transform.position = new Vector3(hit.point.x, hit.point.y, transform.position.z);
			// Full size on the ground, shrinking to nothing at maxDistance.
			transform.localScale = baseScale * (1.0f - hit.distance / maxDistance);
		}
	}
}
