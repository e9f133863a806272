/*
 * Shows the result popup for one finished ordeal and claims its reward. SetParam must run first:
 * it stores the ordeal, fills the labels and reward view, and wires both the OK button and the end
 * of the "sumi" rotation tween. Show then sends the reward request. Only when that request ends
 * does it raise the local present count, mark the matching cached ordeal with status 3 and open
 * the dialog. When the tween ends, a 0.25-second timer makes the first prayer speak; OK fires
 * onReturn and destroys the dialog, and OnDestroy clears the timer.
 */
using UnityEngine;
using Prirerex;

namespace Game
{
	[RequireComponent(typeof(Dialog))]
	public class RevelationDialog : MonoBehaviour
	{
		Dialog selfDialog;
		DialogParent dialogParent;

		/// <summary>
		/// Set by SetParam and read by Show, so Show relies on SetParam having run first.
		/// </summary>
		WebAPIData.OrdealList _ordeal;

		public System.Action onReturn;

		/// <summary>
		/// Created in Awake and started when the tween finishes; it is cleared in OnDestroy so its
		/// callback cannot run after the dialog is gone.
		/// </summary>
		WaitTimerSecond timer;

		#region initialize

		void Awake()
		{
			selfDialog = Util.GetComponent<Dialog>(gameObject);

			timer = new WaitTimerSecond();
		}

		public void SetParam(WebAPIData.OrdealList ordeal)
		{
			_ordeal = ordeal;

			var fg = Util.Find(gameObject, "FG");
			var tassei = Util.Find(fg, "tassei");
			var message = Util.Find(fg, "message");

			var label_type  = Util.FindAndGetComponent<UILabel>(message, "Message_Type");
			var label_title = Util.FindAndGetComponent<UILabel>(message, "Message_TargetTitle");

			// Only ordeal_type 1 picks the "today" wording; every other value, including 2, gets
			// the "this week" wording.
			string otsugework = ordeal.ordeal_type == 1 ? "本日のお告げ" : "今週のお告げ";

			// The bracketed hex codes are NGUI colour tags, so the ordeal kind is drawn in orange
			// and the rest of the sentence in white.
			label_type.text = string.Format("[FF8800]{0}[FFFFFF]を達成しました", otsugework);
			label_title.text = ordeal.ordeal_message;

			var reward_obj = Util.Find(fg, "RewardItem");
			Revelation.SetReward(reward_obj, ordeal);

			var button_ok = Util.FindAndGetComponent<UIButton>(fg, "OKButton");
			GeneUtil._EventDelegate.Set(
				button_ok.onClick,
				() => {
					this.OnBtnReturn();
				} );

			var m_TweenRotation = Util.FindAndGetComponent<TweenRotation>(tassei, "sumi");
			GeneUtil._EventDelegate.Set(
				m_TweenRotation.onFinished,
				() => {
					// The prayer comment starts a quarter second after the stamp tween ends, not
					// at the moment it ends.
					timer.Start(0.25f, (serial)=>{
						this.PrayerComment();
					});
				} );
		}

		#endregion

		void OnBtnReturn()
		{
			if (onReturn != null) {
				onReturn.Invoke();
			}

			selfDialog.HideAndDestroy();
		}

		public void Show(DialogParent dialogparent)
		{
			var webAPI = new WebAPI();
			webAPI.OrdealReward (_ordeal.user_ordeal_id);
			webAPI.RequestAllEnd (() => {
				// Each reward slot with a positive item type adds one present, so two rewards
				// raise present_num by 2 and none leaves it unchanged; this runs inside the
				// completion callback, so the count changes only after the request has run.
				if (_ordeal.reward1_item_type > 0) {
					WebAPI._HomeInfoData.present_num += 1;
				}
				if (_ordeal.reward2_item_type > 0) {
					WebAPI._HomeInfoData.present_num += 1;
				}

				// List反映
				WebAPI._OrdealListData.ordeal_list.ForEach((ordeal) => {
					// Matching is by user_ordeal_id; status 3 is the value RevelationList treats
					// as claimed, showing the completed background and ignoring taps.
					if (ordeal.user_ordeal_id == _ordeal.user_ordeal_id) {
						ordeal.status = 3;
					}
				});

				// The dialog becomes visible only after the reward request ends.
				selfDialog.Show(dialogparent);
			});
		}

		void OnDialogShowAnimationEnd()
		{
		}

		void PrayerComment()
		{
			// Passing false lets the lookup return null, so the conversation is created once and
			// reused by later calls.
			var conversation = Util.FindAndGetComponent<Conversation>(gameObject, "conversation", false);
			if (conversation == null) {
				conversation = Conversation.create();
				conversation.name = "conversation";
				conversation.SetParent(gameObject);
				UIPanel parent_panel = gameObject.GetComponent<UIPanel>();
				UIPanel conv_panel = conversation.GetComponent<UIPanel>();
				
				int baseDepth = parent_panel.depth;
				// The out call replaces the initial value taken from the dialog panel, and the
				// conversation panel is then placed one depth above the value it returns.
				PanelUtil.GetMaxPanelDepth( parent_panel.gameObject, out baseDepth );
				conv_panel.depth = baseDepth + 1;
			}

			var first_prayer = GameData.GetFirstPrayerParam();
			// Without a first prayer nothing is spoken.
			if (first_prayer != null) {
				conversation.Speak(false,
				                   false,
				                   first_prayer.param.user_prayers_id,
				                   () => {
					SoundUtil.StopVoiceAll ();
					// The null checks cover the conversation being destroyed before this callback
					// runs.
					if (conversation != null) {
						conversation.Cancel( () => {} );
					}
				},
				                   () => {
					SoundUtil.StopVoiceAll();
					GeneAsset.FirstPrayerVoiceLoad(
						() => {
							// During the tutorial no voice plays; otherwise the voice is played
							// and the conversation is cancelled once that sound ends.
							if( !TutorialManager.IsTutorial() ){
								int serial_id = GeneAsset.FirstPrayerVoicePlay(1150);
								
								GeneUtil.WaitSound( serial_id,
								                   () => {
									if (conversation != null) {
										conversation.Cancel( () => {} );
									}
								});
							}
						}
					);

				},
				false);
			}
		}

		#region MonoBehaviour functions

		void Start()
		{
		}

		void Update()
		{
		}

		void OnDestroy()
		{
			if (timer != null) {
				// Stops a pending prayer timer so it cannot fire on a destroyed dialog.
				timer.Clear();
			}
		}

		#endregion

		//---------------------------------
		#region factory functions

		public static RevelationDialog create()
		{
			// Instantiates the prefab from Resources and adds the component only if the prefab
			// does not already carry it.
			GameObject dialog_prefab = Util.ResourceInstantiate<GameObject>("Dialog/Revelation/RevelationDialog");
			var dialog = Util.AddComponentIfNotExist<RevelationDialog>(dialog_prefab.gameObject);
			return dialog;
		}
		#endregion
	}
}
