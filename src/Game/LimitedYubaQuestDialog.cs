/*
 * Builds and runs an event quest picker. Show counts the events in MasterQuestData._YubaQuest,
 * wires the header and tab buttons, then calls makeList. makeList fills one panel per event with
 * quest rows, images and info buttons: QuestPermanent for deliver type 1, and QuestLimited1..n in
 * list order for the rest. Tabs switch panels through SetActiveTab, which depends on the
 * total_event_num and limit_event_num counts that Show sets. Each row is a
 * LimitedYubaQuestItemView that calls back OnSelectQuest, which raises onSelectStage and closes
 * the dialog. SetParam must run before Show for its starting tab and scroll target to take effect.
 */
namespace Game
{
	using Prirerex;
	using System.Collections;
	using System.Collections.Generic;
	using System;
	using UnityEngine;

	/// <summary>
	/// Guarantees the Dialog that Awake caches into selfDialog, which Show and all three closing
	/// methods use.
	/// </summary>
	[RequireComponent(typeof(Dialog))]
	public class LimitedYubaQuestDialog : MonoBehaviour
	{
		private Dialog selfDialog;

		private DialogParent dialogParent;

		/// <summary>
		/// Raised by OnBtnReturn before the dialog hides and destroys itself.
		/// </summary>
		public Action onReturn;

		/// <summary>
		/// Receives the chosen quest and the zero-based tab index of the row it came from.
		/// </summary>
		public Action<WebAPIData.EventQuestList, int> onSelectStage;

		public Action onShow;

		/// <summary>
		/// Zero-based tab index. Indices below limit_event_num select a QuestLimited panel; index
		/// total_event_num - 1 selects QuestPermanent when there are more events than limited ones.
		/// </summary>
		private int _current_quest_type;

		/// <summary>
		/// Panel object last assigned by SetActiveTab; adjustScrollView refreshes the UI/List under
		/// whatever it holds when the coroutine resumes.
		/// </summary>
		private GameObject _currentObj;

		/// <summary>
		/// Quest id from SetParam; the row whose master_quest_id matches becomes the scroll target
		/// in makeList.
		/// </summary>
		private int select_quest_id;

		/// <summary>
		/// Number of events with event_deliver_type 2, counted in Show.
		/// </summary>
		private int limit_event_num;

		/// <summary>
		/// Number of all events in the list, counted in Show; it also picks the tab set through
		/// Math.Max(total_event_num, 2).
		/// </summary>
		private int total_event_num;

		/// <summary>
		/// True while a RewardListDialog opened from this dialog is up, so further taps on
		/// btn_rewardslist are ignored until its onReturn clears the flag.
		/// </summary>
		private bool renda_block;

		private static EventDelegate.Callback cachedCallback;

		public LimitedYubaQuestDialog()
		{
		}

		private void OnDestroy()
		{
		}

		private void Awake()
		{
			this.selfDialog = Util.GetComponent<Dialog>(base.gameObject, true);
		}

		/// <summary>
		/// Raises onReturn first, then closes; the header return button is wired to this in Show.
		/// </summary>
		private void OnBtnReturn()
		{
			if (this.onReturn != null)
			{
				this.onReturn();
			}
			this.selfDialog.HideAndDestroy();
		}

		/// <summary>
		/// Reached through OnSelectQuest from a row's decide button; the owner is notified before
		/// the dialog closes.
		/// </summary>
		private void OnSelectStage(WebAPIData.EventQuestList view, int _select_tab_index)
		{
			if (this.onSelectStage != null)
			{
				this.onSelectStage(view, _select_tab_index);
			}
			this.selfDialog.HideAndDestroy();
		}

		public void EndDialog()
		{
			this.selfDialog.HideAndDestroy();
		}

		private bool IsActiveButtonGetAll()
		{
			return false;
		}

