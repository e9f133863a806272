/*
 * Runs a screen where the player pairs a selected warrior with a selected dragon (prayer), sends
 * the pairing to the server, then plays a jingle, an optional episode skit and a result panel.
 * WebLoad has to come first: it resolves the warrior from the "chigiri" entry of GameData.param
 * (or the tutorial warrior), refreshes it from the server, and only then calls Initialize, which
 * finds the UI roots, wires buttons and fills both panels through SetWarrior and SetPrayer. The
 * current choice lives in select_warrior and select_prayer. Chigiri runs its request batch under
 * chigiri_flag, and the sound methods chain a jingle into background music whose asset holders are
 * released in OnDestroy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
	/// <summary>
	/// 授かる
	/// </summary>
	public class ChigiriStage : MonoBehaviour
	{
		/// <summary>
		/// 契情報
		/// </summary>
		public class ChigiriData
		{
			/// <summary>
			/// 共床者ID
			/// </summary>
			public string warrior_id;

			/// <summary>
			/// 共床竜ID
			/// </summary>
			public string prayer_id;
		}

		// ----------------------------------------------------------------------------

		/// <summary>
		/// UI操作
		/// </summary>
		public System.Action onHome;
		/// <summary>
		/// Raised by the title return button; a null value is skipped.
		/// </summary>
		public System.Action onReturn;
		/// <summary>
		/// Raised by the title gravida button after the selection is saved into GameData.param, and
		/// by the result panel's gravida button without saving.
		/// </summary>
		public System.Action onGravida;

		/// <summary>
		/// ルート
		/// </summary>
		private GameObject UI_Main;

		/// <summary>
		/// エフェクトルート
		/// </summary>
		private GameObject UI_Effect;

		/// <summary>
		/// 選択中武将アイコン
		/// </summary>
		private GameObject select_icon;

		// 選択中武将データ
		private GameData.WarriorParam select_warrior = null;

		// 選択中竜データ
		private GameData.PrayerParam select_prayer = null;

		/// <summary>
		/// ダイアログ親
		/// </summary>
		private Prirerex.DialogParent dialogParent;

		/// <summary>
		/// 待ち用
		/// </summary>
		private Prirerex.WaitTimerSecond waitTimer;

		/// <summary>
		/// 共床実行中
		/// </summary>
		private bool chigiri_flag = false;

		/// <summary>
		/// Holder for the music loaded by LoadBGM; replaced on each LoadBGM call and cleared in
		/// OnDestroy.
		/// </summary>
		private Prirerex.AssetHolder asset;

		// 授かり演出用
		private Prirerex.AssetHolder asset2;
		/// <summary>
		/// Serial of the playing jingle, or zero once JingleEndCheckCoroutine has seen it end; the
		/// stop handlers test it so they don't stop a serial that is no longer the jingle.
		/// </summary>
		private int jingleSerial = 0;
		/// <summary>
		/// Serial of the share-bed sound effect; the skip and result buttons stop it without
		/// checking it.
		/// </summary>
		private int seSerial = 0;
		/// <summary>
		/// Polls the jingle each frame; a new one is made per PlayJingle call.
		/// </summary>
		private Prirerex.FrameCoroutine frameCoroutine;
		// 授かり演出用


		// ============================================================================
		private void Awake ()
		{
			// Root is set up here only when nothing has initialized it yet, passing ChigiriTask
			// and turning on web mode of the debug API.
			if (!Root.isInitialized) {
				Root.Initialize (typeof(ChigiriTask));
				_Debug.DebugWebAPI.SetWebMode (true);
			}
		}

		/// <summary>
		/// パラメータセット
		/// </summary>
		public void WebLoad(System.Action end)
		{
			// 通信で受けた情報を見て、表示するチャレンジ情報などのデータを作る
			if (GameData.param.ContainsKey ("chigiri")) {
				// Only warrior_id is used at this point; prayer_id from the same JSON is applied
				// later in Initialize.
				string json = GameData.param ["chigiri"];
				ChigiriData data = Prirerex.JsonUtil.ToObject<ChigiriData> (json, true);
				select_warrior = GameData.GetWarriorParam (data.warrior_id);
			}
			// In the tutorial every warrior whose name equals the literal is taken in turn, so the
			// last match wins and replaces any warrior read from the JSON.
			if (TutorialManager.IsTutorial ()) {
				List<GameData.WarriorParam> param_list = GameData.MakeWarriorParamList ();
				foreach (GameData.WarriorParam warrior in param_list) {
					if (warrior.param.warrior_name == "ユバ") {
						select_warrior = GameData.GetWarriorParam (warrior.param.user_warriors_id);
					}
				}
			}

			// Copied into a local so the response lambda updates the warrior chosen now, even if
			// select_warrior changes before the reply arrives.
			GameData.WarriorParam warrior_data = select_warrior;
			if (warrior_data != null) {
				// The warrior's detail info is fetched and merged into GameData before Initialize
				// draws it; end runs only after that.
				WebAPI webapi = new WebAPI ();
				webapi.WarriorInfo (warrior_data.param.user_warriors_id);
				webapi.RequestAllEnd (() => {
					GameData.UpdateWarriorParam (warrior_data.param.user_warriors_id, WebAPI._WarriorInfoData);
					Initialize ();
					if (end != null) {
						end ();
					}
				});
			}
			else {
				// With no warrior there is nothing to fetch, so the screen is built at once.
				Initialize ();
				if (end != null) {
					end ();
				}
			}
		}

		/// <summary>
		/// 初期化
		/// </summary>
		private void Initialize ()
		{
			// Unlike WebLoad, a resolved id only overwrites the selection when the lookup is
			// non-null; a valid saved warrior_id here therefore replaces the tutorial warrior
			// picked in WebLoad.
			if (GameData.param.ContainsKey ("chigiri")) {
				string json = GameData.param ["chigiri"];
				ChigiriData data = Prirerex.JsonUtil.ToObject<ChigiriData> (json, true);
				GameData.WarriorParam warrior1 = GameData.GetWarriorParam (data.warrior_id);
				GameData.PrayerParam prayer1 = GameData.GetPrayerParam (data.prayer_id);
				if (warrior1 != null) {
					select_warrior = warrior1;
				}
				if (prayer1 != null) {
					select_prayer = prayer1;
				}
			}
			// Both roots must be found before SetWarrior, SetPrayer and the dialogs run, since
			// they search beneath them.
			UI_Main = Prirerex.Util.Find (gameObject, "UI Main", true);
			UI_Effect = Prirerex.Util.Find (gameObject, "UI Effect", true);
			dialogParent = Prirerex.Util.FindAndGetComponent<Prirerex.DialogParent> (UI_Effect, "DialogParent", true);

			UIButton btn_home = Prirerex.Util.FindAndGetComponent<UIButton> (UI_Main, "title/btn_home", true);
			UIButton btn_return = Prirerex.Util.FindAndGetComponent<UIButton> (UI_Main, "title/btn_return", true);
			GeneUtil.SetButtonScale (btn_home);
			GeneUtil.SetButtonScale (btn_return);
			GeneUtil.SetButtonSe (btn_home, GeneSound.SE.CLICK);
			GeneUtil.SetButtonSe (btn_return, GeneSound.SE.CANCEL);
			GeneUtil._EventDelegate.Set (btn_home.onClick, () => {
				if (onHome != null) { onHome(); }
			});
			GeneUtil._EventDelegate.Set (btn_return.onClick, () => {
				if(onReturn != null) { onReturn(); }
			});
			// The title gravida button serializes the current pair into "chigiri" before raising
			// onGravida, which is the data WebLoad and Initialize read back when this screen is
			// built again.
			UIButton btn_togravida = Prirerex.Util.FindAndGetComponent<UIButton> (UI_Main, "title/btn_togravida", true);
			GeneUtil.SetButtonScale (btn_togravida);
			GeneUtil.SetButtonSe (btn_togravida, GeneSound.SE.CLICK);
			GeneUtil._EventDelegate.Set (btn_togravida.onClick, () => {
				ChigiriData data = new ChigiriData();
				if( select_warrior != null ) {
					data.warrior_id = select_warrior.param.user_warriors_id;
				}
				if( select_prayer != null ) {
					data.prayer_id = select_prayer.param.user_prayers_id;
				}
				GameData.param["chigiri"] = Prirerex.JsonUtil.ToJson<ChigiriData>(data, false, true);
				if(onGravida != null) { onGravida(); }
			});

			// SetWarrior handles null by showing the empty warrior state; SetPrayer reads its
			// argument at once, so a missing dragon goes through SelectDefaultPrayer instead.
			SetWarrior (select_warrior);
			if( select_prayer != null ) {
				SetPrayer (select_prayer);
			}
			else {
				SelectDefaultPrayer ();
			}

			UIButton btn = Prirerex.Util.FindAndGetComponent<UIButton> (UI_Main, "Button", true);
			GeneUtil.SetButtonScale (btn);
			GeneUtil.SetButtonSe (btn, GeneSound.SE.CLICK);
			GeneUtil._EventDelegate.Set (btn.onClick, () => {
				// Both sides are needed; the handler returns quietly otherwise, matching the
				// enabled state set below.
				if(select_warrior == null || select_prayer == null) { return; }
				Chigiri(select_warrior, select_prayer);
			});
			// Enabled exactly when both selections are non-null.
			btn.isEnabled = (select_warrior == null || select_prayer == null)?false:true;

			// The result panel starts hidden; ChigiriResult fades it in.
			GameObject chigiri_result = Prirerex.Util.Find (UI_Effect, "chigiri_result", true);
			Prirerex.FadeSetActive fade = Prirerex.FadeSetActive.Get (chigiri_result.gameObject);
			fade.SetActive (false);


			// Only the dragon select button is wired here; the warrior select button is wired
			// inside SetWarrior.
			UIButton btn_selectprayer = Prirerex.Util.FindAndGetComponent<UIButton> (UI_Main, "btn_selectprayer", true);
			GeneUtil.SetButtonScale (btn_selectprayer);
			GeneUtil.SetButtonSe (btn_selectprayer, GeneSound.SE.CLICK);
			GeneUtil._EventDelegate.Set (btn_selectprayer.onClick, () => {
				SelectPrayer ();
			});


			// タイマー
			waitTimer = new Prirerex.WaitTimerSecond ();
		}


		/// <summary>
		/// 武将選択
		/// </summary>
		private void SelectWarrior ()
		{
			// A picked warrior is committed only after its info request finishes, so the old
			// warrior stays shown while the request is pending; a null pick changes nothing.
			WarriorSelectDialog dialog = WarriorSelectDialog.create ();
			dialog.Show (dialogParent);
			dialog.onSelect = (GameData.WarriorParam warrior) => {
				if (warrior != null) {
					WebAPI webapi = new WebAPI ();
					webapi.WarriorInfo (warrior.param.user_warriors_id);
					webapi.RequestAllEnd (() => {
						GameData.UpdateWarriorParam (warrior.param.user_warriors_id, WebAPI._WarriorInfoData);
						select_warrior = warrior;
						SetWarrior (warrior);
						// The main button is looked up by path again and its enabled state
						// recomputed from both selections.
						UIButton btn = Prirerex.Util.FindAndGetComponent<UIButton> (UI_Main, "Button", true);
						btn.isEnabled = (select_warrior == null || select_prayer == null) ? false : true;
					});
				}
			};
		}

		/// <summary>
		/// 共床対象竜選択
		/// </summary>
		private void SelectPrayer ()
		{
			// Returning from the dialog with no dragon falls back to a random default instead of
			// leaving the previous one.
			PrayerListDialog dialog = PrayerListDialog.create (); 
			dialog.SetMode( PrayerListDialog.Mode.Confirm, string.Empty, null, "授かる竜" );
			dialog.onReturn = (GameData.PrayerParam prayer_data) => {
				if( prayer_data != null ) {
					SetPrayer(prayer_data);
				}
				else {
					SelectDefaultPrayer();
				}
				UIButton btn = Prirerex.Util.FindAndGetComponent<UIButton> (UI_Main, "Button", true);
				btn.isEnabled = (select_warrior == null || select_prayer == null) ? false : true;
			};
			// Home inside the dialog is forwarded to this screen's onHome.
			dialog.onHome = () => {
				if (onHome != null) { onHome(); }
			};
			// Callbacks are assigned before Show so none is missed.
			dialog.Show (dialogParent);
		}

		/// <summary>
		/// 初期竜の設定
		/// </summary>
		private void SelectDefaultPrayer(  )
		{
			// Cleared first so that, when no candidate exists, select_prayer stays null and the
			// main button ends disabled.
			select_prayer = null;
			// First pass keeps dragons with at least one life seed, a nonzero evolution level and
			// a status other than Wait.
			List<GameData.PrayerParam> list = GameData.MakePrayerParamList ();
			List<GameData.PrayerParam> nametype_select_list = new List<GameData.PrayerParam> ();
			foreach (GameData.PrayerParam prayer_data in list) {
				int lifeseed_count = prayer_data.param.life_seed.Length;
				if( lifeseed_count == 0 ) { continue; }
				if( prayer_data.param.prayer_evolution_level == 0 ) { continue; }
				if( prayer_data.param.status == GameData.PrayerParam.Status.Wait ) { continue; }
				nametype_select_list.Add (prayer_data);
			}

			// Only if the first pass is empty, the same filters run for seedless dragons. Example:
			// A has 2 seeds but is in Wait, B has 0 seeds and level 1; the first pass is empty and
			// the second picks B.
			if (nametype_select_list.Count == 0) {
				foreach (GameData.PrayerParam prayer_data in list) {
					int lifeseed_count = prayer_data.param.life_seed.Length;
					if( lifeseed_count > 0 ) { continue; }
					if( prayer_data.param.prayer_evolution_level == 0 ) { continue; }
					if( prayer_data.param.status == GameData.PrayerParam.Status.Wait ) { continue; }
					nametype_select_list.Add (prayer_data);
				}
			}

			// No candidate at all: details are hidden and the PrayerZero placeholder shown; these
			// paths are searched from the component's own object, not UI_Main.
			if (nametype_select_list.Count == 0) {
				Prirerex.Util.Find (gameObject, "prayer/uru", true).SetActive (false);
				Prirerex.Util.Find (gameObject, "prayer/param", true).SetActive (false);
				Prirerex.Util.Find (gameObject, "prayer/char", true).SetActive (false);
				Prirerex.Util.Find (gameObject, "prayer/PrayerZero", true).SetActive (true);
				Prirerex.Util.Find (gameObject, "prayer/noselect_prayer", true).SetActive (false);
			}
			else {
				// Random.Range with int bounds excludes the upper bound, so with 3 candidates the
				// index is 0, 1 or 2.
				int index = UnityEngine.Random.Range (0, nametype_select_list.Count);
				SetPrayer (nametype_select_list [index]);

				// The result panel is hidden again because this method is also reached from the
				// result panel's button.
				GameObject chigiri_result = Prirerex.Util.Find (UI_Effect, "chigiri_result", true);
				Prirerex.FadeSetActive fade = Prirerex.FadeSetActive.Get (chigiri_result.gameObject);
				fade.SetActive (false);
			}
			UIButton btn = Prirerex.Util.FindAndGetComponent<UIButton>(UI_Main, "Button",true); 
			btn.isEnabled = (select_warrior == null || select_prayer == null)?false:true;
		}

		/// <summary>
		/// 授かり実行
		/// </summary>
		/// <param name="warrior">Warrior.</param>
		/// <param name="prayer">Prayer.</param>
		private void Chigiri( GameData.WarriorParam warrior, GameData.PrayerParam prayer )
		{
			// Guards against a second run while one is in progress; the flag is cleared on each
			// early return, in the error callback, and after the result is shown.
			if (chigiri_flag) { return; }
			chigiri_flag = true;

			// Capacity is the base plus the added amount; for example 3 + 2 = 5, so with 5 current
			// pregnancies the request is refused with the message.
			int pregnant_max = UserData.userData.data.pregnant_max + UserData.userData.data.pregnant_charge_add;
			int pregnantNum = GameData.GetPregnancyNum();
			if( pregnantNum >= pregnant_max ) {
				CommonMessageDialog cmd = CommonMessageDialog.create ();
				string text = "授かりの間がいっぱいです。\n授かり人の最大数を増やすか、出産して授かりの間を空けてください。";
				cmd.SetType (CommonMessageDialog.TextType.CommonText, text);
				cmd.Show (dialogParent);
				chigiri_flag = false;
				return;
			}
			// A seedless dragon opens the seed recovery item dialog instead of sending the
			// request.
			if( prayer.param.life_seed.Length == 0) {
				SetSeedDialog(prayer);
				chigiri_flag = false;
				return;
			}

			// Only warrior_id is written to the saved JSON here; prayer_id stays null.
			ChigiriData data = new ChigiriData();
			if( select_warrior != null ) {
				data.warrior_id = select_warrior.param.user_warriors_id;
			}
			GameData.param["chigiri"] = Prirerex.JsonUtil.ToJson<ChigiriData>(data, false, true);
			// All requests are queued on one WebAPI, and RequestAllEnd runs after the whole batch.
			WebAPI webapi = new WebAPI();
			webapi.ExecuteSharebed (warrior.param.user_warriors_id, prayer.param.user_prayers_id);
			webapi.PrayerList (0, 0, 1000);
			webapi.PregnancyList (0, 1000);
			webapi.UserInfo ();// ここに入れておくことで、mycoinが他の通信が終わるまで画面表示に反映されないのを回避する
			// The returned life_seed string is written back into the dragon, the panel is redrawn
			// without animation, and the user's dragon list and gravida list are rebuilt from the
			// fresh data.
			webapi.RequestAllEnd (() => {
				WebAPIResponse.ExecuteSharebedData response_data = WebAPI._ExecuteSharebedData;
				prayer.param.life_seed = response_data.life_seed;
				SetPrayer(prayer, false);
				UserData user = UserData.userData;
				user.prayerList = WebAPI._PrayerListData.prayer_list;
				GameData.MakeGravidaParamList();
				ShareBedDialog dialogShareBed = ShareBedDialog.create();
				dialogShareBed.SetParam(warrior, prayer);
				// Closing the share-bed dialog plays the episode, shows the result, and only then
				// releases chigiri_flag.
				dialogShareBed.onReturn = () => {
					ChigiriEpisode(_flg => {
						ChigiriResult(_flg);
						chigiri_flag = false;
					});

				};
				// Skip stops the jingle when one is still running and always stops the sound
				// effect.
				dialogShareBed.onSkip = () => {
					if (jingleSerial != 0) {
						Prirerex.SoundUtil.Stop (jingleSerial);
					}
					Prirerex.SoundUtil.Stop (seSerial);
				};
				dialogShareBed.Show( dialogParent );

				// The jingle starts right after the dialog is shown; its assets load
				// asynchronously.
				PlayJingle ();

			});
			// On a request error the flag is released so the button works again.
			webapi.SetErrorFunction ((int errno) => {
				chigiri_flag = false;
				return false;
			});
		}

		/// <summary>
		/// うる画像をセット
		/// </summary>
		private void SetUru( UISprite spr, int uru, bool kaisyo=false )
		{
			// The kaisyo style uses the "05_" sprite set and always shows the icon; the other
			// style hides it for values of zero or less. The sprite digit is uru % 10 and the
			// effect shows above 10: 13 gives "icon_gene_03" with effect, 7 gives "icon_gene_07"
			// without, and in kaisyo style 13 gives "icon_gene_05_3". Exactly 10 gives digit 0
			// with no effect.
			if(kaisyo) {
				spr.spriteName = "icon_gene_05_" + uru % 10;
				GameObject effect = Prirerex.Util.Find( spr.gameObject, "effect", true );
				effect.SetActive( uru > 10 );
				spr.gameObject.SetActive( true );
			} else {
				if (uru > 0) {
					spr.spriteName = "icon_gene_0" + uru % 10;
					GameObject effect = Prirerex.Util.Find( spr.gameObject, "effect", true );
					effect.SetActive( uru > 10 );
				}
				spr.gameObject.SetActive( uru > 0 );
			}
		}

		/// <summary>
		/// 武将データをセットする
		/// </summary>
		private void SetWarrior (GameData.WarriorParam data, bool anim=true )
		{
			// Every node is found by path under "warrior" on each call, so no references are
			// cached between calls.
			GameObject views = Prirerex.Util.Find (UI_Main, "warrior", true);
			UITexture char_texture = Prirerex.Util.FindAndGetComponent<UITexture> (views, "char", true);
			UISprite uru11 = Prirerex.Util.FindAndGetComponent<UISprite> (views, "uru1-1", true);
			UISprite uru12 = Prirerex.Util.FindAndGetComponent<UISprite> (views, "uru1-2", true);
			UISprite uru21 = Prirerex.Util.FindAndGetComponent<UISprite> (views, "uru2-1", true);
			UISprite uru22 = Prirerex.Util.FindAndGetComponent<UISprite> (views, "uru2-2", true);
			UISprite uru31 = Prirerex.Util.FindAndGetComponent<UISprite> (views, "uru3-1", true);
			UISprite uru32 = Prirerex.Util.FindAndGetComponent<UISprite> (views, "uru3-2", true);
			UILabel label_name = Prirerex.Util.FindAndGetComponent<UILabel> (views, "label_name", true);
			UILabel label_level = Prirerex.Util.FindAndGetComponent<UILabel> (views, "label_level", true);
			UILabel label_job = Prirerex.Util.FindAndGetComponent<UILabel> (views, "label_job", true);
			GameObject effect = Prirerex.Util.Find (views, "mutation", true);
			UISprite slot = Prirerex.Util.FindAndGetComponent<UISprite> (views, "caption_slot", true);
			UISprite atr = Prirerex.Util.FindAndGetComponent<UISprite> (views, "caption_atr", true);
			UISprite job = Prirerex.Util.FindAndGetComponent<UISprite> (views, "caption_job", true);

			// With null data only the visibility toggles at the end run.
			if (data != null) {
				GeneAsset.GetWarriorImage (char_texture, data);
				// Animation restarts every tweener on the portrait from its start.
				if (anim) {
					UITweener[] list = char_texture.GetComponents<UITweener> ();
					foreach (UITweener t in list) {
						t.ResetToBeginning ();
						t.enabled = true;
					}
				}
				label_name.text = data.param.warrior_name;
				label_level.text = string.Format ("{0}", data.param.warrior_level);
				label_job.text = GameData.getJobName (data.master.warrior_type);
				// When info is null the gene icons and captions keep whatever an earlier call set.
				if (data.info != null) {
					int uru1 = data.info.warrior_slot1;
					int uru2 = data.info.warrior_slot2;
					int uru11val = data.info.warrior_mutation1;
					int uru12val = data.info.warrior_mutation2;
					int uru21val = data.info.warrior_jobgene1;
					int uru22val = data.info.warrior_jobgene2;
					// Slot values use the kaisyo style and stay visible; mutation and job gene
					// values use the plain style and are hidden at zero.
					SetUru (uru11, uru1, true);
					SetUru (uru12, uru2, true);
					SetUru (uru21, uru11val);
					SetUru (uru22, uru12val);
					SetUru (uru31, uru21val);
					SetUru (uru32, uru22val);
					// The mutation effect needs both mutation values above 10.
					effect.SetActive (uru11val > 10 && uru12val > 10);
					slot.spriteName = "genecaption_slot" + data.param.warrior_slot_max;
					atr.spriteName = "genecaption_atr" + data.param.warrior_attribute;
					job.spriteName = "genecaption_warrior" + data.master.warrior_type;
				}
			}
			GameObject param = Prirerex.Util.Find (views, "warrior/uru", true);
			param.SetActive (data == null ? false : true);

			// The warrior select button is wired here, so it is set again each time SetWarrior
			// runs.
			UIButton button = Prirerex.Util.FindAndGetComponent<UIButton> (views, "btn_selectwarrior", true);
			GeneUtil.SetButtonScale (button);
			GeneUtil.SetButtonSe (button, GeneSound.SE.CLICK);
			GeneUtil._EventDelegate.Set (button.onClick, () => {
				SelectWarrior ();
			});
			char_texture.gameObject.SetActive (data == null ? false : true);
			Prirerex.Util.Find (views, "param", true).SetActive (data == null ? false : true);
			Prirerex.Util.Find (views, "noselect_warrior", true).SetActive (data == null ? true : false);
		}


		/// <summary>
		/// 竜データをセットする
		/// </summary>
		private void SetPrayer (GameData.PrayerParam data, bool anim=true )
		{
			// やらなくていいことかもしれないけど一応エピソードのボイスの次につなげられるように初期化してしまう(フェードアウトしかしてなかったりとかするし)
			if (data.master.prayer_name != string.Empty && anim) {
				// A voice plays only when animating and the name is non-empty; all voices stop and
				// the voice holder is cleared before the new voice loads.
				Prirerex.SoundUtil.StopVoiceAll();
				GeneAsset.Clear(GeneAsset.HolderType.PRAYERS_VOICE, GeneAsset.HolderType.ALL);
				GeneAsset.PrayerVoiceLoad(data.param.master_prayer_id, data.param.prayer_evolution_level, () => {
					int prayer_voice_serial = GeneAsset.PrayerVoicePlay(data.param.master_prayer_id ,data.param.prayer_evolution_level, 1200);
				});
			}
			// Assigning here makes SetPrayer the point where a dragon selection is committed; the
			// main button state is not recomputed in this method.
			select_prayer = data;
			GameObject views = Prirerex.Util.Find (UI_Main, "prayer", true);
			UITexture char_texture = Prirerex.Util.FindAndGetComponent<UITexture> (views, "char", true);
			UISprite uru11 = Prirerex.Util.FindAndGetComponent<UISprite> (views, "uru1-1", true);
			UISprite uru12 = Prirerex.Util.FindAndGetComponent<UISprite> (views, "uru1-2", true);
			UISprite uru21 = Prirerex.Util.FindAndGetComponent<UISprite> (views, "uru2-1", true);
			UISprite uru22 = Prirerex.Util.FindAndGetComponent<UISprite> (views, "uru2-2", true);
			UISprite uru31 = Prirerex.Util.FindAndGetComponent<UISprite> (views, "uru3-1", true);
			UISprite uru32 = Prirerex.Util.FindAndGetComponent<UISprite> (views, "uru3-2", true);
			UILabel label_name = Prirerex.Util.FindAndGetComponent<UILabel> (views, "label_name", true);
			UILabel label_level = Prirerex.Util.FindAndGetComponent<UILabel> (views, "label_level", true);
			UILabel label_job = Prirerex.Util.FindAndGetComponent<UILabel> (views, "label_job", true);
			UISprite nation = Prirerex.Util.FindAndGetComponent<UISprite> (views, "caption_nation", true);

			GeneAsset.GetPrayerImage (char_texture, data);
			if (anim) {
				UITweener[] list = char_texture.GetComponents<UITweener> ();
				foreach (UITweener t in list) {
					t.ResetToBeginning ();
					t.enabled = true;
				}
			}
			label_name.text = data.master.prayer_name;
			label_level.text = string.Format ("{0}", data.param.prayer_level);
			label_job.text = GameData.getGroupName (data.master.prayer_group);

			GameObject seed5 = Prirerex.Util.Find (views, "seed5", true);
			UISprite heart1 = Prirerex.Util.FindAndGetComponent<UISprite> (views, "seed5/Sprite1", true);
			UISprite heart2 = Prirerex.Util.FindAndGetComponent<UISprite> (views, "seed5/Sprite2", true);
			UISprite heart3 = Prirerex.Util.FindAndGetComponent<UISprite> (views, "seed5/Sprite3", true);
			UISprite heart4 = Prirerex.Util.FindAndGetComponent<UISprite> (views, "seed5/Sprite4", true);
			UISprite heart5 = Prirerex.Util.FindAndGetComponent<UISprite> (views, "seed5/Sprite5", true);

			GameObject seed10 = Prirerex.Util.Find (views, "seed10", true);
			UILabel label_seed10 = Prirerex.Util.FindAndGetComponent<UILabel> (views, "seed10/label_job", true);

			// seedの数
			int total_count = data.param.life_seed.Length;
			// life_seed holds one character per seed, so its length is the seed count. Up to 5
			// slots show hearts: max 3 with 2 seeds lights hearts 1 and 2, leaves 3 off and hides
			// 4 and 5. Above 5 a label is used instead: max 8 with 2 seeds shows "2/8".
			int life_seed_max = data.param.life_seed_max;
			if (life_seed_max <= 5) {
				heart1.spriteName = (total_count > 0) ? "chigiri_heart_on2" : "chigiri_heart_off2";
				heart2.spriteName = (total_count > 1) ? "chigiri_heart_on2" : "chigiri_heart_off2";
				heart3.spriteName = (total_count > 2) ? "chigiri_heart_on2" : "chigiri_heart_off2";
				heart4.spriteName = (total_count > 3) ? "chigiri_heart_on2" : "chigiri_heart_off2";
				heart5.spriteName = (total_count > 4) ? "chigiri_heart_on2" : "chigiri_heart_off2";
				heart1.gameObject.SetActive(life_seed_max > 0);
				heart2.gameObject.SetActive(life_seed_max > 1);
				heart3.gameObject.SetActive(life_seed_max > 2);
				heart4.gameObject.SetActive(life_seed_max > 3);
				heart5.gameObject.SetActive(life_seed_max > 4);
				// Effect
				Prirerex.Util.Find (heart1.gameObject, "effect", true).SetActive (total_count > 0 && data.param.life_seed [0] == '1');
				Prirerex.Util.Find (heart2.gameObject, "effect", true).SetActive (total_count > 1 && data.param.life_seed [1] == '1');
				Prirerex.Util.Find (heart3.gameObject, "effect", true).SetActive (total_count > 2 && data.param.life_seed [2] == '1');
				Prirerex.Util.Find (heart4.gameObject, "effect", true).SetActive (total_count > 3 && data.param.life_seed [3] == '1');
				Prirerex.Util.Find (heart5.gameObject, "effect", true).SetActive (total_count > 4 && data.param.life_seed [4] == '1');
			}
			else
				label_seed10.text = string.Format ("{0}/{1}", total_count, life_seed_max);
			// Exactly one of the two seed displays is active.
			seed5.SetActive(life_seed_max <= 5);
			seed10.SetActive(life_seed_max > 5);

			// 竜データがあれば設定
			if (data != null) {
				int uru1 = data.param.prayer_slot1;
				int uru2 = data.param.prayer_slot2;
				int uru11val = data.param.prayer_mutation1;
				int uru12val = data.param.prayer_mutation2;
				int uru21val = data.param.prayer_groupgene1;
				int uru22val = data.param.prayer_groupgene2;

				// A seedless dragon shows every gene icon hidden, because a zero in the plain
				// style turns the sprite off.
				if (data.param.life_seed.Length == 0) {
					SetUru (uru11, 0);
					SetUru (uru12, 0);
					SetUru (uru21, 0);
					SetUru (uru22, 0);
					SetUru (uru31, 0);
					SetUru (uru32, 0);
				}
				else {
					SetUru (uru11, uru1, true);
					SetUru (uru12, uru2, true);
					SetUru (uru21, uru11val);
					SetUru (uru22, uru12val);
					SetUru (uru31, uru21val);
					SetUru (uru32, uru22val);
				}
				nation.spriteName = "genecaption_nation" + data.master.prayer_group;
				Prirerex.Util.Find (views, "uru", true).SetActive (true);
			}
			char_texture.gameObject.SetActive (data == null ? false : true);
			Prirerex.Util.Find (views, "param", true).SetActive (data == null ? false : true);
			// The PrayerZero placeholder from SelectDefaultPrayer's empty case is always hidden
			// once a dragon is set.
			Prirerex.Util.Find (views, "PrayerZero", true).SetActive (false);
			Prirerex.Util.Find (views, "noselect_prayer", true).SetActive (data == null ? true : false);
		}

		
		/// <summary>
		/// 共床のエピソード再生
		/// </summary>
		private void ChigiriEpisode(System.Action<bool> end)
		{
			// The episode comes from the last share-bed response; a missing response or empty text
			// ends at once with false.
			string episodeText = WebAPI._ExecuteSharebedData != null ? WebAPI._ExecuteSharebedData.episode_text : null;
			if(string.IsNullOrEmpty(episodeText)) {
				if( end != null) { end(false); }
				return;
			}


			// When the skit finishes, end receives true, which ChigiriResult uses to show the
			// episode release message.
			SkitDialog dialogSkit = SkitDialog.MakeSkitDialogFromScript (episodeText);
			dialogSkit.Show (dialogParent, episodeText, GeneDB.MasterPrayer.ByPrayerID, () => {
				if( end != null) { end(true); }
			});

		}


		/// <summary>
		/// 共床結果表示
		/// </summary>
		private void ChigiriResult(bool release_episode_flg)
		{
			// The tutorial is told the share bed ended before the result panel appears.
			if (TutorialManager.IsTutorial ()) {
				TutorialManager.OnEvent ("ChigiriEnd");
			}

			GameObject dialog = Prirerex.Util.Find (UI_Effect, "chigiri_result", true);
			// The collider is added only if absent, so repeated results reuse one collider on
			// "home_bg".
			BoxCollider box = Prirerex.Util.FindAndAddComponentIfNotExist<BoxCollider>( dialog, "home_bg" );
			box.isTrigger = true;
			box.size = new Vector3 (2000f, 2000f);

			UIButton btn_tosherebed = Prirerex.Util.FindAndGetComponent<UIButton> (dialog, "btn_tosherebed", true);
			UIButton btn_togravida = Prirerex.Util.FindAndGetComponent<UIButton> (dialog, "btn_togravida", true);
			GeneUtil.SetButtonScale (btn_tosherebed);
			GeneUtil.SetButtonScale (btn_togravida);
			GeneUtil.SetButtonSe (btn_tosherebed, GeneSound.SE.CLICK);
			GeneUtil.SetButtonSe (btn_togravida, GeneSound.SE.CLICK);
			Prirerex.FadeSetActive fade = Prirerex.FadeSetActive.Get( dialog.gameObject );
			// The panel fades in here.
			fade.SetActive (true);

			// チュートリアル
			if (TutorialManager.IsTutorial ()) {
				TutorialManager.OnEvent ("ChigiriResultStart");
				// In the tutorial the "Sprite" child of the panel is hidden.
				Prirerex.Util.Find (dialog, "Sprite", true).SetActive(false);
			}

			// This button stops the sounds, hides the panel and picks a new random dragon for
			// another round.
			GeneUtil._EventDelegate.Set (btn_tosherebed.onClick, () => {// チュートリアルで画面遷移しないようにdialog.SetActive(false)にしておく
				if (jingleSerial != 0) {
					Prirerex.SoundUtil.Stop (jingleSerial);
				}
				Prirerex.SoundUtil.Stop (seSerial);

				dialog.SetActive (false);
				SelectDefaultPrayer ();
			});

			// Stops the sounds before raising onGravida; the JSON for the next screen was already
			// written in Chigiri.
			GeneUtil._EventDelegate.Set (btn_togravida.onClick, () => {
				if (jingleSerial != 0) {
					Prirerex.SoundUtil.Stop (jingleSerial);
				}
				Prirerex.SoundUtil.Stop (seSerial);
				if(onGravida != null) { onGravida(); }
			});


			// After an unlocked episode an empty dialog is shown for 2.5 seconds, then replaced by
			// an OK message with the fixed text.
			if( release_episode_flg ) {
				//---------------------------------------------------
				// ダミーダイアログ：共床からエピソードが解放された場合
				//---------------------------------------------------
				EmptyDialog empty = EmptyDialog.MakeDialog();
				empty.Show( dialogParent );
				// waitTimer is created in Initialize, so this path relies on Initialize having
				// run; the callback ignores its int argument.
				waitTimer.Start( 2.5f, ( int _n )=>{
					empty.HideAndDestroy();
					MessageDialog d = MessageDialog.MakeDialog();
					d.text = "新しいエピソードが解放されました。";
					d.buttonStyle = MessageDialog.Style.OK;
					d.Show( dialogParent, null );
				});
			}
		}


		/// <summary>
		/// アイテム使用ダイアログ
		/// </summary>
		/// <param name="prayer">Prayer.</param>
		public void SetSeedDialog( GameData.PrayerParam prayer )
		{
			// On use, the recovery request, a fresh dragon info and user info run as one batch;
			// afterwards the dragon is merged and redrawn without animation, user data replaced,
			// and a recovery message shown. The share bed itself is not retried.
			ItemUseDialog dialog = ItemUseDialog.create();
			dialog.SetType( ItemUseDialog.DialogType.SeedRecover, false );
			dialog.Show();
			dialog.onUse = ( int item )=>{
				// 使用
				WebAPI webapi = new WebAPI();
				webapi.ExecutePrayerLifeseed(prayer.param.user_prayers_id, item);
				webapi.PrayerInfo(prayer.param.user_prayers_id);
				webapi.UserInfo();// ここに入れておくことで、mycoinが他の通信が終わるまで画面表示に反映されないのを回避する
				webapi.RequestAllEnd( ()=>{
					GameData.UpdatePrayerPamam(prayer.param.user_prayers_id, WebAPI._PrayerInfoData);
					SetPrayer(prayer, false);

					UserData user = UserData.userData;
					user.SetUserData(WebAPI._UserInfoData);

					// ダイアログ
					CommonMessageDialog dialog2 = CommonMessageDialog.create();
					dialog2.SetType( CommonMessageDialog.TextType.PrayerSeedRecorvery, string.Empty );
					dialog2.Show();
				});
			};
		}



		// ============================================================================

		private void Start()
		{
			// ログインしてから各種データ作成し始めないといけないので気をつけて
			_Debug.DebugWebAPI.Login( () => {
				// Login must finish before Root is told the scene has loaded.
				Root.Get().InvokeSceneLoadEnd( this );
			});

		}

		private void Update()
		{

		}

		public void OnStart ()
		{

		}

		private void OnDestroy ()
		{
			// Voices stop, the voice holder is cleared, and each sound holder is cleared when it
			// exists.
			Prirerex.SoundUtil.StopVoiceAll();
			GeneAsset.Clear(GeneAsset.HolderType.PRAYERS_VOICE, GeneAsset.HolderType.ALL);
			if(asset != null) {
				asset.Clear();
			}
			if( asset2 != null ) {
				asset2.Clear();
			}
		}


		/// <summary>
		/// Each call makes a new holder for the jingle folder and the sound-effect folder,
		/// replacing the asset2 reference.
		/// </summary>
		private void PlayJingle ()
		{
			string path = "/Archive/Sound/BGM/BGM_14/";
			string file = "BGM_14_jingle";

			string path2 = "/Archive/Sound/SE2/";
			string file2 = "sharebed";

			asset2 = Prirerex.AssetResource.MakeAssetHolder();
			asset2.AddLoadAsset(path);
			asset2.AddLoadAsset(path2);

			asset2.StartLoadAsset(() => {
				AudioClip clip = asset2.GetAudioClip(path + file);
				// The sound effect plays only when the jingle clip was found.
				if( clip ) {
					jingleSerial = Prirerex.SoundUtil.PlayBGM(clip, false);
					// The coroutine receives the jingle serial and watches it until playback ends.
					frameCoroutine = new Prirerex.FrameCoroutine();
					frameCoroutine.Clear();
					frameCoroutine.Start(JingleEndCheckCoroutine(jingleSerial));

					AudioClip seClip = asset2.GetAudioClip(path2 + file2);
					seSerial = Prirerex.SoundUtil.PlaySE(seClip);
				}
			});
		}

		/// <summary>
		/// Yields one frame at a time while the jingle plays, then clears jingleSerial, starts the
		/// background music and clears its own runner.
		/// </summary>
		private IEnumerator JingleEndCheckCoroutine(int serial)
		{
			if(Prirerex.SoundUtil.IsPlaying(serial)) {
			}
			while(Prirerex.SoundUtil.IsPlaying(serial)) {
				yield return 0;
			}
			jingleSerial = 0;
			LoadBGM();
			if( frameCoroutine != null ) {
				frameCoroutine.Clear();
			}
		}

		private void LoadBGM ()
		{
			// The music is an intro clip followed by a main clip from one folder; both must load.
			string path = "/Archive/Sound/BGM/BGM_03/";
			string file1 = "BGM_03_intro";
			string file2 = "BGM_03";
			
			asset = Prirerex.AssetResource.MakeAssetHolder();
			asset.AddLoadAsset(path);
			
			asset.StartLoadAsset(() => {
				AudioClip clip1 = asset.GetAudioClip(path + file1);
				AudioClip clip2 = asset.GetAudioClip(path + file2);
				if( clip1 && clip2 ) {
					// The pair is started only if it is not already playing, so an existing
					// playback of it is not restarted.
					if( !Prirerex.SoundUtil.IsPlayingSeparatedAudioClipBGM( clip1, clip2 ) ) {
						Prirerex.SoundUtil.NextSeparatedBGM( clip1, clip2, -1f );
					}
				}
			});
		}


		/// <summary>
		/// パフォーマンス用クラス：時間の更新関係はパフォーマンスよくしとかないと処理落ちについていけないので
		/// </summary>
		private class UpdateParam : MonoBehaviour
		{
			/// <summary>
			/// Label under "timer/timer", found once in Awake.
			/// </summary>
			private UILabel timer_timer;
			
			/// <summary>
			/// Frame counter for Update's throttling.
			/// </summary>
			private int timer = 0;
			
			/// <summary>
			/// End time text, parsed by GameData.StringToDate on each refresh.
			/// </summary>
			public string childbearing_term;
			
			private void Awake ()
			{
				timer_timer = Prirerex.Util.FindAndGetComponent<UILabel>(gameObject, "timer/timer", true);
			}

			/// <summary>
			/// The remaining time is floored to whole seconds and clamped at zero, then split into
			/// hours, minutes and seconds. Example: 3725 seconds gives timer_sub 62, shown as
			/// "01:02:05"; a past term shows "00:00:00"; 100 hours or more print three hour digits.
			/// </summary>
			public void settimer ()
			{
				System.DateTime now = GameData.GetNow();
				System.DateTime term = GameData.StringToDate(childbearing_term);
				System.TimeSpan time = term - now;
				int timerseconds = Mathf.FloorToInt((float)time.TotalSeconds);
				if( timerseconds < 0 ) { timerseconds = 0; }
				int timer_sub = timerseconds / 60;
				timer_timer.text = string.Format("{0:D2}:{1:D2}:{2:D2}",(timer_sub/60),(timer_sub%60),(timerseconds%60));
			}

			private void Update()
			{
				// The label refreshes on every 60th frame, so the first refresh comes after 60
				// frames unless settimer is called directly.
				if (++timer < 60) { return;}
				timer = 0;

				settimer();
			}
		}
		
	}

}
