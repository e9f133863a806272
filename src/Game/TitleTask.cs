/*
 * Runs the title screen as a task node. OnReady resets its flags, hooks login events, clears
 * asset, action table and purchase state, and loads the title scene additively, finishing
 * readiness once the TitleStage arrives. Each stage button runs StartLoginProcess, which chains
 * policy agreement, login, asset loading, purchase start and action table setup while the stage is
 * locked. MoveToNextTask then picks the gacha dialog, tutorial, prologue or home task, and OnExit
 * destroys the stage and undoes the event hooks.
 */
namespace Game
{
	public class TitleTask : Prirerex.TaskNode
	{
		private TitleStage titleStage;
		private bool moveToGacha = false;
		private GameLogin gameLogin;
		private ReplacecodeInputController2 replaceInputController;
		private UserPolicyController userPolicyController;
		private bool startLoginProcessIsDone;
		private bool prologue_flag = false;
		private bool assetResourceLoadFlg = false;
	
		
		public TitleTask()
		{
			gameLogin = new GameLogin();
			userPolicyController = new UserPolicyController();
			replaceInputController = new ReplacecodeInputController2();
		}
		
		public override void OnReady(Prirerex.TaskTransitionInfo info)
		{
			moveToGacha = false;
			startLoginProcessIsDone = false;
			assetResourceLoadFlg = false;
			prologue_flag = false;
			TutorialManager.destroy();
			WebAPI.show_connection = true;

			// Subscribed on each OnReady and removed in OnExit, so the pair must stay balanced or
			// the handlers run more than once.
			gameLogin.onLoginFailure += OnLoginFailure;
			gameLogin.onInputDebugLoginName += OnLoginInputDebugLoginName;
			ResetPlayerPrefsIfVersionUpdated();
			AssetResourceControl.Clear();
			ValriNex.ActionTableUtil.Clear();
			GeneAsset.Initialize();
			PurchaseBootstrap.Get().Clear();
			Root.Get().SceneLoad<TitleStage>(Root.SceneType.Title, (_title) =>
			{
				titleStage = _title;
				ReadyEnd();
			}, Prirerex.SceneLoader.LoadType.Additive);
		}

		public override void OnSwitched(Prirerex.TaskTransitionInfo info)
		{
			// When the check flags the device, a message dialog with no buttons is shown and the
			// stage's button events stay unsubscribed.
			if (Prirerex.JailbreakCheck.IsJailbreak())
			{
				MessageDialog dlg = MessageDialog.MakeDialog();
				dlg.text = "お客様の端末ではこのアプリケーションは使用できません。";
				dlg.buttonStyle = MessageDialog.Style.None;
				dlg.Show(ErrorMessageUI.Get().dialogParent, null);
				return;
			}
			

			UnityEngine.AudioClip audioClip = Prirerex.Util.ResourceLoad<UnityEngine.AudioClip>("Sound/BGM/BGM_01");
			Prirerex.SoundUtil.PlayBGMIfNotPlaying(audioClip);
			titleStage.SetVersionText("version " + GeneUtil.GetVersion(), string.Empty);
			titleStage.SetGuideVisible(true);
			titleStage.SetReplaceButton(replaceInputController.enableReplace);
			titleStage.onSceneButton += OnSceneButton;
			titleStage.onPrologueButton += OnPrologueButton;
			titleStage.onReplaceButton += OnReplaceButton;
			// The prologue button appears only when the saved tutorial_end_flag is non-zero; the
			// default 0 hides it.
			titleStage.SetPrologueButtonVisible( UnityEngine.PlayerPrefs.GetInt("tutorial_end_flag",0)==0?false:true);

		}

		public override void OnLeave(Prirerex.TaskTransitionInfo info)
		{
			// Going to gacha leaves at once; every other exit waits for MastarLoad to call back
			// before LeaveEnd.
			if (moveToGacha)
			{
				LeaveEnd();
			}
			else
			{
				WebAPI api = new WebAPI();
				api.MastarLoad(() =>
				{
					LeaveEnd();
				});
			}
		}

		public override void OnExit(Prirerex.TaskTransitionInfo info)
		{
			if (titleStage != null) { UnityEngine.Object.Destroy(titleStage.gameObject); }
			userPolicyController.Clear();
			gameLogin.Clear();
			replaceInputController.Clear();
			gameLogin.onLoginFailure -= OnLoginFailure;
			gameLogin.onInputDebugLoginName -= OnLoginInputDebugLoginName;
			startLoginProcessIsDone = false;
			assetResourceLoadFlg = false;
		}

		void OnSceneButton()
		{
			StartLoginProcess(true, () =>
			{
				MoveToNextTask();
			});
		}

		void OnPrologueButton()
		{
			prologue_flag = true;
			StartLoginProcess(true, () =>
			{
				MoveToNextTask();
			});
		}

		void OnReplaceButton()
		{
			// Login runs without the voice first; after a successful replace the done flag is
			// cleared so the full chain runs again, now with the voice, before moving on. A failed
			// replace leaves the title screen as it is.
			StartLoginProcess(false, () =>
			{
				replaceInputController.Start(titleStage.dialogParent, (_success) =>
				{
					if (_success)
					{
						startLoginProcessIsDone = false;
						StartLoginProcess(true, () =>
						{
							MoveToNextTask();
						});
					}
				});
			});
		}