		/// <summary>
		/// Shows the selected highlight and the matching panel inside the tab set at
		/// HeaderUI/Tab/{Math.Max(total_event_num, 2)}Tab/. Example with 2 limited and 1 permanent
		/// event (path 3Tab): index 2 takes the first branch, which shows select_tab3, hides
		/// btn_tab3 and hides QuestLimited1-2. Index 0 takes the second branch, which shows
		/// select_tab1 and QuestLimited1 and hides QuestPermanent.
		/// </summary>
		private void SetActiveTab(int current_quest_type = 0)
		{
			this._current_quest_type = current_quest_type;
			string text = string.Format("HeaderUI/Tab/{0}Tab/", Math.Max(this.total_event_num, 2));
			// Permanent branch: reachable only when some event is not limited and the last tab
			// index is chosen.
			if (this.total_event_num > this.limit_event_num && current_quest_type == this.total_event_num - 1)
			{
				for (int i = 1; i <= this.total_event_num; i++)
				{
					string str = string.Format("Selected/select_tab{0}", i);
					Util.Find(base.gameObject, text + str, true).SetActive(false);
					if (i == this.total_event_num)
					{
						Util.Find(base.gameObject, text + str, true).SetActive(true);
					}
					str = string.Format("NotSelect/btn_tab{0}", i);
					Util.Find(base.gameObject, text + str, true).SetActive(true);
					if (i == this.total_event_num)
					{
						Util.Find(base.gameObject, text + str, true).SetActive(false);
					}
				}
				// A single event still uses the two-tab set, so its unused second tab is hidden.
				if (this.total_event_num == 1)
				{
					string str2 = string.Format("Selected/select_tab{0}", 2);
					Util.Find(base.gameObject, text + str2, true).SetActive(false);
					str2 = string.Format("NotSelect/btn_tab{0}", 2);
					Util.Find(base.gameObject, text + str2, true).SetActive(false);
				}
				this._currentObj = Util.Find(base.gameObject, "QuestPermanent", true);
				this._currentObj.SetActive(true);
				// With no limited events, Math.Max still makes this loop hide QuestLimited1.
				for (int j = 1; j <= Math.Max(this.limit_event_num, 1); j++)
				{
					Util.Find(base.gameObject, "QuestLimited" + j, true).SetActive(false);
				}
			}
			else
			{
				// Limited branch: 1-based tab k is highlighted when k - 1 equals the index. The
				// loop covers all total_event_num tabs, including the permanent one.
				for (int k = 1; k <= this.total_event_num; k++)
				{
					string str3 = string.Format("Selected/select_tab{0}", k);
					Util.Find(base.gameObject, text + str3, true).SetActive(false);
					if (k - 1 == current_quest_type)
					{
						Util.Find(base.gameObject, text + str3, true).SetActive(true);
					}
					str3 = string.Format("NotSelect/btn_tab{0}", k);
					Util.Find(base.gameObject, text + str3, true).SetActive(true);
					if (k - 1 == current_quest_type)
					{
						Util.Find(base.gameObject, text + str3, true).SetActive(false);
					}
				}
				// Only the panel at the chosen index stays on; _currentObj ends as the last
				// QuestLimited panel visited.
				for (int l = 1; l <= this.limit_event_num; l++)
				{
					this._currentObj = Util.Find(base.gameObject, "QuestLimited" + l, true);
					if (l - 1 == current_quest_type)
					{
						this._currentObj.SetActive(true);
					}
					else
					{
						this._currentObj.SetActive(false);
					}
				}
				Util.Find(base.gameObject, "QuestPermanent", true).SetActive(false);
			}
		}

		/// <summary>
		/// Only stores the values. Show reads _current_quest_type after makeList, so calling this
		/// after Show does not change the open tab.
		/// </summary>
		public void SetParam(int current_quest_type = 0, int quest_id = 0)
		{
			this._current_quest_type = current_quest_type;
			this.select_quest_id = quest_id;
		}

