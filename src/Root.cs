/*
 * Builds and runs the single persistent root object. Initialize creates a GameObject carrying Root
 * unless one exists. Awake then stores the instance, keeps it across scene loads, sets up game
 * data, sound volumes from saved prefs, the fade drawer and the task tree, and moves to the
 * requested starting task. JSON messages from the hosting page arrive through callback, which
 * routes them by func name to handlers that call WebAPI and finish their work when RequestAllEnd
 * fires. SceneLoad starts a load and records sceneName; InvokeSceneLoadEnd later delivers the
 * loaded object and passes that name to TutorialManager.
 */
using ValriNex;
using Game;
using Prirerex;
using System;
using System.Collections.Generic;
using UnityEngine;

public class Root : MonoBehaviour
{
	/// <summary>
	/// JSON envelope read by callback: func picks the handler in callback_list, and param is passed
	/// to that handler as a string.
	/// </summary>
	public class CallbackParam
	{
		public string func;

		public string param;
	}

	public class GetUserIDParam
	{
		public string user_id;

		public string token;
	}

	/// <summary>
	/// Payment result parsed by recvPaymentItem from the param of a "payment_item" callback.
	/// </summary>
	public class PaymentItem
	{
		public bool result;

		public string sku_id;

		public string payment_id;
	}

	public enum SceneType
	{
		Logo,
		Title,
		homemain,
		warriorlist3,
		prayerlist3,
		gravidalist2,
		worldmap2,
		chigirichoices,
		partyset,
		partyset2,
		wcollection,
		prologue,
		userinfo
	}

	private static Root rootInstance;

	/// <summary>
	/// Set by Initialize before the Root component is added, so that MoveTask in Awake can read it;
	/// null leaves the task tree as built.
	/// </summary>
	private static Type initializeTaskType;

	public Prirerex.TaskRootNode taskRootNode
	{
		get;
		private set;
	}

	private System.Action<object> sceneLoadEndAction;

	private SceneLoader sceneLoader;

	public static bool use_webapi = true;

	private LabelGUI labelGUI;

	private DebugGUI debugGUI;

	/// <summary>
	/// When true, Awake forwards log output to the hosting page through Application.ExternalCall.
	/// </summary>
	public static bool use_dmm = false;

	/// <summary>
	/// Handlers are registered on the first callback rather than in Awake.
	/// </summary>
	private bool callback_init;

	private Dictionary<string, Action<string>> callback_list = new Dictionary<string, Action<string>>();

	/// <summary>
	/// Holds one pending callback; a second PaymentItemCall replaces it before the first result
	/// arrives.
	/// </summary>
	private System.Action<int> payAction;

	public string sceneName
	{
		get;
		private set;
	}

	public static bool isInitialized
	{
		get
		{
			return rootInstance != null;
		}
	}

	private void Awake()
	{
		Log.logLevel = Log.LogLevel.Info;
		if (Root.use_dmm)
		{
			Log.onOutput += new System.Action<Log.LogLevel, string>(delegate(Log.LogLevel _level, string _s)
			{
				Application.ExternalCall(WebAPI.ReciveUnity, new object[]
				{
					_s
				});
			});
		}
		// Stored before the subsystems below start, so isInitialized and Get report this instance;
		// DontDestroyOnLoad keeps it alive across scene changes.
		Root.rootInstance = this;
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
		GameData.Initialize();
		DialogCamera.Restore();
		this.sceneLoader = new SceneLoader(Application.loadedLevelName);
		SoundUtil.Initialize();
		// A muted channel gets volume 0 whatever its stored level; for example, bgmMute true with
		// bgmVolume 0.8 gives bgmVolume 0.
		SoundUtil.voiceVolume = (SoundVolumePrefs.voiceMute ? 0f : SoundVolumePrefs.voiceVolume);
		SoundUtil.bgmVolume = (SoundVolumePrefs.bgmMute ? 0f : SoundVolumePrefs.bgmVolume);
		SoundUtil.seVolume = (SoundVolumePrefs.seMute ? 0f : SoundVolumePrefs.seVolume);
		GeneFadeInOutDrawer geneFade = base.gameObject.AddComponent<GeneFadeInOutDrawer>();
		geneFade.SetColor(0f, 0f, 0f);
		GeneFadeInOutJob.Initialize(geneFade);
		// The task tree must exist before MoveTask searches it for initializeTaskType.
		this.InitializeTask();
		if (Application.systemLanguage == SystemLanguage.Japanese)
		{
			Localization.language = Application.systemLanguage.ToString();
		}
		else
		{
			Localization.language = Application.systemLanguage.ToString();
		}
		this.GetUserID();
		this.MoveTask();
	}

