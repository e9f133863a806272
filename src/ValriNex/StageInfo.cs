/*
 * Describes a stage: IDs, scene, timers, BGM, quest type, spawn table, death-wind settings,
 * candidate prayers and a rank-ordered boss list. Boss ranks start at 1, so rank r maps to
 * bossInfoList[r - 1], and bossRank 0 means no boss is chosen. SetUseBoss picks a rank and writes
 * HP into that entry, which useBossInfo then returns. The copy constructor deep-copies both bosses
 * and candidate prayers.
 */
using System;
using System.Collections.Generic;
using Prirerex;
using Asset = Prirerex.Asset;

namespace ValriNex
{
	/// <summary>
	/// ステージ情報.
	/// </summary>
	public class StageInfo
	{
		public StageInfo()
		{
			stageID = "none" ;
			name = "Unknown";
			sceneName = "UnknownSceneName";
			bgmID = string.Empty;
			bgmIDIntro = string.Empty;
			marshID = string.Empty;
			defaultMatterType = MatterType.Sky;
			prayerCandidateList = new List<PrayerInfo>();
			bossRank = 0;
			bossInfoList = new List<EnemyInfo>();
		}
		
		/// <summary>
		/// this() supplies fresh empty lists, so the copies below go into this stage's own lists.
		/// </summary>
		public StageInfo(StageInfo info) : this()
		{
			stageID = info.stageID;
			name = info.name;
			sceneName = info.sceneName;
			limitTime = info.limitTime;
			bgmID = info.bgmID;
			bgmIDIntro = info.bgmIDIntro;
			defaultMatterType = info.defaultMatterType;
			questType = info.questType;

			// Bosses are cloned, so SetUseBoss on the copy changes HP there without touching the
			// source stage's bosses.
			info.bossInfoList.ForEach(_boss => bossInfoList.Add(new EnemyInfo(_boss)));

			enemySpawnTableID = info.enemySpawnTableID;
			prayerCandidateList.Clear();
			info.prayerCandidateList.ForEach(_info => prayerCandidateList.Add(new PrayerInfo(_info)));
			
			remainTime1 = info.remainTime1;
			remainTime2 = info.remainTime2;
			isTutorial = info.isTutorial;
			raceType = info.raceType;
			bossRank = info.bossRank;			//ランクアドベンチャー用

			deathWindRemainTime = info.deathWindRemainTime;
			deathWindDamagePerSecond = info.deathWindDamagePerSecond;
			marshID = info.marshID;
			isYubaInput = info.isYubaInput;
		}
		
		/// <summary>
		/// ステージID.
		/// </summary>
		public string stageID{ get; set; }

		/// <summary>
		/// ステージ名.
		/// </summary>
		public string name{ get; set; }

		/// <summary>
		/// シーン名.
		/// </summary>
		public string sceneName{ get; set; }

		/// <summary>
		/// シーンアセットパス.
		/// </summary>
		public string sceneAssetPath
		{
			get 
			{ 
				// The scene name is used unchanged as one path segment and, with every "$"
				// removed, as the next. "a$b" gives "a$b" then "ab" under the stages directory.
				string level = sceneName;
				string dir = sceneName.Replace("$", string.Empty);
				return Asset.PathUtil.Combine(DefActionSetting.assetPathStagesDir, level, dir); 
			}
		}
		
		/// <summary>
		/// 制限時間(秒).
		/// </summary>
		public int limitTime{ get; set; }

	
		/// <summary>
		/// ポータルが開くまでの残り時間(秒).
		/// </summary>
		public int remainTime1{ get; set; }
	
		/// <summary>
		/// ボスが出るまでの残り時間(秒).
		/// </summary>
		public int remainTime2{ get; set; }
	
		/// <summary>
		/// イントロBGMID.
		/// </summary>
		public string bgmIDIntro{ get; set; }

		/// <summary>
		/// BGMID.
		/// </summary>
		public string bgmID{ get; set; }

