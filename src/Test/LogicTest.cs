/*
 * Hosts the logic test scene. On Awake it adds the debug GUI and starts asset loading. Once the
 * asset bundle table and action tables are ready, it creates ActionData, initializes Logic and
 * attaches every test component. Each component gets its enable flag from this inspector, and all
 * are readied with this host before any is started.
 */
using System.Collections.Generic;
using UnityEngine;

using Prirerex;
using ValriNex;

namespace Test
{
public class LogicTest : MonoBehaviour
{
	/// <summary>
	/// Each flag is passed to Initialize of the matching test component in AddTestComponents.
	/// </summary>
	public bool crashItemTestFlg;
	public bool defLevelParamTestFlg;
	public bool readyAndStartFlg;
	public bool bulletTestFlg;
	public bool addEnemyTestFlg;
	public bool fighterAttackTestFlg;
	public bool enemyAttackTestFlg;
	public bool enemyHeadTestFlg;
	public bool magicTestFlg;
	public bool etcTestFlg;
	public bool gameDataTestFlg;
	public bool tutorialTestFlg;

	[StageID]
	public string stageID;
	/// <summary>
	/// Read by AddEnemyTest when its Add button is pressed.
	/// </summary>
	public string enemyID = "ENEMY1";
	[PartyID]
	public string partyID;

	public DebugGUI debugGUI;
	public LabelGUI labelGUI1;
	/// <summary>
	/// Assigned only in OnResourceInitialized, after resource loading finishes.
	/// </summary>
	public ActionData gameData;

	/// <summary>
	/// AddComponentIfNotExist reuses a component already on this object. List order is the order of
	/// TestReady and TestStart, with ReadyAndStart first.
	/// </summary>
	private void AddTestComponents( List<TestCmp<LogicTest>> list )
	{
		list.Add( Util.AddComponentIfNotExist<Test.ReadyAndStart>( gameObject ).Initialize( readyAndStartFlg ) );
		list.Add( Util.AddComponentIfNotExist<Test.Lgc.CrashItemTest>( gameObject ).Initialize( crashItemTestFlg ) );
		list.Add( Util.AddComponentIfNotExist<Test.Lgc.DefLevelParamTest>( gameObject ).Initialize( defLevelParamTestFlg ) );
		list.Add( Util.AddComponentIfNotExist<Test.Lgc.AddEnemyTest>( gameObject ).Initialize( addEnemyTestFlg ) );
		list.Add( Util.AddComponentIfNotExist<Test.Lgc.BulletTest>( gameObject ).Initialize( bulletTestFlg ) );
		list.Add( Util.AddComponentIfNotExist<Test.FighterAttackTest>( gameObject ).Initialize( fighterAttackTestFlg ) );
		list.Add( Util.AddComponentIfNotExist<Test.EnemyAttackTest>( gameObject ).Initialize( enemyAttackTestFlg ) );
		list.Add( Util.AddComponentIfNotExist<Test.EnemyHeadTest>( gameObject ).Initialize( enemyHeadTestFlg ) );
		list.Add( Util.AddComponentIfNotExist<Test.Lgc.MagicTest>( gameObject ).Initialize( magicTestFlg ) );
		list.Add( Util.AddComponentIfNotExist<Test.EtcTest>( gameObject ).Initialize( etcTestFlg ) );
		list.Add( Util.AddComponentIfNotExist<Test.GameDataTest>( gameObject ).Initialize( gameDataTestFlg ) );
		list.Add( Util.AddComponentIfNotExist<Test.TutorialMessageTest>( gameObject ).Initialize( tutorialTestFlg ) );
	}

	private void Awake ()
	{
		debugGUI = gameObject.AddComponent<DebugGUI>();
		labelGUI1 = Util.FindAndGetComponent<LabelGUI>( gameObject, "LabelGUI1" );

		gameObject.AddComponent<AssetResourceLoadMessage>();

		AssetResource.Initialize( AssetResourceSetting.MakeFromResourceFile("ActionPartLoadSetting" ), null );
		// Action tables are initialized inside the table's load callback, so OnResourceInitialized
		// runs only after both loads.
		AssetResource.containerFactory.assetBundleContainerFactory.assetBundleTable.Load( (bool _flg)=>{
			ActionTableUtil.Initialize( OnResourceInitialized );
		} );
	}

	private void OnResourceInitialized()
	{
		gameData = new ActionData();

		Logic.Initialize();
		List<TestCmp<LogicTest>> testCmpList = new List<TestCmp<LogicTest>>();
		AddTestComponents( testCmpList );
		// Two passes ensure every component receives TestReady before any receives TestStart.
		testCmpList.ForEach( _t => _t.TestReady(this) );
		testCmpList.ForEach( _t => _t.TestStart() );
	}
}

}
