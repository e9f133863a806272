/*
 * Boots an AI test scene and hosts the AI test components. Start sets up assets, the debug GUI and
 * Context, and the action table load then triggers ServiceStart, which loads the stage and party
 * assets. The load callback starts Logic and the plug controller and caches the first fighter's
 * plug, AI and way graphs in public fields. Only after that does it ready and start the test
 * components. ServiceClear ends the components and tears the services down in reverse, and
 * serviceStartFlg stops either step from running twice in a row.
 */
using System.Collections.Generic;
using ValriNex;
using Prirerex;
using UnityEngine;
using AI = ValriNex.AI2;

namespace Test {
	public class AITestStage : MonoBehaviour {
		[StageID]
		public string stageID = "STAGE1";

		[PartyID]
		public string partyID = "PARTY1";

		[Range(0, 1.0f)][Header("祈り人ドロップ確率")]
		public float prayerDropRate = 0.0f;

		public bool fighterAIModeSelectFlg;	//戦士が使うAI設定
		public bool fighterPutTestFlg;
		public bool aiStuckCheckTestFlg;
		public bool aiRunTestFlg;
		public bool aiJumpTestFlg;
		public bool aiMoveTestFlg;
		public bool aiClimbTestFlg;
		public bool aiFacingTestFlg;
		public bool aiMoveLoopTestFlg;
		public bool aiHangJumpTestFlg;
		public bool aiWaitTestFlg;
		public bool aiMoveFacingTestFlg;

		public bool playerNoMoveFlg;	//プレイヤーが動かないモード
		public bool prayerManualMoveFlg;//トレーナーが動くモード

		[Header("")]
		public DebugGUI debugGUI;
		public WaitTimerFrame waitTimer;
		public PlugCtl plugCtl;

		public AI.FighterAIWork aiWork;
		public AI.FighterAI fighterAI;	//単純にfighterPlugから取りやすいように
		public StageWayGraph stageWayGraph;	//単純にfighterPlugから取りやすいように
		public WayGraph wayGraph;//単純にfighterPlugから取りやすいように
		public FighterPlug fighterPlug;
		public ActionData gameData;

		List<TestCmp<AITestStage>> testComponents;
		bool serviceStartFlg;

		/// <summary>
		/// Each component is added only if it is missing, so a second ServiceStart reuses the same
		/// instances. Its flag goes to Initialize, and the component that call returns is listed.
		/// The order of this list is the order in which TestReady and TestStart run.
		/// </summary>
		void AddTestComponents(List<TestCmp<AITestStage>> list) {
			list.Add(Util.AddComponentIfNotExist<FighterAIModeSelect>(gameObject).Initialize(fighterAIModeSelectFlg));
			list.Add(Util.AddComponentIfNotExist<FighterPutTest>(gameObject).Initialize(fighterPutTestFlg));
			list.Add(Util.AddComponentIfNotExist<AIStuckCheckTest>(gameObject).Initialize(aiStuckCheckTestFlg));
			list.Add(Util.AddComponentIfNotExist<AIRunTest>(gameObject).Initialize(aiRunTestFlg));
			list.Add(Util.AddComponentIfNotExist<AIJumpTest>(gameObject).Initialize(aiJumpTestFlg));
			list.Add(Util.AddComponentIfNotExist<AIMoveTest>(gameObject).Initialize(aiMoveTestFlg));
			list.Add(Util.AddComponentIfNotExist<AIHangJumpTest>(gameObject).Initialize(aiHangJumpTestFlg));
			list.Add(Util.AddComponentIfNotExist<AIClimbTest>(gameObject).Initialize(aiClimbTestFlg));
			list.Add(Util.AddComponentIfNotExist<AIFacingTest>(gameObject).Initialize(aiFacingTestFlg));
			list.Add(Util.AddComponentIfNotExist<AIWaitTest>(gameObject).Initialize(aiWaitTestFlg));		
			list.Add(Util.AddComponentIfNotExist<AIMoveFacingTest>(gameObject).Initialize(aiMoveFacingTestFlg));
			list.Add(Util.AddComponentIfNotExist<AIMoveLoopTest>(gameObject).Initialize(aiMoveLoopTestFlg));
		}

