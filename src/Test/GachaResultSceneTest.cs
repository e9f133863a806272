/*
 * Bootstraps a standalone test of the gacha result scene. After sound, assets and action tables
 * are initialized, it loads the fighter and prayer assets through a GachaServiceAsset. It then
 * adds the result test components, enabling the dialog and prayer-select tests by their inspector
 * flags, and readies and then starts them.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Prirerex;
using ValriNex;

namespace Test
{
	public class GachaResultSceneTest : MonoBehaviour
	{
		[Header("ダイアログ表示テスト")]
		public bool dialogTestFlg;
		[Header("祈り人選択部分テスト")]
		public bool prayerSelectTest;
		[Header("祈り人救出人数モード")]
		public PrayerRescueMode prayerRescueMode = default(PrayerRescueMode);
		public string fighterID = "SWORD_LV1";

		GachaResultSceneTestPrayers testPrayers;
		public DebugGUI debugGUI;
		public GRUI grUI;
		public GachaServiceAsset serviceAsset;

		void AddTestComponents(List<TestCmp<GachaResultSceneTest>> list)
		{
			// The start test is always enabled; the other two follow their flags.
			list.Add(Util.AddComponentIfNotExist<GRTest.GRStartTest>(gameObject).Initialize(true));
			list.Add(Util.AddComponentIfNotExist<GRTest.GRDialogTest>(gameObject).Initialize(dialogTestFlg));
			list.Add(Util.AddComponentIfNotExist<GRTest.GRPrayerSelectTest>(gameObject).Initialize(prayerSelectTest));
		}

		void Start()
		{
			if (ActionPartRoot.isInitialized || Root.isInitialized) return;
			// testPrayers comes from a component required on this object, and MakePrayerInfoList
			// depends on it.
			testPrayers = Util.GetComponent<GachaResultSceneTestPrayers>(gameObject, true);
			SoundVolumeSetting.ApplyVolumeToSoundUtil();
			AssetResource.Initialize(AssetResourceSetting.MakeFromResourceFile("ActionPartLoadSetting"));
			var vtest = Util.Find(gameObject, "_Test", false);
			if (vtest != null) vtest.SetActive(false);
			debugGUI = gameObject.AddComponent<DebugGUI>();
			gameObject.AddComponent<AssetResourceLoadMessage>();
			grUI = Util.FindAndGetComponent<GRUI>(gameObject, "GRUI", true);
			serviceAsset = new GachaServiceAsset();

			ActionTableUtil.Initialize(() =>
			{
				// Test components are created only inside the asset load callback, so they start
				// after the fighter and prayer load has finished.
				serviceAsset.Load(MakeFighterInfo(), MakePrayerInfoList().ToArray(), null, () =>
				{
					var list = new List<TestCmp<GachaResultSceneTest>>();
					AddTestComponents(list);
					list.ForEach((_cmp) => { _cmp.TestReady(this); });
					list.ForEach((_cmp) => { _cmp.TestStart(); });
				});
			});
		}

		public List<PrayerInfo> MakePrayerInfoList()
		{
			List<PrayerInfo> list;
			// The default rescue mode uses list 1; any other mode uses list 3.
			if (prayerRescueMode == default(PrayerRescueMode))
			{ list = testPrayers.MakePrayerInfoList1(); }
			else
			{ list = testPrayers.MakePrayerInfoList3(); }
			return list;
		}

		public FighterInfo MakeFighterInfo()
		{
			ActionData actionData = new ActionData();
			return actionData.MakeFighterInfo(fighterID, FighterPlace.First);
		}
	}
}
