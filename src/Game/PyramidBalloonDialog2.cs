/*
 * Sets up the same pyramid balloon dialog, but once its show animation ends it pages through
 * message_list on a typewriter label. Each tap either completes the line being typed or clears it
 * and advances to the next one. After the last message the dialog closes.
 */
using UnityEngine;
using Prirerex;

namespace Game {
/// <summary>
/// ピラミッドのバルーン吹き出しダイアログ
/// </summary>
[RequireComponent(typeof(Dialog))]
public class PyramidBalloonDialog2 : MonoBehaviour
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
    /// Shown in order by NextMessage; message_cnt is the index of the next message to show.
    /// </summary>
    string[] message_list = new string[]{
		"てすとメッセージ１です",
		"てすとメッセージ２です\nてすとメッセージ２です",
		"てすとメッセージ３ですてすとメッセージ３です\nてすとメッセージ３ですてすとメッセージ３です\nてすとメッセージ３ですてすとメッセージ３です"

    };//テスト用

	int message_cnt = 0;//テスト用
	/// <summary>
	/// Assigned in Initialize only after the first message has started, and called by OnNextButton
	/// to advance.
	/// </summary>
	System.Action onNextMessage = null;
	System.Action onEndMessage = null;

	TypewriterLabel typewriterLabel;
	GameObject nextIndicator;
	UIButton buttonNext;
	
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
		if(onEnd != null){
			onEnd();
		}
	}
	
	void OnBtnReturn()
	{
		selfDialog.HideAndDestroy();
	}

    /// <summary>
    /// 表示終了時にゲームスタートなどを呼ぶ
    /// </summary>
	void OnDialogShowAnimationEnd()
	{

		// Running Initialize here rather than in Show delays the first message until the show
		// animation is over.
		Initialize();
	}

	void OnDialogHideAnimationEnd()
	{
	}

	/// <summary>
	/// メッセージタイプを設定
	/// </summary>
	public void SetMessageType(int no)
	{

		string path = string.Format ("Balloon/BalloonDetail/msgDedicate{0}", no);
		if (no == 4) {
			path = string.Format ("Balloon/BalloonDetail/msgSacrifice1");
		}
		Util.Find(gameObject, path, true).SetActive(true);

	}

	// 初期化
	void Initialize()
	{
		// The label is left-aligned and the next indicator starts hidden. The root button stays
		// disabled until SetLabelMessage enables it.
		typewriterLabel = Util.FindAndAddComponentIfNotExist<TypewriterLabel>(gameObject, "msgCommon");
        typewriterLabel.GetComponent<UILabel>().alignment = NGUIText.Alignment.Left;
		nextIndicator = Util.Find(gameObject, "NextIndicator",true);
		nextIndicator.SetActive(false);

		buttonNext = Util.AddComponentIfNotExist<UIButton>(gameObject);
		GeneUtil._EventDelegate.Set( buttonNext.onClick, ()=>{ OnNextButton(); } );
		buttonNext.isEnabled = false;
		// The first message is shown directly, before onNextMessage exists, and later messages go
		// through that callback.
		NextMessage();
		onNextMessage = ()=>{
			NextMessage();
		};
	}

	/// <summary>
	/// With three messages, calls at counts 0, 1 and 2 show messages 1 to 3, and the fourth call
	/// closes the dialog.
	/// </summary>
	void NextMessage()
	{
		if (message_cnt < message_list.Length) {
			SetLabelMessage(message_list[message_cnt++], ()=>{
			});
		} else {
			EndDialog ();
			return;
		}
	}
	
	/// <summary>
	/// While text is still typing, a tap reveals the full line and shows the indicator. Otherwise
	/// the tap disables the button, hides the indicator, clears the label and advances.
	/// </summary>
	void OnNextButton()
	{
		if(typewriterLabel.nowTyping){
			FadeSetActive.Get(nextIndicator).SetActive( true );
			typewriterLabel.ShowSkip();
			if(onEndMessage != null){
				onEndMessage();
			}
		}else{

			buttonNext.isEnabled = false;
			FadeSetActive.Get(nextIndicator).SetActive( false );
			typewriterLabel.Show(string.Empty, false, null);

			
			if(onNextMessage != null){
				onNextMessage();
			}
		}
	}

	/// <summary>
	/// Enables the tap button and starts typing the text. The next indicator fades in when typing
	/// completes.
	/// </summary>
	void SetLabelMessage(string text, System.Action end)
	{
		buttonNext.isEnabled = true;
		typewriterLabel.gameObject.SetActive(true);
		typewriterLabel.Show(
			text,
			true, ()=>{
				FadeSetActive.Get(nextIndicator).SetActive( true );
			}
		);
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
		// Unlike PyramidBalloonDialog, the chosen parent is stored here.
		_dialogParent = dialogparent;
		
		Util.SetLayerRecursive(
			gameObject,
			dialogparent.gameObject.layer
		);
		gameObject.SetActive(true);
		
		
		UIEventListener blackBGListener = Util.AddComponentIfNotExist<UIEventListener>(gameObject);
		blackBGListener.onClick = (GameObject go)=>{
			if(onSkip != null){
				onSkip();
			}
		};
		
		// The AnimEvent is taken from the dialog root itself rather than from a named child.
		AnimEvent animEvent = Util.GetComponent<AnimEvent>(gameObject);
		animEvent.funcAnimEventRecv = new AnimEvent._AnimEventRecv(this.AnimationEventRecv);
		selfDialog.Show(dialogparent);
	}

    public static PyramidBalloonDialog2 create()
    {
		GameObject prefObj = Util.ResourceInstantiate<GameObject>("Dialog/PyramidBalloon2");
        return Util.GetComponent<PyramidBalloonDialog2>(prefObj);
    }
}

} //namespace Game
