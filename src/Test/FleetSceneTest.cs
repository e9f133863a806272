/*
 * Bootstraps a standalone test of the fleet scene. It sets up assets and sound, hides the _Test
 * object, and finds the fleet and HUD roots. Once the action tables load, it readies and then
 * starts each test component. Test components read the inspector fields back through
 * MakeFighterInfo and MakePrayerInfoList.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Prirerex;
using ValriNex;

namespace Test
{
	public class FleetSceneTest : MonoBehaviour
	{
		[FighterID]
		public string fighterID = "SWORD_LV1";
		[PrayerID]
		public string prayerID1 = "01001_0";
		[PrayerID]
		public string prayerID2 = "01003_0";
		[PrayerID]
		public string prayerID3 = "01006_0";

		[Header("演出パターンテストフラグ")]
		public bool animPatternTestFlg = true;
		[Header("旗艦の数"),Range(0, 3)]
		public int flagShipCount = 1;
		[Header("攻撃先の戦艦"), Range(1, 3)]
		public int attackShipNumber = 2;
		[Header("シャッフルパターン"), Range(1, 2)]
		public int shufflePatternNumber = 1;

		public DebugGUI debugGUI;
		public FleetRoot segmentRoot;
		public HudFleetRoot hudRoot;
		public LabelGUI labelGUI;

		void Start()
		{
			// Returns at once when either root is already initialized, so this setup runs only
			// when the scene is opened on its own.
			if (ActionPartRoot.isInitialized || Root.isInitialized) return;
			AssetResource.Initialize(AssetResourceSetting.MakeFromResourceFile("ActionPartLoadSetting"));
			SoundVolumeSetting.ApplyVolumeToSoundUtil();
			gameObject.AddComponent<AssetResourceLoadMessage>();

			var vtest = Util.Find(gameObject, "_Test", false);
			if (vtest != null) vtest.SetActive(false);

			labelGUI = Util.AddComponentIfNotExist<LabelGUI>(gameObject);
			debugGUI = gameObject.AddComponent<DebugGUI>();
			segmentRoot = Util.FindAndGetComponent<FleetRoot>(gameObject, "FleetRoot", true);
			hudRoot = Util.FindAndGetComponent<HudFleetRoot>(gameObject, "HudGachaFleetRoot", true);

			ActionTableUtil.Initialize(() =>
			{
				var list = new List<TestCmp<FleetSceneTest>>();
				AddTestComponents(list);
				// All components receive TestReady before any receives TestStart; disabled ones
				// skip the ready step and are destroyed at start.
				list.ForEach((_cmp) => { _cmp.TestReady(this); });
				list.ForEach((_cmp) => { _cmp.TestStart(); });
			});
		}

		void AddTestComponents(List<TestCmp<FleetSceneTest>> list)
		{
			list.Add(Util.AddComponentIfNotExist<SCGacha.FleetStartTest>(gameObject).Initialize(true));
		}

		public List<PrayerInfo> MakePrayerInfoList()
		{
			ActionData actionData = new ActionData();
			var list = new List<PrayerInfo>();
			// Empty prayer IDs are skipped, so the list holds zero to three entries in field
			// order.
			if (!string.IsNullOrEmpty(prayerID1)) list.Add(actionData.MakePrayerInfo(prayerID1, 0));
			if (!string.IsNullOrEmpty(prayerID2)) list.Add(actionData.MakePrayerInfo(prayerID2, 0));
			if (!string.IsNullOrEmpty(prayerID3)) list.Add(actionData.MakePrayerInfo(prayerID3, 0));
			return list;
		}

		public FighterInfo MakeFighterInfo()
		{
			ActionData actionData = new ActionData();
			return actionData.MakeFighterInfo(fighterID, FighterPlace.First);
		}
	}
}