		/// <summary>
		/// Called once from Show, after the counters and tab buttons are ready.
		/// </summary>
		private void makeList()
		{
			// Every panel is switched on while it is filled; the closing SetActiveTab call hides
			// all but the selected one.
			Util.Find(base.gameObject, "QuestPermanent", true).SetActive(true);
			for (int i = 1; i <= this.limit_event_num; i++)
			{
				Util.Find(base.gameObject, "QuestLimited" + i, true).SetActive(true);
			}
			// event_index picks the next QuestLimited slot for non-permanent events only. num is
			// the 1-based tab number for every event in list order, so a permanent event uses up a
			// tab number but no limited slot.
			int event_index = 1;
			int num = 1;
			List<WebAPIData.EventList> event_list = MasterQuestData._YubaQuest.event_list;
			foreach (WebAPIData.EventList ___data in event_list)
			{
				GameObject eventObject;
				if (___data.event_deliver_type == 1)
				{
					eventObject = Util.Find(base.gameObject, "QuestPermanent", true);
				}
				else
				{
					eventObject = Util.Find(base.gameObject, "QuestLimited" + event_index, true);
					event_index++;
				}
				// Images load in coroutines; each callback sets its UITexture when the download
				// finishes, which can be after makeList has returned.
				base.StartCoroutine(GeneUtil.coTextureLoad(___data.event_image_url, delegate(Texture2D tex)
				{
					Util.FindAndGetComponent<UITexture>(eventObject, "Frame/tex_event", true).mainTexture = tex;
				}));
				string strPath = string.Format("HeaderUI/Tab/{0}Tab/", Math.Max(this.total_event_num, 2));
				// Copied per event so the tab-image callback keeps this event's tab number rather
				// than the shared counter's later value.
				int event_index0 = num;
				base.StartCoroutine(GeneUtil.coTextureLoad(___data.event_tab_image_url, delegate(Texture2D tex)
				{
					string text4 = string.Format("Selected/select_tab{0}/tex_tabimage", event_index0);
					Util.FindAndGetComponent<UITexture>(base.gameObject, strPath + text4, true).mainTexture = tex;
					text4 = string.Format("NotSelect/btn_tab{0}/tex_tabimage", event_index0);
					Util.FindAndGetComponent<UITexture>(base.gameObject, strPath + text4, true).mainTexture = tex;
				}));
				GridScrollView tableScrollView = Util.FindAndAddComponentIfNotExist<GridScrollView>(eventObject, "UI/List");
				GameObject selectQuestObj = null;
				tableScrollView.Clear();
				// Dictionary.Add throws ArgumentException if two quests in one event share a
				// quest_name.
				Dictionary<string, GameObject> limitedQuestDictionary = new Dictionary<string, GameObject>();
				List<WebAPIData.EventQuestList> event_quest_list = ___data.event_quest_list;
				foreach (WebAPIData.EventQuestList param in event_quest_list)
				{
					// num - 1 is the zero-based tab index that the row later reports through
					// onSelectStage.
					GameObject gameObject = this.CreateLimitedQuestItem(tableScrollView, param, num - 1);
					tableScrollView.AddItem(gameObject);
					limitedQuestDictionary.Add(param.quest_name, gameObject);
					// If several rows match select_quest_id, the last one becomes the scroll
					// target.
					if (param.master_quest_id == this.select_quest_id)
					{
						selectQuestObj = gameObject;
					}
				}
				// adjustScrollView waits a frame before repositioning, so the scroll to the
				// preselected row happens only after layout.
				base.StartCoroutine(this.adjustScrollView(tableScrollView, delegate()
				{
					if (selectQuestObj != null)
					{
						this.ScrollToTop(tableScrollView, selectQuestObj);
					}
				}));
				num++;
				GameObject panelObject = Util.Find(eventObject, "UI/Info/Item", true);
				// The item panel appears only when the event names an item; otherwise it is
				// hidden.
				if (!string.IsNullOrEmpty(___data.event_item_name))
				{
					base.StartCoroutine(GeneUtil.coTextureLoad(___data.event_item_image_url, delegate(Texture2D tex)
					{
						Util.FindAndGetComponent<UITexture>(eventObject, "tex_item", true).mainTexture = tex;
					}));
					Util.FindAndGetComponent<UILabel>(panelObject, "label_name", true).text = ___data.event_item_name;
					Util.FindAndGetComponent<UILabel>(panelObject, "label_count", true).text = ___data.event_item_num.ToString();
				}
				else
				{
					panelObject.SetActive(false);
				}
				GameObject buttonObject = Util.Find(eventObject, "UI/Info/Button", true);
				// is_deliver_prologue 0 hides the button and 2 shows it disabled. Any other value
				// hides it until the episode request returns, then shows it wired to a skit.
				if (___data.is_deliver_prologue == 0)
				{
					Util.Find(eventObject, "UI/Info/Button/btn_prologue", true).SetActive(false);
				}
				else if (___data.is_deliver_prologue == 2)
				{
					UIButton prologueButton = Util.FindAndGetComponent<UIButton>(buttonObject, "btn_prologue", true);
					prologueButton.isEnabled = false;
				}
				else
				{
					Util.Find(eventObject, "UI/Info/Button/btn_prologue", true).SetActive(false);
					WebAPI eventEpisodeGetWebAPI = new WebAPI();
					eventEpisodeGetWebAPI.EventEpisodeGet(___data.master_event_id, 1);
					eventEpisodeGetWebAPI.RequestAllEnd(delegate
					{
						// Destroyed Unity objects compare equal to null, so a response that
						// arrives after the dialog is gone does nothing.
						if (eventObject == null)
						{
							return;
						}
						Util.Find(eventObject, "UI/Info/Button/btn_prologue", true).SetActive(true);
						// Reads the episode that the request left in WebAPI's static
						// _EventEpisodeGetData.
						string _episode_name = WebAPI._EventEpisodeGetData.episode_name;
						string _episode_text = WebAPI._EventEpisodeGetData.episode_text;
						UIButton prologueButtonSet = Util.FindAndGetComponent<UIButton>(buttonObject, "btn_prologue", true);
						GeneUtil.SetButtonScale(prologueButtonSet);
						GeneUtil.SetButtonSe(prologueButtonSet, GeneSound.SE.OK, false);
						GeneUtil._EventDelegate.Set(prologueButtonSet.onClick, delegate()
						{
							DialogParent dialogParent = null;
							if (dialogParent == null)
							{
								// Resolves a DialogParent under UI Effect/UIEffectObject the same
								// way Show does, creating the holder object if it is absent.
								GameObject uiEffect = Util.FindActive("UI Effect", true);
								GameObject uiEffectObject = Util.Find(uiEffect, "UIEffectObject", true);
								GameObject dialogParentObject = Util.Find(uiEffectObject, "DialogParent", false);
								if (dialogParentObject == null)
								{
									dialogParentObject = new GameObject("DialogParent");
									dialogParentObject.transform.parent = uiEffectObject.transform;
									dialogParentObject.transform.localScale = Vector3.one;
								}
								dialogParent = Util.AddComponentIfNotExist<DialogParent>(dialogParentObject);
							}
							SkitDialog skitDialog = SkitDialog.MakeSkitDialogFromScript(_episode_text);
							skitDialog.Show(dialogParent, _episode_text, new Func<int, WebAPIData.MasterPrayerList>(GeneDB.MasterPrayer.ByPrayerID), delegate()
							{
							});
						});
					});
				}
				// Same three-way handling as the prologue, with 2 passed to EventEpisodeGet
				// instead of 1.
				if (___data.is_deliver_epilogue == 0)
				{
					Util.Find(eventObject, "UI/Info/Button/btn_epilogue", true).SetActive(false);
				}
				else if (___data.is_deliver_epilogue == 2)
				{
					UIButton epilogueButton = Util.FindAndGetComponent<UIButton>(buttonObject, "btn_epilogue", true);
					epilogueButton.isEnabled = false;
				}
				else
				{
					Util.Find(eventObject, "UI/Info/Button/btn_epilogue", true).SetActive(false);
					WebAPI eventEpisodeGetWebAPI2 = new WebAPI();
					eventEpisodeGetWebAPI2.EventEpisodeGet(___data.master_event_id, 2);
					eventEpisodeGetWebAPI2.RequestAllEnd(delegate
					{
						if (eventObject == null)
						{
							return;
						}
						Util.Find(eventObject, "UI/Info/Button/btn_epilogue", true).SetActive(true);
						string _episode_name = WebAPI._EventEpisodeGetData.episode_name;
						string _episode_text = WebAPI._EventEpisodeGetData.episode_text;
						UIButton epilogueButtonSet = Util.FindAndGetComponent<UIButton>(buttonObject, "btn_epilogue", true);
						GeneUtil.SetButtonScale(epilogueButtonSet);
						GeneUtil.SetButtonSe(epilogueButtonSet, GeneSound.SE.OK, false);
						GeneUtil._EventDelegate.Set(epilogueButtonSet.onClick, delegate()
						{
							DialogParent dialogParent = null;
							if (dialogParent == null)
							{
								GameObject uiEffect = Util.FindActive("UI Effect", true);
								GameObject uiEffectObject = Util.Find(uiEffect, "UIEffectObject", true);
								GameObject dialogParentObject = Util.Find(uiEffectObject, "DialogParent", false);
								if (dialogParentObject == null)
								{
									dialogParentObject = new GameObject("DialogParent");
									dialogParentObject.transform.parent = uiEffectObject.transform;
									dialogParentObject.transform.localScale = Vector3.one;
								}
								dialogParent = Util.AddComponentIfNotExist<DialogParent>(dialogParentObject);
							}
							SkitDialog skitDialog = SkitDialog.MakeSkitDialogFromScript(_episode_text);
							skitDialog.Show(dialogParent, _episode_text, new Func<int, WebAPIData.MasterPrayerList>(GeneDB.MasterPrayer.ByPrayerID), delegate()
							{
							});
						});
					});
				}
				// The reward list button starts hidden and appears only when the reward request
				// returns a non-zero count.
				Util.Find(eventObject, "UI/Info/Button/btn_rewardslist", true).SetActive(false);
				string _event_rewardlist_image_url = ___data.event_rewardlist_image_url;
				WebAPI eventRewardListWebAPI = new WebAPI();
				eventRewardListWebAPI.EventRewardList(___data.master_event_id, 0, 1000);
				eventRewardListWebAPI.RequestAllEnd(delegate
				{
					if (eventObject == null)
					{
						return;
					}
					if (WebAPI._EventRewardListData.count == 0)
					{
						return;
					}
					Util.Find(eventObject, "UI/Info/Button/btn_rewardslist", true).SetActive(true);
					WebAPIResponse.EventRewardListData _rewardList = WebAPI._EventRewardListData;
					UIButton rewardslistButtonSet = Util.FindAndGetComponent<UIButton>(buttonObject, "btn_rewardslist", true);
					GeneUtil.SetButtonScale(rewardslistButtonSet);
					GeneUtil.SetButtonSe(rewardslistButtonSet, GeneSound.SE.OK, false);
					GeneUtil._EventDelegate.Set(rewardslistButtonSet.onClick, delegate()
					{
						// Ignores taps while a reward list opened here is still up.
						if (this.renda_block)
						{
							return;
						}
						RewardListDialog rewardListDialog = RewardListDialog.create();
						rewardListDialog.SetParamAndShow(_rewardList, _event_rewardlist_image_url, null);
						rewardListDialog.onReturn = delegate()
						{
							this.renda_block = false;
						};
						this.renda_block = true;
					});
				});
				UIButton howToPlayButtonSet = Util.FindAndGetComponent<UIButton>(buttonObject, "btn_howtoplay", true);
				// Shown only when the event has a non-empty how-to image URL.
				howToPlayButtonSet.gameObject.SetActive(___data.event_howto_image_url != null && ___data.event_howto_image_url.Length > 0);
				GeneUtil.SetButtonScale(howToPlayButtonSet);
				GeneUtil.SetButtonSe(howToPlayButtonSet, GeneSound.SE.OK, false);
				GeneUtil._EventDelegate.Set(howToPlayButtonSet.onClick, delegate()
				{
					EventHowToPlayingYubaDialog howToPlayDialog = EventHowToPlayingYubaDialog.create();
					howToPlayDialog.SetParamAndShow(___data.event_howto_image_url, null);
					howToPlayDialog.onClose = delegate()
					{
					};
				});
			}
			// Applies the starting tab after all panels are filled. This also sets _currentObj,
			// which the pending adjustScrollView coroutines read a frame later.
			this.SetActiveTab(this._current_quest_type);
		}

