/*
 * Shows a pyramid balloon message. Show uses the given DialogParent or finds or creates one under
 * "UI Effect", copies its layer, turns a tap on the dialog into onSkip, and routes the balloon's
 * animation events either to close the dialog or to fire onEnd. SetMessageType activates one
 * message child.
 */
using UnityEngine;
using Prirerex;

namespace Game {
/// <summary>
/// ピラミッドのバルーン吹き出しダイアログ
/// </summary>
[RequireComponent(typeof(Dialog))]
public class PyramidBalloonDialog : MonoBehaviour
{
	Dialog selfDialog;
	DialogParent _dialogParent;

	/// <summary>
	/// メッセージが終了した時のコールバック
	/// </summary>
	public System.Action onEnd = null;

	/// <summary>
	/// スキップした時のコールバック
	/// </summary>
	public System.Action onSkip = null;

    /// <summary>
    /// 初期化
    /// </summary>
	void Awake()
	{
		selfDialog = Util.GetComponent<Dialog>(gameObject);
	}

	/// <summary>
	/// ダイアログを閉じる
	/// </summary>
	public void EndDialog()
	{
		selfDialog.HideAndDestroy();
	}

	/// <summary>
	/// スキップ時にコールバック実行してダイアログ閉じる
	/// </summary>
	public void SkipDialog()
	{
		// Only invokes onEnd. The dialog itself closes on the "PyramidBalloonEnd" animation event.
		if(onEnd != null){
			onEnd();
		}
	}
	
	void OnBtnReturn()
	{
		selfDialog.HideAndDestroy();
	}

	void OnDialogHideAnimationEnd()
	{
	}

	/// <summary>
	/// メッセージタイプを設定
	/// </summary>
	public void SetMessageType(int no)
	{
		// For example, 2 activates msgDedicate2, while 4 activates msgSacrifice1 instead of a
		// msgDedicate child.
		string path = string.Format ("Balloon/BalloonDetail/msgDedicate{0}", no);
		if (no == 4) {
			path = string.Format ("Balloon/BalloonDetail/msgSacrifice1");
		}
		Util.Find(gameObject, path, true).SetActive(true);
	}
	
	void AnimationEventRecv(string strTag)
	{
		if(strTag == "PyramidBalloonEnd")
		{
			OnBtnReturn ();
		}
		else if (strTag == "PyramidBalloonWaitEnd") {
			SkipDialog();
		}
	}

	/// <summary>
	/// 表示
	/// </summary>
	public void Show(DialogParent dialogparent = null)
	{
		// With no parent given, a "DialogParent" object is reused or created at unit scale under
		// UIEffectObject.
		if(dialogparent == null)
		{
			
            GameObject topLayer = Util.FindActive("UI Effect");
            GameObject objEffectObject  = Util.Find(topLayer         , "UIEffectObject");
			
			GameObject parent = Util.Find(objEffectObject, "DialogParent", false);
			if(parent == null){
				parent = new GameObject("DialogParent");
				parent.transform.parent = objEffectObject.transform;
				parent.transform.localScale = Vector3.one;
			}
			
			dialogparent = parent.AddComponentIfNotExist<DialogParent>();
		}
		
		// Applied recursively so every child ends up on the parent's layer.
		Util.SetLayerRecursive(
			gameObject,
			dialogparent.gameObject.layer
		);
		gameObject.SetActive(true);
		
		
		// A tap on the dialog root only invokes onSkip and does not close anything.
		UIEventListener blackBGListener = Util.AddComponentIfNotExist<UIEventListener>(gameObject);
		blackBGListener.onClick = (GameObject go)=>{
			if(onSkip != null){
				onSkip();
			}
		};
		

		// The handler is hooked on the "PyramidBalloon(Clone)" child before selfDialog.Show, so
		// events raised by the show animation reach AnimationEventRecv.
		AnimEvent animEvent = Util.FindAndGetComponent<AnimEvent>(gameObject, "PyramidBalloon(Clone)");
		animEvent.funcAnimEventRecv = new AnimEvent._AnimEventRecv(this.AnimationEventRecv);
		selfDialog.Show(dialogparent);
	}

    public static PyramidBalloonDialog create()
    {
		GameObject prefObj = Util.ResourceInstantiate<GameObject>("Dialog/PyramidBalloon");
        return Util.GetComponent<PyramidBalloonDialog>(prefObj);
    }
}

} //namespace Game
