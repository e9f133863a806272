/*
 * Drives one entry of a scrollable list. SetParam uses a GravidaParam to choose which character
 * images, buttons and countdown panel are shown, and Update refreshes that countdown roughly once
 * a second. Presses on the character or on menu buttons are passed to the character's drag scroll
 * view, so a drag scrolls instead of acting. A press released with no drag calls the shared static
 * _stage to move to this entry. The warrior-get and jitan buttons both end in _stage.BirthChild:
 * directly once the birth time has passed, or through an item-use dialog before then. Awake must
 * run before the setters, because they use the child objects it finds.
 */
using UnityEngine;
using Prirerex;
using static Game.GameData;

namespace Game{
	/// <summary>妊娠情報リスト</summary>
	public class GravidaListView2 : MonoBehaviour{
		
		#region プライベートクラス
		/// <summary>メニューボタンの画像ドラッグ</summary>
		class MenuButtonDrag : MonoBehaviour{
			
			// ボタン用
			public GameObject item;
			
			// 判定用
			public static bool _drag = false;
			/// <summary>
			/// Both flags are static, so every MenuButtonDrag in the scene shares them and the
			/// latest press or drag on any button decides their values.
			/// </summary>
			public static bool _press = false;
			
			// プレス時
			void OnPress(bool pressed){
				
				// プレスならドラッグフラグオフ
				if(pressed) _drag = false;
				_press = pressed;
				
				// ドラッグでのキャラクター移動に繋げる
				UIDragScrollView scroll_view = item.GetComponent<UIDragScrollView>();
				// Passing the press to the UIDragScrollView on item lets a press that starts on a
				// button also start a scroll; item must be set first (SetMenu and SetButtonState
				// do this), or this line throws.
				scroll_view.SendMessage("OnPress", pressed);
			}
			
			// ドラッグ時
			void OnDrag(Vector2 delta){
				_drag = true;
				// Redirecting the current touch's dragged and pressed targets to item sends the
				// rest of the gesture to the character's scroll view instead of this button.
				UICamera.currentTouch.dragged = item;
				UICamera.currentTouch.pressed = item;
			}
		}
		
		/// <summary>キャラクター押下</summary>
		public class PressCheck : MonoBehaviour{
			
			/// <summary>
			/// SetWarrior and SetPrayer set this to OnClickCharacter.
			/// </summary>
			public System.Action action;
			
			/// <summary>
			/// Per-instance flag. Each press clears it and any OnDrag sets it, so action runs only
			/// for a press and release with no drag between them.
			/// </summary>
			private bool _drag;
			
			public GravidaListView2 view;
			
			// プレス時
			void OnPress(bool pressed){
				
				// プレス
				if(pressed){
					// Whichever branch runs, the static GravidaListStage2._press_check ends up
					// equal to the current press state.
					_drag = false;
				}
				// プレス解除
				else{
					
					// ドラッグされたか調べる
					if(!_drag){
						
						// 指定処理
						if(action != null){
							// Reached only on a release with no drag; for example, pressing,
							// dragging a few pixels and releasing does nothing here.
							action();
						}
					}
				}
				
				// 押下状態を更新
				GravidaListStage2._press_check = pressed;
			}
			
			// ドラッグ時
			void OnDrag(Vector2 delta){
				_drag = true;
			}
		}
		
		#endregion
		
		/// <summary>
		/// Null means the entry shows no character information; Update and OnWarriorGet read this
		/// field later.
		/// </summary>
		public GameData.GravidaParam _param = null;
		
		// UI
		private UIButton _btn_jitan;
		private UIButton _btn_warriorget;
		private GameObject _parameter;
		/// <summary>
		/// Static, so every list entry shares it; it must be assigned before any click handler
		/// runs, because they call it with no null check.
		/// </summary>
		public static GravidaListStage2 _stage;
		
		// ゲーム
		private GameObject _gravidamenu;		// メニュー
		
		// キャラクター
		private GameObject _character;			// 戦士親コンポーネント
		private GameObject _warrior;			// 戦士
		private GameObject _prayer;				// 祈祷師
		private GameObject _bg;					// 背景
		private GameObject _lightball;			// 光の玉
		
		#region private
		
		// Use this for initialization
		void Start(){}
		
