/*
 * Binds the settings screen's NGUI widgets in Awake and exposes their values as properties. Every
 * slider, toggle and popup change, and every boss HP change, raises onChange, while the back and
 * cache-clear buttons raise onBack and onCacheClear. Awake first registers SettingTask with
 * ActionPartRoot, then finds and wires the widgets, and reports scene-load end last. So the
 * properties below are usable once that notification fires.
 */
using UnityEngine;
using Game;
using Prirerex;

namespace ValriNex{
/// <summary>
/// 設定
/// </summary>
public class ActionSettingUI : MonoBehaviour {
	/// <summary>
	/// Raised with no arguments after any widget value or boss HP change; the new values are read
	/// back through the properties.
	/// </summary>
	public System.Action onChange;
	public System.Action onBack;
	public System.Action onCacheClear;
	WaitTimerSecond waitTimer;

	UISlider bgmSlider;
	UISlider seSlider;
	UISlider voiceSlider;
	UIToggle showFPSToggle;

	UILabel bossHPValueLabel;
	UIPopupList uiDebugKeyPopup;

	// -------------------------------
	void Awake(){
		// タスク初期化
		ActionPartRoot.Initialize( typeof(SettingTask) );

		// UI
		bgmSlider = Util.FindAndGetComponent<UISlider>(gameObject, "BGMSlider");
		bgmSlider.onChange.Add( new EventDelegate(OnChange) );

		seSlider = Util.FindAndGetComponent<UISlider>(gameObject, "SESlider");
		seSlider.onChange.Add( new EventDelegate(OnChange) );

		voiceSlider = Util.FindAndGetComponent<UISlider>(gameObject, "VoiceSlider");
		voiceSlider.onChange.Add( new EventDelegate(OnChange) );

		bossHPValueLabel = Util.FindAndGetComponent<UILabel>(gameObject, "BossHPLabel");
		// The label and the backing field both start at 0, so the bossHP setter's equality check
		// compares against what is shown.
		bossHPValueLabel.text = "0";
		mBossHP = 0;

		dialogParent = Util.FindAndGetComponent<DialogParent>(gameObject,"DialogParent");

		showFPSToggle = Util.FindAndGetComponent<UIToggle>(gameObject, "ShowFPS");
		showFPSToggle.onChange.Add( new EventDelegate(OnChange) );

		// イベント
		Util.FindAndGetComponent<UIButton>(gameObject, "Button").onClick.Add(new EventDelegate(OnClickBack));
		Util.FindAndGetComponent<UIButton>(gameObject, "BossHPAdd").onClick.Add(new EventDelegate(OnClickBossHPAdd));
		Util.FindAndGetComponent<UIButton>(gameObject, "BossHPMinus").onClick.Add(new EventDelegate(OnClickBossHPMinus));
		Util.FindAndGetComponent<UIButton>(gameObject, "CacheClear").onClick.Add(new EventDelegate(OnCacheClear));

		uiDebugKeyPopup = Util.FindAndGetComponent<UIPopupList>( gameObject, "DebugKeyPopup" );
		// The popup items are the enum names, so debugKeyType can parse the selection back into
		// the enum; any new DebugKeyType member would need an item added here too.
		uiDebugKeyPopup.Clear();
		uiDebugKeyPopup.AddItem( DebugKeyType.None.ToString() );
		uiDebugKeyPopup.AddItem( DebugKeyType.ShowOption.ToString() );
		uiDebugKeyPopup.AddItem( DebugKeyType.ShowAll.ToString() );
		uiDebugKeyPopup.value = DebugKeyType.None.ToString();
		uiDebugKeyPopup.onChange.Add( new EventDelegate(OnChange) );

		ActionPartRoot.Get().InvokeSceneLoadEnd(this);
	}

	/// SE音量
	public float seVolume {
		get{ return seSlider.value; }
		set{ seSlider.value = value; }
	}

	/// BGM音量
	public float bgmVolume {
		get{ return bgmSlider.value; }
		set{ bgmSlider.value = value; }
	}

	/// Voice音量
	public float voiceVolume {
		get{ return voiceSlider.value; }
		set{ voiceSlider.value = value; }
	}

	/// デバックキー種類
	public DebugKeyType debugKeyType {
		// Parses case-insensitively, and the popup can only hold the names added in Awake.
		get{ return (DebugKeyType)System.Enum.Parse(typeof(DebugKeyType),this.uiDebugKeyPopup.value,true); }
		set{ this.uiDebugKeyPopup.value = value.ToString(); }
	}

	/// FPS表示
	public bool showFPS {
		get{ return showFPSToggle.value; }
		set{ showFPSToggle.value = value; }
	}

	/// ダイアログ
	public DialogParent dialogParent{ get; private set; }
	int mBossHP;
    public int bossHP
    {
		get{return mBossHP;}
		set{
			// Compares the unclamped value. From 0, a minus press passes -100, which clamps back
			// to 0 and still rewrites the label and raises onChange.
			if( mBossHP==value ) return;
			// Kept in 0..10000, the same 10000 that ActionTitleTask uses as bossMaxHP.
			mBossHP = Util.Clamp( value, 0, 10000 );
			bossHPValueLabel.text = mBossHP.ToString();

			if( onChange!=null ) onChange();
		}
	}

	// ------------------------
	void OnChange(){
		if( onChange!=null ) onChange();
	}

	/// <summary>
	/// Both buttons step by 100 and leave the range limits to the bossHP setter.
	/// </summary>
	void OnClickBossHPMinus(){
		bossHP -= 100;
	}

	void OnClickBossHPAdd(){
		bossHP += 100;
	}

	void OnCacheClear(){
		if( onCacheClear!=null ) onCacheClear();
	}

	void OnClickBack(){
		if( onBack!=null ) onBack();
	}

}
}