		/// <summary>
		/// When no parent is given, finds UI Effect/UIEffectObject, reuses or creates its
		/// DialogParent child, and adds the component if it is missing.
		/// </summary>
		public void Show(DialogParent dialogparent = null)
		{
			if (dialogparent == null)
			{
				GameObject uiEffect = Util.FindActive("UI Effect", true);
				GameObject uiEffectObject = Util.Find(uiEffect, "UIEffectObject", true);
				GameObject dialogParentObject = Util.Find(uiEffectObject, "DialogParent", false);
				if (dialogParentObject == null)
				{
					dialogParentObject = new GameObject("DialogParent");
					dialogParentObject.transform.parent = uiEffectObject.transform;
					dialogParentObject.transform.localScale = Vector3.one;
				}
				dialogparent = Util.AddComponentIfNotExist<DialogParent>(dialogParentObject);
			}
			Util.SetLayerRecursive(base.gameObject, dialogparent.gameObject.layer);
			base.gameObject.SetActive(true);
			List<WebAPIData.EventList> event_list = MasterQuestData._YubaQuest.event_list;
			// The counts must exist before the tab paths, tab buttons and makeList, because all of
			// them use the counts. Example: one type 1 and two type 2 events give total 3 and
			// limit 2.
			foreach (WebAPIData.EventList current in event_list)
			{
				this.total_event_num++;
				if (current.event_deliver_type == 2)
				{
					this.limit_event_num++;
				}
			}
			UIButton homeButton = Util.FindAndGetComponent<UIButton>(base.gameObject, "HeaderUI/Button/btn_home", true);
			UIButton returnButton = Util.FindAndGetComponent<UIButton>(base.gameObject, "HeaderUI/Button/btn_return", true);
			GeneUtil.SetButtonScale(homeButton);
			GeneUtil.SetButtonScale(returnButton);
			GeneUtil.SetButtonSe(homeButton, GeneSound.SE.CLICK, false);
			GeneUtil.SetButtonSe(returnButton, GeneSound.SE.CANCEL, false);
			GeneUtil._EventDelegate.Set(homeButton.onClick, delegate()
			{
				// Home switches through FadeTask to HomeTask from the root task tree.
				TaskRootNode taskRootNode = Root.Get().taskRootNode;
				taskRootNode.GetChild<FadeTask>(true).SetCurrentTo(taskRootNode.GetChild<HomeTask>(true), null);
			});
			GeneUtil._EventDelegate.Set(returnButton.onClick, delegate()
			{
				this.OnBtnReturn();
			});
			string str = string.Empty;
			// Only the 2Tab, 3Tab or 4Tab set matching Math.Max(total_event_num, 2) stays active;
			// with more than four events, all three are hidden.
			for (int i = 2; i <= 4; i++)
			{
				str = string.Format("HeaderUI/Tab/{0}Tab", i);
				Util.Find(base.gameObject, str, true).SetActive(false);
				if (i == Math.Max(this.total_event_num, 2))
				{
					Util.Find(base.gameObject, str, true).SetActive(true);
				}
			}
			str = string.Format("HeaderUI/Tab/{0}Tab/", Math.Max(this.total_event_num, 2));
			// The last tab button, btn_tab{total_event_num}, selects index total_event_num - 1,
			// which SetActiveTab treats as the permanent panel when one exists.
			string str2 = string.Format("NotSelect/btn_tab{0}", this.total_event_num);
			UIButton yubaButton = Util.FindAndGetComponent<UIButton>(base.gameObject, str + str2, true);
			GeneUtil.SetButtonScale(yubaButton);
			GeneUtil.SetButtonSe(yubaButton, GeneSound.SE.OK, false);
			GeneUtil._EventDelegate.Set(yubaButton.onClick, delegate()
			{
				this._current_quest_type = this.total_event_num - 1;
				this.SetActiveTab(this._current_quest_type);
			});
			for (int j = 1; j <= this.limit_event_num; j++)
			{
				str2 = string.Format("NotSelect/btn_tab{0}", j);
				yubaButton = Util.FindAndGetComponent<UIButton>(base.gameObject, str + str2, true);
				GeneUtil.SetButtonScale(yubaButton);
				GeneUtil.SetButtonSe(yubaButton, GeneSound.SE.OK, false);
				// Copied because the for variable j is shared across iterations; without the copy,
				// every button would use j's final value.
				int _i = j;
				GeneUtil._EventDelegate.Set(yubaButton.onClick, delegate()
				{
					this._current_quest_type = _i - 1;
					this.SetActiveTab(this._current_quest_type);
				});
			}
			this.makeList();
			GameObject infoObject = Util.Find(base.gameObject, "HeaderUI/Info", true);
			// The header label shows the user's user_dokuro_gold count at the time of opening.
			Util.FindAndGetComponent<UILabel>(infoObject, "Label_cnt", true).text = UserData.userData.data.user_dokuro_gold.ToString();
			this.selfDialog.Show(dialogparent);
		}