		// Awake時に一度だけ呼ばれる
		void Awake(){
			
			// Pullパッケージライブラリーで検索と取得
			_btn_jitan = Prirerex.Util.FindAndGetComponent<UIButton>(gameObject, "btn_jitan");
			_btn_warriorget = Prirerex.Util.FindAndGetComponent<UIButton>(gameObject, "btn_warriorget");
			_parameter = Prirerex.Util.Find(gameObject, "parameter");
			
			// 基本コンポーネント
			_gravidamenu = Prirerex.Util.Find(gameObject, "gravidamenu");
			// Every lookup here is relative to this entry's GameObject and happens once, so the
			// setters depend on Awake having run first.
			_character = Prirerex.Util.Find(gameObject, "character");
			_warrior = Prirerex.Util.Find(gameObject, "character/warrior");
			_prayer = Prirerex.Util.Find(gameObject, "character/prayer");
			_bg = Prirerex.Util.Find(gameObject, "bg");
			_lightball = Prirerex.Util.Find(_character, "character/lightball");
		}
		
		#endregion
		
		
		/// <summary>妊娠情報をセットする</summary>
		public void SetParam(GameData.GravidaParam param){
			
			// 妊娠情報
			_param = param;
			
			// 祈祷師のみ
			if(param == null){
				
				// キャラクター配置
				if(gameObject.GetComponent<UIWidget>() == null)
					gameObject.AddComponent<UIWidget>();
				// A null param hides the character, both buttons, the parameter panel and the
				// background, leaving an empty entry that has the UIWidget added above.
				_character.SetActive(false);
				_btn_jitan.gameObject.SetActive(false);
				_btn_warriorget.gameObject.SetActive(false);
				_parameter.SetActive(false);
				_bg.SetActive(false);
			}
			else{
				
				// 祈祷師
				if(param.user_child_warriors_id[0] == 'd'){
					// An id starting with 'd' shows only the prayer image, which SetPrayer
					// darkens, and hides the buttons, countdown and light ball; reading index 0
					// throws on an empty id.
					SetPrayer(param);
					_btn_jitan.gameObject.SetActive(false);
					_btn_warriorget.gameObject.SetActive(false);
					_parameter.SetActive(false);
					_bg.SetActive(false);
					_lightball.SetActive(false);
				}else{
					
					// 戦士と祈祷師
					SetPrayer(param);
					
					// 誕生
					SetParameter(param);
				}
			}
		}
		
		/// <summary>戦士情報をセットする</summary>
		public void SetWarrior(GameData.GravidaParam param){
			
			// 戦士情報
			WarriorParam warrior = param.warrior;
			
			// 戦士のID
			int warrior_id = warrior.master.warrior_type;
			if(param.user_child_warriors_id[0] == 'd'){
				// Forcing 0 matches none of the slots 1 to 7, so only warrior_blank is shown.
				warrior_id = 0;
			}
			
			// 戦士画像探索用
			GameObject warrior_image = Prirerex.Util.Find(_character, "warrior/char/image_s");
			
			// 選ばれた戦士
			UITexture texture = null;
			UITexture outline = null;
			// Activates only the child warrior0N whose N equals warrior_id, and loads images into
			// it and its "_outline" child. For example, type 3 shows warrior03 and hides the other
			// six, while a type outside 1 to 7 hides all seven.
			for(int i = 1; i <= 7; i++){
				bool isActive = (i == warrior_id);
				Prirerex.Util.Find(warrior_image, "warrior0" + i).SetActive(isActive);
				if(isActive){
					texture = Prirerex.Util.FindAndGetComponent<UITexture>(warrior_image, "warrior0" + i);
					outline = Prirerex.Util.FindAndGetComponent<UITexture>(texture.gameObject, texture.name + "_outline");
					GeneAsset.GetWarriorImage(texture, warrior);
					GeneAsset.GetWarriorImage(outline, warrior);
				}
			}
			
			// 空白戦士
			Prirerex.Util.Find(warrior_image, "warrior_blank").SetActive(warrior_id == 0);
			
			// 表示処理
			_warrior.SetActive(true);
			_prayer.SetActive(false);
			
			// 押下
			PressCheck press = Prirerex.Util.AddComponentIfNotExist<PressCheck>(warrior_image);
			// AddComponentIfNotExist reuses an existing PressCheck, so repeated calls replace
			// action instead of adding more handlers.
			press.action = (() => {OnClickCharacter();});
		}
		
