/*
 * Shows the full text of one announcement. SetParam must store the message before Show, which
 * reads it. Show clears a TableScrollView and fills it with clones of a source item: first a title
 * row, then one row per detail entry, either an image or text. Each clone keeps only the child it
 * needs by destroying the rest. Images load asynchronously and become tappable once loaded,
 * jumping according to jump_id. Layout is redone one frame later, and both the close button and
 * the background call OnBtnReturn.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Prirerex;

namespace Game
{
	[RequireComponent(typeof(Dialog))]
	public class NoticeDetailDialog : MonoBehaviour
	{
		private Dialog selfDialog;

		private DialogParent dialogParent;

		/// <summary>
		/// Optional callback, run before the dialog is hidden and destroyed.
		/// </summary>
		public Action onCancel;

		private TableScrollView tableScrollView;

		/// <summary>
		/// Stored by SetParam and read by Show; a null value makes Show fail on message_title.
		/// </summary>
		private WebAPIData.AnnounceMessageList _param;

		void OnDestroy()
		{
		}

		private void Awake()
		{
			this.selfDialog = Util.GetComponent<Dialog>(this.gameObject, true);
		}

		private void OnBtnReturn()
		{
			if (this.onCancel != null) {
				this.onCancel();
			}

			this.selfDialog.HideAndDestroy();
		}


		public void EndDialog()
		{
			this.selfDialog.HideAndDestroy();
		}

		private bool IsActiveButtonGetAll()
		{
			return false;
		}

		public void SetParam(
				WebAPIData.AnnounceMessageList param)
		{
			this._param = param;
		}

		public void Show(DialogParent dialogparent = null)
		{
			// 現在のシーンに配置されている先頭のダイアログの DialogParent
			// が存在しない場合の対処
			if (dialogparent == null) { 
				GameObject baseObj = Util.FindActive("UI Effect", true);
				GameObject dialogParent = Util.Find(baseObj, "UIEffectObject", true);
				GameObject Dialog = Util.Find(dialogParent, "DialogParent");
				if (Dialog == null) {
					Dialog = new GameObject ("DialogParent"); 
					Dialog.transform.parent = dialogParent.transform;
					Dialog.transform.localScale = Vector3.one;
				}
				dialogparent = Dialog.AddComponentIfNotExist<DialogParent>();
			}
			Util.SetLayerRecursive(this.gameObject, dialogparent.gameObject.layer);
			this.gameObject.SetActive(true);

			// ボタン
			UIButton btn_back = Util.FindAndGetComponent<UIButton>(this.gameObject, "UI/Button/btn_close", true);
			GeneUtil.SetButtonScale(btn_back);
			GeneUtil.SetButtonSe(btn_back, GeneSound.SE.CANCEL);
			GeneUtil._EventDelegate.Set(btn_back.onClick, () => {
				OnBtnReturn();
			});
			UIButton btn_BlackBG = Util.FindAndGetComponent<UIButton>(this.gameObject, "Base/BlackBG", true);
			// The background tap closes the dialog the same way the close button does.
			GeneUtil._EventDelegate.Set(btn_BlackBG.onClick, this.OnBtnReturn);
			GeneUtil.SetButtonSe(btn_BlackBG, GeneSound.SE.CANCEL);


			this.tableScrollView = Util.FindAndAddComponentIfNotExist<TableScrollView>(this.gameObject, "UI/Detail");
			// Cleared first so a reused view does not keep rows from a previous message.
			this.tableScrollView.Clear();
			
			GameObject item = this.tableScrollView.CloneSourceItem();
			Util.FindAndGetComponent<UILabelKinsokuText>(item, "label_title", true).text = this._param.message_title;
			// DestroyImmediate removes the unused children right away, unlike Destroy, which waits
			// until the end of the frame, so the row is added and laid out without them.
			DestroyImmediate(Util.Find(item, "image", true));
			DestroyImmediate(Util.Find(item, "label_details", true));
			this.tableScrollView.AddItem(item);

			foreach (var _details in this._param.message_detail_list)
			{
				item = this.tableScrollView.CloneSourceItem();
				// Per-iteration copy captured by the click handler below.
				var _data = _details;
				DestroyImmediate(Util.Find(item, "label_title", true));
				// Type 1 is an image, and message_detail then holds its URL. Any other type is
				// treated as text, and message_detail holds the text itself.
				if (_details.message_detail_type == 1)
				{//画像
					DestroyImmediate(Util.Find(item, "label_details", true));
					
					UITexture textue = Util.FindAndGetComponent<UITexture>(item, "image", true);
					// The height is set before loading, so the row keeps its size while the
					// texture is still arriving.
					textue.height = _data.message_image_height;
					GameObject imageItem = item;
					this.StartCoroutine(
						GeneUtil.coTextureLoad(
							_details.message_detail,
							(tex) =>
		          		{
							textue.mainTexture = tex;
							UIButton image = Util.FindAndGetComponent<UIButton>(imageItem, "image", true);
							GeneUtil.SetButtonSe(image, GeneSound.SE.SELECT);
							// The click handler is attached only in the load callback, so the
							// image is not clickable until its texture is set.
							GeneUtil._EventDelegate.Set(image.onClick, () => {
								if (_data.jump_id == 0)
								{//イベントなし
									return;
								}
								else if (_data.jump_id == 1)
								{//外部リンクへ移行
									Application.OpenURL(_data.jump_url);
								}
								else
								{
									// Any jump_id other than 0 or 1 is passed, with jump_url, to
									// GeneUtil.SceneJump.
									GeneUtil.SceneJump(_data.jump_id, _data.jump_url);
								}
							});
						})
					);
				}
				else
				{//文章
					DestroyImmediate(Util.Find(item, "image", true));
					UILabelKinsokuText label = Util.FindAndGetComponent<UILabelKinsokuText>(item, "label_details", true);
					label.text = _data.message_detail;
				}
				this.tableScrollView.AddItem(item);
			}

			// Runs a frame later so the rows added above are laid out before repositioning.
			this.StartCoroutine(adjustScrollView());

			
			this.selfDialog.Show(dialogparent);
		}

		IEnumerator adjustScrollView()
		{
			yield return null;
			this.tableScrollView.Reposition();
			UIPanel panel = Util.FindAndAddComponentIfNotExist<UIPanel>(this.gameObject, "UI/Detail");
			panel.Refresh();
		}

		public static NoticeDetailDialog create()
		{
			// Instantiates the detail prefab from Resources; call SetParam and then Show on the
			// result.
			GameObject prefab = Util.ResourceInstantiate<GameObject>("Dialog/NoticeDetailDialog", true);
			return Util.GetComponent<NoticeDetailDialog>(prefab, true);
		}
	}
}
