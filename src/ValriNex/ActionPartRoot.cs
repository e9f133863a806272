/*
 * Sets up the single persistent root for the action part. Initialize creates a GameObject carrying
 * this component, and Awake, which Unity runs during that AddComponent call, does the rest. It
 * records the instance, starts asset error watching and creates the fade drawers and jobs. It then
 * builds the task tree, the scene loader and the debug components, and finally activates the
 * initial task. The instance survives scene changes and is reached through Get. Tasks load their
 * scenes through SceneLoad, and loaded scenes report back through InvokeSceneLoadEnd.
 */
namespace ValriNex
{
	/// <summary>
	/// APartのルートノード
	/// </summary>
	public class ActionPartRoot : UnityEngine.MonoBehaviour
	{
		/// <summary>
		/// タスクルートノード
		/// </summary>
		public Prirerex.TaskRootNode taskRootNode {
			get ; private set ;
		}

		/// <summary>
		/// タスクシステムを初期化し、ActionPartを始める
		/// </summary>
		/// <param name="initialtask">初期タスクの型</param>
		public static void Initialize(System.Type initialtask)
		{
			// A repeated call is ignored, so only one root and one task tree ever exist.
			if(rootInstance != null) {
				return; // onLoadで最初と判定されるせいで同シーンで２回呼ばれてしまう
			}

			// Stored before AddComponent because Awake reads it while that call is still running.
			initializeTaskType = initialtask;
			UnityEngine.GameObject gameobj = new UnityEngine.GameObject();
			gameobj.name = typeof(ActionPartRoot).Name;

			//ルートに必要そうなコンポーネントをつける
			gameobj.AddComponent<ActionPartRoot>();
		}

		/// <summary>
		/// ノードを取得する
		/// </summary>
		public static ActionPartRoot Get()
		{
			if (rootInstance == null) {
				Prirerex.Log.Warning("rootInstance is null");
			}
			// Returns null with a warning if Initialize has not yet created the root.
			return rootInstance;
		}

		/// <summary>
		/// 初期化されているかどうか
		/// </summary>
		public static bool isInitialized {
			get {
				return rootInstance != null;
			}
		}

		//
		// 以下、Unityイベント
		//

		void Awake()
		{
			// 初期化する前に時間をリセットしておく
			UnityEngine.Time.timeScale=1;

			//シーンを切り替わっても破壊しない
			UnityEngine.Object.DontDestroyOnLoad(gameObject);

			// Set early so Get and isInitialized work for anything started later in Awake.
			rootInstance = this;

			Game.AssetResourceErrorWatch watch = new Game.AssetResourceErrorWatch();
			// An asset resource error sends the game back to the title task.
			watch.onTitle += this.OnAssetResourceErrorToTitle;
			watch.Start();

			//TaskRootNode、UpdateEventComponentを含む機能を初期化する
			gameObject.AddComponent<Prirerex.UpdateEventComponent>();

			//サウンドユーティリティを初期化
			Prirerex.SoundUtil.Initialize();

			//フェードインアウトドローワーの作成
			Prirerex.FadeInOutDrawer fadeinout = gameObject.AddComponent<Prirerex.FadeInOutDrawer>();
			// The drawer starts black and skipped to the faded-out state, so the screen stays
			// hidden until the fade-in job runs.
			fadeinout.SetColor(0.0f, 0.0f, 0.0f);
			fadeinout.SetFadeOut();
			fadeinout.Skip();
			Prirerex.JobFadeInOut.Initialize(fadeinout);

			//フェードインアウトドローワーの作成
			Game.GeneFadeInOutDrawer gfadeinout = gameObject.AddComponent<Game.GeneFadeInOutDrawer>();
			gfadeinout.SetColor(0.0f, 0.0f, 0.0f);
			Game.GeneFadeInOutJob.Initialize(gfadeinout);

			//ロード時にフェードインを演出させたい(ProjectSettingsでLoading Logo Fade-Outをオフに設定)
			Prirerex.JobLinear fade_in = new Prirerex.JobLinear();
			fade_in.Add(new Prirerex.JobWaitFrame(5));	//hard-cord	%シーンが切り替わってもまだ一瞬前のシーンが映っていることがあるため。
			fade_in.Add(new Prirerex.JobFadeInOut(Prirerex.FadeInOutDrawer.FadeType.FadeIn, 1.0f));
			fade_in.Add(new Prirerex.JobAction(() => {}));
			// The job runs its steps in order: the frame wait, a fade-in of 1.0, then an empty
			// action.
			fade_in.Start();

			//タスク定義
			InitializeTask();
			
			//シーン読み込み管理を初期化
			sceneLoader = new Prirerex.SceneLoader(UnityEngine.Application.loadedLevelName);
			
			//	デバッグコンポーネント追加
			AddDebugComponent();
			
			//初期タスクがあるならセットする
			if(null != initializeTaskType)
			{
				//最初のシーンでのみ初期化を行う
				Prirerex.TaskNode initialtask = Prirerex.TaskNodeUtil.FindChild(initializeTaskType, taskRootNode);
				// taskRootNode must already exist here, which is why InitializeTask runs earlier;
				// if the type is not found, an error is logged and no task is made current.
				if(initialtask == null)
				{
					Prirerex.Log.Error("initializeTaskType:{0}がみつかりません。", initializeTaskType);
					return;
				}
				initialtask.SetCurrent();
			}
		}
		