		/// <summary>祈祷師情報をセットする</summary>
		public void SetPrayer(GameData.GravidaParam param){
			
			// 祈祷師
			if(param.user_child_warriors_id[0] == 'd'){
				
				// 表示処理
				_warrior.SetActive(false);
				_prayer.SetActive(true);
				
				// 祈祷師のみHP破損と同じ表示
				
				// 祈祷師画像
				UITexture p_texture2 = Prirerex.Util.FindAndGetComponent<UITexture>(_character, "image_s/prayer");
				// Black at half alpha draws the prayer as a dark shape; no image is loaded on this
				// path.
				p_texture2.color = Color.black;
				p_texture2.alpha = 0.5f;
			}
			// 祈祷師・戦士両方
			else{
				
				// 祈祷師情報
				PrayerParam prayer = param.prayer;
				
				// 祈祷師画像
				UITexture p_texture = Prirerex.Util.FindAndGetComponent<UITexture>(_character, "image_s/prayer");
				GeneAsset.GetPrayerImage(p_texture, prayer);
				
				// 表示処理
				_warrior.SetActive(false);
				_prayer.SetActive(true);
				
				// 押下
				PressCheck press = Prirerex.Util.FindAndAddComponentIfNotExist<PressCheck>(_character, "prayer/char/image_s");
				// The press handler goes on prayer/char/image_s under _character and is created if
				// missing.
				press.action = (() => {OnClickCharacter();});
			}
		}
		
		/// <summary>キャラクター押下処理</summary>
		private void OnClickCharacter(){
			// Passes this entry's GameObject so the stage knows which list entry was pressed.
			_stage.Move(gameObject);
		}
		
		/// <summary>メニュー表示設定</summary>
		public void SetMenu(GameData.GravidaParam param){
			
			// ボタン
			UIButton parentgene = Prirerex.Util.FindAndGetComponent<UIButton>(_gravidamenu, "btn_parentgene");
			UIButton warriorget = Prirerex.Util.FindAndGetComponent<UIButton>(_gravidamenu, "btn_warriorget");
			UIButton btn_return = Prirerex.Util.FindAndGetComponent<UIButton>(_gravidamenu, "btn_return");
			UIButton btn_jitan = Prirerex.Util.FindAndGetComponent<UIButton>(_gravidamenu, "btn_jitan");
			
			// 表示設定
			GeneUtil.SetButtonScale(parentgene);
			GeneUtil.SetButtonScale(warriorget);
			GeneUtil.SetButtonScale(btn_return);
			GeneUtil.SetButtonScale(btn_jitan);
			GeneUtil.SetButtonSe(parentgene, GeneSound.SE.CLICK);
			GeneUtil.SetButtonSe(warriorget, GeneSound.SE.CLICK);
			GeneUtil.SetButtonSe(btn_return, GeneSound.SE.CLICK);
			GeneUtil.SetButtonSe(btn_jitan, GeneSound.SE.CLICK);
			
			// デフォルトカラー
			parentgene.defaultColor = Color.white;
			warriorget.defaultColor = Color.white;
			btn_return.defaultColor = Color.white;
			btn_jitan.defaultColor = Color.white;
			// The colour set above is applied right away by UpdateColor(true).
			parentgene.UpdateColor(true);
			warriorget.UpdateColor(true);
			btn_return.UpdateColor(true);
			btn_jitan.UpdateColor(true);
			
			// ドラッグ
			Prirerex.Util.AddComponentIfNotExist<UIDragScrollView>(_character);
			MenuButtonDrag drag = null;
			
			drag = Prirerex.Util.AddComponentIfNotExist<MenuButtonDrag>(parentgene.gameObject);
			drag.item = _character;
			
			drag = Prirerex.Util.AddComponentIfNotExist<MenuButtonDrag>(warriorget.gameObject);
			drag.item = _character;
			
			drag = Prirerex.Util.AddComponentIfNotExist<MenuButtonDrag>(btn_return.gameObject);
			drag.item = _character;
			
			drag = Prirerex.Util.AddComponentIfNotExist<MenuButtonDrag>(btn_jitan.gameObject);
			drag.item = _character;
			
			
			GeneUtil._EventDelegate.Set(parentgene.onClick, OnParentGene);
			GeneUtil._EventDelegate.Set(warriorget.onClick, OnWarriorGet);
			GeneUtil._EventDelegate.Set(btn_return.onClick, OnReturn);
			GeneUtil._EventDelegate.Set(btn_jitan.onClick, OnJitan);
		}
		
