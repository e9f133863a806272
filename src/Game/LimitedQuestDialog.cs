/*
 * Builds and runs the event quest selection dialog. Show counts the events in
 * WebAPI._EventListData, wires the header and tab buttons, then calls makeList, which fills one
 * page per event and ends by calling SetActiveTab to show the current page and its tab highlight.
 * Limited events (deliver type 2) take tab and page slots 1..limit_event_num in list order, and
 * the permanent page takes the last tab, at index total_event_num-1. SetParam must run before Show
 * so the starting tab and the quest to scroll to are known. A quest picked in a
 * LimitedQuestItemView comes back through OnSelectQuest, fires onSelectStage and destroys the
 * dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game {

    [RequireComponent(typeof(Prirerex.Dialog))]
    public class LimitedQuestDialog : MonoBehaviour {

        /// <summary>
        /// Dialog component on the same object, fetched in Awake; every close path goes through its
        /// HideAndDestroy.
        /// </summary>
        Prirerex.Dialog      selfDialog;
        Prirerex.DialogParent dialogParent = null;

        /// <summary>
        /// Callbacks set by the caller; each is checked for null before it is invoked.
        /// </summary>
        public System.Action onReturn = null;
        public System.Action<WebAPIData.EventQuestList,int> onSelectStage = null;
        public System.Action onShow = null;

		// 現在のイベントとは異なる
		private int _current_quest_type = 0;
		/// <summary>
		/// Page object last touched by SetActiveTab; adjustScrollView refreshes the list panel
		/// under it.
		/// </summary>
		private GameObject _currentObj = null;
		private int select_quest_id = 0;			// 現在のイベントで選択中でクリアしたイベントIDを入れて置く
		/// <summary>
		/// Both counts are incremented in Show rather than assigned, so they start from zero only
		/// on a fresh instance.
		/// </summary>
		private int limit_event_num = 0;			// 現時点での限定イベント数
		private int total_event_num = 0;			// 現時点での総イベント数
		/// <summary>
		/// Set while a reward list dialog opened from this dialog is up, so repeated taps on the
		/// rewards button open only one; that dialog's onReturn clears it.
		/// </summary>
		private bool renda_block = false;

        private void OnDestroy () {
        }

        private void Awake () {
            selfDialog = Prirerex.Util.GetComponent<Prirerex.Dialog>(gameObject);        
        }

        /// <summary>
        /// Back button handler: notifies the caller first, then closes, so onReturn runs while the
        /// dialog still exists.
        /// </summary>
        void OnBtnReturn () {
            if( onReturn != null ) {
                onReturn();
            }
            
            selfDialog.HideAndDestroy();
        }
        /// <summary>
        /// Reached from OnSelectQuest; passes the chosen quest and its tab index to the caller,
        /// then closes the dialog.
        /// </summary>
        void OnSelectStage (WebAPIData.EventQuestList view,int _select_tab_index ) {
            if ( onSelectStage != null ) {
                onSelectStage(view,_select_tab_index);
            }

            selfDialog.HideAndDestroy();
        }

        public void EndDialog () {
            selfDialog.HideAndDestroy();
        }

        bool IsActiveButtonGetAll () {
            return false;
        }

		// 表示するリストIDを設定しUIのアクティブ設定を行う
		private void SetActiveTab( int current_quest_type = 0 ) {
			_current_quest_type = current_quest_type;
			// The tab prefab variant is named by event count with a floor of 2: one event still
			// uses 2Tab, three events use 3Tab.
			string strPath = string.Format( "HeaderUI/Tab/{0}Tab/", Math.Max(total_event_num,2) );
			// Index total_event_num-1 means the permanent page. Example with three events: index 2
			// lights select_tab3, hides btn_tab3 and shows the unselected buttons for tabs 1 and
			// 2.
			if ( current_quest_type == (total_event_num-1)  ) {
				// 常設が選ばれた時
				for( int i=1;i<=total_event_num;++i ) {
					
					string strT = string.Format( "Selected/select_tab{0}", i );
					Prirerex.Util.Find( gameObject, strPath + strT ).SetActive( false );
					if ( i==total_event_num ) {
						Prirerex.Util.Find( gameObject, strPath + strT ).SetActive( true );
					}
					
					strT = string.Format( "NotSelect/btn_tab{0}", i );
					Prirerex.Util.Find( gameObject, strPath + strT ).SetActive( true );
					if ( i==total_event_num ) {
						Prirerex.Util.Find( gameObject, strPath + strT ).SetActive( false );
					}
				}
				// With one event the 2Tab variant still has a second slot, which the loop above
				// never reaches, so both of its states are hidden here.
				if ( total_event_num == 1 ) {
					// 通常のクエスト選択にしないと非表示にならない
					string strT = string.Format( "Selected/select_tab{0}", 2 );
					Prirerex.Util.Find( gameObject, strPath + strT ).SetActive( false );
					strT = string.Format( "NotSelect/btn_tab{0}", 2 );
					Prirerex.Util.Find( gameObject, strPath + strT ).SetActive( false );
				}

				_currentObj = Prirerex.Util.Find( gameObject, "QuestPermanent" );
				_currentObj.SetActive( true );

				// Hides the limited pages; Max keeps QuestLimited1 in the loop so that page is
				// hidden even when no limited event exists.
				for( int i=1;i<=Math.Max(limit_event_num,1);++i ) {
					Prirerex.Util.Find( gameObject, "QuestLimited"+i ).SetActive( false );
				}
			} else {
				// いずれかの限定クエストが選ばれた時
				for( int i=1;i<=total_event_num;++i ) {	
					string strT = string.Format( "Selected/select_tab{0}", i );
					Prirerex.Util.Find( gameObject, strPath + strT ).SetActive( false );
					// Tab numbers are 1-based while the quest type index is 0-based, hence i-1.
					if ( (i-1)==current_quest_type ) {
						Prirerex.Util.Find( gameObject, strPath + strT ).SetActive( true );
					}
					
					strT = string.Format( "NotSelect/btn_tab{0}", i );
					Prirerex.Util.Find( gameObject, strPath + strT ).SetActive( true );
					if ( (i-1)==current_quest_type ) {
						Prirerex.Util.Find( gameObject, strPath + strT ).SetActive( false );
					}
				}

				// 限定から呼ばれた時
				for( int i=1;i<=limit_event_num;++i ) {
					// Only the page whose index matches stays active; after the loop _currentObj
					// holds QuestLimited{limit_event_num}.
					_currentObj = Prirerex.Util.Find( gameObject, "QuestLimited"+i );
					if ( (i-1)==current_quest_type ) {
						_currentObj.SetActive( true );
					} else {
						_currentObj.SetActive( false );
					}
				}
				Prirerex.Util.Find( gameObject, "QuestPermanent" ).SetActive( false );
			}
		}

		// パラメータ設定
		public void SetParam(int current_quest_type = 0, int quest_id = 0) {
			// Only stores the values; they take effect when Show calls makeList and SetActiveTab,
			// so call this before Show.
			_current_quest_type = current_quest_type;
			select_quest_id = quest_id;
		}

        //-----------
        // UI
        //-----------
        void makeList () {
			// All pages are switched on while being filled; SetActiveTab at the end leaves only
			// the current one visible.
			Prirerex.Util.Find( gameObject, "QuestPermanent" ).SetActive( true );

			// 現時点で所持している限定イベント
			for( int i=1;i<=limit_event_num;++i ) {
				Prirerex.Util.Find( gameObject, "QuestLimited"+i ).SetActive( true );
			}

			// _index picks the next limited page and advances only for non-permanent events;
			// _tab_index advances for every event, so tab images and item tab indexes follow list
			// order.
			int _index = 1;
			int _tab_index = 1;
			List<WebAPIData.EventList> EventList = WebAPI._EventListData.event_list;
            foreach ( WebAPIData.EventList v in EventList ) {
				GameObject objParent;
				WebAPIData.EventList _data = v;
				// Deliver type 1 goes to the permanent page; any other type takes the next
				// QuestLimited slot.
				if ( v.event_deliver_type == 1 ) {
					objParent = Prirerex.Util.Find( gameObject, "QuestPermanent" );
				} else {
					objParent = Prirerex.Util.Find( gameObject, "QuestLimited"+_index );
					_index++;
				}
				// Texture loads run as coroutines on this component, so their callbacks arrive
				// later and write into the objParent captured for this event.
				StartCoroutine( GeneUtil.coTextureLoad(v.event_image_url, (tex) => {
					Prirerex.Util.FindAndGetComponent<UITexture>( objParent, "Frame/tex_event" ).mainTexture = tex;
				}));

				// 画像もおかなきゃだめ
				string strPath = string.Format( "HeaderUI/Tab/{0}Tab/", Math.Max(total_event_num,2) );
				// Copy of the counter for the closure: the load finishes after _tab_index has
				// advanced, so capturing _tab_index itself would put the image on a later tab.
				int _defTabIndex = _tab_index;

				StartCoroutine( GeneUtil.coTextureLoad(v.event_tab_image_url, (tex) => {
					string strPath2 = string.Format( "Selected/select_tab{0}/tex_tabimage", _defTabIndex );
					Prirerex.Util.FindAndGetComponent<UITexture>( gameObject, strPath + strPath2 ).mainTexture = tex;
					strPath2 = string.Format( "NotSelect/btn_tab{0}/tex_tabimage", _defTabIndex );
					Prirerex.Util.FindAndGetComponent<UITexture>( gameObject, strPath + strPath2 ).mainTexture = tex;
				}));
				// Reuses the page's GridScrollView if present; clearing it first keeps items from
				// an earlier fill from piling up.
				Prirerex.GridScrollView tableScrollView = Prirerex.Util.FindAndAddComponentIfNotExist<Prirerex.GridScrollView>( objParent,"UI/List" );
				GameObject reselectQuestObj = null;
				// しっかり消しておかなきゃだめ
				tableScrollView.Clear();

				foreach( var w in v.event_quest_list ) {
					// The item's tab index is 0-based, matching the quest type index used by
					// SetActiveTab.
					GameObject objItem = CreateLimitedQuestItem( tableScrollView, w,_tab_index-1 );
					
					tableScrollView.AddItem( objItem );
					
					// Remembers the item for the quest passed to SetParam; with duplicate ids the
					// last match wins.
					if ( w.master_quest_id == select_quest_id ) {
						reselectQuestObj = objItem;
					}
				}
				// Scrolling waits for adjustScrollView, which lets a frame pass and repositions
				// the grid, so item bounds are valid by then.
				StartCoroutine(adjustScrollView( tableScrollView, () => {
					if ( reselectQuestObj != null ) {
						ScrollToTop( tableScrollView, reselectQuestObj );
					}
				}));
				_tab_index++;

				// 情報ボタンの設定
				if ( v.event_deliver_type == 2 ) {
					// A limited event with no quests hides its whole UI block, info buttons
					// included.
					if ( v.event_quest_count == 0 ) {
						Prirerex.Util.Find( objParent, "UI" ).SetActive( false );
					} else {
						GameObject objItem = Prirerex.Util.Find( objParent,"UI/Info/Item" );
						// An item name means the event uses a held item, and its icon, name and
						// count are shown; otherwise the item row is hidden.
						if ( v.event_item_name != null && v.event_item_name.Length > 0) {
							// 保有アイテムでのイベント
							StartCoroutine( GeneUtil.coTextureLoad(v.event_item_image_url, (tex) => {
								Prirerex.Util.FindAndGetComponent<UITexture>( objParent, "tex_item" ).mainTexture = tex;
							}));
							Prirerex.Util.FindAndGetComponent<UILabel>( objItem, "label_name" ).text = v.event_item_name;
							Prirerex.Util.FindAndGetComponent<UILabel>( objItem, "label_count" ).text 
								= v.event_item_num.ToString();
						} else {
							// 保有アイテムなしで参加する時
							objItem.SetActive( false );
						}

						var objButton = Prirerex.Util.Find( objParent, "UI/Info/Button" );
						{	// プロローグとエピローグ
							// Prologue state: 0 hides the button, 2 shows it disabled, and any
							// other value hides it until the episode text arrives.
							if ( v.is_deliver_prologue == 0 ) {
								// 未配信
								Prirerex.Util.Find( objParent, "UI/Info/Button/btn_prologue" ).SetActive( false );
							} else {
								if ( v.is_deliver_prologue == 2 ) {
									// 未開放
									UIButton btn = Prirerex.Util.FindAndGetComponent<UIButton>( objButton, "btn_prologue" );
									btn.isEnabled = false;
								} else {
									Prirerex.Util.Find( objParent, "UI/Info/Button/btn_prologue" ).SetActive( false );
									// Each request uses its own WebAPI instance; the text is read
									// from the shared WebAPI._EventEpisodeGetData inside the
									// completion callback.
									var webApi = new WebAPI();
									webApi.EventEpisodeGet( v.master_event_id, 1 );	// 1：プロローグ
									webApi.RequestAllEnd(() => {
										// Unity's null check on objParent catches a page destroyed
										// along with the dialog before the reply, so the callback
										// stops there.
										if ( objParent == null ) {
											return;
										}
										Prirerex.Util.Find( objParent, "UI/Info/Button/btn_prologue" ).SetActive( true );
										string _episode_text = WebAPI._EventEpisodeGetData.episode_text;
										UIButton btn = Prirerex.Util.FindAndGetComponent<UIButton>( objButton, "btn_prologue" );
										GeneUtil.SetButtonScale( btn );
										GeneUtil.SetButtonSe( btn, GeneSound.SE.OK );
										// Tapping opens a skit built from the fetched text under
										// the shared DialogParent, found or created the same way
										// as in Show.
										GeneUtil._EventDelegate.Set( btn.onClick, () => {
											Prirerex.DialogParent dialogParent = null;
											if ( dialogParent == null ) {
												GameObject objPanel = Prirerex.Util.FindActive( "UI Effect" );
												GameObject objUIEffectObject = Prirerex.Util.Find( objPanel, "UIEffectObject" );
												GameObject objDialogParent = Prirerex.Util.Find( objUIEffectObject, "DialogParent", false);
												if (objDialogParent == null) {
													objDialogParent = new GameObject("DialogParent");
													objDialogParent.transform.parent = objUIEffectObject.transform;
													objDialogParent.transform.localScale = Vector3.one;
												}

												dialogParent = Prirerex.Util.AddComponentIfNotExist<Prirerex.DialogParent>(objDialogParent);
											}
											SkitDialog dialog_skit = SkitDialog.MakeSkitDialogFromScript( _episode_text );
											dialog_skit.Show(dialogParent, _episode_text, GeneDB.MasterPrayer.ByPrayerID, () => {
											});
										});
									});
								}
							}
							// Same three states as the prologue, with the request asking for
							// episode type 2.
							if ( v.is_deliver_epilogue == 0 ) {
								// 未配信
								Prirerex.Util.Find( objParent, "UI/Info/Button/btn_epilogue" ).SetActive( false );
							} else {
								if ( v.is_deliver_epilogue == 2 ) {
									// 未開放
									UIButton btn = Prirerex.Util.FindAndGetComponent<UIButton>( objButton, "btn_epilogue" );
									btn.isEnabled = false;
								} else {
									Prirerex.Util.Find( objParent, "UI/Info/Button/btn_epilogue" ).SetActive( false );
									var webApi = new WebAPI();
									webApi.EventEpisodeGet( v.master_event_id, 2 );	// 2：エピローグ
									webApi.RequestAllEnd(() => {
										if ( objParent == null ) {
											return;
										}
										Prirerex.Util.Find( objParent, "UI/Info/Button/btn_epilogue" ).SetActive( true );
										string _episode_text = WebAPI._EventEpisodeGetData.episode_text;
										UIButton btn = Prirerex.Util.FindAndGetComponent<UIButton>( objButton, "btn_epilogue" );
										GeneUtil.SetButtonScale( btn );
										GeneUtil.SetButtonSe( btn, GeneSound.SE.OK );
										GeneUtil._EventDelegate.Set( btn.onClick, () => {
											Prirerex.DialogParent dialogParent = null;
											if ( dialogParent == null ) {
												GameObject objPanel = Prirerex.Util.FindActive( "UI Effect" );
												GameObject objUIEffectObject = Prirerex.Util.Find( objPanel, "UIEffectObject" );
												GameObject objDialogParent = Prirerex.Util.Find( objUIEffectObject, "DialogParent", false);
												if (objDialogParent == null) {
													objDialogParent = new GameObject("DialogParent");
													objDialogParent.transform.parent = objUIEffectObject.transform;
													objDialogParent.transform.localScale = Vector3.one;
												}

												dialogParent = Prirerex.Util.AddComponentIfNotExist<Prirerex.DialogParent>(objDialogParent);
											}
											SkitDialog dialog_skit = SkitDialog.MakeSkitDialogFromScript( _episode_text );
											dialog_skit.Show(dialogParent, _episode_text, GeneDB.MasterPrayer.ByPrayerID, () => {
											});
										});
									});
								}
							}
                            
                            // 一時的に無効にする
							Prirerex.Util.Find( objParent, "UI/Info/Button/btn_rewardslist" ).SetActive( false );
							
							// イベント報酬のボタン
							string strEventRewardlist_image = v.event_rewardlist_image_url;
							// The reward button stays hidden until the list request returns a
							// nonzero count.
							var webApiRewardlist = new WebAPI();
							webApiRewardlist.EventRewardList(v.master_event_id,0,1000);		// 制限回数を超えて獲得しているアイテムは一覧に表示されないので、1,000とした
							webApiRewardlist.RequestAllEnd(() => {
								if ( objParent == null ) {
									return;
								}
								if ( WebAPI._EventRewardListData.count == 0 ) {
									return;
								}
								Prirerex.Util.Find( objParent, "UI/Info/Button/btn_rewardslist" ).SetActive( true );
								
								var _rewardList = WebAPI._EventRewardListData;
								UIButton btn = Prirerex.Util.FindAndGetComponent<UIButton>( objButton, "btn_rewardslist" );
								GeneUtil.SetButtonScale( btn );
								GeneUtil.SetButtonSe( btn, GeneSound.SE.OK );
								GeneUtil._EventDelegate.Set( btn.onClick, () => {
									// Ignores taps while a reward dialog opened here is still
									// open; the flag is set after the dialog is created and
									// cleared by its onReturn.
									if ( renda_block ) {
										return;
									}
									var dialog = RewardListDialog.create();
									dialog.SetParamAndShow(_rewardList,strEventRewardlist_image);
									dialog.onReturn = () => {
										renda_block = false;
									};
									renda_block = true;
								});
							});
						}

						// イベント概要画像ボタン
                        UIButton btn_help = Prirerex.Util.FindAndGetComponent<UIButton>( objButton, "btn_howtoplay" );
                        GeneUtil.SetButtonScale( btn_help );
                        GeneUtil.SetButtonSe( btn_help, GeneSound.SE.OK );
						// Uses _data, the per-iteration copy of the event, for the how-to image.
						GeneUtil._EventDelegate.Set( btn_help.onClick, () => {
							var dialogHowTo = EventHowToPlayingDialog.create();
							dialogHowTo.SetParamAndShow(_data.event_howto_image_url );
							dialogHowTo.onClose = () => {
							};
						});
					}
				}
			}

			// Applies the tab chosen by SetParam, or tab index 0 by default.
			SetActiveTab( _current_quest_type );
		}

        /// <summary>
        /// Shows the dialog under dialogparent, or under a DialogParent found or created at UI
        /// Effect/UIEffectObject when none is given.
        /// </summary>
        public void Show (Prirerex.DialogParent dialogparent = null) {
            if ( dialogparent == null ) {
                GameObject objPanel = Prirerex.Util.FindActive( "UI Effect" );
                GameObject objUIEffectObject = Prirerex.Util.Find( objPanel, "UIEffectObject" );
                GameObject objDialogParent = Prirerex.Util.Find( objUIEffectObject, "DialogParent", false);
                if (objDialogParent == null) {
                    objDialogParent = new GameObject("DialogParent");
                    objDialogParent.transform.parent = objUIEffectObject.transform;
                    objDialogParent.transform.localScale = Vector3.one;
                }
    
                dialogparent = Prirerex.Util.AddComponentIfNotExist<Prirerex.DialogParent>( objDialogParent );
    
            }
    
            // The layer is copied from the parent so the camera that renders the parent also
            // renders the whole dialog tree.
            Prirerex.Util.SetLayerRecursive( gameObject, dialogparent.gameObject.layer );
    
            gameObject.SetActive( true );

			// 現在の総イベント数量と限定数量を算出
            List<WebAPIData.EventList> EventList = WebAPI._EventListData.event_list;
			// Counts events from the same list makeList reads; deliver type 2 counts as limited.
			foreach( WebAPIData.EventList v in EventList ) {
				++total_event_num;
				if ( v.event_deliver_type == 2 ) {
					++limit_event_num;
				}
			}

            // ホームボタン
            UIButton btn_home = Prirerex.Util.FindAndGetComponent<UIButton>( gameObject, "HeaderUI/Button/btn_home" );
            // 戻るボタン
            UIButton btn_return = Prirerex.Util.FindAndGetComponent<UIButton>( gameObject, "HeaderUI/Button/btn_return" );
            GeneUtil.SetButtonScale( btn_home );
            GeneUtil.SetButtonScale( btn_return );
            GeneUtil.SetButtonSe( btn_home, GeneSound.SE.CLICK );
            GeneUtil.SetButtonSe( btn_return, GeneSound.SE.CANCEL );
            GeneUtil._EventDelegate.Set( btn_home.onClick, () => {
                Prirerex.TaskRootNode t = Root.Get().taskRootNode;
                // The home button switches the fade task over to the home task without going
                // through onReturn.
                t.GetChild<FadeTask>( true ).SetCurrentTo( t.GetChild<HomeTask>( true ) );
            });
            GeneUtil._EventDelegate.Set( btn_return.onClick, () => {
                OnBtnReturn();
            });

			// 全てのタブを非表示にしてから、不要のものを表示する
			for( int i=2;i<=4;++i ) {
				string strPath = string.Format( "HeaderUI/Tab/{0}Tab", i );
				Prirerex.Util.Find( gameObject, strPath ).SetActive( false );
				if ( i == Math.Max(total_event_num,2) ) {
					Prirerex.Util.Find( gameObject, strPath ).SetActive( true );
				}
			}

			// 常設イベントタブ
			{
				// タブ
				string strPath = string.Format( "HeaderUI/Tab/{0}Tab/", Math.Max(total_event_num,2) );
				// The permanent tab is the last slot, btn_tab{total_event_num}, and selects index
				// total_event_num-1.
				string strBtnPath = string.Format( "NotSelect/btn_tab{0}", total_event_num );
				UIButton btn = Prirerex.Util.FindAndGetComponent<UIButton>( gameObject, strPath + strBtnPath );
				GeneUtil.SetButtonScale( btn );
				GeneUtil.SetButtonSe( btn, GeneSound.SE.OK );
				GeneUtil._EventDelegate.Set( btn.onClick, () => {
						_current_quest_type = total_event_num-1;
						SetActiveTab( _current_quest_type );
				});
			}

			// 限定クエストタブ
			for( int count=1;count <= limit_event_num;++count ) {
				// タブ
				string strPath = string.Format( "HeaderUI/Tab/{0}Tab/", Math.Max(total_event_num,2) );
				string strBtnPath = string.Format( "NotSelect/btn_tab{0}", count );
				UIButton btn = Prirerex.Util.FindAndGetComponent<UIButton>( gameObject, strPath + strBtnPath );
				GeneUtil.SetButtonScale( btn );
				GeneUtil.SetButtonSe( btn, GeneSound.SE.OK );
				// Loop copy so each tab's handler keeps its own number; tab count selects index
				// count-1.
				int i = count;
				GeneUtil._EventDelegate.Set( btn.onClick, () => {
						_current_quest_type = i-1;
						SetActiveTab( _current_quest_type );
				});
			}

			// リストの作成
			makeList();

            //------------------------------
            //  header
            //------------------------------

			GameObject objInfo = Prirerex.Util.Find( gameObject, "HeaderUI/Info" );
			// Shows the user's held gold count from UserData in the header.
			Prirerex.Util.FindAndGetComponent<UILabel>( objInfo, "Label_cnt" ).text = UserData.userData.data.user_dokuro_gold.ToString();

            
			// Handed to the Dialog component only after every page and tab is set up.
			selfDialog.Show(dialogparent);
		}

		void UpdateView () {
		}

        IEnumerator adjustScrollView (Prirerex.GridScrollView tableScrollView, Action end = null) {
            // Waits one frame so the cloned items are laid out before Reposition.
            yield return null;
            tableScrollView.Reposition();
        
            // リスト調整
            GameObject obj = Prirerex.Util.Find( _currentObj, "UI/List", false );
            // Find is called with false here; when the list object is missing, the panel refresh
            // is skipped.
            if ( obj != null ) {
                UIPanel panel = Prirerex.Util.AddComponentIfNotExist<UIPanel>(obj);
                panel.Refresh();
            }

            if ( end != null ) {
                end();
            }
        }

        public void ScrollToTop( Prirerex.GridScrollView tableScrollView, GameObject item ) {
            
            Prirerex.GridScrollView self = tableScrollView;
            UIPanel selfPanel = self.panel;
            UIScrollView uiScroll = self.uiScrollView;
            
            Vector4 innerRegion             = selfPanel.finalClipRegion;
            Bounds viewBounds               = uiScroll.bounds;
            
            // If the content is shorter than the clip height, there is nothing to scroll.
            if (viewBounds.size.y < innerRegion.w)
            {
                return;
            }
            Bounds itemBounds               = NGUIMath.CalculateAbsoluteWidgetBounds(item.transform);
            Vector3 panelSpaceItemLocalPos  = selfPanel.transform.InverseTransformPoint(itemBounds.min);
            // Distance to move so the item's lower edge, in panel space, lands at the panel
            // origin.
            float relativeDistance          = -panelSpaceItemLocalPos.y;
            float minValue                  = (innerRegion.y - innerRegion.w*0.5f - viewBounds.min.y);
            float maxValue                  = (innerRegion.y + innerRegion.w*0.5f - viewBounds.max.y);
            // Clamped so the content edges do not pass the top and bottom of the clip region.
            relativeDistance                = Prirerex.Util.Clamp(relativeDistance, maxValue, minValue);
            Vector3 pos = selfPanel.transform.localPosition;
            // Moving the panel by the distance and its clip offset by the negative distance shifts
            // the content while the visible window stays in place.
            pos.y = pos.y + relativeDistance;
            selfPanel.transform.localPosition = pos;
            Vector2 co = selfPanel.clipOffset;
            co.y = co.y - relativeDistance;
            selfPanel.clipOffset = co;
        }

		// リストのアイテムを作成
        private GameObject CreateLimitedQuestItem( Prirerex.GridScrollView view, WebAPIData.EventQuestList param = null, int tab_index = 0 ) {

            // Clone of the grid's source item; the view component is added and filled, then the
            // object is toggled off and on so its components rerun their enable handling with the
            // new content.
            GameObject item = view.CloneSourceItem();

            LimitedQuestItemView questItemView = item.AddComponent<LimitedQuestItemView>();
            questItemView.SetParam(this, param , tab_index);
            questItemView.SetUI( param );
            item.gameObject.SetActive(false);
            item.gameObject.SetActive(true);
            return item;
        }

        // クエストが選択された
        public void OnSelectQuest (WebAPIData.EventQuestList param,int select_tab_index) {
            OnSelectStage( param,select_tab_index );
        }

        void OnDialogShowAnimationEnd()
        {
            if( onShow != null )
            {
                onShow();
            }
        }
                
        /// <summary>
        /// Instantiates the dialog prefab from Resources and returns its component; the caller then
        /// sets callbacks, calls SetParam and calls Show.
        /// </summary>
        public static LimitedQuestDialog create()
        {
            GameObject obj = Prirerex.Util.ResourceInstantiate<GameObject>("Dialog/Event/LimitedQuestDialog");
                       
            return Prirerex.Util.GetComponent<LimitedQuestDialog>(obj);
        }
    }
}
