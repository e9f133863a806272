/*
 * In play mode, copies the color and final alpha of the attached UIDummySprite into a named color
 * property of the Renderer's material on every frame, so a plain mesh follows the widget's tint
 * and fade.
 */
using UnityEngine;

namespace Prirerex
{
	[RequireComponent(typeof(UIDummySprite))]
	public class RendererWidgetColor : MonoBehaviour 
	{
		public enum UpdateMode
		{
			All,
			AlphaOnly,
		}

		#region Variables
		public string				mPropertyName;
		public UpdateMode			mUpdateMode;

		UIDummySprite				mDummySprite;
		Renderer					mRenderer;
		#endregion

		void Update()
		{
			UpdateRendererColor();
		}

		#region Methods
		void UpdateRendererColor()
		{
			// Nothing is written when no property name is set, no Renderer is found, or the game
			// is not playing.
			if (string.IsNullOrEmpty (mPropertyName) || targetRenderer == null || dummySprite == null || !Application.isPlaying) {
				return;
			}

			Color setting_col;

			if(mUpdateMode == UpdateMode.All){
				setting_col = dummySprite.color;
				setting_col.a = dummySprite.finalAlpha;
			}
			else if(mUpdateMode == UpdateMode.AlphaOnly){
				setting_col = targetRenderer.material.GetColor(mPropertyName);
				setting_col.a = dummySprite.finalAlpha;
			}
			else {
				setting_col = Color.white;
			}

			targetRenderer.material.SetColor(mPropertyName, setting_col);
		}
		#endregion

		#region Property

		/// <summary>
		/// Adds a UIDummySprite on first access if none exists, then caches it.
		/// </summary>
		public UIDummySprite dummySprite {
			get{
				if(mDummySprite == null){
					mDummySprite = Prirerex.Util.AddComponentIfNotExist<UIDummySprite>(gameObject);
				}
				return mDummySprite;
			}
		}

		public Renderer	targetRenderer{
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
