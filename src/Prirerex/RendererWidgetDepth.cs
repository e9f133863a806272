/*
 * Ties a Renderer's render queue to the draw call its UIDummySprite belongs to, so the renderer
 * sorts among widgets by widget depth. Before each render, the draw call's queue is copied into a
 * RendererRenderQueue, which is added if missing.
 */
using UnityEngine;

namespace Prirerex
{
	[RequireComponent(typeof(UIDummySprite))]
	public class RendererWidgetDepth : MonoBehaviour 
	{
		RendererRenderQueue		mRenderQueue;
		UIDummySprite			mDummySprite;
		
		void Awake () 
		{
		}

		#region Properties
		public int widgetDepth{
			get { return dummySprite.depth; }
			set { dummySprite.depth = value; }
		}
		#endregion

		/// <summary>
		/// Until the sprite has a draw call, the renderer keeps whatever queue it already had.
		/// </summary>
		void OnWillRenderObject()
		{
			if (dummySprite.drawCall != null) {
				rendererRenderQueue.renderQueue = dummySprite.drawCall.renderQueue;
			}
		}

		#region Property
		RendererRenderQueue rendererRenderQueue
		{
			get{
				if (mRenderQueue == null) {
					mRenderQueue = Prirerex.Util.AddComponentIfNotExist<RendererRenderQueue>(gameObject);
				}
				return mRenderQueue;
			}
		}

		UIDummySprite dummySprite {
			get{
				if(mDummySprite == null){
					mDummySprite = Prirerex.Util.AddComponentIfNotExist<UIDummySprite>(gameObject);
				}
				return mDummySprite;
			}
		}
		#endregion

	}
}