		/// <summary>
		/// デバッグコンポーネントを付ける
		/// </summary>
		void AddDebugComponent()
		{
			//ログのみ
			gameObject.AddComponent<AssetResourceLoadMessage>();

			//タスク状態表示
			debugCurrentTask = gameObject.AddComponent<Prirerex.DebugCurrentTask>();
			// Both debug views read taskRootNode, so they depend on InitializeTask having run;
			// both start disabled.
			debugCurrentTask.taskRootNode = taskRootNode;
			debugCurrentTask.drawRect = new UnityEngine.Rect(100.0f, 0, 250.0f, 35.0f);
			debugCurrentTask.enabled = false;

			//タスク状態表示
			Prirerex.DebugCurrentTask debugcurrenttask = gameObject.AddComponent<Prirerex.DebugCurrentTask>();
			debugcurrenttask.taskRootNode = taskRootNode;
			debugcurrenttask.drawRect = new UnityEngine.Rect(0, 0, 250, 100);
			debugcurrenttask.enabled = false;
		}

		/// <summary>
		/// タスクを作る
		/// </summary>
		void InitializeTask()
		{
			// Builds a fresh tree of six child tasks, which Awake searches for the initial task
			// type.
			taskRootNode = new Prirerex.TaskRootNode();
			taskRootNode.AddChildNode(new Game.FadeTask());
			taskRootNode.AddChildNode(new ActionPartTask());
			taskRootNode.AddChildNode(new GachaTask());
			taskRootNode.AddChildNode(new Game.LoadingTask());
			taskRootNode.AddChildNode(new ActionLobbyTask());
			taskRootNode.AddChildNode(new Game.PrayerRelationTask());
		}

		void OnAssetResourceErrorToTitle()
		{
			// タイトルタスクに移行する
			taskRootNode.Quit();//すべてのタスクを終わらせる
			// All running tasks are quit before the title task is made current.
			taskRootNode.FindChild<ActionTitleTask>(true).SetCurrent();//タイトルタスクをセットする
		}

		/// <summary>
		/// シーンのロード
		/// </summary>
		public void SceneLoad<T>(ActionPartSceneType scenetype, System.Action<T> loadend, Prirerex.SceneLoader.LoadType type = Prirerex.SceneLoader.LoadType.Additive) where T : class
		{
			sceneLoader.Load(scenetype.ToString()
							 , (_obj) => {
									// The cast uses as, so a wrong type gives null: the assertion
									// fires and loadend still receives null.
									T typeobj = _obj as T;
									Prirerex.Log.Assert(typeobj != null, "{0}型にキャストできません", typeof(T));
									if(loadend != null)	{
										loadend(typeobj);
									}
								}
							 , type);
		}

		/// <summary>
		/// シーン読み込み終了を通知する
		/// </summary>
		/// <param name="rootobj">ロードしたシーンのルートにあるオブジェクト</param>
		public void InvokeSceneLoadEnd(object rootobj)
		{
			// Loaded scenes hand their root object back here, to the same loader that SceneLoad
			// uses.
			sceneLoader.InvokeLoadEnd(rootobj);
		}

		//
		// 以下、private
		//

		/// <summary>
		/// ActionPartのインスタンス
		/// </summary>
		private static ActionPartRoot rootInstance
			= null;

		/// <summary>
		/// タスクシステムで最初に立ち上げるタスクの型
		/// </summary>
		private static System.Type initializeTaskType
			= null;

		private Prirerex.DebugCurrentTask debugCurrentTask;
		private Prirerex.SceneLoader sceneLoader;
	}
}