		/// <summary>
		/// 使用するボスランク.
		/// </summary>
		public int bossRank{ get; set; }

		/// <summary>
		/// ボス情報リストの設定をします.
		/// </summary>
		public List<EnemyInfo> bossInfoList { get; set; }
		
		public EnemyInfo GetBossInfoFromRank(int bossrank)
		{
			// Valid ranks are 1 to Count. With 3 bosses, rank 3 returns index 2, while rank 0 or 4
			// returns null.
			if (bossrank > 0 && bossrank <= bossInfoList.Count)
			{
				return bossInfoList[bossrank - 1];
			}
			
			return null;
		}

		public string GetBossImageAssetPath(int bossrank)
		{
			EnemyInfo boss = GetBossInfoFromRank(bossrank);
			// A missing boss and an empty image path both give an empty string.
			if (boss == null || string.IsNullOrEmpty(boss.enemyResourceInfo.imageFileAssetPath))
				return string.Empty;
			return boss.enemyResourceInfo.imageFileAssetPath;
		}
	
		/// <summary>
		/// クエストタイプ.
		/// </summary>
		public QuestType questType{ get; set; }
		
		/// <summary>
		/// エネミースポーンテーブルID(雑魚出現テーブルID)
		/// </summary>
		public string enemySpawnTableID{ get; set; }

		/// <summary>
		/// デフォルトウルタイプ
		/// </summary>
		public MatterType defaultMatterType{ get; set; }

		/// <summary>
		/// 種族
		/// </summary>
		public RaceType raceType{ get; set; }

		/// <summary>
		/// チュートリアルかどうか.
		/// </summary>
		public bool isTutorial { get; set; }

		/// <summary>
		/// デスエリア残り時間(秒).
		/// </summary>
		public int deathWindRemainTime{ get; set; }

		/// <summary>
		/// デスエリア継続ダメージ(HP/sec).
		/// </summary>
		public int deathWindDamagePerSecond{ get; set; }
		
		/// <summary>
		/// マーシュのパターン.
		/// </summary>
		public string marshID{ get; set; }

		/// <summary>
		/// リアルユバ使用フラグ.
		/// </summary>
		public bool isYubaInput { get; set; }

		/// <summary>
		/// 使用するボスのランクとHPを設定します.
		/// </summary>
		public void SetUseBoss(int bossrank, int maxhp, int hp)
		{
			// A rank of 0 or below is ignored silently. A rank above the list size logs a warning
			// and leaves bossRank and all HP unchanged.
			if (bossrank > 0)
			{
				if (bossrank <= bossInfoList.Count)
				{
					bossRank = bossrank;
					// HP is written into this stage's own list entry, which useBossInfo later
					// returns.
					bossInfoList[bossrank - 1].maxHP = maxhp;
					bossInfoList[bossrank - 1].hp = hp;
				}
				else 
				{
					Log.Warning("ボスランクが範囲外 bossrank:{0}", bossrank);
				}
			}
		}


		/// <summary>
		/// 使用ボス情報を取得します.
		/// </summary>
		public EnemyInfo useBossInfo { get { return (bossRank > 0) ? bossInfoList[bossRank - 1] : null; } }

		/// <summary>
		/// 候補祈りリストを設定します.
		/// </summary>
		public void SetCandidatePrayerInfo(List<PrayerInfo> prayers)
		{
			// The list is replaced with copies of the given prayers, so later edits to them don't
			// reach this stage.
			prayerCandidateList.Clear();
			prayers.ForEach(_p => prayerCandidateList.Add(new PrayerInfo(_p)));
		}

		/// <summary>
		/// 候補祈り情報リスト
		/// </summary>
		public List<PrayerInfo> prayerCandidateList { get; private set; }
		

		//===============================================
		public override string ToString()
		{
			return string.Format("[stageID:{0} name:{1} sceneName:{2}", stageID, name, sceneName);
		}
	}
}
