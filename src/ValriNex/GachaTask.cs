/*
 * Parent task for the gacha flow. It owns the fleet and result child tasks plus fade and loading
 * tasks, and the fleet and result tasks share one GachaServiceAsset. Callers set fighterInfo and
 * prayerInfoList and then call GachaReady, which sets up GachaLogic and loads the assets, while
 * loadProgress reports that load from 0 to 1. On entry it forwards to the result task when
 * redirectResult is set and to the fleet task otherwise. OnExit clears the gacha state and every
 * caller-set property.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Prirerex;
using Game;

namespace ValriNex
{
	public class GachaTask : LoadProgressTask
	{
		enum LoadStatus
		{
			None,
			Loading,
			LoadEnd,
		}

		GachaFleetTask fleetTask;
		GachaResultTask resultTask;
		GachaServiceAsset serviceAsset;
		bool gachaReadyFlg = false;
		AssetHolder temporaryAssetHolder; // GachaReady前に読み込んだアセットが漏れないように。
		LoadStatus loadStatus = LoadStatus.None;

		public GachaTask()
		{
			fleetTask = new GachaFleetTask();
			resultTask = new GachaResultTask();
			serviceAsset = new GachaServiceAsset();
			// Holds copies of assets saved by SaveAssetResourcesTemporary until the gacha load
			// finishes or the task exits.
			temporaryAssetHolder = AssetResource.MakeAssetHolder();

			fleetTask.serviceAsset = serviceAsset;
			resultTask.serviceAsset = serviceAsset;

			AddChildNode(fleetTask);
			AddChildNode(resultTask);
			AddChildNode(new FadeTask());
			AddChildNode(new LoadingTask());
		}

		public override void OnActive(TaskTransitionInfo info)
		{
			Log.Info();
		}

		public override float loadProgress
		{
			get
			{
				float progress = 0f;
				switch (loadStatus)
				{
					case LoadStatus.None:
						progress = 0f;
						break;

					case LoadStatus.Loading:
						if (serviceAsset.loadSize > 0)
						{
							// Progress is the share of the load size no longer remaining; for
							// example, 30 of 120 remaining gives 0.75.
							progress = 1f - (AssetResource.loadRemainSize / (float)serviceAsset.loadSize);
						}
						else
						{
							// A zero load size counts as complete, which also avoids dividing by
							// zero.
							progress = 1f;
						}
						break;

					case LoadStatus.LoadEnd:
						progress = 1f;
						break;

					default:
						Log.Error("不明なタイプ status:{0}", loadStatus);
						break;
				}
				return Util.Clamp(progress, 0f, 1f);
			}
		}

		public override TaskNode OnForwardCurrentTask(TaskTransitionInfo info)
		{
			if (redirectResult)
			{
				return FindChild<GachaResultTask>(true);
			}
			else
			{
				return FindChild<GachaFleetTask>(true);
			}
		}

		public override void OnExit(TaskTransitionInfo info)
		{
			Log.Info("GachaTask:OnExit");
			GachaClear();
			temporaryAssetHolder.Clear();
			nextTask = null;
			fighterInfo = null;
			prayerInfoList = null;
			redirectResult = false;
			gachaEndReport = null;
			gachaResultEnd = null;
		}

		/// <summary>
		/// こちらにタスクが戻ってきた際、ガシャ結果タスクから始める。通常は、ガチャ艦隊タスクから。
		/// </summary>
		public bool redirectResult { get; set; }

		/// <summary>
		/// ガチャ報告時の処理。
		/// </summary>
		public Action<PrayerInfo[], Action> gachaEndReport { get; set; }

		/// <summary>
		/// ガチャ結果終了時の処理。
		/// </summary>
		public Action<GachaResultButtonType, DialogParent, Action<GachaNextState>> gachaResultEnd { get; set; }

		/// <summary>
		/// ガチャタスク終了後の次のタスク。
		/// </summary>
		public TaskNode nextTask { get; set; }

		/// <summary>
		/// 祈り人リスト。
		/// </summary>
		public List<PrayerInfo> prayerInfoList { get; set; }

		/// <summary>
		/// ガチャに出撃する艦。
		/// </summary>
		public FighterInfo fighterInfo { get; set; }

		/// <summary>
		/// クに行く前に呼びます。
		/// </summary>
		public void GachaReady(Action endaction)
		{
			// Repeat calls skip loading and call endaction at once; GachaClear resets the flag.
			if (gachaReadyFlg)
			{
				if (endaction != null) endaction();
				return;
			}

			Log.Info("GachaTask.GachaReady");
			gachaReadyFlg = true;
			loadStatus = LoadStatus.Loading;

			GachaLogic.Initialize();
			// fighterInfo and prayerInfoList must be set beforehand; the prayer list is converted
			// to an array for loading.
			GachaLogic.Ready(fighterInfo, prayerInfoList);
			serviceAsset.Load(fighterInfo, prayerInfoList.ToArray(), GachaLogic.status.shirushiInfo, () =>
			{
				loadStatus = LoadStatus.LoadEnd;
				serviceAsset.LoadPrayerVoice(prayerInfoList.ToArray(), null);
				// Once the gacha assets have loaded, the temporary copies are released.
				temporaryAssetHolder.Clear();
				if (endaction != null) endaction();
			});
		}

		public void GachaClear()
		{
			// Does nothing unless GachaReady has run, so OnExit can call it in any state.
			if (!gachaReadyFlg) return;
			Log.Info("GachaTask:GachaClear");
			gachaReadyFlg = false;
			GachaLogic.Clear();

			serviceAsset.Clear();

			loadStatus = LoadStatus.None;
		}

		public void SaveAssetResourcesTemporary()
		{
			foreach (AssetHolder hold in AssetResource.ActiveAssetHolders())
			{
				temporaryAssetHolder.LoadFromAssetHolder(hold);
			}
		}

		#region GachaTutorial

		void OnGachaTutorialGameResultEnd(GachaResultButtonType type, DialogParent dialogparent, Action<GachaNextState> action)
		{
			if (action != null) action(GachaNextState.End);
		}

		#endregion
	}
}
