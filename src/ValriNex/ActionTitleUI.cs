/*
 * Holds the title screen's NGUI bindings and forwards taps and button clicks to the action fields
 * that ActionTitleTask subscribes to. Start registers ActionTitleTask with ActionPartRoot, wires
 * the widgets and creates the build-info label, then reports scene-load end ten frames later.
 * After that, the task sets buildDate and buildRevision, and each write redraws the label.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex{
/// <summary>
/// タイトル
/// </summary>
public class ActionTitleUI : MonoBehaviour {
	/// <summary>
	/// Read once in Start to turn the build label on; the five-second timer turns it off again.
	/// </summary>
	public bool showDebugVersion = false;

	public System.Action onTouch;
	public System.Action onSetting;
	public System.Action onGacha;
	public System.Action onPrayerRelation;
	public System.Action onQuestTutorial;

	string mBuildDate;
	string mBuildRevision;
	WaitTimerSecond waitTimerSecond;
	WaitTimerFrame waitTimerFrame;

	TouchColliderPanel touchColliderPanel;
	LabelGUI labelGUI;

	/// <summary>
	/// Read only in Start, so it has to be set before Start runs.
	/// </summary>
	public bool showGachaButton = true;

	// --------------------------------------
	void Start () {
		if( Util.Find( this.gameObject, "_Test", false )!=null ){
			Util.Find( this.gameObject, "_Test", false ).SetActive(false);
		}

		ActionPartRoot.Initialize( typeof(ActionTitleTask)  );

		waitTimerSecond =  new WaitTimerSecond();
		waitTimerFrame = new WaitTimerFrame();

		// Disables the label after five seconds whether or not showDebugVersion enabled it;
		// labelGUI is assigned later in Start, before this fires.
		waitTimerSecond.Start( 5.0f, (int _n )=>{
			labelGUI.enabled = false;
		});


		// タッチアクティブ
		touchEnabled = true;

		mBuildDate = string.Empty;
		mBuildRevision = string.Empty;

		// ダイアログ
		dialogParent = Util.FindAndGetComponent<DialogParent>(gameObject,"DialogParent");


		// タッチパネル
		Util.FindAndGetComponent<UIEventListener>( this.gameObject, "UIMainObject" ).onClick += (GameObject _go)=>{ OnTouch(); };

		// 左パネル
		Util.FindAndGetComponent<UIButton>(gameObject,"SettingButton").onClick.Add(new EventDelegate( OnSettingButton ));
		UIButton gachaButton = Util.FindAndGetComponent<UIButton>(gameObject,"GachaButton");
		gachaButton.onClick.Add(new EventDelegate( OnGacha ));
		gachaButton.gameObject.SetActive(showGachaButton);
		Util.FindAndGetComponent<UIButton>(gameObject,"PrayerRelationButton").onClick.Add(new EventDelegate( OnPrayerRelation ));
		Util.FindAndGetComponent<UIButton>(gameObject,"QuestTutorialButton").onClick.Add(new EventDelegate( OnQuestTutorialButton ));


		labelGUI = Util.AddComponentIfNotExist<LabelGUI>( gameObject );
		labelGUI.enabled = showDebugVersion;

		// シーン読み込み完了を通知（少し遅らせる）
		waitTimerFrame.Start(10, (int _n)=>{
			// By now labelGUI exists, so the task's buildDate and buildRevision writes that follow
			// can redraw it.
			ActionPartRoot.Get().InvokeSceneLoadEnd(this);
		});
	}

	void OnDestroy(){
		// Clearing both timers keeps their callbacks from running against a destroyed object.
		if( waitTimerFrame!=null ) waitTimerFrame.Clear();
		if( waitTimerSecond!=null ) waitTimerSecond.Clear();
	}

	/// ダイアログ
    public DialogParent dialogParent { get; private set; }

	/// ビルドデート
    public string buildDate { 
		get{ return mBuildDate; }
		// Trimmed before storing; the label is redrawn with both values on every write.
		set{ mBuildDate = value.Trim(); UpdateLabel();  }
	}

	/// リビジョン番号
    public string buildRevision { 
		get{ return mBuildRevision; }
		set{ mBuildRevision = value.Trim(); UpdateLabel();  }
	}

	/// タッチ可能
    public bool touchEnabled { get; set; }

	// ラベル表示更新
	void UpdateLabel(){
		// Revision "r" and date "d" give the two lines "revision:r" and "date:d".
		labelGUI.text = string.Format( "revision:{0}\ndate:{1}", buildRevision, buildDate );
	}


	// ゲーム開始リクエスト
	void OnTouch(){
		// Ignores taps while ActionTitleTask has dialogs open or has deactivated the screen.
		if( touchEnabled==false ) return;

		SoundUtil.PlaySE( Game.SoundUISE.Get().seSelect );
		if( onTouch!=null ) onTouch();
	}

	// 設定
	void OnSettingButton(){
		if( onSetting!=null ) onSetting();
	}

	// ガチャリクエスト
	void OnGacha(){
		if( onGacha!=null ) onGacha();
	}

	// 祈り人影絵
	void OnPrayerRelation(){
		if( onPrayerRelation!=null ) onPrayerRelation();
	}

	// クエストチュートリアル
	void OnQuestTutorialButton(){
		if( onQuestTutorial!=null ) onQuestTutorial();
	}

}
}
