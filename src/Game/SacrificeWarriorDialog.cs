/*
 * Shows a warrior chosen as a sacrifice, its type's level and how many more sacrifices the next
 * level needs, and lets the player confirm. SetSacrifice must run before Show, which fills the
 * view from the data and WebAPI._HomeInfoData and wires the buttons. Confirming checks whether the
 * warrior sits in a party slot and, if so, shows a warning first. _Apply then hides the info,
 * shows the prayer image and, when there is a first prayer, plays its comment voice. NextScene
 * reports the warrior through onConfirm once: after a tap, after the voice plus 60 frames, or at
 * once when there is no first prayer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Prirerex;

namespace Game
{
	[RequireComponent(typeof(Dialog))]
	public class SacrificeWarriorDialog : MonoBehaviour
	{
		Dialog selfDialog;
		DialogParent dialogParent;

		public System.Action onReturn;
		public System.Action onWarriorDetail;
		public System.Action<GameData.WarriorParam> onConfirm;

		/// <summary>
		/// Set when Awake finds Root uninitialized; the dialog then initializes Root and asset
		/// loading itself so it can run on its own.
		/// </summary>
		bool isLocalTest;

		/// <summary>
		/// Both this and waitTimer are cleared in OnDestroy, so no voice wait or delayed NextScene
		/// runs after the dialog is gone.
		/// </summary>
		FrameCoroutine frameCoroutine;
		WaitTimerFrame waitTimer;

		GameData.WarriorParam       data;
		/// <summary>
		/// Latches NextScene so onConfirm fires at most once, even when a tap and the voice timer
		/// both arrive.
		/// </summary>
		bool bNextScene = false;

		#region initialize

		void OnDestroy()
		{
			if (frameCoroutine != null) {
				frameCoroutine.Clear();
			}
			if (waitTimer != null) {
				waitTimer.Clear();
			}
		}

		void Awake()
		{
			selfDialog = Util.GetComponent<Dialog>(gameObject);
			if (!Root.isInitialized) {
				isLocalTest = true;
			}
			if (isLocalTest) {
				Root.Initialize();
				AssetResource.Initialize(null, null);
				AssetResource.containerFactory.assetBundleContainerFactory.assetBundleTable.Load(
					(bool flag) => {
						// GeneAsset is initialized only after the asset bundle table load calls
						// back.
						GeneAsset.Initialize();
					} );
			}
		}

		void OnBtnReturn()
		{
			// Stops any prayer voice before leaving.
			SoundUtil.StopVoiceAll();

			if (onReturn != null) {
				onReturn.Invoke();
			}
			
			selfDialog.HideAndDestroy();
		}

		/// <summary>
		/// Scans parties in list order and returns 1, 2 or 3 for the first slot holding id. For
		/// example, an id absent from the first party but in warrior2 of the second returns 2. It
		/// returns 0 when no party holds the id.
		/// </summary>
		public int CheckTeamWarriorSlotNum(string id, List<WebAPIData.PartyList> partyList) {
			System.Collections.Generic.List<WebAPIData.PartyList> _partyList = partyList;
			{
				foreach (var party in _partyList) {
					if (party.warrior1_serial_id == id){
						return 1;
					}
					else if (party.warrior2_serial_id == id){			
					return 2;
				}
						else if (party.warrior3_serial_id == id){
						return 3;
						}
				}
			}
			return 0;
		}

		void _Apply()
		{
			// Stops the background music so only the prayer voice plays.
			SoundUtil.StopBGM();

			// シーン情報ボード非表示
			Util.Find(gameObject, "SceneInfo").SetActive(false);
			// 生け贄戦士プレート非表示
			Util.Find(gameObject, "WarriorLevel").SetActive(false);
			// 決定ボタン非表示
			Util.Find(gameObject, "Button").SetActive(false);
			// 生け贄祈り画像表示
			Util.Find(gameObject, "PrayerImage").SetActive(true);
			
			// Without a first prayer the dialog skips the voice and confirms at once.
			if (GameData.CheckFirstPrayer()) {
				var firstPrayer = GameData.GetFirstPrayerParam();	
				
				// 生け贄祈り画像表示
				var prayerImage = Util.FindAndGetComponent<UITexture>(gameObject, "PrayerImage/Image");
				GeneAsset.GetPrayerImage(
					prayerImage,
					firstPrayer.param.master_prayer_id,
					firstPrayer.param.prayer_evolution_level
				);

				// prayer 音声のアンロード
				GeneAsset.Clear(GeneAsset.HolderType.PRAYERS_VOICE);

				// Earlier prayer voices are cleared just above, before this load; everything in
				// the callback runs only once loading ends.
				GeneAsset.PrayerVoiceLoad( firstPrayer.param.master_prayer_id,
				                          firstPrayer.param.prayer_evolution_level,
				                          () => {
					// コメント音声再生
					int serial_id = GeneAsset.PrayerVoicePlay (firstPrayer.param.master_prayer_id,
					                                           firstPrayer.param.prayer_evolution_level,
					                                           1100);

					// コメント終了まで待つコルーチン
					this.frameCoroutine = new FrameCoroutine ();
					{
						frameCoroutine.Clear ();
						// The coroutine waits for this voice to stop, then schedules NextScene.
						frameCoroutine.Start (VoiceEndCheckCoroutine (serial_id));
					}

					// コメント画面をタップしたときの処理
					var click = Util.AddComponentIfNotExist<UIEventListener> (Util.Find (gameObject,
					                                                                     "PrayerImage"));
					// A tap on the prayer image skips the wait; the bNextScene latch keeps the
					// later timer from confirming a second time.
					click.onClick = (GameObject go) => {
						this.NextScene ();
					};
					
					var anim_prayer_message = Util.Find (this.gameObject, "Anim/PrayerMessage");
					anim_prayer_message.SetActive (true);
					var message = Util.FindAndGetComponent<UILabelKinsokuText> (anim_prayer_message, "Message");
					// The caption is the text of the same voice line that is playing.
					message.text = GeneAsset.PrayerVoiceText (firstPrayer.param.master_prayer_id, firstPrayer.param.prayer_evolution_level, 1100);

				});
			} else {
				NextScene ();
			}
		}

		// 送還表示のタップ
		void OnBtnApply()
		{
			// A result of 0 means the warrior is in no party slot, so no warning is needed.
			int teamPosition = CheckTeamWarriorSlotNum(data.param.user_warriors_id, UserData.userData.partyList);
			
			if (teamPosition == 0) {
				// メインチーム以外の処理
				_Apply ();
			} else {
				// Only OK continues to _Apply; Cancel leaves the dialog as it is.
				var dialog = SacrificeWarriorWarningDialog.create ();
				dialog.onOk = () => {
					_Apply ();
				};
				dialog.onCancel = () => {
				};
				dialog.Show (dialogParent);
			}
		}
		
		void OnBtnDetail()
		{
			var dialog = WarriorDetailSet.create();
			dialog.SetParam(data);
			// Opens the detail view on the DialogParent stored in Show.
			dialog.Show(dialogParent);
		}

		void NextScene()
		{
			if (bNextScene) {
				return;
			}
			bNextScene = true;
			SoundUtil.StopVoiceAll ();

			if( onConfirm != null ){
				// NextScene does not close the dialog; the receiver closes it through EndDialog.
				onConfirm( this.data );
			}
		}
		
		public void EndDialog()
		{
			// Closes without invoking any callback.
			selfDialog.HideAndDestroy();
		}

		System.Collections.IEnumerator VoiceEndCheckCoroutine(int serial){
			if (SoundUtil.IsPlaying (serial)) {
			}

			// Checks once per frame until the voice with this serial stops; a voice that has
			// already ended skips the loop.
			while (SoundUtil.IsPlaying (serial)) {
				yield return 0;
			}

			waitTimer = new WaitTimerFrame ();
			// Sixty frames after the voice ends, NextScene runs unless a tap already ran it.
			waitTimer.Start (60, (_n) => {
				this.NextScene ();
			});
		}

		#endregion
		#region Gets

		bool IsActiveButtonGetAll()
		{
			return false;
		}
		#endregion

		#region Sets
		public void SetSacrifice(GameData.WarriorParam _data)
		{
			data = _data;
		}
		#endregion

		//---------------------------------
		#region View update functions

		void UpdateView()
		{
			// Defaults used when data is null: type 1, level 1 and one sacrifice needed.
			int warriorType = 1;
			int level       = 1;
			int sacrificeNum  = 1;
			
			if (data != null) {
				WebAPIResponse.HomeInfoData _homeInfoData = WebAPI._HomeInfoData;
				warriorType = data.master.warrior_type;
				// Each warrior type from 1 to 7 reads its own fields, and sacrificeNum is next
				// minus current; e.g. next 10 and current 7 give 3. Any other type shows 0 and
				// keeps level 1.
				switch (warriorType) {
				case 1:
					sacrificeNum = _homeInfoData.warrior_type1_experience_next - _homeInfoData.warrior_type1_experience;
					level = _homeInfoData.warrior_type1_level;
					break;
				case 2:
					sacrificeNum = _homeInfoData.warrior_type2_experience_next - _homeInfoData.warrior_type2_experience;
					level = _homeInfoData.warrior_type2_level;
					break;
				case 3:
					sacrificeNum = _homeInfoData.warrior_type3_experience_next - _homeInfoData.warrior_type3_experience;
					level = _homeInfoData.warrior_type3_level;
					break;
				case 4:
					sacrificeNum = _homeInfoData.warrior_type4_experience_next - _homeInfoData.warrior_type4_experience;
					level = _homeInfoData.warrior_type4_level;
					break;
				case 5:
					sacrificeNum = _homeInfoData.warrior_type5_experience_next - _homeInfoData.warrior_type5_experience;
					level = _homeInfoData.warrior_type5_level;
					break;
				case 6:
					sacrificeNum = _homeInfoData.warrior_type6_experience_next - _homeInfoData.warrior_type6_experience;
					level = _homeInfoData.warrior_type6_level;
					break;
				case 7:
					sacrificeNum = _homeInfoData.warrior_type7_experience_next - _homeInfoData.warrior_type7_experience;
					level = _homeInfoData.warrior_type7_level;
					break;
				default:
					sacrificeNum = 0;
					break;
				}
				UnityEngine.Debug.Log("prev level:" + level);
				UnityEngine.Debug.Log("prev sacrificeNum:" + sacrificeNum);
			}
			
			for (int i = 1;i <= 7;i++) {
				// Only the label matching warriorType is active; a type outside 1 to 7 hides all
				// seven.
				Util.Find(gameObject, "WarriorLevel/labelWarrior/Warrior0" + i).SetActive(i == warriorType);
			}
			
			UILabel lb = Util.FindAndGetComponent<UILabel>(gameObject, "WarriorLevel/Lv");
			lb.text = level.ToString();

			UILabel label = Util.FindAndGetComponent<UILabel>(gameObject, "WarriorLevel/Requirement");
			// The count is drawn in red between NGUI colour tags.
			label.text = string.Format("次のレベルまで生け贄があと[FF0000]{0}人[FFFFFF]必要", sacrificeNum);

			// 戦士画像のローカル画像セット
			var warriorImage = Util.FindAndGetComponent<UITexture>(gameObject, "WarriorImage/Image");
			
			GeneAsset.GetWarriorImage (warriorImage, data.master.warrior_type, data.param.warrior_attribute);
		}
		
		#endregion

		//---------------------------------
		#region View Show functions

		public void Show(DialogParent dialogparent)
		{
			dialogParent = dialogparent;
			Util.SetLayerRecursive(this.gameObject, dialogparent.gameObject.layer);

			this.gameObject.SetActive(true);

			// The view is filled before the buttons are wired and the dialog is shown.
			UpdateView();
			
			var btnApply = Util.FindAndGetComponent<UIButton>(gameObject, "Button/ButtonApply");
			GeneUtil._EventDelegate.Set(btnApply.onClick, OnBtnApply);
			GeneUtil.SetButtonScale(btnApply);
			GeneUtil.SetButtonSe(btnApply, GeneSound.SE.CLICK, false);

			var btnDetail = Util.FindAndGetComponent<UIButton>(gameObject, "Button/ButtonDetail");
			GeneUtil._EventDelegate.Set(btnDetail.onClick, OnBtnDetail);
			GeneUtil.SetButtonScale(btnDetail);
			GeneUtil.SetButtonSe(btnDetail, GeneSound.SE.CLICK, false);
			// The detail button is wired but then hidden.
			btnDetail.gameObject.SetActive(false);

			var btnHome = Util.FindAndGetComponent<UIButton>(this.gameObject, "btn_home");
			var btnRetuen = Util.FindAndGetComponent<UIButton>(this.gameObject, "btn_return");
			GeneUtil.SetButtonScale(btnHome);
			GeneUtil.SetButtonScale(btnRetuen);
			GeneUtil.SetButtonSe(btnHome, GeneSound.SE.CLICK, false);
			GeneUtil.SetButtonSe(btnRetuen, GeneSound.SE.CANCEL, false);
			GeneUtil._EventDelegate.Set(
				btnHome.onClick,
				() => {
					TaskRootNode TaskRoot = Root.Get().taskRootNode;
					
					// Home switches the fade task to the home task without destroying this dialog.
					FadeTask path = TaskRoot.GetChild<FadeTask>(true);
					
					path.SetCurrentTo(TaskRoot.GetChild<HomeTask>(true));
				} );
			GeneUtil._EventDelegate.Set(
				btnRetuen.onClick,
				() => {
					this.OnBtnReturn();
				} );

			// Show後に
			selfDialog.Show(dialogparent);
		}

		void OnDialogShowAnimationEnd()
		{
		}
		
		public static SacrificeWarriorDialog create()
		{
			GameObject dialog_prefab = Util.ResourceInstantiate<GameObject>("Dialog/SacrificeWarriorDialog");
			// Returns the component already on the prefab without adding one.
			return Util.GetComponent<SacrificeWarriorDialog>(dialog_prefab);
		}
		#endregion
		//---------------------------------
		#region edit function
		#endregion
	}
}
