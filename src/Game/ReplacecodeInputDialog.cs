/*
 * Dialog for entering a twelve-character transfer code. Each edit cuts the input to twelve
 * characters and upper-cases it. OK is enabled only at exactly twelve characters, and it raises
 * onSubmit with the code. Back raises onSubmit with null, which listeners treat as cancel. The
 * notice label is filled from a text table once its asset loads.
 */
using UnityEngine;
using Prirerex;

namespace Game
{
	//--------------------------
	public class ReplacecodeInputDialog : MonoBehaviour
	{
		/// <summary>
		/// Receives the code from OK, or null from Back.
		/// </summary>
		public event System.Action<string> onSubmit;
		
		private Dialog dialog;
		private UIInput uiInput;
		private UIButton buttonOK;
		private UIButton buttonBack;
		private UILabel uiNotice;
		private AssetHolder asset;
		
	    //--------------------------
		private void Awake()
		{
			dialog = Util.GetComponent<Dialog>(gameObject, true);
			uiInput = Util.FindAndGetComponent<UIInput>(gameObject, "code/Label", true);
			buttonOK = Util.FindAndGetComponent<UIButton>(gameObject, "btn_ok", true);
			buttonBack = Util.FindAndGetComponent<UIButton>(gameObject, "btn_return", true);
			GeneUtil._EventDelegate.Set(uiInput.onChange, OnChangeInput);
			GeneUtil._EventDelegate.Set(buttonOK.onClick, OnClickButtonOK);
			GeneUtil._EventDelegate.Set(buttonBack.onClick, OnClickButtonBack);
			
			uiNotice = Util.FindAndGetComponent<UILabel>(gameObject, "label_common2", true);
			uiNotice.text = string.Empty;
			
			string path = "/Archive/Table/Etc/";
			string file = "ReplacecodeDialog";
			asset = AssetResource.MakeAssetHolder();
			asset.AddLoadAsset(path);
			asset.StartLoadAsset(()=>{
				// Asynchronous; the notice stays empty until the asset holder finishes loading.
				uiNotice.text = asset.GetString(path+file);
			});
		}

	    //--------------------------
		public void Show(DialogParent dlgparent)
		{
			// OKボタン無効化.
			buttonOK.SetState(UIButtonColor.State.Disabled, true);
			// OK starts disabled every time the dialog is shown; only OnChangeInput turns it back
			// on.
			buttonOK.isEnabled = false;
			
			Util.SetLayerRecursive(gameObject,dlgparent.gameObject.layer);
			dialog.Show(dlgparent);
		}
		
	    //--------------------------
		public void HideAndDestroy()
		{
			// Listeners are removed before destruction, so no submit can reach a controller that
			// has already cleaned up.
			onSubmit = null;			
			dialog.HideAndDestroy();
		}

	    //--------------------------
		private void OnClickButtonOK()
		{
			// The button is normally enabled only at twelve characters; this check also rejects an
			// empty value.
			if( !string.IsNullOrEmpty(uiInput.value) && onSubmit != null )
			{
				onSubmit(uiInput.value);
			}
		}
		//--------------------------
		private void OnClickButtonBack()
		{
			if( onSubmit != null )
			{
				onSubmit(null);
			}
		}
		
		//--------------------------
		private void OnChangeInput()
		{
			// 入力制限.
			if( uiInput.value.Length > 12 )
			{
				uiInput.value = uiInput.value.Substring(0,12);
			}
			uiInput.value = uiInput.value.ToUpper();
			
			// OKボタン有効化.
			buttonOK.isEnabled = (uiInput.value.Length == 12);
		}

	    //--------------------------
		public static ReplacecodeInputDialog MakeDialog()
		{
			GameObject go = Util.ResourceInstantiate<GameObject>("Dialog/ReplacecodeInputDialog", true);
			return Util.GetComponent<ReplacecodeInputDialog>(go, true);
		}
	}
}
