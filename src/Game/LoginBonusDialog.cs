/*
 * Builds and shows the stamp-card dialog. Show queues a HomeStampcard request and fills the UI
 * only after all requests end, because it reads WebAPI._HomeStampcardData and
 * WebAPI._HomeInfoData. For each stamp square it sets a frame, a stamp, a count and an icon,
 * writes a progress label, and only then calls Dialog.Show. Both the background and the back
 * button run OnBtnReturn, which calls onReturn and destroys the dialog. OnDialogShowAnimationEnd
 * adds a conversation child drawn above the dialog and, through the timer created in Awake and
 * cleared in OnDestroy, has it speak half a second later.
 */
using System;
using UnityEngine;
using Prirerex;

namespace Game
{
	[RequireComponent(typeof(Dialog))]
	public class LoginBonusDialog : MonoBehaviour
	{
		/// <summary>
		/// Fetched in Awake; RequireComponent guarantees a Dialog on the same object.
		/// </summary>
		private Dialog selfDialog;

		/// <summary>
		/// Optional callback, run before the dialog is hidden and destroyed, whichever of the two
		/// buttons was pressed.
		/// </summary>
		public Action onReturn;

		/// <summary>
		/// Created in Awake, used to delay the conversation by 0.5 s, and cleared in OnDestroy.
		/// </summary>
		private WaitTimerSecond timer;

		private void Awake()
		{
			this.selfDialog = Util.GetComponent<Dialog>(this.gameObject, true);
			this.timer = new WaitTimerSecond();
		}

		private void OnBtnReturn()
		{
			if (this.onReturn != null) {
				this.onReturn();
			}
			this.selfDialog.HideAndDestroy();
		}

		public void Show(DialogParent dialogparent)
		{
			WebAPI api = new WebAPI();
			api.HomeStampcard();
			// Everything below runs in the RequestAllEnd callback, so the dialog stays unfilled
			// and unshown until the HomeStampcard response has arrived.
			api.RequestAllEnd(delegate {
				this.gameObject.SetActive(true);
				UIButton ui_btn = Util.FindAndGetComponent<UIButton>(this.gameObject, "BlackBG", true);
				GeneUtil._EventDelegate.Set(ui_btn.onClick, new EventDelegate.Callback(this.OnBtnReturn));
				GeneUtil.SetButtonSe(ui_btn, GeneSound.SE.CANCEL);
				ui_btn = Util.FindAndGetComponent<UIButton>(this.gameObject, "Button/ButtonBack", true);
				GeneUtil._EventDelegate.Set(ui_btn.onClick, new EventDelegate.Callback(this.OnBtnReturn));
				GeneUtil.SetButtonSe(ui_btn, GeneSound.SE.CLICK);
				// Each stamp_square_list entry maps by position to the prefab child item{i}, so
				// the list order decides which slot shows which reward.
				int i = 0;
				foreach (WebAPIData.StampSquareList one in WebAPI._HomeStampcardData.stamp_square_list) {
					string path = string.Format("item{0}/selectframe", i);
					// stamp_card_square is a count of stamped squares. With a value of 3, the
					// select frame goes on item2, and stamps show on item0, item1 and item2.
					if (i == WebAPI._HomeInfoData.stamp_card_square - 1) {
              			Util.Find(this.gameObject, path, true).SetActive(true);
					} else {
              			Util.Find(this.gameObject, path, true).SetActive(false);
					}

					path = string.Format("item{0}/stamp", i);
					UISprite ui_s1 = Util.FindAndGetComponent<UISprite>(this.gameObject, path, true);
					ui_s1.gameObject.SetActive(i < WebAPI._HomeInfoData.stamp_card_square);

					path = string.Format("item{0}/LabelItemcnt", i);
					UILabel ui_lb_itemcnt = Util.FindAndGetComponent<UILabel>(this.gameObject, path, true);
					// A count of 5 displays as "×5".
					ui_lb_itemcnt.text = "×" + one.item_num.ToString();

					string iconname = string.Format("item{0}/item_icon", i);
					string iconname2 = string.Format("item{0}/char_icon", i);
					// Prayer rewards use char_icon with a PrayerIcon; every other type uses
					// item_icon, and the unused icon object is hidden.
					if (one.item_type == (int)GameManager.ItemType.Prayer) { 
              			Util.Find(this.gameObject, iconname, true).SetActive(false);
              			Util.Find(this.gameObject, iconname2, true).SetActive(true);
              			PrayerIcon icon1 = Util.FindAndAddComponentIfNotExist<PrayerIcon>(this.gameObject, iconname2);
              			icon1.SetPrayerParam(one.item_id, one.item_level);
					} else {
              			Util.Find(this.gameObject, iconname, true).SetActive(true);
              			Util.Find(this.gameObject, iconname2, true).SetActive(false);

						if (one.item_type == (int)GameManager.ItemType.MemoryPiece) {
							// t欠片の場合はちょっと特殊
							WebAPIData.MasterMemoryPieceList mp = GeneDB.MasterMemoryPiece.ByMemoryPieceType(one.item_id);
							// The texture comes from the memory_piece_image_url of the master
							// record for item_id and is assigned when the coroutine finishes, so
							// this icon can appear after the dialog is already shown. iconname is
							// declared inside the loop, so each callback captures its own slot
							// path.
							this.StartCoroutine(GeneUtil.coTextureLoad(
								mp.memory_piece_image_url,
								(tex) => 
								{
									UITexture uiTex = Util.FindAndGetComponent<UITexture>(this.gameObject, iconname, true);
									uiTex.mainTexture = tex;
								})
							);
						} else {
							// The component is added only if missing and is otherwise reused, so
							// showing the dialog again does not stack components.
							ItemIconImage icon2 = Util.FindAndAddComponentIfNotExist<ItemIconImage>(this.gameObject, iconname);
							icon2.SetItemIcon(one.item_type, one.item_id);
						}
					}

					i++;
				}
				UILabel ui_lb = Util.FindAndGetComponent<UILabel>(this.gameObject, "label/text", true);
				// Shows stamped count over total squares, for example "3 / 7".
				ui_lb.text = string.Format("{0} / {1}", WebAPI._HomeInfoData.stamp_card_square, WebAPI._HomeStampcardData.stamp_square_list.Count);
				// Called last so the dialog appears only after every slot has been set.
				this.selfDialog.Show(dialogparent);
			});
		}