		private void UpdateView()
		{
		}

		/// <summary>
		/// Resumes on the next frame, after makeList and SetActiveTab have finished. It then
		/// repositions the grid, refreshes the UIPanel on UI/List under _currentObj (adding one if
		/// missing), and finally runs end.
		/// </summary>
		private IEnumerator adjustScrollView(GridScrollView tableScrollView, Action end = null)
		{
			yield return null;
			tableScrollView.Reposition();
			GameObject questObject = Util.Find(this._currentObj, "UI/List", false);
			if (questObject != null)
			{
				UIPanel panel = Util.AddComponentIfNotExist<UIPanel>(questObject);
				panel.Refresh();
			}
			if (end != null)
			{
				end();
			}
			yield break;
		}

		/// <summary>
		/// Returns at once when the content is shorter than the clip height. Otherwise num is the
		/// negated bottom y of item in panel space. num2 and num3 are the shifts that put the
		/// content's bottom or top at the clip edge, and Util.Clamp bounds num between them.
		/// Example: clip centre 0 and height 400, with content spanning y -1000 to 0, gives num2 =
		/// 800 and num3 = 200. The panel moves by num and clipOffset by -num, which is how NGUI
		/// scrolls a clipped panel.
		/// </summary>
		public void ScrollToTop(GridScrollView tableScrollView, GameObject item)
		{
			UIPanel panel = tableScrollView.panel;
			UIScrollView scrollView = tableScrollView.uiScrollView;
			Vector4 finalClipRegion = panel.finalClipRegion;
			Bounds bounds = scrollView.bounds;
			if (bounds.size.y < finalClipRegion.w)
			{
				return;
			}
			Bounds bounds2 = NGUIMath.CalculateAbsoluteWidgetBounds(item.transform);
			Vector3 vector = panel.transform.InverseTransformPoint(bounds2.min);
			float num = -vector.y;
			float num2 = finalClipRegion.y - finalClipRegion.w * 0.5f - bounds.min.y;
			float num3 = finalClipRegion.y + finalClipRegion.w * 0.5f - bounds.max.y;
			num = Util.Clamp<float>(num, num3, num2);
			Vector3 localPosition = panel.transform.localPosition;
			localPosition.y += num;
			panel.transform.localPosition = localPosition;
			Vector2 clipOffset = panel.clipOffset;
			clipOffset.y -= num;
			panel.clipOffset = clipOffset;
		}