	public void callback(string mess)
	{
		if (!this.callback_init)
		{
			this.SetCallback("GetUserID", new System.Action<string>(this.recvGetUserID));
			this.SetCallback("ResetSession", new System.Action<string>(this.ResetSession));
			this.SetCallback("GetUserInfo", new System.Action<string>(this.GetUserInfo));
			this.SetCallback("payment_item", new System.Action<string>(this.recvPaymentItem));
			this.callback_init = true;
		}
		Log.Info("callback:" + mess, new object[0]);
		Root.CallbackParam callbackParam = JsonUtil.ToObject<Root.CallbackParam>(mess, true);
		if (callbackParam != null)
		{
			// An unknown func is ignored without logging; only a message that fails to parse logs
			// an error.
			if (this.callback_list.ContainsKey(callbackParam.func))
			{
				this.callback_list[callbackParam.func](callbackParam.param.ToString());
			}
		}
		else
		{
			Log.Info("callback error!!", new object[0]);
		}
	}

	public void SetCallback(string name, System.Action<string> func)
	{
		// Indexer assignment lets a later registration under the same name replace the earlier
		// handler instead of throwing.
		this.callback_list[name] = func;
	}

	public void GetUserID()
	{
		Log.Info("ver 1.03", new object[0]);
		Log.Info("GetUserID()", new object[0]);
	}

	/// <summary>
	/// Chains two requests: UserInfo is asked for only after the login finishes. When the returned
	/// user_unique_name differs from the one saved in PlayerPrefs, all local prefs are cleared
	/// before the new name is stored.
	/// </summary>
	private void recvGetUserID(string param)
	{
		Root.GetUserIDParam getUserIDParam = JsonUtil.ToObject<Root.GetUserIDParam>(param, true);
		if (getUserIDParam != null)
		{
			WebAPI wAPI = new WebAPI();
			wAPI.UserLoginDmm(getUserIDParam.user_id, getUserIDParam.token);
			wAPI.RequestAllEnd(delegate
			{
				Log.Info("api.Login end", new object[0]);
				Log.Info("user_name:" + WebAPI._LoginData.user_name, new object[0]);
				// Logs only whether the key is present, never its value.
				Log.Info("key:" + ((WebAPI._LoginData.key != null) ? "(set)" : "(null)"), new object[0]);
				WebAPI wAPI2 = new WebAPI();
				wAPI2.UserInfo();
				wAPI2.RequestAllEnd(delegate
				{
					Log.Info("api.UserInfo OK", new object[0]);
					Log.Info("user_unique_name:" + WebAPI._UserInfoData.user_unique_name, new object[0]);
					string savedUniqueName = PlayerPrefs.GetString("user_unique_name", string.Empty);
					if (savedUniqueName != WebAPI._UserInfoData.user_unique_name)
					{
						this.ClearPlayerPrefs();
					}
					WebAPI.user_unique_name = WebAPI._UserInfoData.user_unique_name;
					PlayerPrefs.SetString("user_unique_name", WebAPI.user_unique_name);
				});
			});
		}
		else
		{
			Log.Info("revGetUserID error!!", new object[0]);
		}
	}

