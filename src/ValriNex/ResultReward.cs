/*
 * Collects what a finished battle awards besides experience and gold: UruSkull scores, treasure
 * boxes, dropped prayers, end scripts and limited-event item counts. The gained UruSkull score is
 * derived from the total and start scores and recomputed whenever either is set, so the two
 * setters can be called in any order. GetDropPrayerInfoList merges quest drops, treasure prayers
 * and limited-quest reward prayers into a new list on every call.
 */
namespace ValriNex
{
	using System.Collections.Generic;

	/// <summary>
	/// リザルト報酬。
	/// 経験やG以外
	/// </summary>
	///
	public class ResultReward
	{
		/// <summary>
		/// クエスト報酬祈り情報リスト。
		/// </summary>
		///
		private List<PrayerInfo> questDropPrayerInfoList;

		/// <summary>
		/// コンストラクタ。
		/// </summary>
		///
		public ResultReward()
		{
			// Every score and list starts non-null, so readers need no null checks before the
			// setters run. limitedQuestRewardList and eventItemInfo stay null until
			// SetLimitedQuestScore.
			this.startUruSkullScore = new UruSkullScore();
			this.totalUruSkullScore = new UruSkullScore();
			this.addUruSkullScore = new UruSkullScore();
			this.treasureInfoList = new List<TreasureInfo>();
			this.questDropPrayerInfoList = new List<PrayerInfo>();
			this.questEndScripts = new List<string>();
			this.limitedEventItemPowerPrayerList = new List<PrayerInfo>();
		}

		/// <summary>
		/// この戦闘のUruSkullスコアを設定。
		/// </summary>
		/// <param name="score">この戦闘終了時のUruSkullスコア。</param>
		///
		public void SetTotalUruSkullScore(UruSkullScore score)
		{
			this.totalUruSkullScore = new UruSkullScore(score);
			// Recomputed here so that addUruSkullScore follows the latest pair of start and total
			// scores.
			this.addUruSkullScore = UruSkullScore.ScoreDiff(totalUruSkullScore, startUruSkullScore);
		}

		/// <summary>
		/// 宝箱情報を追加。
		/// </summary>
		/// <param name="info">宝箱情報。</param>
		///
		public void AddTreasureInfo(TreasureInfo info)
		{
			// A null treasure is logged and skipped rather than stored.
			if(info == null) {
				Prirerex.Log.Warning("infoがnull");
				return;
			}

			// Stores a new TreasureInfo built from the argument, not the caller's object.
			treasureInfoList.Add(new TreasureInfo(info));
		}

		/// <summary>
		/// 戦闘クリアスクリプトリストを設定。
		/// </summary>
		/// <param name="scripts">スクリプトリスト。</param>
		///
		public void SetQuestEndScripts(List<string> scripts)
		{
			// Keeps the caller's list reference itself, so later changes to that list show through
			// questEndScripts.
			this.questEndScripts = scripts;
		}

		/// <summary>
		/// 開始時UruSkullスコアを設定。
		/// </summary>
		/// <param name="score">戦闘開始時のスコア。</param>
		///
		public void SetStartUruSkullScore(UruSkullScore score)
		{
			this.startUruSkullScore = new UruSkullScore(score);
			this.addUruSkullScore = UruSkullScore.ScoreDiff(totalUruSkullScore, startUruSkullScore);
		}

		/// <summary>
		/// クエストドロップ祈り情報リストを設定。
		/// </summary>
		/// <param name="list">クエストドロップ祈り情報リスト。</param>
		///
		public void SetQuestDropPrayerInfoList(List<PrayerInfo> list)
		{
			// Replaces the previous contents, storing each prayer as a new PrayerInfo built from
			// the given one.
			questDropPrayerInfoList.Clear();
			foreach(PrayerInfo prayer in list) {
				questDropPrayerInfoList.Add(new PrayerInfo(prayer));
			}
		}

		/// <summary>
		/// クエスト報酬をセットする。
		/// </summary>
		public void SetLimitedQuestScore(int num, int get_num, ItemInfo iteminfo, LimitedQuestRewardList rewardlist, List<PrayerInfo> powerprayers)
		{
			eventItemNum					= num;
			eventItemGetNum					= get_num;
			eventItemInfo					= new ItemInfo(iteminfo);
			limitedQuestRewardList			= new LimitedQuestRewardList(rewardlist);
			// The power prayer list is replaced, not appended to.
			limitedEventItemPowerPrayerList.Clear();

			foreach(PrayerInfo prayer in powerprayers)
			{
				limitedEventItemPowerPrayerList.Add(new PrayerInfo(prayer));
			}
		}