		/// <summary>
		/// Rows are clones of the grid's source item. The attached view gets this dialog as its
		/// callback target and the tab index to report back.
		/// </summary>
		private GameObject CreateLimitedQuestItem(GridScrollView view, WebAPIData.EventQuestList param = null, int tab_index = 0)
		{
			GameObject gameObject = view.CloneSourceItem();
			LimitedYubaQuestItemView limitedYubaQuestItemView = gameObject.AddComponent<LimitedYubaQuestItemView>();
			limitedYubaQuestItemView.SetParam(this, param, tab_index);
			limitedYubaQuestItemView.SetUI(param);
			gameObject.gameObject.SetActive(false);
			gameObject.gameObject.SetActive(true);
			return gameObject;
		}

		/// <summary>
		/// Entry point for row views; forwards to OnSelectStage, which raises onSelectStage and
		/// then closes the dialog.
		/// </summary>
		public void OnSelectQuest(WebAPIData.EventQuestList param, int select_tab_index)
		{
			this.OnSelectStage(param, select_tab_index);
		}

		private void OnDialogShowAnimationEnd()
		{
			if (this.onShow != null)
			{
				this.onShow();
			}
		}

		/// <summary>
		/// Instantiates the LimiteYubaQuestDialog prefab and returns its LimitedYubaQuestDialog,
		/// adding the component if the prefab lacks it.
		/// </summary>
		public static LimitedYubaQuestDialog create()
		{
			GameObject original = Util.ResourceInstantiate<GameObject>("Dialog/Event/LimiteYubaQuestDialog", true);
			LimitedYubaQuestDialog component = Util.AddComponentIfNotExist<LimitedYubaQuestDialog>(original);
			return component;
		}
	}
}
