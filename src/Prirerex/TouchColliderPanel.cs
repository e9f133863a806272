using System;
using UnityEngine;

namespace Prirerex
{
	/// <summary>
	/// A panel with a full-screen collider: it blocks touches to the UI below and calls onClick when touched.
	/// </summary>
	public class TouchColliderPanel : MonoBehaviour
	{
		/// <summary>
		/// A size well beyond the screen.
		/// </summary>
		const float ColliderSize = 10000f;

		/// <summary>
		/// When touched.
		/// </summary>
		public event Action onClick;

		/// <summary>
		/// Makes one under parent, with a panel at depth.
		/// </summary>
		public static TouchColliderPanel Make(GameObject parent, int depth)
		{
			GameObject go = new GameObject(typeof(TouchColliderPanel).Name);
			Util.AddChildIdentity(parent, go);
			go.layer = parent.layer;

			UIPanel panel = go.AddComponent<UIPanel>();
			panel.depth = depth;

			BoxCollider collider = go.AddComponent<BoxCollider>();
			collider.size = new Vector3(ColliderSize, ColliderSize, 0f);

			return go.AddComponent<TouchColliderPanel>();
		}

		/// <summary>
		/// Sent by NGUI.
		/// </summary>
		void OnClick()
		{
			if(onClick != null){
				onClick();
			}
		}
	}
}
