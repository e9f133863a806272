/*
 * Asks the player to leave a review and offers close and inquiry buttons. Show attaches to the
 * given DialogParent or, when none is passed, finds or creates one under "UI
 * Effect/UIEffectObject", then wires the three buttons. Close fires onClose. The review button
 * sends a request and, only when it ends, opens the review URL and fires onOK. Both close paths
 * run their callback before HideAndDestroy.
 */
using UnityEngine;
using Prirerex;

namespace Game
{
	[RequireComponent(typeof(Dialog))]
	public class ReviewDialog : MonoBehaviour
	{
		Dialog selfDialog;
		DialogParent dialogParent;

		/// <summary>
		/// Invoked by OnBtnOK after the review request completes and the URL has been opened.
		/// </summary>
		public System.Action onOK;
		public System.Action onClose;

		#region initialize

		void OnDestroy()
		{
		}

		void Awake()
		{
			selfDialog = Util.GetComponent<Dialog>(gameObject);
		}

		void OnBtnOK()
		{
			if (onOK != null) {
				onOK.Invoke();
			}

			selfDialog.HideAndDestroy();
		}

		void OnBtnReturn()
		{
			if (onClose != null) {
				onClose.Invoke();
			}
			
			selfDialog.HideAndDestroy();
		}

		/// <summary>
		/// Closes without invoking either callback.
		/// </summary>
		public void EndDialog()
		{
			selfDialog.HideAndDestroy();
		}
		#endregion
		#region Gets

		bool IsActiveButtonGetAll()
		{
			return false;
		}
		#endregion

		void Otoiawase(){
			
			string mailto_address = GeneUtil.GetUrlList(100); //アドレスリストが100番であることを仮定
			string mail_subject = "問い合わせ";
			string mail_body = "ここに問い合わせ内容を書いてください\n";
			string CarriageReturn = "\n";
			
			// Puts the user's unique name on the first line of the body, above the prompt text.
			mail_body = "user_unique_name:" + WebAPI.user_unique_name + CarriageReturn + mail_body;
			
			mail_subject = WWW.EscapeURL (mail_subject).Replace("+","%20");
			
			mail_body = WWW.EscapeURL (mail_body).Replace("+","%20");
			
			Application.OpenURL ("mailto:" + mailto_address + "?subject=" + mail_subject + "&body=" + mail_body);
		}

		void OnDialogShowAnimationEnd()
		{
		}

		public void Show(DialogParent dialogparent = null)
		{
			if( dialogparent == null ){
				GameObject ui_effect = Util.FindActive("UI Effect");
				GameObject efo = Util.Find(ui_effect, "UIEffectObject");
				// Passing false lets the lookup return null; a missing parent is then created once
				// with unit scale and reused afterwards.
				GameObject dp = Util.Find(efo, "DialogParent", false);
				if (dp == null) {
					dp = new GameObject("DialogParent");
					dp.transform.parent = efo.transform;
					dp.transform.localScale = Vector3.one;
				}
				dialogparent = Util.AddComponentIfNotExist<DialogParent>(dp);
			}
			// Puts the dialog on the parent's layer so it renders with it.
			Util.SetLayerRecursive(this.gameObject, dialogparent.gameObject.layer);

			gameObject.SetActive(true);
			
			var button_close = Util.FindAndGetComponent<UIButton>(gameObject, "Buttons/ButtonClose");
			GeneUtil.SetButtonScale(button_close);
			GeneUtil.SetButtonSe(button_close, GeneSound.SE.CANCEL, false);
			GeneUtil._EventDelegate.Set(
				button_close.onClick,
				() => {
					this.OnBtnReturn();
				});
			
			var button_review = Util.FindAndGetComponent<UIButton>(gameObject, "Buttons/ButtonReview");
			GeneUtil.SetButtonScale(button_review);
			GeneUtil.SetButtonSe(button_review, GeneSound.SE.OK, false);
			GeneUtil._EventDelegate.Set(
				button_review.onClick,
				() => {
					var webAPI = new WebAPI();
					
					{
						webAPI.ExecuteAchievementReview();
						
						// The URL opens only after the request has ended; OnBtnOK then runs onOK
						// and destroys the dialog.
						webAPI.RequestAllEnd(() => {
							Application.OpenURL( GeneUtil.GetReviewURL() ); //このタイミングで開く
							OnBtnOK();
						});
					}
				});
			
			var button_retry = Util.FindAndGetComponent<UIButton>(gameObject, "Buttons/ButtonRetry");
			GeneUtil.SetButtonScale(button_retry);
			GeneUtil.SetButtonSe(button_retry, GeneSound.SE.OK, false);
			GeneUtil._EventDelegate.Set(
				button_retry.onClick,
				() => {
					GeneUtil.Inqurify(null);
				});
			
			// Show後に
			selfDialog.Show(dialogparent);
		}
		//---------------------------------
		#region factory functions

		public static ReviewDialog create()
		{
			GameObject dialog_prefab = Util.ResourceInstantiate<GameObject>("UI/Dialog/ReviewDialog");
			// This factory does not add the component, so the prefab must already carry
			// ReviewDialog.
			return Util.GetComponent<ReviewDialog>(dialog_prefab);
		}
		#endregion
		//---------------------------------
		#region edit function
		#endregion
	}
}
