/*
 * Dialog that shows a code in a label with an OK button. Awake finds its parts, wires OK and loads
 * a notice text asynchronously. Show sets the code and the end action and opens the dialog. OK
 * hides the dialog and runs the action once, while HideAndDestroy hides it without running the
 * action.
 */
using Prirerex;
using System;
using UnityEngine;



namespace Game
{
	public class ReplacecodeDialog : MonoBehaviour
	{
		private Prirerex.Dialog			dialog;
		private UILabel				uiLabel;
		private UIButton			buttonOK;

		private System.Action		endAction = null;

		UILabel						uiNotice;
			AssetHolder				asset;


		private void Awake()
		{

			this.dialog = Util.GetComponent<Prirerex.Dialog>(this.gameObject, true);
			
			this.uiLabel = Util.FindAndGetComponent<UILabel>(this.gameObject,"code/Label",true);
			this.buttonOK = Util.FindAndGetComponent<UIButton>(this.gameObject, "btn_ok",true);
			
			GeneUtil._EventDelegate.Set(this.buttonOK.onClick,this.OnClickButtonOK);

			uiNotice = Util.FindAndGetComponent<UILabel>(this.gameObject,"label_common2",true);
			// The notice stays blank until the text table loads, so no leftover prefab text shows.
			uiNotice.text = string.Empty;

			//	共通テキストから取ってくる
			string	path	= "/Archive/Table/Etc/";
			string	file	= "ReplacecodeDialog";
			asset	= AssetResource.MakeAssetHolder();
			asset.AddLoadAsset(path);
			asset.StartLoadAsset(()=>{
				uiNotice.text	= asset.GetString( path + file );
			});
		}

		public	void Show(DialogParent dlgparent, string code, System.Action end)
		{
			this.endAction = end;

			// Puts the dialog and all its children on the parent's layer so they render along with
			// it.
			Prirerex.Util.SetLayerRecursive(this.gameObject, dlgparent.gameObject.layer);

			this.uiLabel.text = code;

			this.dialog.Show(dlgparent);

		}

		public	void HideAndDestroy()
		{
			this.dialog.HideAndDestroy();

			// Dropping the action keeps a later OK click from firing it.
			this.endAction = null;
		}


			void OnClickButtonOK()
		{
			this.dialog.HideAndDestroy();
			
			if(this.endAction != null)
			{
				this.endAction();
				this.endAction = null;
			}
		}
				

		/// <summary>
		/// ダイアログを作る.
		/// </summary>
		/// <returns></returns>
		public static ReplacecodeDialog MakeDialog()
		{
			// Instantiates the prefab from Resources and returns its ReplacecodeDialog component.
			var go = Util.ResourceInstantiate<GameObject>("Dialog/ReplacecodeDialog" ,true);

			var ret = Util.GetComponent<ReplacecodeDialog>(go,true);

			return ret;
		}

	}
}
