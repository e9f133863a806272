/*
 * Notice shown after a wrong transfer code, with an OK button and an inquiry button. OK closes the
 * dialog and runs the optional end action once. Inquiry hands the dialog's parent to
 * GeneUtil.Inqurify and leaves the dialog open. HideAndDestroy closes it without running the end
 * action.
 */
using UnityEngine;
using Prirerex;

namespace Game
{
	//--------------------------
	public class ReplacecodeInputNGDialog : MonoBehaviour
	{
		private Dialog dialog;
		private UIButton buttonOK;
	    private UIButton buttonInquiry;
		private System.Action endAction;
		
	    //--------------------------
		private void Awake()
		{
			dialog = Util.GetComponent<Dialog>(gameObject, true);
			buttonOK = Util.FindAndGetComponent<UIButton>(gameObject, "btn_ok", true);
	        buttonInquiry = Util.FindAndGetComponent<UIButton>(gameObject, "btn_inquiry", true);
			GeneUtil._EventDelegate.Set(buttonOK.onClick, OnClickButtonOK);
			GeneUtil._EventDelegate.Set(buttonInquiry.onClick,OnClickButtonInquiry);
		}

	    //--------------------------
		public void Show(DialogParent dlgparent, System.Action endaction)
		{		
			endAction = endaction;
			Util.SetLayerRecursive(gameObject,dlgparent.gameObject.layer);
			dialog.Show(dlgparent);
		}
		
	    //--------------------------
		public void HideAndDestroy()
		{
			// Clearing first means external closing never runs the callback.
			endAction = null;
			dialog.HideAndDestroy();
		}

	    //--------------------------
		private void OnClickButtonOK()
		{
			dialog.HideAndDestroy();
			if( endAction != null ){
				// The action is copied and the field cleared before the call, so re-entering this
				// handler cannot run it twice.
				var ea = endAction;
				endAction = null;
				ea();
			}
		}

	    //--------------------------
		private void OnClickButtonInquiry()
		{
			GeneUtil.Inqurify(dialog.dialogParent);
		}
		
	    //--------------------------
		public static ReplacecodeInputNGDialog MakeDialog()
		{
			GameObject go = Util.ResourceInstantiate<GameObject>("Dialog/ReplacecodeInputNGDialog", true);
			return Util.GetComponent<ReplacecodeInputNGDialog>(go, true);
		}
	}
}
