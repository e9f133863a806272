/*
 * Dialog with two code fields: the first is limited to eight characters and the second to fifteen.
 * Both are upper-cased on every edit. OK is enabled only when both are exactly full, and it raises
 * onSubmit with both values. Back raises it with two nulls. Both change handlers recompute the
 * same enable rule, because either field can complete the pair. The notice text comes from the
 * ReplacecodeInputDialog table entry once it loads.
 */
using UnityEngine;
using Prirerex;

namespace Game
{
	//--------------------------
	public class ReplacecodeInputDialog2 : MonoBehaviour
	{
		/// <summary>
		/// Arguments are the first field's value and then the second's; Back sends null for both.
		/// </summary>
		public event System.Action<string,string> onSubmit;
		
		private Dialog dialog;
		private UIInput uiInput;
		private UIInput uiInput2;
		private UIButton buttonOK;
		private UIButton buttonBack;
		private UILabel uiNotice;
		private AssetHolder asset;
		
	    //--------------------------
		private void Awake()
		{
			dialog = Util.GetComponent<Dialog>(gameObject, true);
			uiInput = Util.FindAndGetComponent<UIInput>(gameObject, "code/Label", true);
			// The second field, limited to fifteen characters in OnChangeInput2.
			uiInput2 = Util.FindAndGetComponent<UIInput>(gameObject, "code2/Label",true);
			buttonOK = Util.FindAndGetComponent<UIButton>(gameObject, "btn_ok", true);
			buttonBack = Util.FindAndGetComponent<UIButton>(gameObject, "btn_return", true);
			GeneUtil._EventDelegate.Set(uiInput.onChange, OnChangeInput);
			GeneUtil._EventDelegate.Set(uiInput2.onChange,OnChangeInput2);
			GeneUtil._EventDelegate.Set(buttonOK.onClick, OnClickButtonOK);
			GeneUtil._EventDelegate.Set(buttonBack.onClick, OnClickButtonBack);
			
			uiNotice = Util.FindAndGetComponent<UILabel>(gameObject, "label_common2", true);
			uiNotice.text = string.Empty;
			
			string path = "/Archive/Table/Etc/";
			string file = "ReplacecodeInputDialog";
			asset = AssetResource.MakeAssetHolder();
			asset.AddLoadAsset(path);
			asset.StartLoadAsset(()=>{
				uiNotice.text = asset.GetString(path+file);
			});
		}

	    //--------------------------
		public void Show(DialogParent dlgparent)
		{
			// OKボタン無効化.
			buttonOK.SetState(UIButtonColor.State.Disabled, true);
			// OK starts disabled on each Show and is only re-enabled by the change handlers.
			buttonOK.isEnabled = false;
			
			Util.SetLayerRecursive(gameObject,dlgparent.gameObject.layer);
			dialog.Show(dlgparent);
		}
		
	    //--------------------------
		public void HideAndDestroy()
		{
			// Detaches listeners first so destroying the dialog cannot trigger a late submit.
			onSubmit = null;			
			dialog.HideAndDestroy();
		}

	    //--------------------------
		private void OnClickButtonOK()
		{
			// Only the first field is checked for emptiness here. The button's enabled state
			// already requires both fields to be full.
			if( !string.IsNullOrEmpty(uiInput.value) && onSubmit != null )
			{
				onSubmit(uiInput.value,uiInput2.value);
			}
		}
		//--------------------------
		private void OnClickButtonBack()
		{
			if( onSubmit != null )
			{
				onSubmit(null,null);
			}
		}
		
		//--------------------------
		private void OnChangeInput()
		{
			// 入力制限.
			if( uiInput.value.Length > 8 )
			{
				uiInput.value = uiInput.value.Substring(0,8);
			}
			uiInput.value = uiInput.value.ToUpper();
			
			// OKボタン有効化.
			buttonOK.isEnabled = (uiInput.value.Length == 8 && uiInput2.value.Length == 15);
		}
		
		//--------------------------
		private void OnChangeInput2()
		{
			// 入力制限.
			if( uiInput2.value.Length > 15 )
			{
				uiInput2.value = uiInput2.value.Substring(0,15);
			}
			uiInput2.value = uiInput2.value.ToUpper();
			
			// OKボタン有効化.
			buttonOK.isEnabled = (uiInput.value.Length == 8 && uiInput2.value.Length == 15);
		}
		
	    //--------------------------
		public static ReplacecodeInputDialog2 MakeDialog()
		{
			GameObject go = Util.ResourceInstantiate<GameObject>("Dialog/ReplacecodeInputDialog2", true);
			return Util.GetComponent<ReplacecodeInputDialog2>(go, true);
		}
	}
}
