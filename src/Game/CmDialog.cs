/*
 * Shows one advertisement image at a time, with a page counter, a Next or OK button and a check
 * toggle whose state is saved to PlayerPrefs. SetParamAndShow loads the image from a URL and only
 * then stores the page values and calls Show. Next and OK both run end, which saves or clears
 * "CmCheck" and closes the dialog, before invoking onNext with the check state or onClose.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Security;
using Prirerex;
using GeneDB;

#pragma warning disable 618

namespace Game {
	[RequireComponent(typeof(Dialog))]
	public class CmDialog : MonoBehaviour {

		void OnDestroy () {
		}
		
		private Dialog selfDialog;
		private DialogParent dialogParent;

		/// <summary>
		/// Receives the check state after end has already saved it.
		/// </summary>
		public Action<bool> onNext;
		public Action 	onClose;

		/// <summary>
		/// Flipped by the check button; decides what end writes.
		/// </summary>
		private bool bCheck;
		private int index;
		private int max_index;

		void Awake() {
			selfDialog = Util.GetComponent<Dialog>(gameObject);
		}

		/// <summary>
		/// When checked, saves the current time as DateTime.ToBinary text followed by every
		/// announce_advertise_id, so ids 3 and 7 give the time text then ",3,7". When unchecked,
		/// saves an empty string. The dialog closes either way.
		/// </summary>
		private void end() {
			if( bCheck ) {
				string str = GameData.GetNow().ToBinary().ToString();
				List<WebAPIData.AnnounceAdvertiseList> list = WebAPI._AnnounceAdvertiseData.advertise_list;
				foreach( WebAPIData.AnnounceAdvertiseList d in list ) {
					str += "," + d.announce_advertise_id.ToString();
				}
				PlayerPrefs.SetString( "CmCheck", str );
			} else {
				PlayerPrefs.SetString( "CmCheck", string.Empty );
			}
            selfDialog.HideAndDestroy();
        }
		
		private void OnBtnNext() {
			end();
			if( onNext != null ) {
				onNext( bCheck );
			}
		}

		private void OnBtnReturn() {
			end();
			if( onClose != null )
				onClose();
		}

		/// <summary>
		/// Closes without writing CmCheck or calling either callback.
		/// </summary>
		public void EndDialog() {
			selfDialog.HideAndDestroy();
		}

		private bool IsActiveButtonGetAll() {
			return false;
		}
		
		/// <summary>
		/// index, max_index and bCheck are set only inside the texture-load callback, so nothing is
		/// shown and no button is wired until the image has loaded.
		/// </summary>
		public void SetParamAndShow(string strURL,
		                       int _index,
		                       int _max_index,
		                       bool _bCheck,
		                       DialogParent dialogparent = null ) {
			UITexture texItem     = Util.FindAndGetComponent<UITexture>(this.gameObject, "frame/CmImage");	
			StartCoroutine(GeneUtil.coTextureLoad(strURL, (tex) => {
				texItem.mainTexture = tex;
				index = _index;
				max_index = _max_index;
				bCheck = _bCheck;
				Show(dialogparent);
			}));

		}
		
		public void Show(DialogParent dialogparent = null) {
			// With no parent given, finds or creates a DialogParent under UI
			// Effect/UIEffectObject.
			if (dialogparent == null) {
				GameObject objUiEffect = Util.FindActive("UI Effect");
				GameObject objEffectObject = Util.Find(objUiEffect, "UIEffectObject");
				GameObject objDialogParent = Util.Find(objEffectObject, "DialogParent", false);

				if (objDialogParent == null) {
					objDialogParent = new GameObject("DialogParent");
					objDialogParent.transform.parent = objEffectObject.transform;
					objDialogParent.transform.localScale = Vector3.one;
				}
				dialogparent = Util.AddComponentIfNotExist<DialogParent>(objDialogParent);
			}
			Util.SetLayerRecursive(this.gameObject, dialogparent.gameObject.layer);		

			gameObject.SetActive(true);
			// Next shows while pages remain and OK shows on the last page: index 2 of 3 shows
			// Next, and 3 of 3 shows OK.
			Util.Find(gameObject, "Buttons/ButtonNext").SetActive( index < max_index ? true : false );	
			UIButton btn_next     = Util.FindAndGetComponent<UIButton>(gameObject, "Buttons/ButtonNext");
			GeneUtil.SetButtonScale(btn_next);
			GeneUtil.SetButtonSe(btn_next, GeneSound.SE.OK);
			GeneUtil._EventDelegate.Set(btn_next.onClick, () => OnBtnNext());
			
			Util.Find(gameObject, "Buttons/ButtonOK").SetActive( index < max_index ? false : true );	
			UIButton btn_return   = Util.FindAndGetComponent<UIButton>(gameObject, "Buttons/ButtonOK");
			GeneUtil.SetButtonScale(btn_return);
			GeneUtil.SetButtonSe(btn_return, GeneSound.SE.CANCEL);
			GeneUtil._EventDelegate.Set(btn_return.onClick, () => OnBtnReturn());
			
			UIButton btn_check    = Util.FindAndGetComponent<UIButton>(gameObject, "Buttons/ButtonCheck");
			GeneUtil.SetButtonScale(btn_check);
			GeneUtil.SetButtonSe(btn_check, GeneSound.SE.OK);
			GeneUtil._EventDelegate.Set(btn_check.onClick, () => {
				bool on = true;
				// XOR with true flips the flag on each press.
				bCheck = (bCheck ^ on);
				Util.Find(gameObject, "Buttons/ButtonCheck/checkmark").SetActive( bCheck );
			});

			UILabel lb_cnt = Util.FindAndGetComponent<UILabel>(this.gameObject, "Buttons/cnt");	
			// The counter reads index/max_index, such as 2/3.
			lb_cnt.text = string.Format("{0}/{1}",index, max_index);
			Util.Find(gameObject, "Buttons/ButtonCheck/checkmark").SetActive( bCheck );
			selfDialog.Show(dialogparent);
		}
		
		void OnDialogShowAnimationEnd() {		
		}

		public static CmDialog create() {
			// Uses GetComponent rather than adding the component, so the prefab must already carry
			// CmDialog.
			GameObject dialogObj = Util.ResourceInstantiate<GameObject>("UI/Dialog/CmDialog");
			return Util.GetComponent<CmDialog>(dialogObj);
		}
	}
}
