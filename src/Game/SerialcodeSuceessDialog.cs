/*
 * Reports a redeemed serial code. All content comes from the static
 * WebAPI._ExecuteCampaignCodeData, so the dialog must be shown after that response is filled. Show
 * puts the campaign name in one label and builds one line per present, looking up each name by
 * item type. It then wires the OK button to run onClose and destroy the dialog.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using Prirerex;

namespace Game
{
	[RequireComponent(typeof(Dialog))]
	public class SerialcodeSuceessDialog : MonoBehaviour {
		private Dialog selfDialog;
		private DialogParent dialogParent;
		public Action onClose = null;
		
		void OnDestroy()
		{
		}
		
		void Awake()
		{
			selfDialog = Util.GetComponent<Dialog>(gameObject,true);
		}
		
		private void OnBtnReturn()
		{
			if (onClose != null) {
				onClose();
			}
			
			selfDialog.HideAndDestroy();
		}
		
		/// <summary>
		/// Closes the dialog without running onClose.
		/// </summary>
		public void EndDialog()
		{
			selfDialog.HideAndDestroy();
		}
		
		private bool IsActiveButtonGetAll()
		{
			return false;
		}
		
		public void Show(DialogParent dialogparent = null)
		{
			// Uses the same default-parent lookup as the other dialogs: it finds or creates a
			// DialogParent under UIEffectObject.
			if (dialogparent == null) {
				GameObject uiObject = Util.FindActive("UI Effect");
				GameObject effectObject = Util.Find(uiObject, "UIEffectObject");
				GameObject parentObject = Util.Find(effectObject, "DialogParent", false);
				if (parentObject == null) {
					parentObject = new GameObject("DialogParent");
					parentObject.transform.parent = effectObject.transform;
					parentObject.transform.localScale = Vector3.one;
				}
				dialogparent = Util.AddComponentIfNotExist<DialogParent>(parentObject);
			}
			Util.SetLayerRecursive(gameObject, dialogparent.gameObject.layer);
			gameObject.SetActive(true);
			
			UIButton btnReturn = Util.FindAndGetComponent<UIButton>(gameObject, "base_m/btn_ok", true);
			GeneUtil.SetButtonScale(btnReturn);
			GeneUtil.SetButtonSe(btnReturn, GeneSound.SE.OK);
			GeneUtil._EventDelegate.Set(btnReturn.onClick, delegate() { OnBtnReturn(); });
			
			// キャンペーン名
			UILabel campaignlabel = Util.FindAndGetComponent<UILabel>(gameObject, "base_m/label_CampaignName", true);
			campaignlabel.text = WebAPI._ExecuteCampaignCodeData.campaign_name;

			// 報酬内容
			string contentstring = string.Empty;
			// Each line reads name×count個. Prayers (type 2) and memory pieces (type 6) take their
			// names from their master tables, and every other type goes through
			// GameData.getItemName.
			foreach( WebAPIData.PresentList presentlist in WebAPI._ExecuteCampaignCodeData.present_list )
			{
				string addstr = string.Empty;
				// 祈り
				if(presentlist.item_type == 2)
				{
					WebAPIData.MasterPrayerList masterlist = GeneDB.MasterPrayer.ByPrayerID(presentlist.item_id);
					addstr = string.Format("{0}×{1}個",masterlist.prayer_name, presentlist.item_num);
				}
				// メモリーピース
				else if(presentlist.item_type == 6)
				{
					WebAPIData.MasterMemoryPieceList masterlist = GeneDB.MasterMemoryPiece.ByMemoryPieceType(presentlist.item_id);
					addstr = string.Format("{0}×{1}個",masterlist.memory_piece_name, presentlist.item_num);
				}
				// リソース
				else
				{
					string itemname = GameData.getItemName(presentlist.item_type,presentlist.item_id);					
					addstr = string.Format("{0}×{1}個",itemname, presentlist.item_num);
				}
				
				// A newline goes only between entries, so two presents give A×3個, a line break,
				// then B×1個, with no trailing break. An empty present list leaves the label blank.
				if(contentstring == string.Empty){
					contentstring += addstr;
				}else{
					contentstring +=  "\n" + addstr;
				}
			}
			UILabel contentlabel = Util.FindAndGetComponent<UILabel>(gameObject, "base_m/Detail/label_text", true);
			contentlabel.text = contentstring;
			
			selfDialog.Show(dialogparent);
		}
		
		private void OnDialogShowAnimationEnd()
		{
		}
		
		public static SerialcodeSuceessDialog create()
		{
			GameObject prefab = Util.ResourceInstantiate<GameObject>("Dialog/SerialcodeSuccessDialog");
			return Util.GetComponent<SerialcodeSuceessDialog>(prefab);
		}
	}
}