        void OnDialogShowAnimationEnd()
        {
            // 会話ダイアログ生成
            Conversation conversation = Prirerex.Util.FindAndGetComponent<Conversation>(this.gameObject, "conversation", false);
            if (conversation == null) {
                conversation = Conversation.create();
                conversation.name = "conversation";
                conversation.SetParent(this.gameObject);
                // ダイアログと会話ダイアログの描画順が逆なので強制的に補正
                UIPanel panel = this.gameObject.GetComponent<UIPanel>();
                UIPanel conversationPanel = conversation.GetComponent<UIPanel>();
                int maxdepth = panel.depth;
                // maxdepth is an out argument, so the panel.depth value assigned above is always
                // overwritten here. If the dialog's panels reach depth 12, the conversation gets
                // 13.
                PanelUtil.GetMaxPanelDepth(panel.gameObject, out maxdepth);
                conversationPanel.depth = maxdepth + 1;
            }

            GameData.PrayerParam param = GameData.GetFirstPrayerParam();
            // No speech is scheduled when GetFirstPrayerParam returns null.
            if (param != null) {

                this.timer.Start(0.5f, (tid) => {
                    // Both completion callbacks stop all voices and cancel the conversation. The
                    // second one first loads the first-prayer voice, plays it, and cancels only
                    // once GeneUtil.WaitSound reports that sound id finished.
                    conversation.Speak(false, false, param.param.user_prayers_id, () => {
                        Prirerex.SoundUtil.StopVoiceAll();
                        // A destroyed Unity object compares equal to null, so this skips Cancel if
                        // the conversation is gone by the time the callback runs.
                        if (conversation != null) {
                            conversation.Cancel(() => {
                            });
                        }
                    }, () => {
                        Prirerex.SoundUtil.StopVoiceAll();
                        GeneAsset.FirstPrayerVoiceLoad(() => {
                            int tid2 = GeneAsset.FirstPrayerVoicePlay(1170);
                            GeneUtil.WaitSound(tid2, () => {
                                if (conversation != null) {
                                    conversation.Cancel(() => {
                                    });
                                }
                            });
                        });
                    }, false);
                });
            }
        }

		private void Start()
		{
		}

		private void Update()
		{
		}

		private void OnDestroy()
		{
			if (this.timer != null) {
				this.timer.Clear();
			}
		}

		public static LoginBonusDialog create()
		{
			// Instantiates the prefab from Resources and returns its component; the caller then
			// sets onReturn and calls Show.
			GameObject prefab = Util.ResourceInstantiate<GameObject>("Dialog/LoginBonus/LoginBonusDialog", true);
			return Util.GetComponent<LoginBonusDialog>(prefab, true);
		}
	}
}