		private void StartLoginProcess(bool playvoice, System.Action nextaction)
		{
			// Once a chain has completed during this visit, later buttons skip straight to the
			// optional voice and nextaction.
			if (startLoginProcessIsDone)
			{
				if(playvoice) {GeneAsset.FirstPrayerVoicePlay( 1010 );}
				if (nextaction != null) { nextaction(); }
				return;
			}
			// The lock goes up here and comes down only in the innermost callback, after the
			// action table is ready; each step starts only when the previous one calls back.
			titleStage.SetBlockColliderVisible(true);
			userPolicyController.Ready(titleStage.dialogParent, () =>
			{
				userPolicyController.ShowConfirmDialog(() =>
				{
					gameLogin.Login(() =>
					{
						AssetResourceInitialize(() =>
						{
							if(playvoice) {GeneAsset.FirstPrayerVoicePlay( 1010 );}
							PurchaseBootstrap.Get().Start();
							ValriNex.ActionTableUtil.Initialize(() =>
							{
								titleStage.SetBlockColliderVisible(false);
								startLoginProcessIsDone = true;
								if (nextaction != null) { nextaction(); }
							});
						});
					});
				});
			});
		}

		void OnReplaceStop(Prirerex.DialogParent dialogParent)
		{
			WebAPI textapi = new WebAPI();
				textapi.TextMessage(30);
			textapi.RequestAllEnd(() =>
			{
				MessageDialog errdlg = MessageDialog.MakeDialog();
				errdlg.text = WebAPI._TextMessageData.message;
				errdlg.buttonStyle = MessageDialog.Style.OK;
				errdlg.Show(ErrorMessageUI.Get().dialogParent, (_button) =>
				{
				});
			});
		}
		
		private void AssetResourceInitialize(System.Action action)
		{
			// Loads assets, UI sound effects and the voice at most once per visit; the flag is
			// reset in OnReady and OnExit.
			if (assetResourceLoadFlg)
			{
				if (action != null) { action(); }
				return;
			}
			AssetResourceControl.Initialize(() => {
				SoundUISE.Get(()=>{
					GeneAsset.FirstPrayerVoiceLoad(()=>{
						assetResourceLoadFlg = true;
						if (action != null) { action(); }
					});
				});
			});

		}
		
		private void MoveToNextTask()
		{
			Prirerex.Log.Info("TitleTask OnTown");
			titleStage.SetBlockColliderVisible(true);
			
			// Gacha is decided from the DMM login data when Root.use_dmm is set and from the
			// normal login data otherwise; this path only opens the gacha dialog, leaving the lock
			// up and the task unchanged.
			if ((Root.use_dmm && WebAPI._UserLoginDmmData.is_gacha == 1) || (!Root.use_dmm && WebAPI._LoginData.is_gacha == 1))
			{
				moveToGacha = true;
				GachaDialog gachadialog = GachaDialog.create();
				gachadialog.SetContinue(true);
				return;
			}
			GameData.ResetReturnTask();
			
			// A tutorial number of 4 or less starts a fresh tutorial at that step in tutorial API
			// mode; any larger number only discards a leftover tutorial manager.
			if (WebAPI._LoginData.tutorial_no <= 4)
			{
				if (TutorialManager.IsTutorial()) { TutorialManager.destroy(); }
				WebAPI.apimode = WebAPI.MODE.tutorial;
				TutorialManager manager = TutorialManager.create();
				manager.InitTutorial();
				manager.StartTutorial(WebAPI._LoginData.tutorial_no);
			}
			else
			{
				if (TutorialManager.IsTutorial()) { TutorialManager.destroy(); }
			}

			// Tutorial step 1 always goes to the prologue and saves prologue_flag in preferences,
			// whichever button was pressed.
			if (TutorialManager.IsTutorial() && TutorialManager.tutorialManager.tutorial_no == 1)
			{
				UnityEngine.PlayerPrefs.SetInt("prologue_flag",1);
				GetSibling<AssetBundleCachingTask>().SetCurrentTo(GetSibling<PrologueTask>());
				return;
			}

			if (prologue_flag == false)
			{
				GetSibling<AssetBundleCachingTask>().SetCurrentTo(GetSibling<HomeTask>());
			}
			else
			{
				GetSibling<AssetBundleCachingTask>().SetCurrentTo(GetSibling<PrologueTask>());
			}
		}

		private void ResetPlayerPrefsIfVersionUpdated()
		{
			string buildDate = Prirerex.Util.ResourceLoadString("Date");
			string lastDate = UnityEngine.PlayerPrefs.GetString("BuildDate", string.Empty);
			// A build date that differs from the stored one, including the empty default on first
			// launch, is stored and the policy hash and CmCheck are deleted, so the policy dialog
			// is shown again.
			if (buildDate != lastDate)
			{
				UnityEngine.PlayerPrefs.SetString("BuildDate", buildDate);
				UnityEngine.PlayerPrefs.DeleteKey("user_policy_hash");
				UnityEngine.PlayerPrefs.DeleteKey("CmCheck");
			}
		}

		void OnLoginFailure()
		{
			MessageDialog errdlg = MessageDialog.MakeDialog();
			errdlg.text = "通信できませんでした。タイトルに戻ります。";
			errdlg.buttonStyle = MessageDialog.Style.OK;
			errdlg.Show(ErrorMessageUI.Get().dialogParent, (_button) =>
			{
				Prirerex.TaskRootNode taskRoot = Root.Get().taskRootNode;
				taskRoot.Quit();
				taskRoot.GetChild<FadeTask>().SetCurrentTo(taskRoot.GetChild<TitleTask>());
			});
		}

		void OnLoginInputDebugLoginName(string username)
		{
			// The name dialog opens prefilled with the given name and hands the submitted string
			// back to the login helper.
			NameDialog dlg = NameDialog.MakeDialog();
			dlg.onSubmit += (_str) =>
			{
				gameLogin.DebugLoginEnterLoginName(_str);
			};
			dlg.Show(titleStage.dialogParent, username);
		}
	}
}
