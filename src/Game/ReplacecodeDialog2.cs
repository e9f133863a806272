/*
 * Shows a read-only dialog with a given code and the current user's unique name, and runs a
 * callback when OK is pressed. MakeDialog creates it from a prefab, then Show fills the fields and
 * opens it. Each input's change handler writes back the value stored by Show, so any edit is
 * undone. The notice label stays empty until the text table has loaded.
 */
using UnityEngine;
using Prirerex;

namespace Game
{
	//--------------------------
	public class ReplacecodeDialog2 : MonoBehaviour
	{
		private Dialog dialog;
		private UILabel uiLabel;
        private UILabel labelUserName;
		private UIButton buttonOK;
		private System.Action endAction;
		private UILabel uiNotice;
		private AssetHolder asset;
		private UIInput input;
		private UIInput input2;
		
		/// <summary>
		/// Values written by Show; the OnChange handlers restore the inputs from these, so both
		/// fields cannot be edited.
		/// </summary>
		private string _code;
		private string _uid;
		
	    //--------------------------
		private void Awake()
		{
			dialog = Util.GetComponent<Dialog>(gameObject, true);
			uiLabel = Util.FindAndGetComponent<UILabel>(gameObject, "code/Label", true);
			labelUserName = Util.FindAndGetComponent<UILabel>(gameObject,"UserName/labelUserName",true);	
			buttonOK = Util.FindAndGetComponent<UIButton>(gameObject, "btn_ok", true);
			GeneUtil._EventDelegate.Set(buttonOK.onClick, OnClickButtonOK);
			input = Util.GetComponent<UIInput>(uiLabel.gameObject,false);
			input2 = Util.GetComponent<UIInput>(labelUserName.gameObject,false);
			
			uiNotice = Util.FindAndGetComponent<UILabel>(gameObject, "label_common2", true);
			uiNotice.text = string.Empty;
			
			string path = "/Archive/Table/Etc/";
			string file = "ReplacecodeDialog";
			asset = AssetResource.MakeAssetHolder();
			asset.AddLoadAsset(path);
			// Loading is asynchronous, so the notice text appears some time after Awake, possibly
			// after Show.
			asset.StartLoadAsset(()=>{
				uiNotice.text = asset.GetString(path+file);
			});
		}

	    //--------------------------
		public void Show(Prirerex.DialogParent dlgparent, string code, System.Action end)
		{		
			endAction = end;
			Util.SetLayerRecursive(gameObject,dlgparent.gameObject.layer);
			
			uiLabel.text = code;
			labelUserName.text = WebAPI.user_unique_name;
			
			_code = code;
			_uid = WebAPI.user_unique_name;
			
			input.value = _code;
			input2.value = _uid;
			
			// Both inputs must already hold the stored values before these handlers start
			// restoring them.
			GeneUtil._EventDelegate.Set(input.onChange, OnChange1);
			GeneUtil._EventDelegate.Set(input2.onChange, OnChange2);
			
			dialog.Show(dlgparent);
		}
		
		//----
		void OnChange1()
		{
			// Any keystroke is replaced by the stored code, keeping the field selectable but
			// unchanged.
			input.value = _code;
		}
		
		//----
		void OnChange2()
		{
			input2.value = _uid;
		}
		
	    //--------------------------
		public void HideAndDestroy()
		{
			// Drops endAction without calling it, so closing from outside never runs the callback;
			// only OK does.
			dialog.HideAndDestroy();
			endAction = null;
		}

	    //--------------------------
		private void OnClickButtonOK()
		{
			dialog.HideAndDestroy();
			// Clearing after the call means a repeated click cannot run the callback twice.
			if( endAction != null ){
				endAction();
				endAction = null;
			}
		}

	    //--------------------------
		public static ReplacecodeDialog2 MakeDialog()
		{
			GameObject go = Util.ResourceInstantiate<GameObject>("Dialog/ReplacecodeDialog2", true);
			return Util.GetComponent<ReplacecodeDialog2>(go, true);
		}
	}
}