		// ボタンの状態を切り替え
		private void SetButtonState(UIButton button, bool flag){
			
			// 状態
			button.isEnabled = flag;
			// Disabled buttons and every child widget, including inactive ones, turn gray; enabled
			// buttons turn white.
			button.defaultColor = (flag ? Color.white : Color.gray);
			button.UpdateColor(true);
			
			// 子オブジェクトの色
			UIWidget[] widget_list = button.GetComponentsInChildren<UIWidget>(true);
			foreach(UIWidget widget in widget_list){
				widget.color = (flag ? Color.white : Color.gray);
			}
			
			// 状態取得用の操作情報を止めて取得用のボタンにする
			BoxCollider collider = Prirerex.Util.AddBoxCollider(Prirerex.Util.Find(button.gameObject, "Background"));
			UIWidget wid = collider.GetComponent<UIWidget>();
			collider.size = wid.localSize;
			collider.enabled = !flag;
			
			// ドラッグ
			MenuButtonDrag drag = Prirerex.Util.AddComponentIfNotExist<MenuButtonDrag>(collider.gameObject);
			drag.item = _character;
		}
		
		/// <summary>メニュー記載情報を変更する</summary>
		public void SetParameter(GameData.GravidaParam param){
			
			// 表示
			_parameter.gameObject.SetActive(true);
			
			// 誕生前
			GameObject before = Prirerex.Util.Find(_parameter, "before");
			GameObject after = Prirerex.Util.Find(_parameter, "after");
			
			// 誕生までの残り時間を算出する
			System.DateTime nextBirth = GameData.StringToDate(param.childbearing_term);
			// Remaining time is rounded up, so 0.2 s left counts as 1 and the timer still shows; a
			// birth time at or before now gives span <= 0.
			System.TimeSpan diff = nextBirth - GameData.GetNow();
			int span = Mathf.CeilToInt((float)diff.TotalSeconds);
			if(span > 0){
				UILabel timer = Prirerex.Util.FindAndGetComponent<UILabel>(before, "timer");
				// For example, span 3725 gives 3725 % 60 = 5 seconds, 62 % 60 = 2 minutes and 1
				// hour, shown as "01:02:05".
				int remainsec = span % 60;
				int remainmin = (span / 60) % 60;
				int remainhour = (span / 3600) % 60;
				timer.text = string.Format("{0:D2}:{1:D2}:{2:D2}", remainhour, remainmin, remainsec);
			}
			
			// 表示
			before.SetActive(span > 0);
			after.SetActive(span <= 0);
			
			// アニメーション終了後か
			bool finishAnim = (!GravidaListStage2._zoom && !GravidaListStage2._anim_zoom);
			
			// ボタン初期化
			_btn_jitan.gameObject.SetActive(false);
			// Runs on every call, including Update's refreshes: the entry's jitan button is hidden
			// and warrior-get is shown and wired to OnWarriorGet again.
			_btn_warriorget.gameObject.SetActive(true);
			GeneUtil.SetButtonScale(_btn_warriorget);
			GeneUtil.SetButtonSe(_btn_warriorget, GeneSound.SE.CLICK);
			GeneUtil._EventDelegate.Set(_btn_warriorget.onClick, OnWarriorGet);
		}
		
		#region ボタンイベント
		
		/// <summary>戦士作成ボタン</summary>
		private void OnParentGene(){
		}
		
		private void OnReturn(){
			_stage.ChangeZoom(gameObject);
		}
		
		/// <summary>戦士ゲットボタン</summary>
		private void OnWarriorGet(){
			
			// 生活が終了していないと誕生できない
			System.DateTime nextBirth = GameData.StringToDate(_param.childbearing_term);
			System.TimeSpan diff = nextBirth - GameData.GetNow();
			int span = Mathf.CeilToInt((float)diff.TotalSeconds);
			if(span > 0){
				OnJitan();
				return;
			}
			
			// 誕生
			_stage.BirthChild(_param, 0);
		}
		
		/// <summary>時短ボタン</summary>
		private void OnJitan(){
			
			// The dialog's onUse value becomes BirthChild's second argument, while OnWarriorGet's
			// direct path passes 0. The lambda reads _param when it is called, so a SetParam
			// between Show and use changes which entry is used.
			ItemUseDialog dialog = ItemUseDialog.create();
			dialog.SetType(ItemUseDialog.DialogType.BirthImmediate);
			dialog.onUse = ((int paramRet) =>
				{
					_stage.BirthChild(_param, paramRet);
				});
			dialog.Show(null);
		}
		
		#endregion
		
		
		private int timer = 0;
		
		/// <summary>毎フレーム更新</summary>
		void Update(){
			// No refresh happens during the tutorial.
			if (TutorialManager.IsTutorial())
				return;

			// 毎秒おきに実行
			if(++timer > 60){
				timer = 0;
				
				// 妊娠情報があれば更新
				if(_param != null && _param.user_child_warriors_id[0] != 'd'){
					SetParameter(_param);
				}
			}
		}
	}
}