	/// <summary>
	/// Resets the saved per-user settings to defaults (filters -1, sorts 1, flags and versions 0),
	/// clears the login key and writes to disk with PlayerPrefs.Save.
	/// </summary>
	public void ClearPlayerPrefs()
	{
		PlayerPrefs.SetInt("save_version", 0);
		PlayerPrefs.SetString("user_unique_name", string.Empty);
		PlayerPrefs.SetInt("prayer_album_version", 0);
		PlayerPrefs.SetString("prayer_album", string.Empty);
		PlayerPrefs.SetInt("prologue_flag", 0);
		PlayerPrefs.SetInt("warrior_filter", -1);
		PlayerPrefs.SetInt("warrior_sort", 1);
		PlayerPrefs.SetInt("prayer_filter", -1);
		PlayerPrefs.SetInt("prayer_sort", 1);
		PlayerPrefs.SetInt("friend_flag", 0);
		GameLoginUtil.ClearLoginKey();
		PlayerPrefs.Save();
		WebAPI.user_unique_name = string.Empty;
	}

	private void ResetSession(string param)
	{
		WebAPI wAPI = new WebAPI();
		Log.Info("ResetSession()", new object[0]);
		wAPI.SessionRefresh();
		wAPI.RequestAllEnd(delegate
		{
			Log.Info("ResetSession() end", new object[0]);
		});
	}

	private void GetUserInfo(string param)
	{
		WebAPI wAPI = new WebAPI();
		Log.Info("GetUserInfo()", new object[0]);
		wAPI.UserInfo();
		wAPI.RequestAllEnd(delegate
		{
			Log.Info("GetUserInfo() end", new object[0]);
		});
	}

	private void recvPaymentItem(string param)
	{
		Root.PaymentItem paymentItem = JsonUtil.ToObject<Root.PaymentItem>(param, true);
		if (paymentItem != null)
		{
			WebAPI wAPI = new WebAPI();
			// num is the status code sent with the payment and later handed to payAction: 0 for
			// success, 1 for failure. For example, result true with payment_id "0" starts at 0 and
			// is forced to 1.
			int num = (!paymentItem.result) ? 1 : 0;
			if (paymentItem.payment_id.Length == 0 || paymentItem.payment_id == "0")
			{
				num = 1;
			}
			wAPI.PaymentDmmExecute(num, paymentItem.sku_id, paymentItem.payment_id);
			Log.Info(string.Format("PaymentDmmExecute:{0}:{1}:{2}", paymentItem.result, paymentItem.sku_id, paymentItem.payment_id), new object[0]);
			// UserInfo is requested together with the payment, so when RequestAllEnd fires,
			// UserData is refreshed from WebAPI._UserInfoData before payAction gets num.
			wAPI.UserInfo();
			wAPI.RequestAllEnd(delegate
			{
				Log.Info("PaymentDmmExecute end", new object[0]);
				UserData.userData.SetUserData(WebAPI._UserInfoData);
				if (this.payAction != null)
				{
					this.payAction(num);
				}
			});
		}
		else
		{
			Log.Info("response error!!: " + param, new object[0]);
		}
	}

	/// <summary>
	/// Starts a purchase on the hosting page. The outcome comes back later through callback with
	/// func "payment_item", and recvPaymentItem passes 0 or 1 to action.
	/// </summary>
	public void PaymentItemCall(string sku_id, WebAPIData.MasterArticleList item, int count, System.Action<int> action = null)
	{
		this.payAction = action;
		Log.Info("PaymentItemCall sku_id:" + sku_id + " charge_article_name:" + item.charge_article_name, new object[0]);
		Application.ExternalCall("payment_item", new object[]
		{
			sku_id,
			item.charge_article_name,
			item.portal_point,
			count,
			item.charge_article_explanation,
			item.charge_article_image_url,
			"payment_item"
		});
	}

