/*
 * Usage policy dialog instantiated from a resource prefab: Show puts the text in a scrollable
 * label under the given parent, and the agree button hides it and calls the end callback once.
 */
namespace Game
{
	public class UserPolicyDialog : UnityEngine.MonoBehaviour
	{
		private Prirerex.Dialog dialog;
		private MultiPanelLabel multiPanelLabel;
		private UIScrollView uiScrollView;
		private UIButton buttonAgree;
		private System.Action endAction;
		
		void Awake()
		{
			dialog = Prirerex.Util.GetComponent<Prirerex.Dialog>(gameObject, true);
			uiScrollView = Prirerex.Util.FindAndGetComponent<UIScrollView>(gameObject, "Text", true);
			multiPanelLabel = Prirerex.Util.FindAndGetComponent<MultiPanelLabel>(gameObject, "Text", true);
			buttonAgree = Prirerex.Util.FindAndGetComponent<UIButton>(gameObject, "btn_agree", true);
			
			GeneUtil._EventDelegate.Set(buttonAgree.onClick, OnClickButtonAgree);
		}
		
		public void Show(Prirerex.DialogParent dlgparent, string text, System.Action end)
		{
			endAction = end;
			// The dialog takes the parent's layer before showing, and the scroll view is reset for
			// the new text.
			Prirerex.Util.SetLayerRecursive(gameObject, dlgparent.gameObject.layer);
			multiPanelLabel.text = text;
			uiScrollView.ResetPosition();
			dialog.Show(dlgparent);
		}
		
		public void HideAndDestroy()
		{
			dialog.HideAndDestroy();
			// Dropping the callback means a dialog closed this way never reports agreement.
			endAction = null;
		}
		
		void OnClickButtonAgree()
		{
			dialog.HideAndDestroy();
			if (endAction != null)
			{
				endAction();
				endAction = null;
			}
		}
		
		public static UserPolicyDialog MakeDialog()
		{
			UnityEngine.GameObject go = Prirerex.Util.ResourceInstantiate<UnityEngine.GameObject>("Dialog/UserPolicyDialog");
			return Prirerex.Util.GetComponent<UserPolicyDialog>(go);
		}
	}
}
