/*
 * Captures the end-of-quest state as a snapshot. SetResult reads it from Logic.status, and the
 * three dummy setters take the same data as parameters. Stage info, stage score and both fighter
 * lists are rebuilt through copy constructors. Each setter calls
 * questClearCondition.SetGameResult(this) last, so the clear condition reads fully populated
 * fields. Read-only properties then derive stageClear, bossDead, maxBossHP, clearRank and the goal
 * count from the stored values.
 */
#region

using System.Collections.Generic;

#endregion

namespace ValriNex
{
    /// <summary>
    ///     ゲームの結果として必要になるもの全部
    /// </summary>
    public class GameResult
    {
        /// <summary>
        ///     コンストラクタ
        /// </summary>
        public GameResult()
        {
            // The lists start out empty, and stageInfo, stageScore and startBossInfo stay null
            // until a setter runs.
            startFighterInfoList = new List<FighterInfo>();
            afterFighterInfoList = new List<FighterInfo>();
            resultReward = new ResultReward();
            questClearCondition = new QuestClearCondition();
        }

        public ResultReward resultReward { get; private set; }

        public QuestType questType { get; private set; }

        /// <summary>
        ///     期間限定イベント
        /// </summary>
        public bool isLimitedQuest
        {
            get
            {
                // Without a named event item the quest is not treated as limited, whatever the
                // reward list contains.
                if ((resultReward.eventItemInfo == null) || (resultReward.eventItemInfo.name.Length == 0))
                {
                    return false;
                }
                // 条件達成で獲得したもの
                if (resultReward.limitedQuestRewardList.allDataList.Count <= 0)
                {
                    return false;
                }
                // This is reached only when there is an event item with a non-empty name and at
                // least one limited-quest reward entry.
                return true;
            }
        }

        /// <summary>
        ///     イベント：月夜を書く
        /// </summary>
        public bool isYubaQuest
        {
            // This reads stageInfo, which is null until SetResult or a dummy setter has run.
            get { return stageInfo.isYubaInput; }
        }

        /// <summary>
        ///     ゲーム状態をセット
        ///     この時点でのステージ情報　※ステージ中に値が変わるので元の情報は壊さないように
        /// </summary>
        public void SetResult(ResultReason reason)
        {
            resultReason = reason;

            // StageInfo and StageScore are rebuilt through their copy constructors.
            // dailyQuestClearRankInfo and startBossInfo, further down, are assigned directly
            // instead.
            stageInfo = new StageInfo(Logic.status.stageInfo);
            stageScore = new StageScore(Logic.status.stageScore);
            questType = Logic.status.questType;
            // The cast truncates the float remaining time; for example, 12.7 becomes 12.
            // progressTime keeps its float value.
            remainTime = (int) Logic.status.remainTime;
            progressTime = Logic.status.progressTime;

            deadAllEnemies = Logic.status.deadAllEnemies;
            breakEnemyWaveCount = Logic.status.breakEnemyWaveCount;
            dailyQuestClearRankInfo = Logic.status.dailyQuestClearRankInfo;

            // The start list comes from the party at quest start and the after list from the
            // fighters on the field now. Each element is rebuilt by CloneFighterInfoList.
            startFighterInfoList = CloneFighterInfoList(Logic.status.startPartyInfo.fighterInfoList);
            afterFighterInfoList = CloneFighterInfoList(Logic.status.fighters.fighterInfoList);

            resultReward.SetStartUruSkullScore(Logic.status.startUruSkullScore);
            resultReward.SetQuestDropPrayerInfoList(Logic.status.stageScore.dropPrayerInfoList);

            #region ボス戦用の結果

            // For other quest types the three boss fields are not touched, so they keep whatever
            // they held before (null or 0 on a fresh instance).
            if (questType == QuestType.Boss)
            {
                Prirerex.Log.Assert(Logic.status.startBossInfo != null, "ボス情報が無い");
                // This stores the status object itself, whereas SetBossDummyData builds a new
                // EnemyInfo from its argument.
                startBossInfo = Logic.status.startBossInfo;
                // bossDead and the HP comparison against maxBossHP both derive from this value.
                afterBossHP = Logic.status.activeBossInfo.hp;
                bossFightCount = Logic.status.bossFightCount;
            }

            #endregion

            // Runs after every field above is set, because the condition is computed from this
            // object.
            questClearCondition.SetGameResult(this);
        }

