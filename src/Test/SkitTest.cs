/*
 * Sets up a stand-alone test scene for skit display. Awake returns at once unless enableTest is
 * set and Root is not initialized. Otherwise it sets up asset loading, waits on a frame timer and
 * loads skit data. It then gathers the scene's skit widgets and runs a list of test components.
 * Every test gets TestReady before any test gets TestStart, so each test sees the shared widgets
 * fully set up.
 */
using UnityEngine;
using System.Collections.Generic;
using Game;
using Prirerex;

namespace Test
{
namespace Skit
{
	public class SkitTest : MonoBehaviour
	{
		/// <summary>
		/// Static, so it turns the rig on or off for every SkitTest instance at once.
		/// </summary>
		static public bool enableTest = true;
		
		////////////////////////////////////////////////////
		//	単体テストスクリプトフラグ
		////////////////////////////////////////////////////
		[Header( "ADVスクリプトパーサーテスト" )]
		public bool advScriptParserTestFlg = false;
		public bool skitMessageTestFlg = false;
		public bool skitImageTestFlg = false;
		public bool skitRootTestFlg = false;
		public bool episodeTitleDialogTestFlg = false;
		public bool skitDataTestFlg = false;

		public string skitScriptTitle = "タイトル";
		public int prayerID = 1001;
		[ Multiline( 3 ) ]
		public string advMessageText;
		public DebugGUI debugGUI{ get; private set; }
		public SkitRoot skitRoot{ get; private set; }
		public SkitMessage skitMessage{ get; private set; }
		public SkitImage skitImage1{ get; private set; }
		public SkitImage skitImage2{ get; private set; }
		public SkitAccessory skitAccessory1{ get; private set; }
		public DialogParent dialogParent{ get; private set; }
		public SkitViewerData skitData{ get; private set; }
		/// <summary>
		/// Reads the script from a SkitTestScript on the same object, or gives empty text when
		/// there is none.
		/// </summary>
		public string skitScriptText
		{
			get
			{
				SkitTestScript instance = this.gameObject.GetComponent<SkitTestScript>();
				if ( instance == null )
				{
					return string.Empty;
				}
				return instance.text;
			}
		}
		private WaitTimerFrame waitTimerFrame;
	
		void Awake()
		{
			// In a normal game run the "_Test" child is hidden and nothing below runs.
			if ( Root.isInitialized || SkitTest.enableTest == false )
			{
				GameObject obj = Util.Find( gameObject, "_Test", false );
				if ( obj != null )
				{
					obj.SetActive( false );
				}
				return;
			}
			
			AssetResource.Initialize( null, null );

			skitData = new SkitViewerData();

			// The asset bundle table is loaded only when resources are mapped to asset bundles.
			if ( AssetResource.setting.mappingType == MappingType.AssetBundle )
			{
				AssetResource.containerFactory.assetBundleContainerFactory.assetBundleTable.Load( null );
			}

			waitTimerFrame = new WaitTimerFrame();
			// skitData starts loading only after the timer started with 5 calls back. OnInitialize
			// follows skitData's own completion.
			waitTimerFrame.Start( 5, (int _n) =>
			{
				skitData.Initialize( () =>
				{
					OnInitialize();
				} );
			} );
		}

		private void OnInitialize()
		{
			this.skitMessage = Util.FindAndGetComponent< SkitMessage >( gameObject, "SkitMessage" );

			//	スキットルート
			this.skitRoot = Util.GetCompontInChildren< SkitRoot >( gameObject );
			

			//	デバッグ
			this.debugGUI = this.gameObject.AddComponent<DebugGUI>();

			
			this.dialogParent = Util.FindAndGetComponent< DialogParent >( gameObject, "DialogParent" );
			// The images and accessory are created under the skit root's object parent, so
			// skitRoot must be found first.
			this.skitImage1 = this.skitRoot.skitObjectParent.CreateSkitImage( "SkitImage1" );
			this.skitImage2 = this.skitRoot.skitObjectParent.CreateSkitImage( "SkitImage2" );
			this.skitAccessory1 = this.skitRoot.skitObjectParent.CreateSkitAccessory( "SkitAccessory1" );

			var testCmpList = MakeTestComponentList();
			testCmpList.ForEach
			(
				( TestCmp< SkitTest > _t ) =>
				{
					_t.TestReady( this );
				}
			);
			testCmpList.ForEach
			(
				( TestCmp< SkitTest > _t ) =>
				{
					_t.TestStart();
				}
			);
			
		}

		/// <summary>
		/// AddComponentIfNotExist reuses a test component already on the object. Each flag is
		/// handed to its test's Initialize, whose return value fills the list.
		/// </summary>
		private List< TestCmp< SkitTest > > MakeTestComponentList()
		{
			return new List< TestCmp< SkitTest > >
			{
				Util.AddComponentIfNotExist< ADVParserTest >( this.gameObject ).Initialize( this.advScriptParserTestFlg ),
				Util.AddComponentIfNotExist< SkitMessageTest >( this.gameObject ).Initialize( this.skitMessageTestFlg ),
				Util.AddComponentIfNotExist< SkitImageTest >( this.gameObject ).Initialize( this.skitImageTestFlg ),
				Util.AddComponentIfNotExist< SkitRootTest >( this.gameObject ).Initialize( this.skitRootTestFlg ),
				Util.AddComponentIfNotExist< EpisodeTitleDialogTest >( this.gameObject ).Initialize( this.episodeTitleDialogTestFlg ),
				Util.AddComponentIfNotExist< SkitDataTest >( this.gameObject ).Initialize( this.skitDataTestFlg ),
			};
		}
	}

	public class SkitTestScript : MonoBehaviour
	{
		[ Header( "スクリプト" ) ]
		[ Multiline( 30 ) ]
		public string text = "";
	}
}
}
