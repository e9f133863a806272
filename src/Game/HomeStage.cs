/*
 * Runs the home screen. Awake finds the UI roots, starts loading the BGM, and sets onStart to
 * OnStart unless a callback was already assigned, in which case it calls that callback. WebLoad
 * loads the friend assets and, in parallel, a batch of server data. Once both are done it fills
 * UserData, builds the home UI and calls its end callback. OnStart then runs a chain of startup
 * dialogs: friend code entry, adverts, login bonus, oracles, achievements and friend rewards. Most
 * of these dialogs call InitFloatMenu and DispOracle again when they close, so the next pending
 * item appears. Before leaving the screen, buttons store a "return_menu" entry in GameData.param,
 * and _InitMainMenu reads and removes it on the next entry. The nested FloatItem renders one float
 * badge button and routes its clicks back through the static _stage instance.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Game
{
	/**
	 * ホームステイタスの管理(クラス名変えていいよ)
	 */
	public class HomeStage : MonoBehaviour
	{
		// 以降はタスク継続
		public System.Action onTitleStage;
		/// <summary>
		/// Navigation callbacks assigned by the owning task. This class only invokes them, and the
		/// ones it invokes are checked for null first, so a callback left unassigned turns its
		/// button into a no-op.
		/// </summary>
		public System.Action onQuestMap;
		public System.Action onWorldMap;
		public System.Action onAltarOfSacrifice;
		public System.Action onAltarOfPrayer;
		public System.Action onDwellingOfWarrior;
		/// <summary>
		/// Receives a group number; OnPrayerList passes 0 unless a caller gives another value.
		/// </summary>
		public System.Action<int> onDwellingOfPrayer;
		public System.Action onGashapon;
		public System.Action onHarem;
		public System.Action onShareBed;
		/// <summary>
		/// If this is already set when Awake runs, Awake calls it at once. Otherwise Awake stores
		/// OnStart here, and OnStart clears the field when it runs.
		/// </summary>
		public System.Action onStart;
		public System.Action onPartySet;
		public System.Action<int> onDemo;
		/// <summary>
		/// Holder for the BGM archive. OnDestroy clears it together with friend_asset.
		/// </summary>
		private Prirerex.AssetHolder asset;
		/// <summary>
		/// Holds the Friend and Kokoroe archives loaded by WebLoad. Before each friend-related
		/// dialog is shown, this holder is copied into that dialog class's static asset field.
		/// </summary>
		private Prirerex.AssetHolder friend_asset;
		private List<UserData.PartySlot> partySlot = null;
		private int selectSlot = 0;
		/// <summary>
		/// When true, InitHomeState hides the modal panel, and CharacterOn passes the flag to Speak
		/// and skips the closing voice. The Speak end callback always sets it back to false.
		/// </summary>
		private bool immediate_anim = false;
	
		/// <summary>
		/// Set to true once the BGM load callback runs, whether or not both clips were found.
		/// </summary>
		static public bool sound = false;
		
		/// <summary>
		/// Static, so the last Awake to run decides which hierarchy every instance reads. The
		/// present-box refresh checks UI_Main for null before touching any labels.
		/// </summary>
		static private GameObject UI_Main = null;
		static private GameObject UI_Effect = null;

		/// <summary>
		/// Parent for almost every dialog opened from this screen; found under UI Effect in Awake.
		/// </summary>
		private Prirerex.DialogParent dialogParent = null;
		/// <summary>
		/// Turned on during pyramid and kokyu transitions and the advert chain to block input.
		/// Animation end callbacks and ShowLoginBonusDialog turn it back off.
		/// </summary>
		static  private GameObject _ModalPanel = null;

		/// <summary>
		/// Rebuilt from UserData with GameData.MakeWarriorParamList after every fetch that replaces
		/// the warrior list.
		/// </summary>
		public List<GameData.WarriorParam> _warrior_list;
		public List<GameData.PrayerParam> _prayer_list;

		/// <summary>
		/// The instance whose Awake ran last. FloatItem click handlers call back into the home
		/// screen through it.
		/// </summary>
		static private HomeStage _stage;

		/// <summary>
		/// Help dialogs created lazily by MovePyramid: one for the pyramid view and one for the
		/// kokyu view. Each field stays non-null once created.
		/// </summary>
		private NewHelpDialog dialogHelpShine;
		private NewHelpDialog dialogHelpChigiriShine;
		/// <summary>
		/// Code-entry button built in OnStart outside the tutorial. PyramidDialog hides it, and it
		/// is shown again when the shrine help is recreated.
		/// </summary>
		private Prirerex.Dialog KokoroeButton;
		/// <summary>
		/// Grid used for the banner strip. InitBanner fills it and adjustScrollView lays it out a
		/// frame later.
		/// </summary>
		private Prirerex.GridScrollView tableScrollView;

		/**
		 * 開始
		 */
		void Awake()
		{
			// Assigned first so FloatItem handlers can reach this instance even before the rest of
			// setup finishes.
			_stage = this;

			UI_Main = Prirerex.Util.Find(gameObject, "UI Main", true);
			UI_Effect = Prirerex.Util.Find(gameObject, "UI Effect", true);

			// DialogParent and ModalPanel both live under UI Effect, so UI_Effect must be found
			// before these lookups.
			dialogParent = Prirerex.Util.FindAndGetComponent<Prirerex.DialogParent>(UI_Effect, "DialogParent", true);;
			_ModalPanel = Prirerex.Util.Find(UI_Effect, "ModalPanel", true);

			// If Root has not been initialized yet, it is initialized here with HomeTask as the
			// task type, and the debug web API is switched to web mode.
			if(!Root.isInitialized){
				Root.Initialize(typeof(HomeTask));
				_Debug.DebugWebAPI.SetWebMode(true);
			}
	
			// Starts an asynchronous load; Awake does not wait for the music before continuing.
			LoadBGM();
			// A callback assigned before Awake runs immediately. Otherwise OnStart is parked in
			// the field for the owner to invoke later.
			if(onStart != null){
				onStart();
			}
			else{
				onStart = OnStart;
			}
			// Reset so the tutorial "MovePyramid" event fires on the second of its two trigger
			// points (the end of OnStart and the end of a kokyu animation), not the first.
			movePyramid = false;
		}

		/*
		 * Web情報のロード
		 */
		public void WebLoad(System.Action end)
		{
			// Joins the two asynchronous branches below. Whichever branch finishes first sets the
			// flag; the second one sees it set and calls end. For example, if the assets load
			// after the server data, the server branch sets the flag and the asset callback calls
			// end.
			bool wait_flag = false;

			string path = "/Archive/Data/Friend/";
			string path2 = "/Archive/Data/Kokoroe/";
			friend_asset = Prirerex.AssetResource.MakeAssetHolder();
			friend_asset.AddLoadAsset(path);
			friend_asset.AddLoadAsset(path2);
			// Publishes the loaded holder to FriendAchievementList before signalling this branch's
			// completion.
			friend_asset.StartLoadAsset(delegate {
				FriendAchievementList.asset = friend_asset;
				if(wait_flag) {if(end != null) end();}
				else wait_flag = true;
			});

			// Requests are queued only after the debug login completes. RequestAllEnd runs its
			// callback once the whole queued batch has answered.
			_Debug.DebugWebAPI.Login(delegate
			{
				WebAPI api = new WebAPI();
		        api.UserInfo();
		        api.HomeInfo();
				api.OrdealList(0, 1000);
				api.AchievementList(0, 1000);
				api.FriendRewardList(0, 1000);
				api.FriendAchievementList(0, 1000);
				api.WarriorList(1, 0, 1000);
				api.PrayerList(0, 0, 1000);
		        api.PartyList(0, 1000);
				api.YubaInfo();
				api.AnnounceMessage(0, 1000);
				api.RequestAllEnd(delegate ()
				{
					UserData user = UserData.userData;
					
					// UserData is filled before the Make*ParamList calls, Initialize and
					// InitHomeState, because those read the user, warrior, prayer and party data
					// set here.
					user.SetUserData(WebAPI._UserInfoData);
					user.SetHomeInfoData(WebAPI._HomeInfoData);
					user.warriorList = WebAPI._WarriorListData.warrior_list;
					user.prayerList = WebAPI._PrayerListData.prayer_list;
					user.partyList = WebAPI._PartyListData.party_list;
					_warrior_list = GameData.MakeWarriorParamList();
					_prayer_list = GameData.MakePrayerParamList();
					user.yubaInfo = WebAPI._YubaInfoData;
			        // Save data is initialized only after all server data has been copied into
			        // UserData.
			        UserData.userData.InitSaveData();
					Initialize();
					InitHomeState();
					// This branch reports completion only after the first-prayer check and its
					// voice load have both finished, so end never runs before the prayer voice is
					// ready.
					GameData.CheckFirstPrayer(delegate
					{
						GeneAsset.FirstPrayerVoiceLoad(delegate
						{
							if(wait_flag) {if(end != null) end();}
							else wait_flag = true;
						});
					});
		        });
	
			});
		}

		/**
		 * BGM Load
		 */
		void LoadBGM()
		{
			// Both clips, the intro and the main part, come from this single archive path, loaded
			// into the asset field.
			string path = "/Archive/Sound/BGM/BGM_03/";

			string file1 = "BGM_03_intro";
			string file2 = "BGM_03";
			asset = Prirerex.AssetResource.MakeAssetHolder();
			asset.AddLoadAsset(path);

			// When the archive is ready, both clips are fetched. The pair goes to NextSeparatedBGM
			// only when IsPlayingSeparatedAudioClipBGM says that same pair is not already playing,
			// so returning to this screen does not restart music that is already running.
			asset.StartLoadAsset(delegate {
				AudioClip clip1 = asset.GetAudioClip(path + file1);
				AudioClip clip2 = asset.GetAudioClip(path + file2);
				// Unity object truthiness: if either clip is null or destroyed, no music change is
				// made.
				if(clip1 && clip2) {
					if (!Prirerex.SoundUtil.IsPlayingSeparatedAudioClipBGM(clip1, clip2)) {
						Prirerex.SoundUtil.NextSeparatedBGM(clip1, clip2, -1f);
					}
				}
				
				sound = true;
			});
		}
		
		/// <summary>
		/// Last step of the advert chain; hides the modal panel the advert flow turned on. With a
		/// new stamp, the login bonus dialog is shown and its return bumps the present count and
		/// resumes the oracle chain through DispFloat(true, true). Otherwise the chain continues
		/// directly with DispOracle.
		/// </summary>
		private void ShowLoginBonusDialog()
		{
			_ModalPanel.SetActive(false);
			
			if(WebAPI._HomeInfoData.is_new_stamp == 1) {
				DispFloat(false);
				LoginBonusDialog dialog = LoginBonusDialog.create();
				dialog.onReturn = delegate {
					// Raises the locally cached present count by one and redraws the floats,
					// without asking the server again.
					SetFloatValue_SpecialCase();
					DispFloat(true, true);
				};
				dialog.Show(dialogParent);
			}
			else {
				DispOracle();
			}
		}

		/**
		 * プレゼントボックス
		 */
		[ContextMenu("プレゼントボックス")]
		public void ShowPresentBoxDialog()
		{
			// Floats are hidden while the box is open; onReturn restores them and resumes the
			// oracle chain.
			DispFloat(false);

		    PresentBoxDialog dialog = PresentBoxDialog.create();
		    dialog.onReturn = delegate {
				DispFloat(true, true);
		    };
			// After a present is taken, only UserInfo and HomeInfo are requested again. The
			// warrior and prayer lists are reassigned from the statics already held by WebAPI,
			// then the labels and the float menu are redrawn.
			dialog.onGetPresent = delegate {
				//取得直後の状態をサーバから取得
				WebAPI api = new WebAPI();
				api.UserInfo();
				api.HomeInfo();
				api.RequestAllEnd(delegate ()
				{
					UserData user = UserData.userData;
					
					user.SetUserData(WebAPI._UserInfoData);
					user.SetHomeInfoData(WebAPI._HomeInfoData);
					user.warriorList = WebAPI._WarriorListData.warrior_list;
					user.prayerList = WebAPI._PrayerListData.prayer_list;
					_warrior_list = GameData.MakeWarriorParamList();
					_prayer_list = GameData.MakePrayerParamList();					
					
					// Stops here if the home UI is gone by the time the response arrives, because
					// every Init call below looks up objects under UI_Main.
					if(UI_Main == null){
						Prirerex.Log.Warning("Not HomeStage: UI_Main is null");
						return;
					}
					InitUruParam();
					InitKiokuParam();
					InitPlayerParam();
					InitFloatMenu();
				});
			};
			dialog.Show(dialogParent);
		    
		}
		
		/**
		 * お知らせ
		 */
		private void ShowNoticeDialog(bool bFromMenu) 
		{
			// bFromMenu is true when opened from the etc menu. Cancelling restores the floats only
			// when the dialog was opened from a float; when opened from the menu, the menu's own
			// close button restores them.
			DispFloat(false);

		    NoticeDialog dialog = NoticeDialog.create();
		    dialog.onCancel = delegate {
				if(bFromMenu == false) {
					InitFloatMenu();
					DispFloat(true, true);
				}
			};
			dialog.Show(dialogParent);
		    
		}
	
	
		/**
		 * 開始
		 */
		public void OnStart()
		{
			// Cleared first so the stored callback no longer points at OnStart once the start
			// sequence has run.
			onStart = null;
			
			StartHomeStage();
			// The oracle, achievement and friend queues are built here, before the advert and
			// login chain that later walks them through DispOracle.
			InitOracle();
			InitAchievement();
			InitFriendAchievement();

			// Outside the tutorial, the Kokoroe code-entry button is built under dialogParent
			// using the friend asset holder.
			if(!TutorialManager.IsTutorial())
			{
				// コード入力のGUI構築
				KokoroeDialog.asset = friend_asset;
				KokoroeButton = KokoroeDialog.ButtonSet(dialogParent);

			}

			// デモ中はスルー
			if(!TutorialManager.IsTutorial())
			{
				// A stored friend_flag above 0 shows the friend code input first. Its submit
				// handler calls Advertise and clears the flag, so both branches reach the advert
				// chain.
				if(PlayerPrefs.GetInt("friend_flag", 0) > 0){
					DispFrinedcodeInput();
				}
				else{
					Advertise();
				}
				// MovePyramid creates the help dialog with help set to false during Initialize, so
				// it is shown here instead. Only the one that exists is shown.
				if(dialogHelpChigiriShine != null)	dialogHelpChigiriShine.SetParamAndShow(dialogParent);
				if(dialogHelpShine != null)	dialogHelpShine.SetParamAndShow(dialogParent);

			}
			// Pairs with onKokyuEnd in MovePyramid: the first of the two to run sets movePyramid,
			// the second raises the tutorial event.
			if(TutorialManager.IsTutorial()){
				if(movePyramid) {
					TutorialManager.OnEvent("MovePyramid");
				}
				else movePyramid = true;
			}
		}


		/// <summary>
		/// Makes sure the conversation object has a Conversation component and is active. In
		/// immediate mode it also drops the modal panel.
		/// </summary>
		void InitHomeState(){
			
			GameObject conver = Prirerex.Util.Find(UI_Main, "UI Main/conversation");
			Conversation conver_comp = Prirerex.Util.AddComponentIfNotExist<Conversation>(conver);
			conver_comp.gameObject.SetActive(true);
			if(immediate_anim) {
				_ModalPanel.SetActive(false);
			}
		}

		/*
		 *ホーム会話始動
		 */
		void StartHomeStage()
		{
			// AddComponentIfNotExist keeps a single Conversation on the object across repeated
			// calls.
			GameObject conver = Prirerex.Util.Find(UI_Main, "UI Main/conversation");
			Conversation conver_comp = Prirerex.Util.AddComponentIfNotExist<Conversation>(conver);
			conver_comp.gameObject.SetActive(true);
		}

		// キャラクターから話しかけられる
		void CharacterOn()
		{
			// Has the first prayer speak. The start callback plays a voice chosen by
			// HomePrayerVoice outside the tutorial. The end callback plays another one unless
			// immediate_anim or the tutorial is active, then clears immediate_anim.
			GameObject conversation = Prirerex.Util.Find(UI_Main, "UI Main/conversation");
			Conversation conversation_comp = Prirerex.Util.AddComponentIfNotExist<Conversation>(conversation);
			if(conversation_comp == null) return;
			GameData.PrayerParam prayer = GameData.GetFirstPrayerParam();
			// With no first prayer there is nothing to speak, so the conversation is left
			// untouched.
			if(prayer == null) return;
			conversation_comp.Speak(
				true,
				false,
				prayer.param.user_prayers_id,
				() => {
					int voice_id =HomePrayerVoice(prayer);
					if(!TutorialManager.IsTutorial()) GeneAsset.FirstPrayerVoicePlay(voice_id);
				},
				delegate{
					if(!immediate_anim && !TutorialManager.IsTutorial()) GeneAsset.FirstPrayerVoicePlay(HomePrayerVoice(prayer));
					immediate_anim = false;
				},
				immediate_anim
			);
		}
		
		// クエストの進行率から、喋らせるピックアップのセリフを変更する
		int HomePrayerVoice(GameData.PrayerParam param)
		{
			// Chooses a random voice id from this table, limiting the choice by quest progress.
			// Random.Range excludes its upper bound: below 20 clears only the first two entries
			// can be picked, from 20 to 39 the first three, and from 40 on all four. For example,
			// 25 clears gives num 3, so index 0 to 2.
			int[] list = new int[]{ 1020, 1030, 1191, 1192};
			int num = list.Length;
			if(param.param.quest_clear_num<20) num = 2; else
			if(param.param.quest_clear_num<40) num = 3;
			return list[UnityEngine.Random.Range(0,num)];
		}

		// 会話の表示フラグ操作
		void CharacterShow(int flag)
		{
			// Controls the home conversation; ignored entirely during the tutorial. A flag of 0
			// resets and stops the voice. A negative flag cancels a running talk. A positive flag
			// resets and starts a new talk. Non-zero flags do nothing while the conversation
			// reports isCancel.
			if(TutorialManager.IsTutorial()) return;

			GameObject conversation = Prirerex.Util.Find(UI_Main, "UI Main/conversation");
			Conversation conversation_comp = Prirerex.Util.AddComponentIfNotExist<Conversation>(conversation);
			if(conversation_comp == null) return;
			
			// Flag 0 works even while a cancel is in progress, because it is checked before
			// isCancel.
			if(flag == 0){
				// ダイアログ用のキャンセル
				conversation_comp.Reset();
				GeneAsset.FirstPrayerVoiceStop();
			}
			else
			if(!conversation_comp.isCancel){
				// DispFloat(false) sends -1 here, so hiding the floats also ends any speech that
				// is still running.
				if(flag < 0){
					// 会話終了演出
					if(conversation_comp.isRunning){
						conversation_comp.Cancel(()=>{
						});
						GeneAsset.FirstPrayerVoiceStop();
					}
				}
				else
				if(flag > 0){
					// ダイアログを閉じたら会話
					conversation_comp.Reset();
					// DispOracle sends 1 when no oracle or achievement is left, so the character
					// speaks only after the startup dialogs are done.
					CharacterOn();
				}
				else{
					// キャンセル処理中にダイアログを開いたら会話を終了しておく
					conversation_comp.Reset();
					GeneAsset.FirstPrayerVoiceStop();
				}
			}
		}
	
	
		/**
		 * 初期化
		 */
		void Initialize()
		{
			// Builds the home UI after data arrives: labels, float menu, main menu and banner
			// first, then the background level.
			gameObject.SetActive(true);
			DispFloat(true);

			InitPlayerParam();			

			InitFloatMenu();

			_InitMainMenu();

			InitBanner();
			
			GameObject HomeBG   = Prirerex.Util.Find(gameObject, "HomeBG/HomeBackgrounds_HomeBG", true);
			HomeBackgrounds home_bg = Prirerex.Util.FindAndAddComponentIfNotExist<HomeBackgrounds>(HomeBG, "HomeBackgrounds_HomeBG");
			int level = UserData.userData.data.pyramid_level;
			// During the tutorial the saved pyramid level is ignored: tutorial_no 2 or more uses
			// level 2, and anything lower uses level 1. For example, tutorial_no 3 with a saved
			// level of 8 still shows level 2.
			if(TutorialManager.IsTutorial()) {  // デモ中はピラミッドのレベルによらずにLv.2を使用する
				if(TutorialManager.tutorialManager.tutorial_no >= 2)  level = 2;
				else level = 1;
			}
			home_bg.setLevel(level);
			home_bg.setHomeBG(false);
			GameObject home = Prirerex.Util.Find(UI_Main, "HomeUI_Main", true);
		}
	
		/// <summary>
		/// Opens the skull gold info dialog under the shared parent; no callbacks are attached.
		/// </summary>
		private void OnDokuroGoldInfo()
		{
			DokuroGoldInfoDialog dialog = DokuroGoldInfoDialog.create();
			dialog.Show(dialogParent);
		}

		/// <summary>
		/// Writes the pyramid level, skull count and skull gold count from UserData into their
		/// labels, then makes sure the main home panel is visible.
		/// </summary>
		void InitPlayerParam()
		{
			GameObject home = Prirerex.Util.Find(UI_Main, "HomeUI_Main", true);
			UILabel pyramid = Prirerex.Util.FindAndGetComponent<UILabel>(home, "info_pyramidlv/Label_lv", true);
			UILabel doku = Prirerex.Util.FindAndGetComponent<UILabel>(home, "info_dokuro/Label_cnt", true);
			UILabel doku_coin = Prirerex.Util.FindAndGetComponent<UILabel>(home, "info_dokurogold/Label_cnt", true);
			UserData user = UserData.userData;
			pyramid.text = string.Format("{0}", user.data.pyramid_level);
			doku.text = string.Format("{0}", user.data.user_dokuro);
			doku_coin.text = string.Format("{0}", user.data.user_dokuro_gold);
			home.gameObject.SetActive(true);
		}

		/**
		 * メインメニュー
		 */
		bool kokyu_flag = false;
		void _InitMainMenu()
		{
			kokyu_flag = false;
			// The entry is consumed once here, so a later re-entry without a new value opens the
			// pyramid view.
			if(GameData.param.ContainsKey("return_menu"))
			{
				string jump = GameData.param["return_menu"];
				switch(jump) {
				case "@PyramidMenu": break;
				case "@KokyuMenu": kokyu_flag = true; break;
				case "@EtcMenu": InitEtcMenu(); break;
				}
				GameData.param.Remove("return_menu");
			}

			// ピラミッドの表示切替
			InitPyramidEye();

			// ウルパラメータ表示
			InitUruParam();

			// 記憶のかけらパラメータ表示
			InitKiokuParam();

			// ホームボタンの設定
			InitHomeButton();

			// 鎖ボタンの設定
			InitChigiriButton();

			// コキュウ画面に移動
			MovePyramid(kokyu_flag, false);
		}

		/// <summary>
		/// Shared tutorial toggle between OnStart and onKokyuEnd; Awake resets it to false.
		/// </summary>
		bool movePyramid = false;
		// コキュウ画面に移動
		//true：ピラミッド画面→祀神一族一覧
		//false：祀神一族一覧一覧→ピラミッド画面
		// ヘルプもこれと一緒に
		void MovePyramid(bool dir, bool help = true) {

			// Outside the tutorial, entering a view ends the other view's help dialog and creates
			// this view's help the first time only. Because the field is never set back to null,
			// later moves in the same direction do not show that help again.
			if(!TutorialManager.IsTutorial())
			{
				if(dir) {
					// コキュウ
					if(dialogHelpShine != null) dialogHelpShine.EndDialog ();
					if(dialogHelpChigiriShine == null){
						dialogHelpChigiriShine = NewHelpDialog.create("HelpChigiriShrine");
						if(help) dialogHelpChigiriShine.SetParamAndShow(dialogParent);
					}
				}
				else{
					// ピラミッド
					if(dialogHelpChigiriShine != null) dialogHelpChigiriShine.EndDialog ();
					if(dialogHelpShine == null){
						dialogHelpShine = NewHelpDialog.create("HelpShrine");
						if(help) dialogHelpShine.SetParamAndShow(dialogParent);
					}
				}
			}
			// Blocks input while the animators run; onKokyuEnd turns the panel off again.
			_ModalPanel.SetActive(true);
			GameObject home = Prirerex.Util.Find(UI_Main, "HomeUI_Main", true);
			GameObject chigiri = Prirerex.Util.Find(UI_Main, "HomeUI_Chigiri", true);
			home.SetActive(true);
			chigiri.SetActive(true);
			Animator home_anim = Prirerex.Util.GetComponent<Animator>(home, true);
			Animator chigiri_anim = Prirerex.Util.GetComponent<Animator>(chigiri, true);
			// The two panels get opposite "view" values, so exactly one of them animates into
			// view.
			home_anim.SetBool("view", !dir);
			chigiri_anim.SetBool("view", dir);
			// Floats are hidden when entering kokyu; onKokyuEnd brings them back only when
			// returning to the pyramid.
			if(dir) {
				DispFloat(false);
			}
			GameObject HomeBG   = Prirerex.Util.Find(gameObject, "HomeBG/HomeBackgrounds_HomeBG", true);
			HomeBackgrounds home_bg = Prirerex.Util.FindAndAddComponentIfNotExist<HomeBackgrounds>(HomeBG, "HomeBackgrounds_HomeBG");
			home_bg.setLevel(UserData.userData.data.pyramid_level);
			home_bg.setKokyu(dir);
			// Replaces any earlier end callback. kokyu_flag is only updated once the animation
			// ends, so InitPyramidEye then hides the eye collider in kokyu and shows it again on
			// the pyramid side.
			home_bg.onKokyuEnd = delegate ()
			{
				kokyu_flag = dir;
				InitPyramidEye();
				_ModalPanel.SetActive(false);
				if(dir == false) {
					DispFloat(true, true);
				}
				
				if(TutorialManager.IsTutorial()){
					if(movePyramid) {
						TutorialManager.OnEvent("MovePyramid");
					}
					else movePyramid = true;
				}
			};
		}

		/**
		 * ホームメニュー
		 */
		void InitHomeButton()
		{
			// Wires the six home buttons with scale feedback and click sounds. Each uses
			// _EventDelegate.Set, so calling this again does not stack handlers on top of the old
			// ones.
			GameObject home = Prirerex.Util.Find(UI_Main, "HomeUI_Main", true);
			GameObject button = Prirerex.Util.Find(home, "button", true);
			UIButton btn_gotochigiri = Prirerex.Util.FindAndGetComponent<UIButton>(button, "btn_gotochigiri", true);
			UIButton btn_quest = Prirerex.Util.FindAndGetComponent<UIButton>(button, "btn_quest", true);
			UIButton btn_pyramid = Prirerex.Util.FindAndGetComponent<UIButton>(button, "btn_pyramid", true);
			UIButton btn_gacha = Prirerex.Util.FindAndGetComponent<UIButton>(button, "btn_gacha", true);
			UIButton btn_shop = Prirerex.Util.FindAndGetComponent<UIButton>(button, "btn_shop", true);
			UIButton btn_menu = Prirerex.Util.FindAndGetComponent<UIButton>(button, "btn_menu", true);
			GeneUtil.SetButtonScale(btn_gotochigiri);
			GeneUtil.SetButtonScale(btn_quest);
			GeneUtil.SetButtonScale(btn_pyramid);
			GeneUtil.SetButtonScale(btn_gacha);
			GeneUtil.SetButtonScale(btn_shop);
			GeneUtil.SetButtonScale(btn_menu);
			GeneUtil.SetButtonSe(btn_gotochigiri, GeneSound.SE.CLICK);
			GeneUtil.SetButtonSe(btn_quest, GeneSound.SE.CLICK);
			GeneUtil.SetButtonSe(btn_pyramid, GeneSound.SE.CLICK);
			GeneUtil.SetButtonSe(btn_gacha, GeneSound.SE.CLICK);
			GeneUtil.SetButtonSe(btn_shop, GeneSound.SE.CLICK);
			GeneUtil.SetButtonSe(btn_menu, GeneSound.SE.CLICK);
			GeneUtil._EventDelegate.Set(btn_gotochigiri.onClick, ()=> {
				MovePyramid(true);
			});
			GeneUtil._EventDelegate.Set(btn_quest.onClick, ()=> {
				// Records where to come back to before handing control to the world map callback.
				GameData.param["return_menu"] = "PyramidMenu";
				if(onWorldMap != null) onWorldMap();
			});
			GeneUtil._EventDelegate.Set(btn_pyramid.onClick, ()=> {
				InitPyramidMenu();
			});
			GeneUtil._EventDelegate.Set(btn_gacha.onClick, ()=> {
				OnGachaButton();
			});
			GeneUtil._EventDelegate.Set(btn_shop.onClick, ()=> {
				DMMItemBuyDialog();
			});
			GeneUtil._EventDelegate.Set(btn_menu.onClick, ()=> {
				InitEtcMenu();
			});
		}
	
		/// <summary>
		/// Requests the advert list. A total of 0 goes straight to the login bonus; otherwise
		/// adverts start from index 1.
		/// </summary>
		private void Advertise()
		{
			WebAPI api = new WebAPI();
			api.AnnounceAdvertise(0, 1000);
	        api.RequestAllEnd(delegate ()
	        {
				int total = WebAPI._AnnounceAdvertiseData.total;
				if(total == 0) {
					ShowLoginBonusDialog();
				}
				else {
					_Advertise_start(1, total);
				}
			});
			
		}
		/// <summary>
		/// "CmCheck" is stored as a comma list: the first field is a DateTime in binary form and
		/// the rest are advert ids. Adverts are skipped when every current id matches the stored
		/// ids in order and less than a full day has passed. For example, a stored "T,5,7" against
		/// the list [5,7] counts as the same, but against [5,8] or [5,7,9] it does not.
		/// </summary>
		private void _Advertise_start(int index, int max_index)
		{
			_ModalPanel.SetActive(true);
			
			string cm = PlayerPrefs.GetString("CmCheck", string.Empty);
			if(cm != string.Empty) {
				string[] split = cm.Split(',');
				
	            List<WebAPIData.AnnounceAdvertiseList> list = WebAPI._AnnounceAdvertiseData.advertise_list;
				int num = 1;
				bool advertise_same = true;
				foreach(WebAPIData.AnnounceAdvertiseList data in list) {
					// Once the stored ids run out, any further id in the current list marks the
					// set as changed.
					if(num < split.Length) {
						if(data.announce_advertise_id.ToString() == split[num++]) continue;
					}
					advertise_same = false;
					break;
				}
				
				// span.Days truncates, so anything under 24 hours gives 0. A negative span also
				// passes the day <= 0 test.
				DateTime date_time = DateTime.FromBinary(Convert.ToInt64(split[0]));
				DateTime now = GameData.GetNow();
				TimeSpan span = now - date_time;
				int day = span.Days;
			
				if(advertise_same == true && day <= 0) {
					ShowLoginBonusDialog();
					return;
				}
	        }
			
			_Advertise_inner(index, max_index);
	        
		}
		/// <summary>
		/// Carries the checkbox state from one advert dialog into the next one shown.
		/// </summary>
		bool bAdvertiseCheck = true;
		/// <summary>
		/// index is 1-based, so advertise_list[index-1] is read. onNext recurses with index+1 and
		/// the checkbox state, and onClose leaves the chain for the login bonus.
		/// </summary>
		private void _Advertise_inner(int index, int max_index)
		{
			string url = WebAPI._AnnounceAdvertiseData.advertise_list[index-1].advertise_image_url;
			CmDialog dialog = CmDialog.create();
			dialog.SetParamAndShow(url, index, max_index, bAdvertiseCheck, dialogParent);
			dialog.onNext = delegate(bool bCheck) {
				bAdvertiseCheck = bCheck;
				_Advertise_inner(index+1, max_index);
			};
			dialog.onClose = delegate {
				ShowLoginBonusDialog();
			};
			
		}
		/**
		 * ウルパラメータの表示
		 */
		void InitUruParam()
		{
			// Shows the four uru counts from UserData in the info panel of the kokyu view.
			GameObject result = Prirerex.Util.Find(UI_Main, "HomeUI_Chigiri", true);
			GameObject result_param = Prirerex.Util.Find(result, "info/info_uru", true);
			UILabel u1 = Prirerex.Util.FindAndGetComponent<UILabel>(result_param, "u01heaven/Label_cnt", true);
			UILabel u2 = Prirerex.Util.FindAndGetComponent<UILabel>(result_param, "u02wind/Label_cnt", true);
			UILabel u3 = Prirerex.Util.FindAndGetComponent<UILabel>(result_param, "u03fire/Label_cnt", true);
			UILabel u4 = Prirerex.Util.FindAndGetComponent<UILabel>(result_param, "u04water/Label_cnt", true);
			UserData user = UserData.userData;
			u1.text = string.Format("{0}", user.data.user_uru1);
			u2.text = string.Format("{0}", user.data.user_uru2);
			u3.text = string.Format("{0}", user.data.user_uru3);
			u4.text = string.Format("{0}", user.data.user_uru4);
		}
	
		/**
		 * 記憶のかけらパラメータの表示
		 */
		void InitKiokuParam()
		{
			// Shows the six memory-piece counts. Types 1 to 6 are looked up one by one, and a type
			// missing from the user's list shows as 0. For example, a list holding only type 3
			// with 12 pieces shows 0,0,12,0,0,0.
			GameObject result = Prirerex.Util.Find(UI_Main, "HomeUI_Chigiri", true);
			GameObject result_param = Prirerex.Util.Find(result, "info_kioku", true);
			UILabel k01 = Prirerex.Util.FindAndGetComponent<UILabel>(result_param, "k01glassland/Label_cnt", true);
			UILabel k02 = Prirerex.Util.FindAndGetComponent<UILabel>(result_param, "k02forest/Label_cnt", true);
			UILabel k03 = Prirerex.Util.FindAndGetComponent<UILabel>(result_param, "k03canyon/Label_cnt", true);
			UILabel k04 = Prirerex.Util.FindAndGetComponent<UILabel>(result_param, "k04island/Label_cnt", true);
			UILabel k05 = Prirerex.Util.FindAndGetComponent<UILabel>(result_param, "k05highmountain/Label_cnt", true);
			UILabel k06 = Prirerex.Util.FindAndGetComponent<UILabel>(result_param, "k06cave/Label_cnt", true);
			
			UserData user = UserData.userData;
			List<WebAPIData.MemoryPieceList> piece_list = new List<WebAPIData.MemoryPieceList>();
			for(int i = 1; i <= 6; i++) {
				WebAPIData.MemoryPieceList info = user.data.memory_piece_list.Find( (m)=>{ return m.memory_piece_type == i; } );
				if(info == null){
					info = new WebAPIData.MemoryPieceList();
					info.memory_piece_type = i;
					info.user_pieces = 0;
				}
				piece_list.Add(info);
			}
			k01.text = string.Format("{0}", piece_list[0].user_pieces);
			k02.text = string.Format("{0}", piece_list[1].user_pieces);
			k03.text = string.Format("{0}", piece_list[2].user_pieces);
			k04.text = string.Format("{0}", piece_list[3].user_pieces);
			k05.text = string.Format("{0}", piece_list[4].user_pieces);
			k06.text = string.Format("{0}", piece_list[5].user_pieces);
		}
	
		/**
		 * 鎖ボタン
		 */
		void InitChigiriButton()
		{
			// Wires the kokyu view buttons. Every button that leaves the screen first stores
			// "KokyuMenu" as the return target, while back and the background collider return to
			// the pyramid view.
			GameObject chigiri = Prirerex.Util.Find(UI_Main, "HomeUI_Chigiri", true);
			GameObject button = Prirerex.Util.Find(chigiri, "button", true);
			UIButton btn_warrior_details = Prirerex.Util.FindAndGetComponent<UIButton>(button, "btn_warrior_details", true);
			UIButton btn_warrior_list = Prirerex.Util.FindAndGetComponent<UIButton>(button, "btn_warrior_list", true);
			UIButton btn_chigiri = Prirerex.Util.FindAndGetComponent<UIButton>(button, "btn_chigiri", true);
			UIButton btn_inori_list = Prirerex.Util.FindAndGetComponent<UIButton>(button, "btn_inori_list", true);
			UIButton btn_inori_details = Prirerex.Util.FindAndGetComponent<UIButton>(button, "btn_inori_details", true);
			UIButton btn_back = Prirerex.Util.FindAndGetComponent<UIButton>(button, "btn_back", true);
			UIEventListener listener = Prirerex.Util.FindAndAddComponentIfNotExist<UIEventListener>(chigiri, "collider");
			GeneUtil.SetButtonScale(btn_warrior_details);
			GeneUtil.SetButtonScale(btn_warrior_list);
			GeneUtil.SetButtonScale(btn_chigiri);
			GeneUtil.SetButtonScale(btn_inori_list);
			GeneUtil.SetButtonScale(btn_inori_details);
			GeneUtil.SetButtonScale(btn_back);
			GeneUtil.SetButtonSe(btn_warrior_details, GeneSound.SE.CLICK);
			GeneUtil.SetButtonSe(btn_warrior_list, GeneSound.SE.CLICK);
			GeneUtil.SetButtonSe(btn_chigiri, GeneSound.SE.CLICK);
			GeneUtil.SetButtonSe(btn_inori_list, GeneSound.SE.CLICK);
			GeneUtil.SetButtonSe(btn_inori_details, GeneSound.SE.CLICK);
			GeneUtil.SetButtonSe(btn_back, GeneSound.SE.CLICK);
			GeneUtil._EventDelegate.Set(btn_warrior_details.onClick, ()=> {
				GameData.param["return_menu"] = "KokyuMenu";
				// Switches tasks through the root node's FadeTask instead of one of the navigation
				// callbacks.
				Prirerex.TaskRootNode root = Root.Get().taskRootNode;
				root.GetChild<FadeTask>().SetCurrentTo(root.GetChild<WCollectionTask>(), null);
			});
			GeneUtil._EventDelegate.Set(btn_warrior_list.onClick, ()=> {
				GameData.param["return_menu"] = "KokyuMenu";
				OnWarriorList();
			});
			GeneUtil._EventDelegate.Set(btn_chigiri.onClick, ()=> {
				GameData.param["return_menu"] = "KokyuMenu";
				OnShareBed();
			});
			GeneUtil._EventDelegate.Set(btn_inori_list.onClick, ()=> {
				GameData.param["return_menu"] = "KokyuMenu";
				OnPrayerList();
			});
			GeneUtil._EventDelegate.Set(btn_inori_details.onClick, ()=> {
				GameData.param["return_menu"] = "KokyuMenu";
				Prirerex.TaskRootNode root = Root.Get().taskRootNode;
				root.GetChild<FadeTask>().SetCurrentTo(root.GetChild<PrayerRelationTask>(), null);
			});
			GeneUtil._EventDelegate.Set(btn_back.onClick, ()=> {
				MovePyramid(false, true);
			});
			// Tapping the bare collider behind the buttons behaves the same as the back button.
			listener.onClick = delegate (GameObject go)
			{
				MovePyramid(false, true);
			};
		}
		
		/**
		 * ピラミッドを更新
		 */
		public void TutorialPyramidDialog()
		{
			// Tutorial pyramid evolution. A separate background is instantiated from Resources at
			// camera depth 10 and level 1, and evolution is forced on. When it ends, the in-scene
			// background is reset to the saved level, floats and input are restored, and the
			// tutorial gets "PyramidEvolutionEnd".
			DispFloat(false);
			
			GameObject HomeBG   = Prirerex.Util.ResourceInstantiate<GameObject>("Scene/HomeBackgrounds/HomeBackgrounds_HomeBG", true);
			HomeBG.name = "HomeBackgrounds_HomeBG";
			HomeBackgrounds home_bg = Prirerex.Util.FindAndAddComponentIfNotExist<HomeBackgrounds>(HomeBG, "HomeBackgrounds_HomeBG");
			home_bg.setCameraDepth(10);
			home_bg.setLevel(1);
			
			_ModalPanel.SetActive(true);
			
			home_bg.setEvolution(true, 0);
			
			home_bg.startEvolution(null);
			
			home_bg.onEvolutionEnd = ()=> {
				GameObject HomeBG2   = Prirerex.Util.Find(gameObject, "HomeBG/HomeBackgrounds_HomeBG", true);
				HomeBackgrounds current_home_bg2 = Prirerex.Util.FindAndAddComponentIfNotExist<HomeBackgrounds>(HomeBG2, "HomeBackgrounds_HomeBG");
				current_home_bg2.setLevel(UserData.userData.data.pyramid_level);
				current_home_bg2.setHomeBG(false);
				InitPyramidEye();
				
				DispFloat(true, true);
				_ModalPanel.SetActive(false);

				if(TutorialManager.IsTutorial())TutorialManager.OnEvent("PyramidEvolutionEnd");
			};

		    
		}
	
		/// <summary>
		/// Pyramid level-up screen. An overlay background is instantiated and configured for
		/// evolution, then the background calls back onEvolutionAPI to perform the level-up and
		/// onEvolutionEnd once the animation is over.
		/// </summary>
		public void PyramidDialog()
		{
			if(!TutorialManager.IsTutorial()){
				if(dialogHelpShine != null) dialogHelpShine.EndDialog ();
				if(KokoroeButton != null) KokoroeButton.gameObject.SetActive (false);
			}
			DispFloat(false);
			
			GameObject HomeBG   = Prirerex.Util.ResourceInstantiate<GameObject>("Scene/HomeBackgrounds/HomeBackgrounds_HomeBG", true);
			HomeBG.name = "HomeBackgrounds_HomeBG";
			HomeBackgrounds home_bg = Prirerex.Util.FindAndAddComponentIfNotExist<HomeBackgrounds>(HomeBG, "HomeBackgrounds_HomeBG");
			home_bg.setCameraDepth(10);
			home_bg.setLevel(UserData.userData.data.pyramid_level);
			
			_ModalPanel.SetActive(true);
			UserData user = UserData.userData;
			// Evolution is allowed only when the skull count covers the next level's cost and that
			// cost is above 0. For example, 120 skulls against 100 allows it, 80 against 100 does
			// not, and a next value of 0 never does.
			bool can_showup = user.data.user_dokuro >= user.data.pyramid_level_next  &&  user.data.pyramid_level_next > 0;
			home_bg.setEvolution(can_showup, user.data.pyramid_level_next);
			// Snapshot taken before the level-up so the end callback can compute what was gained.
			WebAPIResponse.UserInfoData before = user.data.Clone();
			// Sends the level-up with a refetch of the affected lists. On success the oracle,
			// achievement and friend queues are rebuilt and shown, then the evolution animation
			// starts from the old state.
			home_bg.onEvolutionAPI = delegate
			{
				WebAPI api = new WebAPI();
				api.ExecutePyramidLevelup();
				api.UserInfo();
				api.WarriorList(1, 0, 1000);
				api.AchievementList(0, 1000);
				api.OrdealList(0, 1000);
				api.FriendRewardList(0, 1000);
				api.FriendAchievementList(0, 1000);
				api.RequestAllEnd(delegate ()
				{
					user.SetUserData(WebAPI._UserInfoData);
					user.warriorList = WebAPI._WarriorListData.warrior_list;
					_warrior_list = GameData.MakeWarriorParamList();
					
					// ピラミッドレベルが上がったら、託宣と達成も更新する
					InitOracle();
					InitAchievement();
					InitFriendAchievement();
					DispOracle();
					
					home_bg.startEvolution(before);
				});

				// On a non-zero error code the overlay is destroyed and the normal background,
				// floats and shrine help are restored, so the screen returns to its idle state.
				api.SetErrorFunction(delegate(int code) {
					if(code != 0){
						home_bg.Destroy();
						GameObject HomeBG2   = Prirerex.Util.Find(gameObject, "HomeBG/HomeBackgrounds_HomeBG", true);
						HomeBackgrounds current_home_bg2 = Prirerex.Util.FindAndAddComponentIfNotExist<HomeBackgrounds>(HomeBG2, "HomeBackgrounds_HomeBG");
						current_home_bg2.setLevel(UserData.userData.data.pyramid_level);
						current_home_bg2.setHomeBG(false);
						InitPyramidEye();
						DispFloat(true, true);
						_ModalPanel.SetActive(false);
						//ガイドを出す
						if(!TutorialManager.IsTutorial())
						{
							if(dialogHelpShine == null){
								dialogHelpShine = NewHelpDialog.create("HelpShrine");
								dialogHelpShine.SetParamAndShow(dialogParent);
								if(KokoroeButton != null) KokoroeButton.gameObject.SetActive (true);
							}
						}
					}
					return false;
				});
			};
			
			// Shows the shrine help if it was never created, refreshes the background, eye and
			// labels, then reports gains when the level actually rose.
			home_bg.onEvolutionEnd = ()=> {
				//ガイドを出す
				if(!TutorialManager.IsTutorial())
				{
					if(dialogHelpShine == null){
						dialogHelpShine = NewHelpDialog.create("HelpShrine");
						dialogHelpShine.SetParamAndShow(dialogParent);
						if(KokoroeButton != null) KokoroeButton.gameObject.SetActive (true);
					}
				}

				
				GameObject HomeBG2   = Prirerex.Util.Find(gameObject, "HomeBG/HomeBackgrounds_HomeBG", true);
				HomeBackgrounds current_home_bg2 = Prirerex.Util.FindAndAddComponentIfNotExist<HomeBackgrounds>(HomeBG2, "HomeBackgrounds_HomeBG");
				current_home_bg2.setLevel(UserData.userData.data.pyramid_level);
				current_home_bg2.setHomeBG(false);
				InitPyramidEye();
				InitPlayerParam();
				InitUruParam();

				// Gains are differences between the level-up response and the saved snapshot. For
				// example, user_dokuro_gold 150 against a before value of 100 adds a line for 50.
				// Capacity lines add the charge bonuses on both sides of the arrow.
				if(!TutorialManager.IsTutorial() && user.data.pyramid_level > before.pyramid_level){
					WebAPIResponse.ExecutePyramidLevelupData user_d = WebAPI._ExecutePyramidLevelupData;
					// The first line of the message is always present; the gain lines below are
					// appended only when positive.
					string text = "戦士の体力が回復しました";
					int add_doku = user_d.user_dokuro_gold - user_d.user_dokuro_gold_before;
					int add_pregnant = user_d.pregnant_max - before.pregnant_max;
					int add_prayer = user_d.user_prayer_max - before.user_prayer_max;
					int add_warrior = user_d.user_warrior_max - before.user_warrior_max;
					int add_uru = user_d.user_uru - user_d.user_uru_before;
					int add_ticket =  user_d.ticket_num - user_d.ticket_num_before;
			
					if(add_doku > 0){
						text += string.Format("\nドクロゴールドを{0}個入手しました", add_doku);
					}
					if(add_uru > 0){
						text += string.Format("\nウル（{0}）を{1}個入手しました", GameData.getUruName(user_d.uru_type), add_uru);
					}
					if(add_ticket > 0){
						text += string.Format("\n{0}を{1}個入手しました", GameData.getItemName(5, user_d.ticket_type), add_ticket);
					}
					if(add_warrior > 0) text += string.Format("\n戦士最大数が増えました {0}→{1}", before.user_warrior_max + user.data.user_warrior_charge_add, user_d.user_warrior_max + user.data.user_warrior_charge_add);
					if(add_prayer > 0) text += string.Format("\n祈り人最大数が増えました {0}→{1}", before.user_prayer_max + user.data.user_prayer_charge_add, user_d.user_prayer_max + user.data.user_prayer_charge_add);
					if(add_pregnant > 0) text += string.Format("\n授かり人最大数が増えました {0}→{1}", before.pregnant_max + user.data.pregnant_charge_add, user_d.pregnant_max + user.data.pregnant_charge_add);
					CommonMessageDialog dialog = CommonMessageDialog.create();
					dialog.SetType(CommonMessageDialog.TextType.CommonText, text);
					dialog.Show(dialogParent);
					dialog.onEnd = (flag)=>{
						DispFloat(true, true);
					};
				}
				else{
					DispFloat(true, true);
				}

				_ModalPanel.SetActive(false);
			};
		}
		/// <summary>
		/// Shows a common dialog with the new level and restores the floats and oracle chain when
		/// it closes.
		/// </summary>
		private void PyramidLevelupResult(int level)
		{
			CommonDialog dialog = CommonDialog.ShowDialog();
			dialog.title = "ピラミッドレベルアップ";
			dialog.message = string.Format("レベル{0}になりました。", level);
			dialog.SetCloseAction((CommonDialog.BUTTON _button) => {
				DispFloat(true, true);
			});
			
		}
	
		/**
		 * 開始
		 */
	    void Start()
	    {
			// Tells Root this scene has finished loading once Unity runs Start.
			Root.Get().InvokeSceneLoadEnd(this);
	    }
	
	    void Update()
	    {
	    	
	    }

		/// <summary>
		/// Item purchase list. A purchase refreshes the top labels; closing restores the floats and
		/// resumes the oracle chain.
		/// </summary>
		public void DMMItemBuyDialog() {
			DmmItemListController controller = new DmmItemListController();
			controller.onBuy += delegate(WebAPIData.MasterArticleList item) {
				InitPlayerParam();
			};
			controller.onEnd += delegate {
				DispFloat(true, true);
			};
			controller.Show(dialogParent);
		}
	    /**
	     * メインメニューモンの初期化
	     */
	    void InitMainMenu()
	    {
			// Wires the button set under "home_info". In this variant, the "return_menu" entry
			// opens the pyramid or etc menu directly instead of moving the background.
			GameObject home_info = Prirerex.Util.Find(UI_Main, "home_info", true);
			GameObject button = Prirerex.Util.Find(home_info, "main_btn", true);
			UIButton btn_shrine = Prirerex.Util.FindAndGetComponent<UIButton>(button, "btn_kokyu", true);
	        UIButton btn_pyramid = Prirerex.Util.FindAndGetComponent<UIButton>(button, "btn_pyramid", true);
	        UIButton btn_gashapon = Prirerex.Util.FindAndGetComponent<UIButton>(button, "btn_gacha", true);
	        UIButton btn_quest = Prirerex.Util.FindAndGetComponent<UIButton>(button, "btn_quest", true);
			UIButton btn_etc = Prirerex.Util.FindAndGetComponent<UIButton>(home_info, "info/Eye", true);
			UIButton btn_shop = Prirerex.Util.FindAndGetComponent<UIButton>(button, "btn_shop", true);

			GeneUtil._EventDelegate.Set(btn_shop.onClick, ()=> {
				DMMItemBuyDialog();
			});

			GeneUtil.SetButtonScale(btn_shrine);
			GeneUtil.SetButtonScale(btn_pyramid);
			GeneUtil.SetButtonScale(btn_gashapon);
			GeneUtil.SetButtonScale(btn_quest);
			GeneUtil.SetButtonScale(btn_etc);
			GeneUtil.SetButtonScale(btn_shop);
			GeneUtil.SetButtonSe(btn_shrine, GeneSound.SE.CLICK);
			GeneUtil.SetButtonSe(btn_pyramid, GeneSound.SE.CLICK);
			GeneUtil.SetButtonSe(btn_gashapon, GeneSound.SE.CLICK);
			GeneUtil.SetButtonSe(btn_quest, GeneSound.SE.CLICK);
			GeneUtil.SetButtonSe(btn_etc, GeneSound.SE.CLICK);
			GeneUtil.SetButtonSe(btn_shop, GeneSound.SE.CLICK);
			GeneUtil._EventDelegate.Set(btn_pyramid.onClick, ()=> {
				InitPyramidMenu();
			});
			GeneUtil._EventDelegate.Set(btn_gashapon.onClick,  ()=> {
				DispFloat(false);
				GachaDialog dialog = GachaDialog.create();
				dialog.onReturn = delegate {
					DispFloat(true, true);
				};
				dialog.Show(dialogParent);

			});
			GeneUtil._EventDelegate.Set(btn_quest.onClick,  ()=> {
				if(onWorldMap != null) onWorldMap();
			});
			GeneUtil._EventDelegate.Set(btn_etc.onClick, ()=> {
				InitEtcMenu();
			});
			home_info.gameObject.SetActive(true);
	
			// Resets to the pyramid side before the eye is refreshed, so the eye collider is
			// shown.
			kokyu_flag = false;

	        // ピラミッドの表示切替
	        InitPyramidEye();
			
			if(GameData.param.ContainsKey("return_menu"))
			{
				string jump = GameData.param["return_menu"];
				switch(jump) {
				case "@PyramidMenu": InitPyramidMenu(); break;
				case "@EtcMenu": InitEtcMenu(); break;
				}
				GameData.param.Remove("return_menu");
			}
	
	    }

		/**
		 * ピラミッドの表示初期化
		 */
		void InitPyramidEye()
		{
		
			// Wires the six pyramid-eye hit areas to the pyramid menu, then enables at most one of
			// them, the one that matches the current pyramid height.
			GameObject home = Prirerex.Util.Find(UI_Main, "HomeUI_Main", true);
			GameObject eye_col = Prirerex.Util.Find(home, "EyeCollider", true);
			UIButton height2 = Prirerex.Util.FindAndAddComponentIfNotExist<UIButton>(eye_col, "height2");
			UIButton height3 = Prirerex.Util.FindAndAddComponentIfNotExist<UIButton>(eye_col, "height3");
			UIButton height4 = Prirerex.Util.FindAndAddComponentIfNotExist<UIButton>(eye_col, "height4");
			UIButton height5 = Prirerex.Util.FindAndAddComponentIfNotExist<UIButton>(eye_col, "height5");
			UIButton height6 = Prirerex.Util.FindAndAddComponentIfNotExist<UIButton>(eye_col, "height6");
			UIButton height7 = Prirerex.Util.FindAndAddComponentIfNotExist<UIButton>(eye_col, "height7");
			GeneUtil.SetButtonScale(height2);
			GeneUtil.SetButtonScale(height3);
			GeneUtil.SetButtonScale(height4);
			GeneUtil.SetButtonScale(height5);
			GeneUtil.SetButtonScale(height6);
			GeneUtil.SetButtonScale(height7);
			GeneUtil.SetButtonSe(height2, GeneSound.SE.CLICK);
			GeneUtil.SetButtonSe(height3, GeneSound.SE.CLICK);
			GeneUtil.SetButtonSe(height4, GeneSound.SE.CLICK);
			GeneUtil.SetButtonSe(height5, GeneSound.SE.CLICK);
			GeneUtil.SetButtonSe(height6, GeneSound.SE.CLICK);
			GeneUtil.SetButtonSe(height7, GeneSound.SE.CLICK);

			// When a PyramidEye object exists, every hit area's scale tween targets it, so
			// pressing any of them scales the visible eye.
			GameObject pyramid = Prirerex.Util.Find(gameObject, "L3_Pyramid", true);
			GameObject pyramideye = Prirerex.Util.Find(pyramid, "PyramidEye");
			if(pyramideye != null) {
				Prirerex.Util.GetComponent<UIButtonScale>(height2.gameObject, true).tweenTarget = pyramideye.transform;
				Prirerex.Util.GetComponent<UIButtonScale>(height3.gameObject, true).tweenTarget = pyramideye.transform;
				Prirerex.Util.GetComponent<UIButtonScale>(height4.gameObject, true).tweenTarget = pyramideye.transform;
				Prirerex.Util.GetComponent<UIButtonScale>(height5.gameObject, true).tweenTarget = pyramideye.transform;
				Prirerex.Util.GetComponent<UIButtonScale>(height6.gameObject, true).tweenTarget = pyramideye.transform;
				Prirerex.Util.GetComponent<UIButtonScale>(height7.gameObject, true).tweenTarget = pyramideye.transform;
			}

			GeneUtil._EventDelegate.Set(height2.onClick, ()=> {
				InitPyramidMenu();
			});
			GeneUtil._EventDelegate.Set(height3.onClick, ()=> {
				InitPyramidMenu();
			});
			GeneUtil._EventDelegate.Set(height4.onClick, ()=> {
				InitPyramidMenu();
			});
			GeneUtil._EventDelegate.Set(height5.onClick, ()=> {
				InitPyramidMenu();
			});
			GeneUtil._EventDelegate.Set(height6.onClick, ()=> {
				InitPyramidMenu();
			});
			GeneUtil._EventDelegate.Set(height7.onClick, ()=> {
				InitPyramidMenu();
			});

			// Maps pyramid level to a height step of 1 to 13. The thresholds are 2, 5 and 10, then
			// every 10 up to 100. For example, level 25 gives step 5.
			int pyramid_height = UserData.userData.data.pyramid_level;
			int height_lv = 1;
			if(pyramid_height >= 1) height_lv = 1;
			if(pyramid_height >= 2) height_lv = 2;
			if(pyramid_height >= 5) height_lv = 3;
			if(pyramid_height >= 10) height_lv = 4;
			if(pyramid_height >= 20) height_lv = 5;
			if(pyramid_height >= 30) height_lv = 6;
			if(pyramid_height >= 40) height_lv = 7;
			if(pyramid_height >= 50) height_lv = 8;
			if(pyramid_height >= 60) height_lv = 9;
			if(pyramid_height >= 70) height_lv = 10;
			if(pyramid_height >= 80) height_lv = 11;
			if(pyramid_height >= 90) height_lv = 12;
			if(pyramid_height >= 100) height_lv = 13;

			// Maps the height step to a button number. For example, step 5 gives 4, so only
			// height4 is active. Step 1 gives 1, which matches no button, so no eye is tappable.
			int btn_active = 1;
			if(height_lv >= 2) btn_active = 2;
			if(height_lv >= 3) btn_active = 3;
			if(height_lv >= 4) btn_active = 4;
			if(height_lv >= 6) btn_active = 5;
			if(height_lv >= 8) btn_active = 6;
			if(height_lv >= 10) btn_active = 7;
			height2.gameObject.SetActive(btn_active == 2);
			height3.gameObject.SetActive(btn_active == 3);
			height4.gameObject.SetActive(btn_active == 4);
			height5.gameObject.SetActive(btn_active == 5);
			height6.gameObject.SetActive(btn_active == 6);
			height7.gameObject.SetActive(btn_active == 7);

			// The eye cannot be tapped while the kokyu view is shown.
			eye_col.SetActive(!kokyu_flag);
		}

		/**
		 * ピラミッドメニューの初期化
		 */
	    void InitPyramidMenu()
	    {
	        // 祈殿メニューをDialogとして表示
	        GameObject dialog_obj   = Prirerex.Util.ResourceInstantiate<GameObject>("UI/home_submenu", true);
			// The instantiated menu takes the dialog layer so it renders with the other dialogs.
			Prirerex.Util.SetLayerRecursive(dialog_obj, dialogParent.gameObject.layer);
			dialog_obj.SetActive(true);
			Prirerex.Dialog dialog = Prirerex.Util.AddComponentIfNotExist<Prirerex.Dialog>(dialog_obj);
			dialog.Show(dialogParent);
	        
			GameObject pyramid_menu = Prirerex.Util.Find(dialog_obj, "pyramid", true);
			GameObject kokyu_menu = Prirerex.Util.Find(dialog_obj, "kokyu", true);
			dialog_obj.gameObject.SetActive(true);
			pyramid_menu.gameObject.SetActive(true);
			kokyu_menu.gameObject.SetActive(false);
			UIButton btn_partyset = Prirerex.Util.FindAndGetComponent<UIButton>(pyramid_menu, "btn1/partyset", true);
			UIButton btn_warrior = Prirerex.Util.FindAndGetComponent<UIButton>(pyramid_menu, "btn2/warrior", true);
			UIButton btn_sacrifice = Prirerex.Util.FindAndGetComponent<UIButton>(pyramid_menu, "btn3/sacrifice", true);
			UIButton btn_prayer = Prirerex.Util.FindAndGetComponent<UIButton>(pyramid_menu, "btn4/revelation", true);
			UIButton btn_achievement = Prirerex.Util.FindAndGetComponent<UIButton>(pyramid_menu, "btn5/achievement", true);
			UIButton btn_wsacrifice = Prirerex.Util.FindAndGetComponent<UIButton>(pyramid_menu, "btn6/wsacrifice", true);
			UIButton btn_psacrifice = Prirerex.Util.FindAndGetComponent<UIButton>(pyramid_menu, "btn7/psacrifice", true);
			// The party-set and warrior entries are hidden by turning off their parent slots.
			// Their handlers are still wired below.
			btn_partyset.transform.parent.gameObject.SetActive(false);
			btn_warrior.transform.parent.gameObject.SetActive(false);



			GeneUtil._EventDelegate.Set(btn_partyset.onClick, ()=> {
				GameData.param["return_menu"] = "PyramidMenu";
				if(onPartySet != null) onPartySet();
			});
			GeneUtil._EventDelegate.Set(btn_warrior.onClick, ()=> {
				GameData.param["return_menu"] = "PyramidMenu";
				OnWarriorList();
			});
			// Closes this menu before PyramidDialog so its overlay is not stacked under the menu.
			GeneUtil._EventDelegate.Set(btn_sacrifice.onClick, ()=> {
				dialog.HideAndDestroy();
				GameData.param["return_menu"] = "PyramidMenu";
				PyramidDialog();
			});
			GeneUtil._EventDelegate.Set(btn_prayer.onClick, ()=> {
				DispOracleList();
			});
			GeneUtil._EventDelegate.Set(btn_achievement.onClick, ()=> {
				DispAchievementList();
			});
			GeneUtil._EventDelegate.Set(btn_wsacrifice.onClick, ()=> {
				OnWarriorList();
			});
			GeneUtil._EventDelegate.Set(btn_psacrifice.onClick, ()=> {
				OnPrayerList();
			});
	
			DispFloat(false);
			
			UIButton btn_close = Prirerex.Util.FindAndGetComponent<UIButton>(dialog_obj, "btn_close", true);
			GeneUtil._EventDelegate.Set(btn_close.onClick, ()=> {
				dialog.HideAndDestroy();
				DispFloat(true, true);
			});
			GeneUtil.SetButtonScale(btn_partyset);
			GeneUtil.SetButtonScale(btn_warrior);
			GeneUtil.SetButtonScale(btn_sacrifice);
			GeneUtil.SetButtonScale(btn_prayer);
			GeneUtil.SetButtonScale(btn_achievement);
			GeneUtil.SetButtonSe(btn_partyset, GeneSound.SE.CLICK);
			GeneUtil.SetButtonSe(btn_warrior, GeneSound.SE.CLICK);
			GeneUtil.SetButtonSe(btn_sacrifice, GeneSound.SE.CLICK);
			GeneUtil.SetButtonSe(btn_prayer, GeneSound.SE.CLICK);
			GeneUtil.SetButtonSe(btn_achievement, GeneSound.SE.CLICK);

			GeneUtil.SetButtonScale(btn_close);
			GeneUtil.SetButtonSe(btn_close, GeneSound.SE.CANCEL);
			
			// These two buttons are optional in the prefab (lookup flag false) and are wired only
			// when found.
			UIButton btn_god_message = Prirerex.Util.FindAndGetComponent<UIButton>(pyramid_menu, "btn8/pkamikatari", false);
			if(btn_god_message != null) {
				GeneUtil.SetButtonScale(btn_god_message);
				GeneUtil.SetButtonSe(btn_god_message, GeneSound.SE.CLICK);
				GeneUtil._EventDelegate.Set(btn_god_message.onClick, ()=> {
					// Marks the achievement list to open in god-message mode.
					GameData.param["god_mess"] = "select";
					DispAchievementList();
				});
	
			}
			
			UIButton btn_achievement_friend = Prirerex.Util.FindAndGetComponent<UIButton>(pyramid_menu, "btn9/achievement", false);
			if(btn_achievement_friend != null) {
				GeneUtil.SetButtonScale(btn_achievement_friend);
				GeneUtil.SetButtonSe(btn_achievement_friend, GeneSound.SE.CLICK);
				GeneUtil._EventDelegate.Set(btn_achievement_friend.onClick, ()=> {
					DispFriendAchievementList();
				});
			}
			
			// Opening the menu also returns the background to the pyramid side and refreshes the
			// eye when that animation ends.
			GameObject HomeBG   = Prirerex.Util.Find(gameObject, "HomeBG/HomeBackgrounds_HomeBG", true);
			HomeBackgrounds home_bg = Prirerex.Util.FindAndAddComponentIfNotExist<HomeBackgrounds>(HomeBG, "HomeBackgrounds_HomeBG");
			home_bg.setLevel(UserData.userData.data.pyramid_level);
			home_bg.setKokyu(false);
			kokyu_flag = false;
			home_bg.onKokyuEnd = ()=> {
				InitPyramidEye();
			};
	    }
		
		/// <summary>
		/// Reference to the last etc menu opened. DispOracleList closes it and clears this field
		/// when an oracle is picked.
		/// </summary>
		GameObject home_etcmenu;
		/**
		 * その他メニューの初期化
		 */
	    void InitEtcMenu()
	    {
			// Instantiates the etc menu as a dialog and wires each entry. Closing it redraws the
			// float menu and resumes the oracle chain.
			home_etcmenu = Prirerex.Util.ResourceInstantiate<GameObject>("UI/home_etcmenu", true);
			Prirerex.Util.SetLayerRecursive(home_etcmenu, dialogParent.gameObject.layer);
			home_etcmenu.SetActive(true);
			Prirerex.Dialog dialog = Prirerex.Util.AddComponentIfNotExist<Prirerex.Dialog>(home_etcmenu);
			dialog.Show(dialogParent);
			
			GameObject eye_menu_obj = Prirerex.Util.Find(home_etcmenu, "menu", true);
			
			home_etcmenu.gameObject.SetActive(true);
			eye_menu_obj.gameObject.SetActive(true);
			UIButton btn_notice = Prirerex.Util.FindAndGetComponent<UIButton>(eye_menu_obj, "btn1/notice", true);
			UIButton btn_status = Prirerex.Util.FindAndGetComponent<UIButton>(eye_menu_obj, "btn2/userinfo", true);
			UIButton btn_volume = Prirerex.Util.FindAndGetComponent<UIButton>(eye_menu_obj, "btn3/volume", true);
			UIButton btn_inquiry = Prirerex.Util.FindAndGetComponent<UIButton>(eye_menu_obj, "btn4/inquiry", true);
			UIButton btn_terms = Prirerex.Util.FindAndGetComponent<UIButton>(eye_menu_obj, "btn5/terms", true);
			UIButton btn_gacharate = Prirerex.Util.FindAndGetComponent<UIButton>(eye_menu_obj, "btn6/gacharate", true);
			UIButton btn_replacode = Prirerex.Util.FindAndGetComponent<UIButton>(eye_menu_obj, "btn7/serialcode", true);
			UIButton btn_replacode2 = Prirerex.Util.FindAndGetComponent<UIButton>(eye_menu_obj, "btn8/serialcode", true);

			GeneUtil._EventDelegate.Set(btn_notice.onClick, ()=> {
				ShowNoticeDialog(true);
			});
			GeneUtil._EventDelegate.Set(btn_status.onClick, ()=> {
				// Stores "EtcMenu" so the next entry to the home screen knows which menu the user
				// left from.
				GameData.param["return_menu"] = "EtcMenu";
				Prirerex.TaskRootNode root = Root.Get().taskRootNode;
				root.GetChild<FadeTask>().SetCurrentTo(root.GetChild<UserInfoTask>(), null);
			});
			GeneUtil._EventDelegate.Set(btn_volume.onClick, ()=> {
				OptionDialog.create().Show(dialogParent);
			});
			GeneUtil._EventDelegate.Set(btn_inquiry.onClick, ()=> {
				GeneUtil.Inqurify(null);
			});
	        GeneUtil._EventDelegate.Set(btn_terms.onClick, ()=> {
				Application.OpenURL(GeneUtil.GetUrlList(1));
	        });
			GeneUtil._EventDelegate.Set(btn_gacharate.onClick, ()=> {
				GachaProbability probability_dialog =  GachaProbability.create(1);
				probability_dialog.Show(dialogParent,  1);
				probability_dialog.onClose = delegate() {
				};
			});
	        GeneUtil._EventDelegate.Set(btn_replacode.onClick, ()=> {
				SerialcodeDialog serial_dialog = SerialcodeDialog.create();
				// A successful serial code redraws the floats, since it can change the home
				// counts.
				serial_dialog.onOK = delegate {
					InitFloatMenu();
				};
				serial_dialog.onClose = delegate {
				};
				serial_dialog.Show(dialogParent);
	        });
			GeneUtil._EventDelegate.Set(btn_replacode2.onClick, ()=> {
				ReplacecodeController2 controller = new ReplacecodeController2();
				controller.Start(dialogParent, null);
			});
			DispFloat(false);
			
			UIButton btn_close = Prirerex.Util.FindAndGetComponent<UIButton>(home_etcmenu, "btn_close", true);
			// Closing hides and destroys the dialog before the floats are restored.
			GeneUtil._EventDelegate.Set(btn_close.onClick, ()=> {
				dialog.HideAndDestroy();
				InitFloatMenu();
				DispFloat(true, true);

			});
			GeneUtil.SetButtonScale(btn_notice);
			GeneUtil.SetButtonScale(btn_status);
			GeneUtil.SetButtonScale(btn_volume);
			GeneUtil.SetButtonScale(btn_inquiry);
			GeneUtil.SetButtonScale(btn_terms);
			GeneUtil.SetButtonScale(btn_gacharate);
			GeneUtil.SetButtonScale(btn_replacode);
			GeneUtil.SetButtonSe(btn_notice, GeneSound.SE.CLICK);
			GeneUtil.SetButtonSe(btn_status, GeneSound.SE.CLICK);
			GeneUtil.SetButtonSe(btn_volume, GeneSound.SE.CLICK);
			GeneUtil.SetButtonSe(btn_inquiry, GeneSound.SE.CLICK);
			GeneUtil.SetButtonSe(btn_terms, GeneSound.SE.CLICK);
			GeneUtil.SetButtonSe(btn_gacharate, GeneSound.SE.CLICK);
			GeneUtil.SetButtonSe(btn_replacode, GeneSound.SE.CLICK);
			GeneUtil.SetButtonScale(btn_close);
			GeneUtil.SetButtonSe(btn_close, GeneSound.SE.CANCEL);
	    }

		/**
		 * リプレースコード停止案内
		 */
		void OnReplaceStop(Prirerex.DialogParent dialogParent) {
			// Fetches text message 30 and shows it with an OK button under the error UI's dialog
			// parent, not this screen's.
			WebAPI api = new WebAPI();
			api.TextMessage(30);
			api.RequestAllEnd(delegate () {
				MessageDialog dialog = MessageDialog.MakeDialog();
				dialog.text = WebAPI._TextMessageData.message;
				dialog.buttonStyle = MessageDialog.Style.OK;
				dialog.Show(ErrorMessageUI.Get().dialogParent, delegate(MessageDialog.Button _button) {
				});
			});
		}

		/**
		 * フロートメニューの初期化
		 */
		void InitFloatMenu() {
			// Rebuilds the float badges from cached server data. Items are added in a fixed order
			// (oracles, births, presents, daily quests, notices) and each is added only when its
			// count is above 0.
			WebAPIResponse.HomeInfoData home_info = WebAPI._HomeInfoData;
			int birth_num = home_info.pregnancy_num;
			int present_num = home_info.present_num;
			GameData.Setting setting = GameData.GetSetting();
			// Caps the shown present count at the setting's limit. For example, 150 presents with
			// a limit of 99 shows 99.
			if(present_num > setting.present_box_limit) 
				present_num = setting.present_box_limit;
			int ordeal_num = 0;
			// Counts only ordeals whose status is 1.
			if(WebAPI._OrdealListData.count > 0){
				foreach(WebAPIData.OrdealList ordeal in WebAPI._OrdealListData.ordeal_list) {
					if(ordeal.status == 1){
						++ordeal_num;
					}
				}
			}
			int daily_num = 0;
			
			List<FloatNum> float_list = new List<FloatNum>();
			if(ordeal_num > 0) {
				FloatNum item = new FloatNum();
				item.ftype = FloatItem.FloatType.REVELATION;
				item.num = ordeal_num;
				float_list.Add(item);
			}
			if(birth_num > 0) {
				FloatNum item = new FloatNum();
				item.ftype = FloatItem.FloatType.BIRTH;
				item.num = birth_num;
				float_list.Add(item);
			}
			if(present_num > 0) {
				FloatNum item = new FloatNum();
				item.ftype = FloatItem.FloatType.PRESENT;
				item.num = present_num;
				float_list.Add(item);
			}
			if(daily_num > 0) {
				FloatNum item = new FloatNum();
				item.ftype = FloatItem.FloatType.DAILYQUEST;
				item.num =daily_num;
				float_list.Add(item);
			}
			
			int notice_count = 0;
			List<WebAPIData.AnnounceMessageList> announce_msg_list = WebAPI._AnnounceMessageData.message_list;
			List<int> already_list = new List<int>();
			// "AlreadyNoticeList" holds the read notice ids as JSON. Without it every notice
			// counts as unread. For example, 5 messages with 3 ids stored gives 2.
			if(PlayerPrefs.HasKey("AlreadyNoticeList")) {
				string json = PlayerPrefs.GetString("AlreadyNoticeList");
				NoticeItemView.AlreadyNoticeList loadData = Prirerex.JsonUtil.ToObject<NoticeItemView.AlreadyNoticeList>(json, true);
				already_list = loadData.idList;
			}
			foreach(WebAPIData.AnnounceMessageList notice in announce_msg_list) {
				if(already_list.Contains(notice.announce_message_id) == false) notice_count++;
			}
			if(notice_count > 0) {
				FloatNum item = new FloatNum();
				item.ftype = FloatItem.FloatType.NOTICE;
				item.num = notice_count;
				float_list.Add(item);
			}
			GameObject home = Prirerex.Util.Find(UI_Main, "HomeUI_Main", true);
			GameObject float_root = Prirerex.Util.Find(home, "float", true);
			GameObject banner = Prirerex.Util.Find(home, "banner", true);
			// Seven fixed slots are filled in list order, and slots past the list's end are
			// hidden.
			for(int i = 0; i < 7; i++) {
				FloatItem info = Prirerex.Util.FindAndAddComponentIfNotExist<FloatItem>(float_root, "float/float" + (i+1));
				info.gameObject.SetActive(i < float_list.Count);
				if(i < float_list.Count) {
					FloatNum num = float_list[i];
					info.SetParam(num.ftype, num.num);
				}
			}
		}
		
		/**
		 * フロートの数値上げる
		 */
		void SetFloatValue_SpecialCase()
		{
			WebAPI._HomeInfoData.present_num ++;	// ログインボーナスの時だけはサーバのレスポンスが遅くて 
													// 表示で+1した値だった場合の整合性を取りたい
			InitFloatMenu();
		}
		
		/**
		 * フロート表示
		 */
		public bool DispFloat(bool flag, bool ordeal=false)
		{
			// Returns whether the floats were visible before the call, so callers such as
			// DispOracleList can restore that state. With ordeal set, the oracle chain continues;
			// hiding also cancels speech through CharacterShow(-1).
			GameObject home = Prirerex.Util.Find(UI_Main, "HomeUI_Main", true);
			GameObject float_root = Prirerex.Util.Find(home, "float", true);
			bool ret = float_root.activeSelf;
			
			float_root.SetActive(flag);
			if(ordeal) DispOracle();

			if(flag == false) CharacterShow(-1);
			return ret;
		}
		
		/// <summary>
		/// Queue of ordeals to show at startup, with a cursor to the next one. DispOracleList can
		/// replace the queue with a single selected entry.
		/// </summary>
		List<WebAPIData.OrdealList> disp_ordeal_list;
		int disp_ordeal_num;
		/**
		 * 託宣管理の初期化
		 */
		void InitOracle()
		{
			// Only status 2 ordeals end up in the display queue. They are sorted by id first, then
			// by ordeal_type, so the final order has ordeal_type ascending.
			disp_ordeal_num = 0;
			disp_ordeal_list = new List<WebAPIData.OrdealList>();
			if(WebAPI._OrdealListData.count > 0){
				List<WebAPIData.OrdealList> end_list = new List<WebAPIData.OrdealList>();
				List<WebAPIData.OrdealList> daily_list = new List<WebAPIData.OrdealList>();
				List<WebAPIData.OrdealList> reward_list = new List<WebAPIData.OrdealList>();
				List<WebAPIData.OrdealList> list = WebAPI._OrdealListData.ordeal_list;
				foreach(WebAPIData.OrdealList ordeal in list) {
					if(ordeal.status == 1){
						if(ordeal.ordeal_type == 1){
							daily_list.Add(ordeal);
						}
						else
						if(ordeal.ordeal_type == 2){
							reward_list.Add(ordeal);
						}
					}
					else
					if(ordeal.status == 2){
						end_list.Add(ordeal);
					}
				}
				end_list.Sort((a,b)=>{
					return SortFilter.IdDiff(a.user_ordeal_id, b.user_ordeal_id);
				});
				end_list.Sort((a,b)=>{
					return (a.ordeal_type - b.ordeal_type);
				});
				// With no finished ordeals the queue stays empty rather than null, so DispOracle
				// moves straight on to achievements.
				if(end_list.Count > 0){
					disp_ordeal_list = end_list;
				}
			}
		}
		
		/**
		 * 託宣を表示
		 */
		void DispOracle()
		{
			// One step of the startup chain. It does nothing before InitOracle has run, or while
			// the floats are hidden. DispFloat(true, true) resumes it later.
			if(disp_ordeal_list == null) {
				return;
			}
			
			GameObject home = Prirerex.Util.Find(UI_Main, "HomeUI_Main", true);
			GameObject float_root = Prirerex.Util.Find(home, "float", true);
			if(!float_root.activeSelf){
				// フロート非表示
				return;
			}
			
			// Shows the next queued ordeal and advances the cursor. The dialog's return calls
			// DispOracle again, so the queue is walked one dialog at a time.
			if( disp_ordeal_num < disp_ordeal_list.Count )
			{
				WebAPIData.OrdealList ordeal = disp_ordeal_list[disp_ordeal_num];
				// For an ordeal with status 1, which only gets queued through DispOracleList,
				// pending achievements go first. The cursor does not move, so the ordeal appears
				// once those dialogs return.
				if(ordeal.status == 1){
					if(DispAchievement()) {
						return;
					}
				}

				RevelationDialog dialog = RevelationDialog.create();
				dialog.SetParam(ordeal);
				dialog.onReturn = delegate {
					InitFloatMenu();
					DispOracle();
				};
				dialog.Show(dialogParent);
				
				disp_ordeal_num++;

			}
			else if( !DispAchievement() ) {
				CharacterShow(1);
			}
		}

		/**
		 * 託宣リストを表示
		 */
		public void DispOracleList()
		{
			// Picking an entry replaces the queue with just that ordeal, shows it, and closes any
			// open etc menu. Returning without a pick restores the floats only if they were
			// visible before.
			bool active = DispFloat(false);
			RevelationList revelation_list = RevelationList.create();
			revelation_list.SetParam();
			revelation_list.onSelectRevelation = delegate(string id) {
				WebAPIData.OrdealList ordeal = WebAPI._OrdealListData.ordeal_list.Find( (a)=>{ return a.user_ordeal_id == id; } );
				if( ordeal != null ) {
					disp_ordeal_list = new List<WebAPIData.OrdealList>();
					disp_ordeal_list.Add(ordeal);
					disp_ordeal_num = 0;
					DispOracle();
					DispFloat(true, true);
					if(home_etcmenu != null){
						home_etcmenu.GetComponent<Prirerex.Dialog>().HideAndDestroy();
						home_etcmenu = null;
					}
				}

			};
			revelation_list.onReturn = delegate {
				if(active) {
					DispFloat(true, true);
				}
			};
			revelation_list.Show(dialogParent);
		}
		
		List<WebAPIData.AchievementList> disp_achievement_list;
		int disp_achievement_num;
		/**
		 * 達成管理の初期化
		 */
		void InitAchievement()
		{
			// Queues only achievements with status 2 and resets the cursor.
			disp_achievement_num = 0;
			disp_achievement_list = new List<WebAPIData.AchievementList>();
			if(WebAPI._AchievementListData.count > 0){
				List<WebAPIData.AchievementList> list = WebAPI._AchievementListData.achievement_list;
				foreach(WebAPIData.AchievementList achievement in list) {
					if(achievement.status == 2){
						disp_achievement_list.Add(achievement);
					}
				}
			}
		}
		
		/**
		 * 達成を表示
		 */
		bool DispAchievement()
		{

			// Tries friend rewards, then friend approvals, then the user's own achievements. It
			// returns true as soon as one dialog opens, so DispOracle stops and waits for that
			// dialog's return.
			GameObject home = Prirerex.Util.Find(UI_Main, "HomeUI_Main", true);
			GameObject float_root = Prirerex.Util.Find(home, "float", true);
			if(!float_root.activeSelf){
				// フロート非表示
				return false;
			}
			
			// 友達からのプレゼント
			if(DispFriendReward()) return true;
			
			// フレンド承認
			if(DispFriendAchievement()) return true;

			if(disp_achievement_num < disp_achievement_list.Count){
				WebAPIData.AchievementList achievement = disp_achievement_list[disp_achievement_num];
				int is_review = achievement.is_review_leading ;
				
				// Achievements flagged as a pyramid episode first fetch and play the episode skit,
				// and the achievement dialog opens when the skit ends.
				if(achievement.is_pyramid_episode == 1) {
					WebAPI api = new WebAPI();
					api.PyramidEpisode(1, achievement.master_achievement_id);
					api.RequestAllEnd(delegate ()
					{
						// The lookup always runs because the variable starts null. It finds or
						// creates a DialogParent under UI Effect/UIEffectObject for the skit.
						Prirerex.DialogParent effect_parent = null;
						if(effect_parent == null) {
							GameObject uiEffect = Prirerex.Util.FindActive("UI Effect", true);
							GameObject uiEffectObject = Prirerex.Util.Find(uiEffect, "UIEffectObject", true);
							GameObject dialogParentObject = Prirerex.Util.Find(uiEffectObject, "DialogParent", false);
							if(dialogParentObject == null) {
								dialogParentObject = new GameObject("DialogParent");
								dialogParentObject.transform.parent = uiEffectObject.transform;
								dialogParentObject.transform.localScale = Vector3.one;
							}
							effect_parent = Prirerex.Util.AddComponentIfNotExist<Prirerex.DialogParent>(dialogParentObject);
						}
						SkitDialog dialog = SkitDialog.MakeSkitDialogFromScript(WebAPI._PyramidEpisodeData.episode_text);
						dialog.Show(effect_parent, WebAPI._PyramidEpisodeData.episode_text, GeneDB.MasterPrayer.ByPrayerID, delegate() {
							AchievementDialog dialog2 = AchievementDialog.create();
							dialog2.SetParam(achievement);
							dialog2.onReturn = delegate {
								// The review prompt appears for achievements that request it until
								// the user accepts once. Closing without accepting leaves
								// bReviewSend false, so a later achievement can ask again.
								if(is_review == 1 && bReviewSend == false) {
									ReviewDialog review_dialog = ReviewDialog.create();
									review_dialog.onOK = delegate {
										bReviewSend = true;
										InitFloatMenu();
										DispOracle();
									};
									review_dialog.onClose = delegate {
										InitFloatMenu();
										DispOracle();
									};
									review_dialog.Show(dialogParent);
								}
								else {
									InitFloatMenu();
									DispOracle();
								}
							};
							dialog2.Show(dialogParent);
						});
					});
				}
				else {
					AchievementDialog dialog = AchievementDialog.create();
					dialog.SetParam(achievement);
					dialog.onReturn = delegate {
						if(is_review == 1 && bReviewSend == false) {
							ReviewDialog review_dialog = ReviewDialog.create();
							review_dialog.onOK = delegate {
								bReviewSend = true;
								InitFloatMenu();
								DispOracle();
							};
							review_dialog.onClose = delegate {
								InitFloatMenu();
								DispOracle();
							};
							review_dialog.Show(dialogParent);
						}
						else {
							InitFloatMenu();
							DispOracle();
						}
					};
					dialog.Show(dialogParent);
				}
	
				// The cursor moves on as soon as the dialog opens, so the DispOracle call from its
				// return continues with the next entry.
				disp_achievement_num++;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Set when the review dialog is accepted; checked before showing it again.
		/// </summary>
		bool bReviewSend = false;
		/**
		 * 達成リストを表示
		 */
		public void DispAchievementList()
		{
			// Shows the full achievement list; closing it has no follow-up action.
			AchievementList achievement_list = AchievementList.create();
			achievement_list.SetParam();
			achievement_list.onReturn = delegate {
				
			};
			achievement_list.Show(dialogParent);
		}

		List<WebAPIData.FriendAchievementList> disp_friend_achievement_list;
		int disp_friend_achievement_num;
		/**
		 * フレンド承認の初期化
		 */
		void InitFriendAchievement()
		{
			// Uses the server lists directly and resets both cursors, so each pending entry can be
			// shown once per call.
			disp_friend_reward_num = 0;
			disp_friend_reward_list = WebAPI._FriendRewardListData.friend_reward_list;
			
			disp_friend_achievement_num = 0;
			disp_friend_achievement_list = WebAPI._FriendAchievementListData.friend_achievement_list;
		}

		List<WebAPIData.FriendRewardList> disp_friend_reward_list;
		int disp_friend_reward_num;
		/**
		 * プレゼント達成を表示
		 */
		bool DispFriendReward()
		{
			// Skips entries whose status is not 2. The post-increment consumes each entry it looks
			// at. For example, statuses [1,2,2] skip index 0, show index 1, and leave the cursor
			// at 2.
			if(disp_friend_reward_list == null) return false;
			
			while(disp_friend_reward_num < disp_friend_reward_list.Count) {
				WebAPIData.FriendRewardList reward = disp_friend_reward_list[disp_friend_reward_num++];
				if(reward.status != 2) continue;
			
				// The dialog loads its assets from friend_asset before the callback sets its data.
				FriendRewardDialog.asset = friend_asset;
				FriendRewardDialog.LoadAndShow(dialogParent, (dialog)=> {
					dialog.SetParam(reward);
					dialog.onReturn = delegate {
						InitFloatMenu();
						DispOracle();
					};
				});
				return true;
			}
			return false;
		}
		
		/**
		 * フレンド達成を表示
		 */
		bool DispFriendAchievement()
		{
			// Same scan as DispFriendReward, over friend approvals.
			if(disp_friend_achievement_list == null) return false;
			
			while(disp_friend_achievement_num < disp_friend_achievement_list.Count) {
				WebAPIData.FriendAchievementList achievement = disp_friend_achievement_list[disp_friend_achievement_num++];
				if(achievement.status != 2) continue;
			
				FriendAchievementDialog.asset = friend_asset;
				FriendAchievementDialog.LoadAndShow(dialogParent, (dialog)=> {
					dialog.SetParam(achievement);
					dialog.onReturn = delegate {
						InitFloatMenu();
						DispOracle();
	
					};
				});
				return true;
			}
			return false;
		}
		
		/**
		 * コードリストを表示
		 */
		public void DispFriendAchievementList()
		{
			// Loads and shows the code list using the friend archive; its return has no follow-up.
			FriendAchievementList.asset = friend_asset;
			FriendAchievementList.LoadAndShow(dialogParent, (list)=> {
				list.SetParam();
				list.onReturn = delegate {
					
				};
			});
		}

		/**
		 * フレンドコード入力ダイアログを表示
		 */
		public void DispFrinedcodeInput()
		{
			// A non-null code fetches text message 41 as CSV. A reward dialog is shown only when
			// it has more than 4 fields: fields 0 and 1 are passed as text, and fields 2 to 4 are
			// parsed as item type, id and count. int.Parse throws on non-numeric text.
			FriendcodeInputDialog.asset = friend_asset;
			FriendcodeInputDialog.LoadAndShow(dialogParent, (list)=> {
		        list.onSubmit = delegate(string code) {
					if(code != null) {
						WebAPI api = new WebAPI();
						api.TextMessage(41);
						api.RequestAllEnd(delegate ()
						{
							string[] csv = WebAPI._TextMessageData.message.Split(',');
							if(csv.Length > 4) {
								FriendcodeReward.asset = friend_asset;
								FriendcodeReward.LoadAndShow(dialogParent, (dialog)=> {
									FriendcodeReward.Reward reward = new FriendcodeReward.Reward();
									reward.item_type = int.Parse(csv[2]);
									reward.item_id = int.Parse(csv[3]);
									reward.item_num = int.Parse(csv[4]);
									dialog.SetParam(csv[0], csv[1], reward);
								});
							}
			            });
					}
					// Runs whether or not a code was entered, then clears and saves friend_flag so
					// the input is not shown on the next start.
					Advertise();
					PlayerPrefs.SetInt("friend_flag", 0);
					PlayerPrefs.Save();
	           };
			});
			
		}
		
		void OnDestroy()
		{
			// Stops all voices and releases both asset holders when the object is destroyed.
			Prirerex.SoundUtil.StopVoiceAll();
			if(asset != null) {
				asset.Clear();
			}
			if(friend_asset != null) {
				friend_asset.Clear();
			}
		}
		/// <summary>
		/// Hides the floats while the gacha dialog is open; its return restores them and resumes
		/// the oracle chain.
		/// </summary>
		public void OnGachaButton() {
			DispFloat(false);
			GachaDialog dialog = GachaDialog.create();
			dialog.onReturn = delegate {
				DispFloat(true, true);
			};
			dialog.Show(dialogParent);
		}
		/// <summary>
		/// These wrappers only forward to the navigation callbacks when those are set.
		/// </summary>
		private void OnWarriorList()
		{
	        if(onDwellingOfWarrior != null) onDwellingOfWarrior();
	    }
		private void OnPrayerList(int group = 0)
		{
	        if(onDwellingOfPrayer != null) onDwellingOfPrayer(group);
	    }
		private void OnHarem()
		{
	        if(onHarem != null) onHarem();
	    }
		private void OnShareBed()
		{
	        if(onShareBed != null) onShareBed();
	    }

	/// <summary>
	/// One float slot. SetParam chooses which icon is shown, sizes the count badge, and binds the
	/// click to the matching home action through HomeStage._stage.
	/// </summary>
	public class FloatItem : MonoBehaviour
	{
		/// <summary>
		/// Each numeric value matches a child named "float" plus that number, which SetParam
		/// activates.
		/// </summary>
		public enum FloatType {
			REVELATION = 1,
			BIRTH = 2,
			ACHIEVEMNT = 3,
			DAILYQUEST = 4,
			PRESENT = 5,
			NOTICE = 6,
			FEVER = 7,
		};
	
		FloatType _ftype;
		int _num;
		/// <summary>
		/// The value is cached in fields; the click closure captures the ftype argument itself.
		/// </summary>
		public void SetParam(HomeStage.FloatItem.FloatType ftype, int num)
		{
			_ftype = ftype;
			_num = num;
			
			GameObject move = Prirerex.Util.Find(gameObject, "move", true);
			for(int i = 1; i <= 7; i++) {
				// Exactly one of float1 to float7 stays active: the one whose number equals the
				// type.
				GameObject enabled = Prirerex.Util.Find(move, "float"+i, true);
				enabled.SetActive(i == (int)ftype);
			}
			GameObject badge = Prirerex.Util.Find(move, "badge", true);
			GameObject base_s = Prirerex.Util.Find(badge, "base_s", true);
			GameObject base_m = Prirerex.Util.Find(badge, "base_m", true);
			GameObject base_l = Prirerex.Util.Find(badge, "base_l", true);
			UILabel label = Prirerex.Util.FindAndGetComponent<UILabel>(badge, "Label_cnt", true);
			// The badge shows only for a count above 0. Its base is chosen by digit count: 7 uses
			// base_s, 42 uses base_m, and 150 uses base_l.
			badge.SetActive(num > 0);
			base_s.SetActive(num < 10);    // 个数差で条件分岐
			base_m.SetActive(num >= 10 && num < 100);
			base_l.SetActive(num >= 100);
			label.text = string.Format("{0}", num);
			
			UIButton button = Prirerex.Util.GetComponent<UIButton>(gameObject, true);
			// Stops voices, then routes by type. Types without a case, such as achievement and
			// fever, do nothing when clicked.
			GeneUtil._EventDelegate.Set(button.onClick, ()=> {
				Prirerex.SoundUtil.StopVoiceAll();
				switch(ftype) {
				case HomeStage.FloatItem.FloatType.REVELATION:
					_stage.DispOracleList();
					break;
				case HomeStage.FloatItem.FloatType.BIRTH:
					_stage.OnHarem();
					break;
				case HomeStage.FloatItem.FloatType.DAILYQUEST:
					if(_stage.onWorldMap != null)_stage.onWorldMap();
					break;
				case HomeStage.FloatItem.FloatType.PRESENT:
					_stage.ShowPresentBoxDialog();
					break;
				case HomeStage.FloatItem.FloatType.NOTICE:
					_stage.ShowNoticeDialog(false);
					break;
				}
			});

			GeneUtil.SetButtonScale(button);
			GeneUtil.SetButtonSe(button, GeneSound.SE.CLICK);
		}

	}

	/// <summary>
	/// Pairs a float type with its badge count while InitFloatMenu builds the list.
	/// </summary>
	public class FloatNum
	{
		public FloatItem.FloatType ftype;
		public int num;
	}
	
		/// <summary>
		/// Keeps the banner hidden until the server answers, and never shows it in the tutorial.
		/// The scroll arrow is hidden for fewer than 4 banners.
		/// </summary>
		void InitBanner()
		{
			GameObject banner = Prirerex.Util.Find(gameObject, "banner", true);
			banner.SetActive(false);
			
			if(TutorialManager.IsTutorial()) return;

			WebAPI api = new WebAPI();
			api.AnnounceBanner(0, 1000);
	        api.RequestAllEnd(delegate ()
	        {
				if(WebAPI._AnnounceBannerData.total > 0) {
		
					GameObject banner_obj = Prirerex.Util.Find(gameObject, "banner", true);
					banner_obj.SetActive(true);
					if(WebAPI._AnnounceBannerData.total < 4) {
						GameObject banner_arrow = Prirerex.Util.Find(gameObject, "banner/BannerArrow", true);
						banner_arrow.SetActive(false);
					}
					tableScrollView = Prirerex.Util.FindAndAddComponentIfNotExist<Prirerex.GridScrollView>(gameObject, "banner/BannerList");
					if(tableScrollView.uiGrid == null) tableScrollView.gameObject.SetActive(true);
					tableScrollView.Clear();
					foreach(WebAPIData.AnnounceBannerList data in WebAPI._AnnounceBannerData.banner_list) {
						GameObject obj = tableScrollView.CloneSourceItem();
						// Per-item copy captured by the texture and click closures.
						WebAPIData.AnnounceBannerList _data = data;
						// The texture loads in a coroutine, and the button is wired only after its
						// texture arrives. A jump_id of 0 does nothing, 1 opens the URL, and any
						// other value goes through SceneJump.
						StartCoroutine(GeneUtil.coTextureLoad(data.banner_image_url, (tex)=> {
							UITexture banner_texture = Prirerex.Util.FindAndGetComponent<UITexture>(obj, "Banner/texture", true);
							banner_texture.mainTexture = tex;
							UIButton button = obj.GetComponent<UIButton>();
							GeneUtil.SetButtonScale(button);
							GeneUtil.SetButtonSe(button, GeneSound.SE.SELECT);
							GeneUtil._EventDelegate.Set(button.onClick, ()=> {
								if(_data.jump_id == 0) return;
								if(_data.jump_id == 1) {
									Application.OpenURL(_data.jump_url);
								} else {
									GeneUtil.SceneJump(_data.jump_id, _data.jump_url);
								}
							});
						}));
						tableScrollView.AddItem(obj);
					}
					
					// Layout is deferred so the cloned items exist before the grid repositions.
					StartCoroutine(adjustScrollView());
				}
			});
			
		}
		
		/// <summary>
		/// Waits one frame, then repositions the grid and refreshes the banner panel.
		/// </summary>
		IEnumerator adjustScrollView()
		{
			yield return null;
			tableScrollView.Reposition();
			UIPanel panel = Prirerex.Util.FindAndAddComponentIfNotExist<UIPanel>(gameObject, "banner/BannerList");
			panel.Refresh();
		}

	}
}
