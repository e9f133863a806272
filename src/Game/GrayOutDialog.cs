/*
 * Wraps a Prirerex.Dialog that carries a sprite named Black and a slide animation. MakeDialog
 * creates it from a prefab, Show puts it under a DialogParent, SetAlpha sets that sprite's
 * opacity, and HideAndDestroy closes it.
 */
using UnityEngine;

namespace Game
{
	/// <summary>
	/// Guarantees that the Prirerex.Dialog fetched in Awake is present on the object.
	/// </summary>
	[RequireComponent(typeof(Prirerex.Dialog))]
	public class GrayOutDialog : MonoBehaviour
	{
		public Prirerex.DialogSlideAnim dialogSlideAnim { get; private set; }

		//! メンバー変数
		Prirerex.Dialog dialog;
		UISprite uiSprite;


		//---------------------------------------------------
		/// <summary>
		/// #1 初期化
		/// </summary>
		void Awake()
		{
			dialog = Prirerex.Util.GetComponent<Prirerex.Dialog>(this.gameObject, true);
			uiSprite = Prirerex.Util.FindAndGetComponent<UISprite>(this.gameObject, "Black", true);
			dialogSlideAnim = Prirerex.Util.GetComponent<Prirerex.DialogSlideAnim>(this.gameObject, true);
		}

		//---------------------------------------------------
		/// <summary>
		/// 表示
		/// </summary>
		public void Show(Prirerex.DialogParent dialogparent)
		{
			// Copies the parent's layer onto every child first, so the dialog renders on the same
			// layer as its parent.
			Prirerex.Util.SetLayerRecursive(this.gameObject, dialogparent.gameObject.layer);
			dialog.Show(dialogparent);
		}

		//---------------------------------------------------
		public void SetAlpha(float alpha)
		{
			// alpha is passed straight through; NGUI widgets use 0 for invisible and 1 for opaque.
			uiSprite.alpha = alpha;
		}

		//---------------------------------------------------
		/// <summary>
		/// ダイアログを閉じて消す
		/// </summary>
		public void HideAndDestroy()
		{
			dialog.HideAndDestroy();
		}


		//--------------------------------------------------------
		// GrayOutDialog
		//--------------------------------------------------------
		public static GrayOutDialog MakeDialog()
		{
			GameObject prefab = Prirerex.Util.ResourceInstantiate<GameObject>("UI/Dialog/GrayOutDialog", true);
			return Prirerex.Util.GetComponent<GrayOutDialog>(prefab, true);
		}
	}
}