        /// <summary>
        ///     通常クエストのリザルト用ダミー
        ///     ※開発用
        /// </summary>
        public void SetNormalDummyData(ResultReason reason, int remaintime, StageInfo stageinfo,
            UruSkullScore startscore, UruSkullScore stagescore, List<FighterInfo> fighters, List<FighterInfo> afterfighters,
            List<TreasureInfo> treasures, List<PrayerInfo> dropprayers)
        {
            // この時点でのステージ情報　※ステージ中に値が変わるので元の情報は壊さないように
            questType = QuestType.Normal;
            resultReason = reason;
            remainTime = remaintime;
            // For example, a limit of 180 and remaintime 45 give a progressTime of 135.
            progressTime = stageinfo.limitTime - remaintime;
            stageInfo = new StageInfo(stageinfo);

            resultReward.SetStartUruSkullScore(startscore);


            startFighterInfoList = CloneFighterInfoList(fighters);
            afterFighterInfoList = CloneFighterInfoList(afterfighters);


            resultReward.SetQuestDropPrayerInfoList(dropprayers);
            // In the dummy setters, stage uru, skull and treasure data go straight to
            // resultReward, while stageScore is not assigned.
            resultReward.SetStageUruSkullAndTreasureForDebug(stagescore, treasures);

            // 戦利品の獲得条件
            questClearCondition.SetGameResult(this);
        }

        /// <summary>
        ///     デイリークエストのリザルト用ダミー
        ///     ※開発用
        /// </summary>
        public void SetDailyDummyData(ResultReason reason, DailyQuestClearRankInfo clearrankinfo, int remaintime,
            StageInfo stageinfo, UruSkullScore startscore, UruSkullScore stagescore, List<FighterInfo> fighters,
            List<TreasureInfo> treasures, List<PrayerInfo> dropprayers, bool deadallenemies, int breakenemywave)
        {
            // この時点でのステージ情報　※ステージ中に値が変わるので元の情報は壊さないように
            questType = QuestType.Daily;
            dailyQuestClearRankInfo = clearrankinfo;
            resultReason = reason;
            remainTime = remaintime;
            breakEnemyWaveCount = breakenemywave;

            progressTime = stageinfo.limitTime - remaintime;
            stageInfo = new StageInfo(stageinfo);

            resultReward.SetStartUruSkullScore(startscore);


            startFighterInfoList = CloneFighterInfoList(fighters);
            // Both lists are built from the same fighters argument, so they start out as separate
            // but equal copies.
            afterFighterInfoList = CloneFighterInfoList(fighters);


            resultReward.SetQuestDropPrayerInfoList(dropprayers);
            resultReward.SetStageUruSkullAndTreasureForDebug(stagescore, treasures);


            deadAllEnemies = deadallenemies;


            // 戦利品の獲得条件
            questClearCondition.SetGameResult(this);
        }

        /// <summary>
        ///     ボスクエストのリザルト用ダミー
        ///     ※開発用
        /// </summary>
        public void SetBossDummyData(ResultReason reason, int remaintime, StageInfo stageinfo,
            UruSkullScore startscore,
            UruSkullScore stagescore, List<FighterInfo> fighters, List<TreasureInfo> treasures,
            List<PrayerInfo> dropprayers,
            EnemyInfo startbossinfo, int afterbosshp, int fightcount)
        {
            // この時点でのステージ情報　※ステージ中に値が変わるので元の情報は壊さないように
            questType = QuestType.Boss;
            resultReason = reason;
            remainTime = remaintime;
            progressTime = stageinfo.limitTime - remaintime;
            stageInfo = new StageInfo(stageinfo);

            resultReward.SetStartUruSkullScore(startscore);

            startFighterInfoList = CloneFighterInfoList(fighters);
            // As in the daily dummy, the start and after lists are independent copies of the same
            // input.
            afterFighterInfoList = CloneFighterInfoList(fighters);


            resultReward.SetQuestDropPrayerInfoList(dropprayers);
            resultReward.SetStageUruSkullAndTreasureForDebug(stagescore, treasures);


            // ボスクエスト専用
            startBossInfo = new EnemyInfo(startbossinfo);
            // The copy of startbossinfo above supplies maxBossHP, and afterbosshp sets bossDead.
            afterBossHP = afterbosshp;
            bossFightCount = fightcount;


            // 戦利品の獲得条件
            questClearCondition.SetGameResult(this);
        }

