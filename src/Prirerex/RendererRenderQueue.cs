/*
 * Keeps a render queue value serialized on the object and pushes it to its Renderer's material on
 * Awake and on every change, but only in play mode; in the editor the value is only stored.
 */
using UnityEngine;

namespace Prirerex
{
	[AddComponentMenu ("Talvevio/RendererRenderQueue")]
	public class RendererRenderQueue : MonoBehaviour 
	{
		#region Variables
		Renderer				mRenderer;

		[SerializeField]
		[HideInInspector]
		int						mRenderQueue;
		#endregion
		
		void Awake()
		{
			if(Application.isPlaying){
				if(targetRenderer != null){
					if(targetRenderer.material != null){
						targetRenderer.material.renderQueue = mRenderQueue;
					}
				}
			}
		}

		/// <summary>
		/// An unchanged value is not reapplied. Renderer.material gives the renderer its own
		/// material instance, so the shared material is not altered.
		/// </summary>
		public int renderQueue
		{
			get{ return mRenderQueue; }
			set{ 
				if(mRenderQueue != value){
					mRenderQueue = value;

					if(Application.isPlaying){
						if(targetRenderer != null){
							if(targetRenderer.material != null){
								targetRenderer.material.renderQueue = value;
							}
						}
					}
				}
			}
		}

		#region Property
		/// <summary>
		/// Looked up on first use and cached; if the cached reference becomes null, it is looked up
		/// again.
		/// </summary>
		Renderer targetRenderer {
			get{
				if(mRenderer == null){
					mRenderer = Prirerex.Util.GetComponent<Renderer>(gameObject, false);
				}
				return mRenderer;
			}
		}
		#endregion

	}
}