	/// <summary>
	/// Does nothing when no starting task type was given. Otherwise it makes the child of
	/// taskRootNode with that type current, or logs an error and leaves the tree unchanged when no
	/// child matches.
	/// </summary>
	private void MoveTask()
	{
		if (Root.initializeTaskType != null)
		{
			Log.Info("initializeTaskType:" + Root.initializeTaskType, new object[0]);
			TaskNode taskNode = TaskNodeUtil.FindChild(Root.initializeTaskType, this.taskRootNode);
			if (taskNode == null)
			{
				Log.Error("initializeTaskType:{0}がみつかりません。", new object[]
				{
					Root.initializeTaskType
				});
				return;
			}
			Log.Info("initializeTaskType:" + taskNode, new object[0]);
			taskNode.SetCurrent(null);
		}
	}

	private void InitializeTask()
	{
		this.taskRootNode = new Prirerex.TaskRootNode();
		this.taskRootNode.AddChildNode(new LogoTask());
		this.taskRootNode.AddChildNode(new TitleTask());
		this.taskRootNode.AddChildNode(new FadeTask());
		this.taskRootNode.AddChildNode(new HomeTask());
		this.taskRootNode.AddChildNode(new WarriorListTask3());
		this.taskRootNode.AddChildNode(new PrayerListTask2());
		this.taskRootNode.AddChildNode(new GravidaListTask2());
		this.taskRootNode.AddChildNode(new WorldMapTask2());
		this.taskRootNode.AddChildNode(new ChigiriTask());
		this.taskRootNode.AddChildNode(new PartySetTask2());
		this.taskRootNode.AddChildNode(new WCollectionTask());
		this.taskRootNode.AddChildNode(new LoadingTask());
		this.taskRootNode.AddChildNode(new ActionPartTask());
		this.taskRootNode.AddChildNode(new GachaTask());
		this.taskRootNode.AddChildNode(new UserInfoTask());
		this.taskRootNode.AddChildNode(new PrologueTask());
		this.taskRootNode.AddChildNode(new PrayerRelationTask());
		this.taskRootNode.AddChildNode(new AssetBundleCachingTask());
	}

	/// <summary>
	/// Loads the scene named by the enum value; for example, SceneType.homemain loads "homemain".
	/// At load end the object is cast to T, asserted non-null and passed to loadend. sceneName is
	/// set right after the load starts, before it finishes.
	/// </summary>
	public void SceneLoad<T>(Root.SceneType scenetype, System.Action<T> loadend, SceneLoader.LoadType type = SceneLoader.LoadType.Additive) where T : class
	{
		this.sceneLoader.Load(scenetype.ToString(), delegate(object _obj)
		{
			T t = _obj as T;
			Log.Assert(t != null, "{0}型にキャストできません", new object[]
			{
				typeof(T)
			});
			if (loadend != null)
			{
				loadend(t);
			}
		}, type);
		this.sceneName = scenetype.ToString();
	}

	/// <summary>
	/// Passes rootobj to the pending load callback, then tells TutorialManager which scene is
	/// current.
	/// </summary>
	public void InvokeSceneLoadEnd(object rootobj)
	{
		this.sceneLoader.InvokeLoadEnd(rootobj);
		TutorialManager.ChangeScene(this.sceneName);
	}

	/// <summary>
	/// A call made while a Root exists is ignored, and its initialtask is dropped. AddComponent
	/// runs Awake, which reads initializeTaskType.
	/// </summary>
	public static void Initialize(Type initialtask = null)
	{
		if (Root.rootInstance != null)
		{
			return;
		}
		Root.initializeTaskType = initialtask;
		GameObject gameObject = new GameObject();
		gameObject.name = typeof(Root).Name;
		gameObject.AddComponent<Root>();
	}

	/// <summary>
	/// Returns null, with a warning, until Initialize has created the root.
	/// </summary>
	public static Root Get()
	{
		if (Root.rootInstance == null)
		{
			Log.Warning("Rootコンポーネントを取得できない", new object[0]);
		}
		return Root.rootInstance;
	}
}
