/*
 * Shows a help menu dialog. create instantiates the prefab, and Show attaches it under a dialog
 * parent and wires the help button; the topic list and the back button are built only when that
 * button is tapped. Each topic becomes a HelpItemView clone in the GridScrollView and is stored in
 * _obj_list under its id. When an item is tapped it calls OnHelpSelect, which uses _obj_list to
 * find its HelpData and opens the matching detail dialog. Leaving through the back button runs
 * onReturn and then destroys the dialog.
 */
using UnityEngine;
using Prirerex;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Game
{
	[RequireComponent(typeof(Dialog))]
	public class HelpDialog : MonoBehaviour{

		private Dialog selfDialog;
		private DialogParent dialogParent;

		/// <summary>
		/// Invoked by OnBtnReturn before the dialog is destroyed; if it is left null, returning
		/// just closes the dialog.
		/// </summary>
		public Action onReturn;
		private GridScrollView tableScrollView;
		/// <summary>
		/// Maps HelpData.id to the list item object created for it. OnHelpSelect reads it, and the
		/// list setup clears it before refilling so the ids stay unique.
		/// </summary>
		private Dictionary<string, GameObject> _obj_list = new Dictionary<string, GameObject> ();

		void OnDestroy()
		{
		}

		void Awake () {
			selfDialog = Util.GetComponent <Dialog> (gameObject);
		}

		void OnBtnReturn () {
			if (onReturn != null) {
				onReturn ();
			}
			selfDialog.HideAndDestroy ();
		}
		public void EndDialog(){
			selfDialog.HideAndDestroy ();
		}

		bool IsActiveButtonGetAll(){
				return false;
		}


		/// <summary>
		/// If no parent is given, Show finds "UIEffectObject" under the active "UI Effect" object.
		/// It reuses that object's "DialogParent" child, or creates one at unit scale, and makes
		/// sure it carries a DialogParent component. The dialog then copies that parent's layer
		/// onto itself and all its children before showing.
		/// </summary>
		public void Show(DialogParent dialogparent=null){

			if (dialogparent == null) {
				GameObject Active = Util.FindActive ("UI Effect");
				GameObject uieffectRoot = Util.Find (Active, "UIEffectObject");
				GameObject dialogparentObj = Util.Find (uieffectRoot, "DialogParent", false);
				if (dialogparentObj == null) {
					dialogparentObj = new GameObject ("DialogParent");
					dialogparentObj.transform.parent = uieffectRoot.transform;
					dialogparentObj.transform.localScale = Vector3.one;
				}
				dialogparent = Util.AddComponentIfNotExist<DialogParent> (dialogparentObj);
			}

			Util.SetLayerRecursive (gameObject, dialogparent.gameObject.layer);

			// 親オブジェクトを有効に
			gameObject.SetActive (true);

			UIButton btn_help_UIButton = Util.FindAndGetComponent<UIButton> (this.gameObject, "UI0/Button/btn_help");
			GeneUtil.SetButtonScale (btn_help_UIButton);
			GeneUtil.SetButtonSe (btn_help_UIButton, GeneSound.SE.CANCEL);
			// Everything up to the end of this delegate runs only when btn_help is tapped: it
			// hides btn_help, reveals "UI", builds the list and wires btn_back.
			GeneUtil._EventDelegate.Set (btn_help_UIButton.onClick, delegate {

				Util.Find (this.gameObject, "UI0/Button/btn_help").SetActive(false);


			GameObject btn_UI = Util.Find (this.gameObject, "UI");
			btn_UI.SetActive(true);



			//リスト作成
			List<HelpData> list = new List<HelpData> ();

				HelpData data1 = new HelpData ();
				data1.id = "1";
				data1.title = "戦士の掟";
				data1.help_class_name = "HelpDetailCategory01";
				list.Add (data1);

				HelpData data2 = new HelpData ();
				data2.id = "2";
				data2.title = "祈り人育成のススメ";
				data2.help_class_name = "";
				list.Add (data2);

				HelpData data3 = new HelpData ();
				data3.id = "3";
				data3.title = "限界突破について";
				data3.help_class_name = "";
				list.Add (data3);


			//リストの設定
			tableScrollView = Util.FindAndAddComponentIfNotExist <GridScrollView> (this.gameObject, "UI/List");
			// Both are emptied before adding, because Dictionary.Add throws on a repeated id such
			// as "1" if this setup runs again.
			tableScrollView.Clear ();
			_obj_list.Clear ();

				foreach (HelpData param in list) {
					GameObject obj = CreateHelpItem (tableScrollView, param);
					tableScrollView.AddItem (obj);
					_obj_list.Add (param.id, obj);
				}

			UpdateView ();

			// Repositioning is deferred to a coroutine so the grid is laid out a frame after the
			// items are added.
			StartCoroutine(adjustScrollView());

				UIButton btn_back = Util.FindAndGetComponent<UIButton> (this.gameObject, "UI/Button/btn_back");
				GeneUtil.SetButtonScale (btn_back);
				GeneUtil.SetButtonSe (btn_back, GeneSound.SE.CANCEL);
				GeneUtil._EventDelegate.Set (btn_back.onClick, delegate {
					OnBtnReturn ();
				});



			});


			selfDialog.Show (dialogparent);
		}

		void UpdateView(){
		}

		/// <summary>
		/// Waits one frame, then repositions the grid items and refreshes the "UI/List" panel,
		/// adding a UIPanel there if none exists.
		/// </summary>
		IEnumerator adjustScrollView(){
			yield return null;
			tableScrollView.Reposition ();
			UIPanel panel = Util.FindAndAddComponentIfNotExist<UIPanel> (this.gameObject, "UI/List");
			panel.Refresh ();
		}

		GameObject CreateHelpItem(GridScrollView view, HelpData param = null){
			GameObject obj = view.CloneSourceItem();
			HelpItemView chara_view = obj.AddComponent<HelpItemView> ();
			chara_view.SetParam (this,param);

			// Turning the clone off and on again runs its disable and enable handlers after
			// SetParam has filled it.
			obj.gameObject.SetActive (false);
			obj.gameObject.SetActive (true);
			return obj;
		}





		/// <summary>
		/// 各ウィンドウのPOPUPコントロール
		/// </summary>
		public void OnHelpSelect(string _id){
			// The indexer throws for an id that is not in _obj_list. Only the class name
			// "HelpDetailCategory01" opens a detail dialog; topics "2" and "3" have an empty class
			// name, so tapping them does nothing.
			HelpItemView item = _obj_list[_id].GetComponent<HelpItemView> ();
			if (item.GetParam ().help_class_name == "HelpDetailCategory01") {
				HelpDetailCategory01 detail = HelpDetailCategory01.create ();
				detail.onReturn = () => {
				};
				detail.Show (dialogParent);
			}
		}


		private void OnDialogShowAnimationEnd() {

		}




		/// <summary>
		/// Loads "Help/HelpDialog" from resources and returns its HelpDialog; call Show on the
		/// result to display it.
		/// </summary>
		static public HelpDialog create() {
			GameObject obj = Util.ResourceInstantiate<GameObject> ("Help/HelpDialog");
			return Util.GetComponent<HelpDialog> (obj);
		}






	}










}