		void Start() {
			var _test = Util.Find(gameObject, "_Test");
			if (_test != null) {
				_test.SetActive(false);
			}

			AssetResource.Initialize(AssetResourceSetting.MakeFromResourceFile("ActionPartLoadSetting"), null);
			SoundVolumeSetting.ApplyVolumeToSoundUtil();

			gameObject.AddComponent<AssetResourceLoadMessage>();
			debugGUI = gameObject.AddComponent<DebugGUI>();
			waitTimer = new WaitTimerFrame();
			plugCtl = Service.GetCtl<PlugCtl>();
			testComponents = new List<TestCmp<AITestStage>>();
			gameData = new ActionData();
			Context.Initialize(gameObject);

			ActionTableUtil.Initialize(OnTableLoaded);

			// These two buttons are added first and stay at indices 0 and 1, and EndComponents
			// relies on that when it strips the test buttons.
			debugGUI.AddButton("ServiceStart", () => {
				ServiceStart();
			});
			debugGUI.AddButton("ServiceClear", () => {
				ServiceClear();
			});
		}

		void OnTableLoaded() {
			ServiceStart();
		}

		void ServiceStart() {
			if (serviceStartFlg) {
				return;
			}
			// Buttons stay disabled from here until OnServiceAssetLoadEnd has started the
			// components, because the assets arrive through a callback.
			debugGUI.buttonEnabled = false;
			serviceStartFlg = true;

			Service.serviceAsset.Load(gameData.MakeStageInfo(stageID), gameData.MakePartyInfo(partyID), OnServiceAssetLoadEnd);
		}

		void OnServiceAssetLoadEnd() {
			Logic.Initialize();
			Logic.Ready(gameData.MakeStageInfo(stageID), gameData.MakePartyInfo(partyID), 1, prayerDropRate, new UruSkullScore(), null, null);
			Logic.Start();

			// The way graph is connected before the plugs start. The fields below are filled
			// before StartComponents because test components such as AIClimbTest read them.
			Context.segment.stageWayGraph.Connect();
			plugCtl.Ready();
			plugCtl.Start();

			stageWayGraph = Context.segment.stageWayGraph;
			wayGraph = Context.segment.wayGraph;
			fighterPlug = plugCtl.fighterPlugSet.GetPlugFromPlace(FighterPlace.First);
			fighterAI = fighterPlug.fighterAI;
			aiWork = fighterPlug.fighterAI.fighterAIWork;

			// playerNoMoveFlg wins when both flags are set, and with neither flag set the AI mode
			// is not changed here.
			if (playerNoMoveFlg) {
				fighterPlug.fighterAI.SetAIMode(AIMode.NoMove);
			} else if (prayerManualMoveFlg) {
				fighterPlug.fighterAI.SetAIMode(AIMode.Manual);
			}

			Context.segment.mainCamera.watchTransformState.targetTransform = fighterPlug.fighterFigure.faceTransform;
			Context.segment.mainCamera.ToWatchTransform(-1.0f);

			StartComponents();

			debugGUI.buttonEnabled = true;
		}

		void ServiceClear() {
			if (serviceStartFlg == false) {
				return;
			}

			serviceStartFlg = false;

			EndComponents();
			stageWayGraph.Clear();
			plugCtl.End();
			Logic.Clear();
			Service.serviceAsset.Clear();
		}

		void StartComponents() {
			testComponents.Clear();
			AddTestComponents(testComponents);
			// Every component gets TestReady before any component gets TestStart, so a component's
			// start can rely on all the others being ready.
			testComponents.ForEach((_t) => {
				_t.TestReady(this);
			});
			testComponents.ForEach((_t) => {
				_t.TestStart();
			});
		}

		void EndComponents() {
			testComponents.ForEach((_t) => {
				_t.End();
			});
			testComponents.Clear();
			// Keeps only the first two buttons, ServiceStart and ServiceClear. For example, with
			// five buttons, index 2 is removed three times as the later buttons shift down.
			while(debugGUI.buttonCount > 2) {
				debugGUI.RemoveButton(2);
			}
		}

		/// <summary>
		/// Finds a child of the stage way graph's object by name and returns its StageWayPoint.
		/// FindWayPoint does the same lookup but returns the inner wayPoint.
		/// </summary>
		public StageWayPoint FindStageWayPoint(string s) {
			return Util.FindAndGetComponent<StageWayPoint>(Context.segment.stageWayGraph.gameObject, s);
		}

		public WayPoint FindWayPoint(string s) {
			return Util.FindAndGetComponent<StageWayPoint>(Context.segment.stageWayGraph.gameObject, s).wayPoint;
		}
	}
}
