/*
 * Shows a detail screen for one warrior and lets the player sacrifice it, open the collection or
 * the party list, or restore its HP with an item. create() loads the prefab and attaches the
 * component, and Awake wires the buttons at that moment; callers then use Show to attach it to a
 * dialog parent and SetParam to load a warrior. SetParam starts coWait, which fetches the
 * warrior's info from the server when it is missing and then fills the nested WarriorParam panel.
 * The sacrifice flow queues several WebAPI requests, patches cached user and home data from the
 * responses, plays a presentation, and finally shows a result dialog that closes the screen. State
 * shared across these steps is _param, the callbacks onHome, onReturn, onUpdate and onSacrifice,
 * and _dialogParent, which every sub-dialog is shown on.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Game
{
	[RequireComponent(typeof(Prirerex.Dialog))]
	public class WarriorDetailSet : MonoBehaviour
	{
		/// <summary>
		/// Optional hooks set by the caller; each is invoked only if non-null, before the screen's
		/// own handling of that button or event.
		/// </summary>
		public System.Action onHome = null;
		public System.Action onReturn = null;
		public System.Action onSort = null;
		public System.Action onUpdate = null;
	    /// <summary>
	    /// Invoked from the result dialog's return button after a sacrifice finishes, just before
	    /// Close.
	    /// </summary>
	    public System.Action onSacrifice = null;
		
		private List<GameData.PrayerParam> _sort_list = null;
		private Dictionary<string, UnityEngine.GameObject> _obj_list = null;
		private UnityEngine.GameObject      UI_Main          = null;
		private UnityEngine.GameObject      UI_Effect        = null;
		private UnityEngine.GameObject      ModalPanel       = null;
		private UnityEngine.GameObject      PartySet         = null;
		private UnityEngine.GameObject      _party           = null;
		private UnityEngine.GameObject      _lock            = null;
		/// <summary>
		/// The warrior being shown. SetParam assigns it, coWait may replace it with a server-built
		/// one, and the sacrifice success path rebuilds it from the fresh info response.
		/// </summary>
		private GameData.WarriorParam       _param           = null;
		private List<string>                id_list;
		/// <summary>
		/// Set in Show, so Close must not be reached before Show has run.
		/// </summary>
		private Prirerex.Dialog                  _dialog                                   = null;
		private Prirerex.DialogParent            _dialogParent                             = null;
		/// <summary>
		/// Created only outside the tutorial; Close repeats the same tutorial check before ending
		/// it.
		/// </summary>
		private NewHelpDialog               helpDialog                                = null;
	
		/// <summary>
		/// Awake runs as soon as create() adds this component to the already active prefab, so the
		/// buttons are wired before the caller gets the instance.
		/// </summary>
		private void	Awake()
		{
			Initialize();
		}
		
		/// <summary>
		/// Scans parties in list order and returns the slot (1, 2 or 3) of the first party holding
		/// this serial id, or 0 when no party holds it. For example, if id is warrior2 of the
		/// second party and appears in no earlier party, the result is 2.
		/// </summary>
		public int	CheckTeamWarriorSlotNum(string id, List<WebAPIData.PartyList> partyList)
		{
			foreach(WebAPIData.PartyList party in partyList)
			{
				if(party.warrior1_serial_id == id) return 1;
				if(party.warrior2_serial_id == id) return 2;
				if(party.warrior3_serial_id == id) return 3;
			}
			return 0;
		}
		
		/// <summary>
		/// Looks up the fixed prefab hierarchy and binds every button's scale effect, sound and
		/// click handler.
		/// </summary>
		private void Initialize()
		{
			// パーティ
			PartySet           = Prirerex.Util.Find(gameObject, "PartySet", true);
			GameObject buttons = Prirerex.Util.Find(gameObject, "PartySet/title", true);
 			UIButton btn_home   = Prirerex.Util.FindAndGetComponent<UIButton>(buttons, "btn_home", true);
			UIButton btn_return = Prirerex.Util.FindAndGetComponent<UIButton>(buttons, "btn_return", true);
			GameObject deco = Prirerex.Util.Find(gameObject, "deco", true);
			GeneUtil.SetButtonScale(btn_home);
			GeneUtil.SetButtonScale(btn_return);
			GeneUtil.SetButtonSe(btn_home, GeneSound.SE.CLICK);
			GeneUtil.SetButtonSe(btn_return, GeneSound.SE.CANCEL);
			// Home: invoke the hook, then fade from the current task to the HomeTask child of the
			// task root.
			GeneUtil._EventDelegate.Set(btn_home.onClick,
			() => {
				if( onHome != null ) onHome.Invoke();
				Prirerex.TaskRootNode rootNode = Root.Get().taskRootNode;
				FadeTask fadeTask = rootNode.GetChild<FadeTask>();
				fadeTask.SetCurrentTo(rootNode.GetChild<HomeTask>(), null);

			});
			// Return: invoke the hook, stop voices and clear the voice assets through OnDestroy,
			// then close the dialog.
			GeneUtil._EventDelegate.Set(btn_return.onClick,
			() => {
				if( onReturn != null ) onReturn.Invoke();
				OnDestroy();
				Close();
			});

		    UIButton btn_sacrifice = Prirerex.Util.FindAndGetComponent<UIButton>(gameObject, "btn_sacrifice", true);
		    GeneUtil.SetButtonScale(btn_sacrifice);
		    GeneUtil.SetButtonSe(btn_sacrifice, GeneSound.SE.CLICK);
		    // The lambda reads _param when clicked, not now, so it always acts on the warrior
		    // loaded most recently.
		    GeneUtil._EventDelegate.Set(btn_sacrifice.onClick, new EventDelegate.Callback(() => {
		        this.OnSacrifice(_param);
		    }));
            
			// This lookup passes false and the result is null-checked, so a prefab without this
			// button is accepted.
			UIButton btn_collection = Prirerex.Util.FindAndGetComponent<UIButton>(gameObject, "btn_collection", false);
		    if (btn_collection != null)
		    {
		        GeneUtil.SetButtonScale(btn_collection);
		        GeneUtil.SetButtonSe(btn_collection, GeneSound.SE.CLICK);
		        GeneUtil._EventDelegate.Set(btn_collection.onClick, new EventDelegate.Callback(() =>
		        {
		            Prirerex.TaskRootNode rootNode = Root.Get().taskRootNode;
		            WCollectionTask task = rootNode.GetChild<WCollectionTask>();
		            // Records the current task as the return target before fading, so the
		            // collection scene can come back here.
		            GameData.SetReturnTask(task, rootNode.currentTask);
		            // シーンを切り替える
		            FadeTask fadeTask = rootNode.GetChild<FadeTask>();
		            fadeTask.SetCurrentTo(rootNode.GetChild<WCollectionTask>(), null);
		        }));
		    }

		    // Same optional lookup as the collection button; this one opens PartySetTask2 and
		    // registers the current task for returning.
		    UIButton btn_warrior_list = Prirerex.Util.FindAndGetComponent<UIButton>(gameObject, "btn_warrior_list", false);
		    if (btn_warrior_list != null)
		    {
		        GeneUtil.SetButtonScale(btn_warrior_list);
		        GeneUtil.SetButtonSe(btn_warrior_list, GeneSound.SE.CLICK);
		        GeneUtil._EventDelegate.Set(btn_warrior_list.onClick, new EventDelegate.Callback(() =>
		        {
		            Prirerex.TaskRootNode rootNode = Root.Get().taskRootNode;
		            PartySetTask2 task = rootNode.GetChild<PartySetTask2>();
		            GameData.SetReturnTask(task, rootNode.currentTask);
		            // シーンを切り替える
		            FadeTask fadeTask = rootNode.GetChild<FadeTask>();
		            fadeTask.SetCurrentTo(task, null);
		        }));
		    }
		}

		/// <summary>
		/// Hides the panel, starts loading the warrior image, and stores the param; the panel
		/// becomes visible again only when coWait reaches UpdateParam.
		/// </summary>
		public void	SetParam(GameData.WarriorParam param)
		{
			PartySet.SetActive(false);

			GameObject warrior = Prirerex.Util.Find(gameObject, "PartySet/warrior", true);
			UITexture texture = Prirerex.Util.FindAndGetComponent<UITexture>(warrior.gameObject, "char", true);
			GeneAsset.GetWarriorImage(texture, param);
			_param = param;

			StartCoroutine(coWait());
		}
		
		/// <summary>
		/// Coroutine that makes sure _param has server info before the panel is drawn.
		/// </summary>
		private IEnumerator	coWait()
		{
			bool	wait = true;
			// When info is already present, no request is made and UpdateParam runs in the same
			// frame the coroutine starts.
			if( _param.info == null )
			{
				WebAPI api = new WebAPI();
				api.WarriorInfo(_param.param.user_warriors_id);
				api.RequestAllEnd(() => {
					// Status 2 is the same state SetDeadParam treats as dead; such a warrior is
					// built from the info response instead of being updated in the cached list.
					if( WebAPI._WarriorInfoData.status == 2 )
						_param = GameData.GetWarriorParamFromInfo(_param.param.user_warriors_id, WebAPI._WarriorInfoData);
					else
						_param = GameData.UpdateWarriorParam(_param.param.user_warriors_id, WebAPI._WarriorInfoData);
					// Releases the loop below, which yields one frame at a time until this
					// callback fires.
					wait = false;
				});
				while(wait) yield return 0;
			}
			// Runs after the info wait, so the panel always sees a _param whose info has been
			// loaded or fetched.
			UpdateParam();
		}
		
		/// <summary>
		/// Shows the panel and refreshes the nested WarriorParam view, adding that component to
		/// PartySet/param the first time.
		/// </summary>
		public void	UpdateParam()
		{
			PartySet.SetActive(true);
			WarriorParam wparam = Prirerex.Util.FindAndAddComponentIfNotExist<WarriorParam>(gameObject, "PartySet/param");
			wparam.SetParam(_param);
			// Gives the view a back reference so RecoverHP can raise this screen's onUpdate.
			wparam._stage = this;
		}

		/// <summary>
		/// Instantiates a copy under the same parent, active, with its local scale reset to one.
		/// </summary>
		public GameObject	CloneItem(GameObject obj)
		{
			GameObject clone = GameObject.Instantiate(obj) as GameObject;
			clone.SetActive(true);
			clone.transform.parent = obj.transform.parent;
			clone.transform.localScale = Vector3.one;
			return clone;
		}
		
		/// <summary>
		/// Entry point of the sacrifice button: it either refuses or opens the confirmation dialog
		/// whose confirm callback performs the whole sacrifice.
		/// </summary>
		public void OnSacrifice(GameData.WarriorParam data)
		{
			// ユバは生け贄に捧げられない
			if(data.param.warrior_name == "ユバ")
			{
				// Shows the refusal on the same dialog parent and stops; no request is sent for
				// this warrior.
				CommonMessageDialog dialog = CommonMessageDialog.create();
				string message = "一族の始祖であるユバは神のご加護によって守られています。\n生け贄に捧げることはできません。";
				dialog.SetType(CommonMessageDialog.TextType.CommonText, message);
				dialog.Show(_dialogParent);
				return;
			}
			
			SacrificeWarriorDialog dlg = SacrificeWarriorDialog.create();
			dlg.SetSacrifice(data);
			// An empty handler, so cancelling only closes the confirmation dialog.
			dlg.onReturn = () => { };
			dlg.onConfirm = (GameData.WarriorParam _data) =>
			{
				// is_main is true only when the sacrificed warrior is warrior1 of the first party
				// and both other slots are empty, i.e. it is that party's sole member.
				bool is_main = false;
				List<WebAPIData.PartyList> partyList = UserData.userData.partyList;
				if(partyList != null && partyList.Count > 0)
				{
					WebAPIData.PartyList party = partyList[0];
					if(party.warrior1_serial_id == _data.param.user_warriors_id && GameData.isEmpty(party.warrior2_serial_id) && GameData.isEmpty(party.warrior3_serial_id))
					{
						is_main = true;
					}
				}
				
				// The requests are queued on one WebAPI and all results are read in RequestAllEnd,
				// so the order here is the order they are sent.
				WebAPI api = new WebAPI();
				api.ExecuteWarriorSacrifice(_data.param.user_warriors_id);
				if(is_main)
				{
					GameData.WarriorParam yuba = GameData.GetWarriorParamYuba();
					// A sole-member party would be left empty, so party 1 is reassigned to the
					// warrior returned by GetWarriorParamYuba.
					api.PartySet(1, yuba.param.user_warriors_id);
				}
				api.UserInfo();
				api.WarriorInfo(_data.param.user_warriors_id);
				api.WarriorList(1, 0, 1000);
				api.PartyList(0, 1000);
				// On any nonzero error code the confirmation dialog is closed; returning false
				// tells WebAPI to skip its other error handling.
				api.SetErrorFunction((int code) => {
					if(code != 0)
					{
						dlg.EndDialog();
					}
					return false;	// 他のエラー時の処理をさせない
                });
				api.RequestAllEnd(() => {
					dlg.EndDialog();
					// 生け贄に捧げた戦士の、捧げた時点での戦士ランクアップ後データをここで加算しておく
					switch(WebAPI._ExecuteWarriorSacrificeData.warrior_type)
					{
                        case 1:
                            WebAPI._HomeInfoData.warrior_type1_level = WebAPI._ExecuteWarriorSacrificeData.warrior_type_level;
                            WebAPI._HomeInfoData.warrior_type1_experience = WebAPI._ExecuteWarriorSacrificeData.warrior_type_experience;
                            WebAPI._HomeInfoData.warrior_type1_experience_next = WebAPI._ExecuteWarriorSacrificeData.warrior_type_experience_next;
                            break;
                        case 2:
                            WebAPI._HomeInfoData.warrior_type2_level = WebAPI._ExecuteWarriorSacrificeData.warrior_type_level;
                            WebAPI._HomeInfoData.warrior_type2_experience = WebAPI._ExecuteWarriorSacrificeData.warrior_type_experience;
                            WebAPI._HomeInfoData.warrior_type2_experience_next = WebAPI._ExecuteWarriorSacrificeData.warrior_type_experience_next;
                            break;
                        case 3:
                            WebAPI._HomeInfoData.warrior_type3_level = WebAPI._ExecuteWarriorSacrificeData.warrior_type_level;
                            WebAPI._HomeInfoData.warrior_type3_experience = WebAPI._ExecuteWarriorSacrificeData.warrior_type_experience;
                            WebAPI._HomeInfoData.warrior_type3_experience_next = WebAPI._ExecuteWarriorSacrificeData.warrior_type_experience_next;
                            break;
                        case 4:
                            WebAPI._HomeInfoData.warrior_type4_level = WebAPI._ExecuteWarriorSacrificeData.warrior_type_level;
                            WebAPI._HomeInfoData.warrior_type4_experience = WebAPI._ExecuteWarriorSacrificeData.warrior_type_experience;
                            WebAPI._HomeInfoData.warrior_type4_experience_next = WebAPI._ExecuteWarriorSacrificeData.warrior_type_experience_next;
                            break;
                        case 5:
                            WebAPI._HomeInfoData.warrior_type5_level = WebAPI._ExecuteWarriorSacrificeData.warrior_type_level;
                            WebAPI._HomeInfoData.warrior_type5_experience = WebAPI._ExecuteWarriorSacrificeData.warrior_type_experience;
                            WebAPI._HomeInfoData.warrior_type5_experience_next = WebAPI._ExecuteWarriorSacrificeData.warrior_type_experience_next;
                            break;
                        case 6:
                            WebAPI._HomeInfoData.warrior_type6_level = WebAPI._ExecuteWarriorSacrificeData.warrior_type_level;
                            WebAPI._HomeInfoData.warrior_type6_experience = WebAPI._ExecuteWarriorSacrificeData.warrior_type_experience;
                            WebAPI._HomeInfoData.warrior_type6_experience_next = WebAPI._ExecuteWarriorSacrificeData.warrior_type_experience_next;
                            break;
                        case 7:
                            WebAPI._HomeInfoData.warrior_type7_level = WebAPI._ExecuteWarriorSacrificeData.warrior_type_level;
                            WebAPI._HomeInfoData.warrior_type7_experience = WebAPI._ExecuteWarriorSacrificeData.warrior_type_experience;
                            WebAPI._HomeInfoData.warrior_type7_experience_next = WebAPI._ExecuteWarriorSacrificeData.warrior_type_experience_next;
                            break;
					}
					// The home sacrifice total is bumped locally so it matches the server without
					// refetching home info.
					WebAPI._HomeInfoData.total_sacrifice_warrior_num += 1;
					
					UserData userData = UserData.userData;
					userData.SetUserData(WebAPI._UserInfoData);
					// Rebuilds _param from the fresh info response, which now carries the
					// sacrificed state.
					_param = GameData.GetWarriorParamFromInfo(_param.param.user_warriors_id, WebAPI._WarriorInfoData);
					userData.warriorList = WebAPI._WarriorListData.warrior_list;
					userData.prayerList  = WebAPI._PrayerListData.prayer_list;
					
					// 捧げたタイマー付き祈りの装備状態を解除しておく
	                userData.prayerList.ForEach((WebAPIData.PrayerList p) => {
                        // Prayers still pointing at the sacrificed warrior are unequipped by
                        // clearing their owner id in the user data list.
                        if( p.user_warriors_id == _data.param.user_warriors_id )
                            p.user_warriors_id = String.Empty;
                    });

                    // 捧げたタイマー付き祈りの装備状態を解除しておく
                    GameData.prayerParam.ForEach((GameData.PrayerParam p) => {
                        // The same unequip is applied to the GameData prayer list, so both cached
                        // copies agree.
                        if( p.param.user_warriors_id == _data.param.user_warriors_id )
                            p.param.user_warriors_id = String.Empty;
                    });

					userData.partyList   = WebAPI._PartyListData.party_list;
					// Saves after the party list has been replaced, so the stored data reflects
					// the whole sacrifice.
					UserData.userData.InitSaveData();
					
					// 生け贄に捧げた戦士の召喚演出を行う
                    GameObject obj = Prirerex.Util.ResourceInstantiate<GameObject>("Scene/HomeBackgrounds/HomeBackgrounds_Sacrifice");
					obj.name = "HomeBackgrounds_Sacrifice";
					HomeBackgrounds backgrounds = Prirerex.Util.FindAndAddComponentIfNotExist<HomeBackgrounds>(obj, "HomeBackgrounds_Sacrifice");
					obj.transform.localPosition = new Vector3(0, 1000.0f, 0);
					backgrounds.setCameraDepth(10);
					backgrounds.setLevel(UserData.userData.data.pyramid_level);
					backgrounds.setSacrifice(_data, 1);
					// When the presentation ends, the panel is redrawn from the new _param, the
					// warrior image is hidden, and the result dialog opens.
					backgrounds.onSacrificeEnd = () => {
						UpdateParam();
						GameObject warrior = Prirerex.Util.Find(gameObject, "PartySet/warrior", true);
						warrior.SetActive(false);
						EndSacrifice(_data);
					};
				});
			};
			dlg.Show(_dialogParent);
		}
		
		/// <summary>
		/// Shows the result dialog for the sacrificed warrior; its return button is the only path
		/// back from a completed sacrifice.
		/// </summary>
		private void EndSacrifice(GameData.WarriorParam data)
		{
			SacrificeWarriorResultDialog dialog = SacrificeWarriorResultDialog.create();
			                                    
			dialog.SetSacrifice(data);

			dialog.onReturn = () => {
				// 生け贄処置結果画面に戻る
				if( onSacrifice != null )	onSacrifice();
				// Closing here also ends the help dialog when not in the tutorial.
				Close();
			};
			
			dialog.Show(_dialogParent);
		}
		
		private void	Start()
		{
		}
		
		private void	Update()
		{
		}
	    
		private void SceneChangeBeforeFlow()
		{
		}
		
		public void	OnStart()
		{
		}
		
		/// <summary>
		/// Stops every voice and clears the prayer-voice asset holder; the return button also calls
		/// this before Close.
		/// </summary>
		private void	OnDestroy()
		{
			Prirerex.SoundUtil.StopVoiceAll();
			GeneAsset.Clear(GeneAsset.HolderType.PRAYERS_VOICE , GeneAsset.HolderType.ALL);
		}
		
		/// <summary>
		/// Must run before SetParam's result is closed: it stores the parent, moves this hierarchy
		/// onto the parent's layer, and shows the Dialog component.
		/// </summary>
		public void	Show(Prirerex.DialogParent dialogParent)
		{
			_dialogParent = dialogParent;
			Prirerex.Util.SetLayerRecursive(gameObject, dialogParent.gameObject.layer);
			_dialog = Prirerex.Util.AddComponentIfNotExist<Prirerex.Dialog>(gameObject);
			_dialog.Show(dialogParent);
			// The help dialog is skipped in the tutorial; Close relies on the same check, so both
			// must stay in step.
			if( ! TutorialManager.IsTutorial() ) {
				helpDialog = NewHelpDialog.create("HelpWarriorDetail");
				helpDialog.SetParamAndShow(_dialogParent);
			}
		}
		
		/// <summary>
		/// Ends the help dialog when one was created, then hides and destroys this dialog object.
		/// </summary>
		public void	Close()
		{
			 if( ! TutorialManager.IsTutorial() ) {
			    helpDialog.EndDialog();
			 }
			 _dialog.HideAndDestroy();
		}
		
		/// <summary>
		/// The prefab is activated before the component is added, which makes Awake and Initialize
		/// run inside this call.
		/// </summary>
		public static WarriorDetailSet create()
		{
			GameObject obj = Prirerex.Util.ResourceInstantiate<GameObject>("UI/warrior_detail");
			obj.SetActive(true);
			return Prirerex.Util.AddComponentIfNotExist<WarriorDetailSet>(obj);
		}

		/// <summary>
		/// Panel that draws one warrior's stats, HP, genes, family tree and death state; the outer
		/// screen creates it on PartySet/param and passes the param in.
		/// </summary>
		public class WarriorParam : MonoBehaviour
		{
			private GameData.WarriorParam		_param = null;
			public  WarriorDetailSet			_stage = null;

			/// <summary>
			/// The HP recovery node, its timer label, the HP text and the HP gauge are cached in
			/// SetParam because SetHP's timer callback updates them later.
			/// </summary>
			private UnityEngine.GameObject		HPrecover;
			private UILabel						RecoverTime;
			private UILabel						HPvalue;
			private UISlider					HPgauge;
			
			/// <summary>
			/// Looks up the panel widgets, binds the recovery click, sets name, level and icon,
			/// then runs the section setters.
			/// </summary>
			public void		SetParam(GameData.WarriorParam param)
			{
				_param                                                = param;
				UnityEngine.GameObject bg = gameObject;
				UISprite bgSprite                                     = Prirerex.Util.FindAndGetComponent<UISprite>(bg, "bg", true);
				UnityEngine.GameObject icon_warrior                   = Prirerex.Util.Find(bg, "icon_warrior", true);
				UILabel label_name                                    = Prirerex.Util.FindAndGetComponent<UILabel>(bg, "label_name", true);
				UILabel label_level                                   = Prirerex.Util.FindAndGetComponent<UILabel>(bg, "label_level", true);
				UILabel label_atk                                     = Prirerex.Util.FindAndGetComponent<UILabel>(bg, "label_atk", true);
				UILabel label_def                                     = Prirerex.Util.FindAndGetComponent<UILabel>(bg, "label_def", true);
				HPgauge                               	              = Prirerex.Util.FindAndGetComponent<UISlider>(bg, "HP", true);
				HPvalue                               	              = Prirerex.Util.FindAndGetComponent<UILabel>(bg, "HP/label_hp", true);
				HPrecover           	                              = Prirerex.Util.Find(bg, "HPrecorver", true);
				RecoverTime           	                              = Prirerex.Util.FindAndGetComponent<UILabel>(HPrecover, "def", true);
				// Clicking the recovery area opens the item dialog through RecoverHP.
				UIEventListener recoverlistener                       = GeneUtil.AddListiner(HPrecover);
				recoverlistener.onClick = ( go ) => {
					RecoverHP();
				};
				UITexture       icon_texture                          = Prirerex.Util.FindAndGetComponent<UITexture>(icon_warrior, "charface", true);
				GeneAsset.GetWarriorIcon(icon_texture, param);
				label_name.text                                       = param.param.warrior_name;
				label_level.text                                      = string.Format("{0}", param.param.warrior_level);
				// SetHP needs the cached widgets above, so it must run after they are found.
				SetHP();
				SetGene(param);
				SetTree(param);
				SetTotalParam(param);
				// SetDeadParam reads param.info without a null check, so it relies on coWait
				// having loaded info.
				SetDeadParam(param);
			}
			
			// 死亡戦士のパラメータ変更
			private void SetDeadParam(GameData.WarriorParam param)
			{
				// Status 2 picks the dead layout: the dead background and death panel are shown,
				// the normal background is hidden.
				WebAPIResponse.WarriorInfoData info = param.info;
				GameObject parent		= gameObject.transform.parent.gameObject;
				GameObject home_bg		= Prirerex.Util.Find(parent, "home_bg", true);
				GameObject home_bg_dead	= Prirerex.Util.Find(parent, "home_bg_death", true);
				GameObject death		= Prirerex.Util.Find(parent, "death", true);				
				UILabel deadday			= Prirerex.Util.FindAndGetComponent<UILabel>(death, "label_deathday", true);
				UILabel questcnt		= Prirerex.Util.FindAndGetComponent<UILabel>(death, "label_questcnt", true);
				
				home_bg.SetActive(info.status != 2);
				home_bg_dead.SetActive(info.status == 2);
				death.SetActive(info.status == 2);
					
				if (info.status == 2)
				{
					string date		= info.warrior_died_datetime;
					// Takes characters 2-3, 5-6 and 8-9 of the timestamp, which for a text of the
					// form yyyy-MM-dd... gives a two-digit year, month and day separated by
					// slashes.
					deadday.text	= String.Format("{0}/{1}/{2}没", date.Substring(2, 2), date.Substring(5, 2), date.Substring(8, 2));
					questcnt.text	= String.Format("{0}回", info.quest_num);
				}
				
				// 生け贄／コレクションボタンのレイアウト注意
				UIButton btn_sacrifice	= Prirerex.Util.FindAndGetComponent<UIButton>(parent, "btn_sacrifice", true);
				UIButton btn_collection	= Prirerex.Util.FindAndGetComponent<UIButton>(parent, "btn_collection", true);
				btn_sacrifice.gameObject.SetActive(info.status != 2);
				btn_collection.gameObject.SetActive(info.status != 2);				
				
				Prirerex.Util.Find(parent, "blood", true).SetActive(info.status != 2);
			}
			
			/// <summary>
			/// Fills the eight stat labels from the totals GameData computes for this param.
			/// </summary>
			private void SetTotalParam(GameData.WarriorParam param)
			{
				UILabel atk			= Prirerex.Util.FindAndGetComponent<UILabel>(gameObject, "label_atk", true);
				UILabel def			= Prirerex.Util.FindAndGetComponent<UILabel>(gameObject, "label_def", true);
				UILabel run			= Prirerex.Util.FindAndGetComponent<UILabel>(gameObject, "label_run", true);
				UILabel jump		= Prirerex.Util.FindAndGetComponent<UILabel>(gameObject, "label_jump", true);
				UILabel swim		= Prirerex.Util.FindAndGetComponent<UILabel>(gameObject, "label_swim", true);
				UILabel crash		= Prirerex.Util.FindAndGetComponent<UILabel>(gameObject, "label_crash", true);
				UILabel climb		= Prirerex.Util.FindAndGetComponent<UILabel>(gameObject, "label_climb", true);
				UILabel critical	= Prirerex.Util.FindAndGetComponent<UILabel>(gameObject, "label_critical", true);
				var data			= GameData.GetWarriorTotalParam(param);
				atk.text			= String.Format("{0}", data.attack);
				def.text			= String.Format("{0}", data.defense);
				run.text			= String.Format("{0}", data.run);
				jump.text			= String.Format("{0}", data.jump);
				swim.text			= String.Format("{0}", data.swim);
				crash.text			= String.Format("{0}", data.crash);
				climb.text			= String.Format("{0}", data.climb);
				critical.text		= String.Format("{0}", data.critical);
			}
			
			/// <summary>
			/// Draws the six gene slots and their captions from the warrior's info; nothing is
			/// changed when info is null.
			/// </summary>
			private void	SetGene(GameData.WarriorParam data)
			{
				GameObject 	parent 	 = gameObject.transform.parent.gameObject;
				GameObject 	uru 	 = Prirerex.Util.Find(parent, "gene/uru", true);
				UISprite 	uru1_1 	 = Prirerex.Util.FindAndGetComponent<UISprite>(uru, "uru1-1", true);
				UISprite 	uru1_2 	 = Prirerex.Util.FindAndGetComponent<UISprite>(uru, "uru1-2", true);
				UISprite 	uru2_1 	 = Prirerex.Util.FindAndGetComponent<UISprite>(uru, "uru2-1", true);	
				UISprite 	uru2_2 	 = Prirerex.Util.FindAndGetComponent<UISprite>(uru, "uru2-2", true);
				UISprite 	uru3_1 	 = Prirerex.Util.FindAndGetComponent<UISprite>(uru, "uru3-1", true);
				UISprite 	uru3_2 	 = Prirerex.Util.FindAndGetComponent<UISprite>(uru, "uru3-2", true);
				GameObject  mutation = Prirerex.Util.Find(uru, "mutation", true);
				
				UISprite	slot     = Prirerex.Util.FindAndGetComponent<UISprite>(uru, "caption_slot", true);
				UISprite	atr      = Prirerex.Util.FindAndGetComponent<UISprite>(uru, "caption_atr", true);
				UISprite	job      = Prirerex.Util.FindAndGetComponent<UISprite>(uru, "caption_job", true);

				if( data.info != null )
				{
					int ursl1      = data.info.warrior_slot1;
					int ursl2      = data.info.warrior_slot2;
					int urmu1      = data.info.warrior_mutation1;
					int urmu2      = data.info.warrior_mutation2;
					int urjo1      = data.info.warrior_jobgene1;
					int urjo2      = data.info.warrior_jobgene2;
					// The two slot genes use the always-visible style; mutation and job genes are
					// hidden when their value is 0.
					SetUru(uru1_1, ursl1, true);
					SetUru(uru1_2, ursl2, true);
					SetUru(uru2_1, urmu1);
					SetUru(uru2_2, urmu2);
					SetUru(uru3_1, urjo1);
					SetUru(uru3_2, urjo2);
							
					// The mutation marker is shown only when both mutation values are above 10.
					mutation.SetActive(urmu1>10 && urmu2>10); // 個体固有の方が優先
					// Caption sprite names are built by appending the slot maximum, the attribute
					// and the master warrior type to fixed prefixes.
					slot.spriteName = "genecaption_slot" + data.param.warrior_slot_max;
					atr.spriteName  = "genecaption_atr" + data.param.warrior_attribute;
					job.spriteName  = "genecaption_warrior" + data.master.warrior_type;
				}
			}
			
			/// <summary>
			/// Sets a gene sprite from the last digit of the value and turns the effect child on
			/// when the value is above 10.
			/// </summary>
			private void SetUru(UISprite spr, int uru, bool kaisyo=false)
			{
				if (kaisyo) 
				{
					// With kaisyo, 13 gives "icon_gene_05_3" with the effect on, and 0 gives
					// "icon_gene_05_0"; the sprite is always shown.
					spr.spriteName = "icon_gene_05_" + (uru % 10);
					GameObject effect = Prirerex.Util.Find(spr.gameObject, "effect", true);
					effect.SetActive(uru>10);
					spr.gameObject.SetActive(true);
				}
				else
				{
					// Without kaisyo, 12 gives "icon_gene_02" with the effect on, while 0 or below
					// hides the sprite and leaves its name and effect as they were.
					if (uru>0) { 
						spr.spriteName = "icon_gene_0" + (uru % 10);
						GameObject effect = Prirerex.Util.Find(spr.gameObject, "effect", true);
						effect.SetActive(uru>10);  
					}
					spr.gameObject.SetActive(uru>0);
				}
			}
			
			/// <summary>
			/// Fills the family tree: generation counts for parent, self and child, the parent
			/// icon, and up to four child icons.
			/// </summary>
			private void SetTree(GameData.WarriorParam param)
			{
				WebAPIResponse.WarriorInfoData info = param.info;
				UnityEngine.GameObject main                                 = gameObject;
				UnityEngine.GameObject generation_main                      = Prirerex.Util.Find(main, "generation_main", true);
				UILabel label_cnt_main                                      = Prirerex.Util.FindAndGetComponent<UILabel>(generation_main, "label_cnt", true);
				label_cnt_main.text                                         = string.Format("{0}", info.warrior_generation);
                UnityEngine.GameObject generation_parent                    = Prirerex.Util.Find(main, "generation_parent", true);
				UILabel label_cnt_parent                                    = Prirerex.Util.FindAndGetComponent<UILabel>(generation_parent, "label_cnt", true);
				label_cnt_parent.text                                       = string.Format("{0}", info.warrior_generation - 1);
                UnityEngine.GameObject generation_child                     = Prirerex.Util.Find(main, "generation_child", true);
				UILabel label_cnt_child                                     = Prirerex.Util.FindAndGetComponent<UILabel>(generation_child, "label_cnt", true);
				UILabel label_cnt_child_child                               = Prirerex.Util.FindAndGetComponent<UILabel>(generation_child, "label_cnt_child", true);
				label_cnt_child.text                                        = string.Format("{0}", info.warrior_generation + 1);
				label_cnt_child_child.text                                  = string.Format("{0}", info.child_family_total);
				UnityEngine.GameObject familytree_parent                    = Prirerex.Util.Find(main, "familytree_parent", true);
				// Only generations above 1 show a parent; its face comes from the parent master's
				// warrior type.
				if( info.warrior_generation > 1 )
				{
                    UnityEngine.GameObject icon_warrior                     = Prirerex.Util.Find(familytree_parent, "icon_warrior", true);
			        UITexture         charface                              = Prirerex.Util.FindAndGetComponent<UITexture>(icon_warrior, "charface", true);

                    UnityEngine.GameObject icon_prayer                      = Prirerex.Util.Find(familytree_parent, "icon_prayer", false);
			        GameData.ParentInfo pinfo                               = param.pinfo;
					GeneAsset.GetWarriorIcon(charface, pinfo.wmaster.warrior_type);
					
                    UnityEngine.GameObject char_icon                        = Prirerex.Util.Find(familytree_parent, "char_icon", true);
                    // The placeholder is hidden and a new PrayerIcon takes its parent, position
                    // and scale to show the parent's prayer and evolution level.
                    char_icon.SetActive(false);
					if( icon_prayer != null )
						UnityEngine.GameObject.Destroy(icon_prayer);

                    PrayerIcon pray_icon                                    = PrayerIcon.create();
                    pray_icon.transform.parent                              = char_icon.transform.parent;
                    pray_icon.transform.localPosition                       = char_icon.transform.localPosition;
                    pray_icon.transform.localScale                          = char_icon.transform.localScale;
                    pray_icon.SetPrayerParam(pinfo.pmaster.master_prayer_id, pinfo.prayer_evolution_level);
					
					generation_parent.SetActive(true);
					familytree_parent.SetActive(true);
				}
				else
				{
					generation_parent.SetActive(false);
					familytree_parent.SetActive(false);
				}
                UnityEngine.GameObject                                  familytree_child               = Prirerex.Util.Find(main, "familytree_child", true);
                int                                                     childCnt_Max                   = 4;
                UnityEngine.GameObject                                  line                           = Prirerex.Util.Find(familytree_child, "line", true);
                UnityEngine.GameObject                                  nochild                        = Prirerex.Util.Find(familytree_child, "nochild", true);
                // When more children exist than the four slots, start skips the earliest ones;
                // with 6 children start is 2, so entries 2 to 5 are shown.
                int                                                     start                          = info.child_family_count > childCnt_Max ? info.child_family_count - childCnt_Max : 0;
				nochild.SetActive(info.child_family_count == 0);
				// The line uses child_family_total while the slots use child_family_count, so the
				// two can differ.
				line.SetActive(info.child_family_total > childCnt_Max);
				// Sorting by child number ascending makes the skipped entries the lowest-numbered
				// children.
				info.child_family_list.Sort((WebAPIData.WarriorFamilyList a, WebAPIData.WarriorFamilyList b) => {
					return a.parent_warrior_child_no - b.parent_warrior_child_no;
				});
				for( int i = 0; i < childCnt_Max; i ++ )
				{
					UnityEngine.GameObject                              icon_warrior                   = Prirerex.Util.Find(familytree_child, "icon_warrior" + (i + 1), true);
					UITexture                                           charface                       = Prirerex.Util.FindAndGetComponent<UITexture>(icon_warrior, "charface", true);
                    UILabel                                             label_no                       = Prirerex.Util.FindAndGetComponent<UILabel>(icon_warrior, "label_no", true);
					// Unused slots are hidden; for example, 2 children show icons 1 and 2 and hide
					// 3 and 4.
					if( i < info.child_family_count )
					{
						WebAPIData.WarriorFamilyList	cinfo              = info.child_family_list[start+i];
						WebAPIData.MasterWarriorList	master             = GeneDB.MasterWarrior.ByWarriorID(cinfo.master_warrior_id);
						GeneAsset.GetWarriorIcon(charface, master.warrior_type, cinfo.warrior_attribute);
						label_no.text                                   = string.Format("{0}", cinfo.parent_warrior_child_no);
						icon_warrior.SetActive(true);
					}
					else
					{
						icon_warrior.SetActive(false);
					}
				}
			}
			
			/// <summary>
			/// Opens the item dialog; after an item is chosen it sends the heal, user-info and
			/// warrior-info requests together.
			/// </summary>
			private void	RecoverHP()
			{
				ItemUseDialog dialog = ItemUseDialog.create();
				dialog.SetType(ItemUseDialog.DialogType.WarriorRecover, false);
				Prirerex.DialogParent parent = dialog.Show(null);
				// The id is captured now so the callback heals this warrior even if the panel
				// later shows another.
				string                              id                              = _param.param.user_warriors_id;
				dialog.onUse = ( item ) =>
				{
					WebAPI api = new WebAPI();
					api.ExecuteWarriorHeal(id, item);
					api.UserInfo();
					api.WarriorInfo(id);
					api.RequestAllEnd(() => {
						CommonMessageDialog messageDialog = CommonMessageDialog.create();
						messageDialog.SetType(CommonMessageDialog.TextType.WarriorHPRecovery, string.Empty);
						// ダイアログを直接ラップできないから
						messageDialog.Show(null);
						
						UserData userData = UserData.userData;
						userData.SetUserData(WebAPI._UserInfoData);
						WebAPIResponse.WarriorInfoData data = WebAPI._WarriorInfoData;
						// The four HP fields are copied into the cached GameData param for this
						// id, then SetHP redraws and the screen's onUpdate is raised.
						GameData.WarriorParam param = GameData.GetWarriorParam(id);
						param.param.warrior_hp_now       = data.warrior_hp_now;
						param.param.warrior_hp_max       = data.warrior_hp_max;
						param.param.warrior_hp_max_remain= data.warrior_hp_max_remain;
						param.param.warrior_hp_max_term  = data.warrior_hp_max_term;
						SetHP();
						if (_stage.onUpdate != null) _stage.onUpdate();
					});
				};
			}
			
			/// <summary>
			/// Dead warriors (status 2) show an empty gauge and no recovery timer; living ones get
			/// a timer that recomputes HP on each tick.
			/// </summary>
			private void	SetHP()
			{
				WebAPIData.WarriorList param       = _param.param;
				if (param.status != 2)
				{
					EndTimer                       timer            = Prirerex.Util.AddComponentIfNotExist<EndTimer>(HPrecover);
					timer.SetTerm(_param.param.warrior_hp_max_term, ( sec ) =>
					{
						// Shows the remaining seconds as minutes and two-digit seconds; 125
						// becomes "2:05".
						RecoverTime.text            = string.Format("{0}:{1:D02}", sec / 60, sec % 60);
						if( sec >= 0 )
						{
							// HP is the maximum less one point per started recovery period; with a
							// period of 60 and 130 seconds left, loop is 3 and HP is max minus 3,
							// clamped at 0.
							int loop           = Mathf.CeilToInt((float)sec/(float)GameData.WarriorParam.recovery_time);
							param.warrior_hp_now   = param.warrior_hp_max - loop;
							if(param.warrior_hp_now < 0) param.warrior_hp_now = 0;
						}
						// The countdown is visible only while time remains; the gauge and text are
						// redrawn on every tick.
						RecoverTime.transform.parent.gameObject.SetActive(sec>0);
						HPgauge.value               = (float)param.warrior_hp_now / (float)param.warrior_hp_max;
						HPvalue.text                = string.Format("{0}/{1}", param.warrior_hp_now, param.warrior_hp_max);
					}, 60);
				}
				else
				{
					HPrecover.SetActive(false);
					HPgauge.value                   = 0;
					HPvalue.text                    = string.Format("{0}/{1}", 0, param.warrior_hp_max);
				}
			}
		}
	}
	
}
