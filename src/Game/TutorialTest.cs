/*
 * Sets up a test scene that logs in through the debug web API, wires the header and sort buttons,
 * and runs the tutorial script "Tutorial/Script/Test.csv" from step 1. The button delegates read
 * onHome, onReturn and onSort at click time. The voice handlers that InitTutorial assigns later
 * therefore still take effect.
 */
using UnityEngine;

namespace Game
{
	public class TutorialTest : MonoBehaviour
	{
		public System.Action		onHome;
		public System.Action		onReturn;
		public System.Action		onSort;
		private static GameObject	UI_Main;
		private static GameObject	UI_Effect;
		public GameObject			ModalPanel;
		private static Prirerex.DialogParent dialogParent;

		void Awake()
		{
			// Initializes Root and turns on debug web mode only when the scene is launched
			// directly, with nothing set up before it.
			if( Root.isInitialized == false )
			{
				Root.Initialize();
				_Debug.DebugWebAPI.SetWebMode( true );
			}
		}

		private void Initialize()
		{
			UI_Main				= Prirerex.Util.Find( this.gameObject, "UI Main" );
			UI_Effect			= Prirerex.Util.Find( this.gameObject, "UI Effect" );
			// These lookups are stored in static fields, so they are shared by every instance and
			// replaced by the last one to initialize.
			dialogParent		= Prirerex.Util.FindAndGetComponent<Prirerex.DialogParent>( UI_Effect, "DialogParent" );

			var back			= Prirerex.Util.FindAndGetComponent<UIButton>( UI_Main, "title/btn_home" );
			var next			= Prirerex.Util.FindAndGetComponent<UIButton>( UI_Main, "title/btn_return" );
			var deco			= Prirerex.Util.Find( UI_Main, "title/deco" );
			GeneUtil.SetButtonScale( back );
			GeneUtil.SetButtonScale( next );

			GeneUtil.SetButtonSe( back, GeneSound.SE.CLICK, false );
			GeneUtil.SetButtonSe( next, GeneSound.SE.CANCEL, false );

			GeneUtil._EventDelegate.Set( back.onClick, delegate()
			{
				if( onHome != null ) { onHome(); }
			});

			GeneUtil._EventDelegate.Set( next.onClick, delegate ()
			{
				if( onReturn != null ) { onReturn(); }
			});


			var button			= Prirerex.Util.FindAndGetComponent<UIButton>( UI_Main, "btn_sort" );
			GeneUtil.SetButtonScale( button );
			GeneUtil.SetButtonSe( button, GeneSound.SE.CLICK, false );
			GeneUtil._EventDelegate.Set( button.onClick, delegate()
			{
				if( onSort != null ) { onSort(); }
			});

			ModalPanel			= Prirerex.Util.Find( UI_Effect, "ModalPanel" );
		}

		private void InitTutorial()
		{
			var tutorialManager	= TutorialManager.create();
			tutorialManager.InitTutorial( "Tutorial/Script/Test.csv" );
			tutorialManager.StartTutorial( 1 );

			onSort				= delegate()
			{
				GeneAsset.WarriorVoicePlay( 1, 6 );
			};
			onHome				= delegate()
			{
				GeneAsset.WarriorVoicePlay( 1, 8 );
			};
			onReturn			= delegate()
			{
				GeneAsset.WarriorVoicePlay( 1, 7 );
			};
		}

		void Start()
		{
			// The sequence has to wait until login completes. Scene-load end is signalled first,
			// then the UI is wired, and the tutorial starts last, so its steps can find the
			// buttons.
			_Debug.DebugWebAPI.Login(new System.Action(() => {
				Root.Get().InvokeSceneLoadEnd(this);
				Initialize();


				this.InitTutorial();
			}));
		}
		
		void Update()
		{
		}

		public void OnStart()
		{
		}

		private void OnDestroy()
		{
		}
	}
}