		/// <summary>
		/// デバッグ用：戦闘の結果が固定されるためステージスコアを戦闘途中に変更可能にする。
		/// </summary>
		/// <param name="stagescore">ステージのUruスコア。</param>
		/// <param name="ts">宝箱情報リスト。</param>
		///
		public void SetStageUruSkullAndTreasureForDebug(UruSkullScore stagescore, List<TreasureInfo> ts)
		{
			// Rebuilds the total as the stage score plus the start score plus each treasure's own
			// score, then recomputes the added score. Any total set earlier is discarded.
			this.totalUruSkullScore = UruSkullScore.ScoreSum(stagescore, this.startUruSkullScore);

			// 宝箱
			treasureInfoList.Clear();
			ts.ForEach((_t) => {
				treasureInfoList.Add(new TreasureInfo(_t));
			});
			foreach(TreasureInfo t in this.treasureInfoList) {
				totalUruSkullScore = UruSkullScore.ScoreSum(totalUruSkullScore, t.MakeUruSkullScore());
			}

			addUruSkullScore = UruSkullScore.ScoreDiff(totalUruSkullScore, startUruSkullScore);
		}

		/// <summary>
		/// 期間限定クエストの報酬リストのプロパティ
		/// </summary>
		public LimitedQuestRewardList limitedQuestRewardList { get; private set; }

		/// <summary>
		/// 交戦開始時のUruSkullスコア。
		/// </summary>
		///
		public UruSkullScore startUruSkullScore { get; private set; }

		/// <summary>
		/// この戦闘のUruSkullスコア。
		/// </summary>
		///
		public UruSkullScore totalUruSkullScore { get; private set; }

		/// <summary>
		/// 追加分UruSkullスコア。
		/// </summary>
		///
		public UruSkullScore addUruSkullScore { get; private set; }

		/// <summary>
		/// 宝箱情報リスト。
		/// </summary>
		///
		public List<TreasureInfo> treasureInfoList { get; private set; }

		/// <summary>
		/// 取得した祈り情報リスト。
		/// クエストドロップ祈り情報リスト、宝箱祈り情報で効果祈り情報のみを返却する
		/// </summary>
		public List<PrayerInfo> GetDropPrayerInfoList()
		{
			List<PrayerInfo> list = new List<PrayerInfo>();

			// クエスト報酬
			list.AddRange(questDropPrayerInfoList);

			// 宝箱
			foreach(TreasureInfo treasureInfo in treasureInfoList) {
				// A treasure's prayer is added once per itemNum, each entry being the same
				// instance: an itemNum of 3 adds it three times, and 0 adds nothing.
				if(treasureInfo.prayerInfo != null) {
					for(int i = 0; i < treasureInfo.itemNum; i++)
						list.Add(treasureInfo.prayerInfo);
				}
			}

			// 限定クエストでもらえる祈りがあるなら取得
			if(limitedQuestRewardList != null)
			{
				// Limited-quest reward prayers are added only after SetLimitedQuestScore has set
				// the reward list.
				foreach(QuestPresentInfo presentinfo in limitedQuestRewardList.GetRewardPresentInfoList())
				{
					if(presentinfo.prayerInfo != null)
					{
						list.Add(presentinfo.prayerInfo);
					}
				}
			}

			return list;
		}

		/// <summary>
		/// 取得した祈り情報リストの数のプロパティ
		/// </summary>
		public int dropPrayerInfoCount { get {
				// Rebuilds the whole list on each read just to count it.
				return GetDropPrayerInfoList().Count;
			} }

		/// <summary>
		/// 戦闘クリアスクリプトリスト。
		/// </summary>
		///
		public List<string> questEndScripts { get; private set; }

		/// <summary>
		/// 限定クエストで現状獲得できるパワー祈りリスト
		/// </summary>
		public List<PrayerInfo> limitedEventItemPowerPrayerList { get; private set; }

		/// <summary>
		/// 限定クエストで獲得したイベントアイテム
		/// </summary>
		public int eventItemNum			{ get; private set; }
		/// <summary>
		/// Set together with eventItemNum and eventItemInfo by SetLimitedQuestScore, and 0 until
		/// then.
		/// </summary>
		public int eventItemGetNum		{ get; private set; }
		public ItemInfo eventItemInfo	{get; private set;}
	}
}