        /// <summary>
        ///     ステージ情報
        /// </summary>
        public StageInfo stageInfo { get; private set; }

        public DailyQuestClearRankInfo dailyQuestClearRankInfo { get; private set; }

        /// <summary>
        ///     ステージクリアしたか？
        /// </summary>
        public bool stageClear
        {
            // Any reason other than Clear counts as not cleared.
            get { return resultReason == ResultReason.Clear; }
        }

        /// <summary>
        ///     リザルト理由
        /// </summary>
        public ResultReason resultReason { get; private set; }

        /// <summary>
        ///     ゲームスコア
        /// </summary>
        public StageScore stageScore { get; private set; }

        /// <summary>
        ///     残り時間
        /// </summary>
        public int remainTime { get; private set; }

        /// <summary>
        ///     クエスト経過時間（秒) → クエスト完了時間
        /// </summary>
        public float progressTime { get; private set; }

        /// <summary>
        ///     ゲーム開始時のファイター情報リスト
        /// </summary>
        public List<FighterInfo> startFighterInfoList { get; private set; }

        /// <summary>
        ///     ゲーム終了時のファイター情報リスト
        /// </summary>
        public List<FighterInfo> afterFighterInfoList { get; private set; }

        /// <summary>
        ///     ボス情報（ボスクエストの開始時のボス状況）
        /// </summary>
        public EnemyInfo startBossInfo { get; private set; }

        /// <summary>
        ///     カーテンコール等を含めた、全モンスターの討伐成功
        /// </summary>
        public bool deadAllEnemies { get; private set; }

        /// <summary>
        ///     何ウェーブ目でリザルトになったか
        ///     デイリークエストの条件を満たしているかどうか？
        /// </summary>
        public int breakEnemyWaveCount { get; private set; }

        /// <summary>
        ///     リザルト終了後のボスクエストのHP（ボスクエストの終了時のボス状況）
        /// </summary>
        public int afterBossHP { get; private set; }

        /// <summary>
        ///     ボスを倒したか？
        /// </summary>
        public bool bossDead
        {
            // If the boss fields were never set, afterBossHP is 0 and this reads true, so check
            // questType before relying on it.
            get { return afterBossHP <= 0; }
        }

        /// <summary>
        ///     ボス戦の開始時HP
        /// </summary>
        public int maxBossHP
        {
            get
            {
                // This returns 0 before any boss data is set or for non-boss results on a fresh
                // instance.
                if (startBossInfo == null)
                {
                    return 0;
                }
                return startBossInfo.maxHP;
            }
        }

        /// <summary>
        ///     ボス戦回数
        /// </summary>
        public int bossFightCount { get; private set; }

        /// <summary>
        ///     ゴールしたファイターの数を取得
        /// </summary>
        public int GetGoalFighterCount()
        {
            int count = 0;

            // This counts the after-quest fighters with isEnterGoal; for example, 3 of 4 entering
            // the goal gives 3.
            foreach (FighterInfo afterfighter in afterFighterInfoList)
            {
                if (afterfighter.isEnterGoal)
                {
                    count++;
                }
            }

            return count;
        }

        /// <summary>
        ///     クリアランク
        /// </summary>
        public ClearRank clearRank
        {
            // The rank is computed by questClearCondition, which was given this object in the last
            // step of each setter.
            get { return questClearCondition.clearRank; }
        }

        /// <summary>
        ///     ゲームリザルトで得る
        ///     戦利品の獲得条件
        /// </summary>
        public QuestClearCondition questClearCondition { get; private set; }

        /// <summary>
        /// The method builds a new list in source order, with each element made by FighterInfo's
        /// copy constructor. A null source makes ForEach throw NullReferenceException.
        /// </summary>
        private List<FighterInfo> CloneFighterInfoList(List<FighterInfo> source)
        {
            List<FighterInfo> newlist = new List<FighterInfo>();
            source.ForEach((_info) => { newlist.Add(new FighterInfo(_info)); });

            return newlist;
        }
    }
}
