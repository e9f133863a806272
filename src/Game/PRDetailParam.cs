/*
 * Drives the prayer detail screen. Initialize sets up the evolution buttons, tab buttons and base
 * info, then loads the voice list and each prayer's voice assets. Only when that load ends does it
 * mark itself initialized, open the Episode tab and deactivate the block_collider panel. Skit data
 * from UpdateSkitInfo is copied and held; it reaches the tab content at once only when already
 * initialized, and otherwise the load callback uses it. Tab changes and evolution selections both
 * re-render the current tab with the selected prayer.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Game
{
	// 祈り人詳細
	public class PRDetailParam : MonoBehaviour
	{
		Prirerex.AssetHolder assetHolder;
		UIPanel blockColliderPanel;

		PRDetailTabButtons tabButtons;
		PRDetailTabParent tabParent;
		PRDetailEvolutionSelect evolutionSelect;
		PRDetailBaseParts baseParts;

		Dictionary<int, int> memoryPiece;
		List<SkitEpisodeInfo> skitEpisodeList;

		bool isInitialized;

		public event Action<PRPrayerInfo> onSelectPrayer;


		void Awake()
		{
			isInitialized = false;
			memoryPiece = null;
			skitEpisodeList = null;
			assetHolder = Prirerex.AssetResource.MakeAssetHolder();
			tabButtons = Prirerex.Util.FindAndGetComponent<PRDetailTabButtons>(gameObject, "tab_buttons");
			tabButtons.onChange += OnChangeCurrentTab;
			tabParent = Prirerex.Util.FindAndGetComponent<PRDetailTabParent>(gameObject, "tab_parent");
			evolutionSelect = Prirerex.Util.FindAndGetComponent<PRDetailEvolutionSelect>(gameObject, "evolution_select");
			baseParts = Prirerex.Util.FindAndGetComponent<PRDetailBaseParts>(gameObject, "baseparts");
			evolutionSelect.onSelect += OnSelectEvolution;
			blockColliderPanel = Prirerex.Util.FindAndGetComponent<UIPanel>(gameObject, "block_collider");
			// The block_collider panel is nearly transparent but active from the start, and it
			// stays active until the first load completes.
			blockColliderPanel.alpha = 0.01f;
			blockColliderPanel.gameObject.SetActive(true);
		}

		void OnDestroy()
		{
			if( assetHolder != null)
			{
				assetHolder.Clear();
			}
		}

		public void UpdateSkitInfo(Dictionary<int, int> memorypiece, List<SkitEpisodeInfo> skitepisodes)
		{
			// Copies are taken, so later changes to the caller's dictionary or list do not alter
			// what the tabs show.
			memoryPiece = new Dictionary<int, int>(memorypiece);
			skitEpisodeList = new List<SkitEpisodeInfo>(skitepisodes);
			if( isInitialized)
			{
				tabParent.SetCurrentTab(assetHolder, tabButtons.currentTabType, evolutionSelect.currentPrayerInfo, memoryPiece, skitEpisodeList);
			}
		}

		public void Initialize(PRPrayerInfo[] prayerinfos, int current)
		{
			// Resetting isInitialized here stops UpdateSkitInfo from rendering tabs while the new
			// assets load.
			isInitialized = false;
			blockColliderPanel.gameObject.SetActive(true);
			assetHolder.Clear();
			tabParent.SetCurrentTabNone();
			// The voice flag, the maximum evolution level and the base info all come from the
			// first entry. So prayerinfos must not be empty, and current must index into it.
			tabButtons.SetIntroduceInsteadOfVoice(! prayerinfos[0].hasVoice);
			tabButtons.SetCurrentTab(PRDetailTabType.None);
			
			evolutionSelect.SetPrayers(prayerinfos[0].maxEvolutionLevel, prayerinfos);
			evolutionSelect.SetSelect(prayerinfos[current]);

			assetHolder.AddLoadAsset("/Archive/Table/PrayerRelation/voice_list.csv");
			baseParts.SetPrayer(prayerinfos[0]);
			foreach(var info in prayerinfos)
			{
				assetHolder.AddLoadAsset(info.voiceAssetDirPath);
			}
			assetHolder.StartLoadAsset(
				() =>
				{
					isInitialized = true;
					tabButtons.SetCurrentTab(PRDetailTabType.Episode);
					tabParent.SetCurrentTab(assetHolder, tabButtons.currentTabType, evolutionSelect.currentPrayerInfo, memoryPiece, skitEpisodeList);
					blockColliderPanel.gameObject.SetActive(false);
				});
		}

		void OnChangeCurrentTab(PRDetailTabType tabtype)
		{
			if( currentPrayerInfo == null)
			{
				return;
			}
			tabParent.SetCurrentTab(assetHolder, tabButtons.currentTabType, evolutionSelect.currentPrayerInfo, memoryPiece, skitEpisodeList);
		}

		public PRPrayerInfo currentPrayerInfo
		{
			get
			{
				return evolutionSelect.currentPrayerInfo;
			}
		}

		void OnSelectEvolution(PRPrayerInfo info)
		{
			if( evolutionSelect.currentPrayerInfo == null)
			{
				return;
			}
			tabParent.SetCurrentTab(assetHolder, tabButtons.currentTabType, evolutionSelect.currentPrayerInfo, memoryPiece, skitEpisodeList);
			if( onSelectPrayer != null)
			{
				onSelectPrayer(info);
			}
		}
	}
}
