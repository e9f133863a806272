/*
 * Drives the title screen's UI. Awake looks up the buttons, labels and guide under this object by
 * name, binds each button's click to a private handler and sets what starts visible. The owning
 * task then shows or hides parts through the public setters and subscribes to the public Action
 * fields. Every click handler first checks the block collider object and drops the click while it
 * is active, so that object works as an input lock while the task runs asynchronous work. Start
 * reports the end of the scene load to Root.
 */
namespace Game
{
	public class TitleStage : UnityEngine.MonoBehaviour
	{
		public Prirerex.DialogParent dialogParent { get; private set;}
		/// <summary>
		/// Click callbacks raised by the matching private handlers; each is invoked only when
		/// non-null, so a button with no subscriber does nothing.
		/// </summary>
		public System.Action onSceneButton;
		public System.Action onDataClearButton;
		public System.Action onCacheClearButton;
		public System.Action onDebugOptionButton;
		public System.Action onPrologueButton;
		public System.Action onReplaceButton;
		
		private UIButton buttonScene;
		private UIButton buttonDebugOption;
		private UIButton buttonDataClear;
		private UIButton buttonCacheClear;
		private UIButton buttonReplace;
		private UIButton buttonPrologue;
		private UILabel labelVersion;
		private UILabel labelDate;
		private UnityEngine.GameObject goGuide;
		/// <summary>
		/// Every click handler reads its activeSelf state as the lock flag, so showing it both
		/// covers the screen and stops the Actions from firing.
		/// </summary>
		private UnityEngine.GameObject goBlockCollider;

		void Awake()
		{
			Prirerex.Log.Info("TitleStage Awake");
			// Brings up Root with TitleTask when this scene starts before Root has been
			// initialized.
			if (!Root.isInitialized) { Root.Initialize(typeof(TitleTask)); }
			dialogParent = Prirerex.Util.FindAndGetComponent<Prirerex.DialogParent>(gameObject, "DialogParent", true);
			buttonScene = Prirerex.Util.FindAndGetComponent<UIButton>(gameObject, "SceneButton", true);
			GeneUtil._EventDelegate.Set(buttonScene.onClick, OnClickSceneButton);
			// Only the scene button starts visible; the debug, replace, data clear, cache clear
			// and prologue buttons, both labels, the lock and the guide start hidden until a
			// setter turns them on.
			buttonScene.gameObject.SetActive(true);
			buttonDebugOption = Prirerex.Util.FindAndGetComponent<UIButton>(gameObject, "DebugOptionButton", true);
			GeneUtil._EventDelegate.Set(buttonDebugOption.onClick, OnClickDebugOptionButton);
			buttonDebugOption.gameObject.SetActive(false);
			buttonReplace = Prirerex.Util.FindAndGetComponent<UIButton>(gameObject, "ReplaceButton", true);
			GeneUtil._EventDelegate.Set(buttonReplace.onClick, OnClickReplaceButton);
			buttonReplace.gameObject.SetActive(false);
			buttonDataClear = Prirerex.Util.FindAndGetComponent<UIButton>(gameObject, "DataClearButton", true);
			GeneUtil._EventDelegate.Set(buttonDataClear.onClick, OnClickDataClearButton);
			buttonDataClear.gameObject.SetActive(false);
			buttonCacheClear = Prirerex.Util.FindAndGetComponent<UIButton>(gameObject, "CacheClearButton", true);
			GeneUtil._EventDelegate.Set(buttonCacheClear.onClick, OnClickCacheClearButton);
			buttonCacheClear.gameObject.SetActive(false);
			labelVersion = Prirerex.Util.FindAndGetComponent<UILabel>(gameObject, "text_version", true);
			labelVersion.gameObject.SetActive(false);
			labelDate = Prirerex.Util.FindAndGetComponent<UILabel>(gameObject, "text_date", true);
			labelDate.gameObject.SetActive(false);
			buttonPrologue = Prirerex.Util.FindAndGetComponent<UIButton>(gameObject, "PrologueButton", true);
			GeneUtil._EventDelegate.Set(buttonPrologue.onClick, OnClickPrologueButton);
			buttonPrologue.gameObject.SetActive(false);
			goBlockCollider = Prirerex.Util.Find(gameObject, "BlockCollider", true);
			goBlockCollider.SetActive(false);
			goGuide = Prirerex.Util.Find(gameObject, "title/guide", true);
			goGuide.SetActive(false);
			// Inside the guide the forsp child is shown and forpc hidden, whatever later
			// SetGuideVisible calls do to the guide itself.
			Prirerex.Util.Find(goGuide, "forpc", true).SetActive(false);
			Prirerex.Util.Find(goGuide, "forsp", true).SetActive(true);
		}

		void Start()
		{
			Root.Get().InvokeSceneLoadEnd(this);
		}

		public void SetActionDebugOptionButtonVisible(bool flg)
		{
			buttonDebugOption.gameObject.SetActive(flg);
		}

		public void SetDataClearDebugButtonVisible(bool flg)
		{
			buttonDataClear.gameObject.SetActive(flg);
		}

		public void SetCacheClearDebugButtonVisible(bool flg)
		{
			buttonCacheClear.gameObject.SetActive(flg);
		}

		public void SetGuideVisible(bool flg)
		{
			goGuide.SetActive(flg);
		}

		/// <summary>
		/// Each label is shown only for a non-empty string; TitleTask passes string.Empty as the
		/// date, so the date label stays hidden and only the version appears.
		/// </summary>
		public void SetVersionText(string version, string date)
		{
			if (string.IsNullOrEmpty(version))
			{
				labelVersion.gameObject.SetActive(false);
			}
			else
			{
				labelVersion.gameObject.SetActive(true);
				labelVersion.text = version;
			}
			if (string.IsNullOrEmpty(date))
			{
				labelDate.gameObject.SetActive(false);
			}
			else
			{
				labelDate.gameObject.SetActive(true);
				labelDate.text = date;
			}
		}

		public void SetBlockColliderVisible(bool flg)
		{
			goBlockCollider.SetActive(flg);
		}

		/// <summary>
		/// Same effect as SetReplaceButtonVisible; both toggle the replace button.
		/// </summary>
		public void SetReplaceButton(bool flg)
		{
			buttonReplace.gameObject.SetActive(flg);
		}

		public void SetPrologueButtonVisible(bool flg)
		{
			buttonPrologue.gameObject.SetActive(flg);
		}

		public void SetReplaceButtonVisible(bool flg)
		{
			buttonReplace.gameObject.SetActive(flg);
		}

		void OnClickSceneButton()
		{
			// Ignore the click while the lock is up; the other handlers below follow the same
			// pattern.
			if (goBlockCollider.activeSelf) { return; }
			if (onSceneButton != null) { onSceneButton(); }
		}

		void OnClickDebugOptionButton()
		{
			if (goBlockCollider.activeSelf) { return; }
			if (onDebugOptionButton != null) { onDebugOptionButton(); }
		}

		void OnClickDataClearButton()
		{
			if (goBlockCollider.activeSelf) { return; }
			if (onDataClearButton != null) { onDataClearButton(); }
		}

		void OnClickCacheClearButton()
		{
			if (goBlockCollider.activeSelf) { return; }
			if (onCacheClearButton != null) { onCacheClearButton(); }
		}

		void OnClickPrologueButton()
		{
			if (goBlockCollider.activeSelf) { return; }
			if (onPrologueButton != null) { onPrologueButton(); }
		}

		void OnClickReplaceButton()
		{
			if (goBlockCollider.activeSelf) { return; }
			if (onReplaceButton != null) { onReplaceButton(); }
		}
	}
}
