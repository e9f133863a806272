/*
 * Holds the game logic's shared objects as static members: request, internal request, status,
 * event notifier and a list of controllers. The lifecycle is Initialize once, then Ready, Start
 * and Clear for each quest. Ready and Start assert initialization, and Clear does nothing before
 * it. Other classes read Logic.status and Logic.logicEvent, so Ready has to prepare status before
 * anything that reads it.
 */
#region

using System.Collections.Generic;
using Prirerex;

#endregion

namespace ValriNex
{
    /// <summary>
    ///     ゲームロジック
    /// </summary>
    public static class Logic
    {
        /// <summary>
        /// This is set to true once and never reset, so the objects made in Initialize live for the
        /// rest of the process.
        /// </summary>
        public static bool isInitialized { get; private set; }

        private static CtlList logicCtlList;

        static Logic()
        {
            isInitialized = false;
        }

        /// <summary>
        ///     初期化
        /// </summary>
        public static void Initialize()
        {
            // Repeat calls return early, keeping the first set of objects and controllers.
            if (isInitialized)
            {
                return;
            }

            isInitialized = true;
            request = new LogicRequest();
            internalRequest = new LogicInternalRequest();
            status = new LogicStatus();
            logicEvent = new LogicEvent();

            // アプリ起動時に一度だけ全クラス作るようする
            logicCtlList = new CtlList();
            // GetCtl can only find controllers of the types added here.
            logicCtlList.Add(new BossQuestEnemySpawnCtl());
            logicCtlList.Add(new EnemySpawnCtl());
            logicCtlList.Add(new DeathWindDamageCtlNormal());
            logicCtlList.Add(new QuestEndCtlNormal());
            logicCtlList.Add(new QuestEndCtlDaily());
            logicCtlList.Add(new QuestEndCtlBoss());
            logicCtlList.Add(new MagicCtl());
            logicCtlList.Add(new SkillCtl());
            logicCtlList.Add(new MarshCtl());
        }

        public static void Ready(StageInfo stage, PartyInfo party, int bossfightcount, float prayerdroprate,
            UruSkullScore startscore, List<string> startskitscripts, DailyQuestClearRankInfo dailyquestinfo)
        {
            bool test = true;
            Log.Assert(isInitialized == test);

            // status must be readied first, because internalRequest.Ready reads
            // Logic.status.enemies and Logic.status.fighters.
            status.Ready(stage, party, bossfightcount, prayerdroprate, startscore, startskitscripts, dailyquestinfo);
            internalRequest.Ready();
            request.Ready();
            logicCtlList.Ready();
        }

        /// <summary>
        ///     ゲーム開始
        /// </summary>
        public static void Start()
        {
            bool test = true;
            Log.Assert(isInitialized == test);

            // The timer and status start before the controllers, and the start event fires only
            // after all of them are running.
            logicTime.Start();
            status.Start();

            logicCtlList.Start();

            logicEvent.InvokeLogicStart();
        }

        /// <summary>
        ///     クリア
        ///     각모드가 초기화 되었을 때 쓰러라
        /// </summary>
        public static void Clear()
        {
            // 初期化完了していないなら何もしない
            if (!isInitialized)
            {
                return;
            }

            // Controllers end first, then the other objects are cleared. The objects themselves
            // are kept for the next Ready.
            logicCtlList.End();

            logicTime.Clear();
            request.Clear();
            internalRequest.Clear();
            logicEvent.Clear();
            status.Clear();
        }


        /// <summary>
        ///     ゲームリクエスト
        /// </summary>
        public static LogicRequest request { get; private set; }

        /// <summary>
        ///     ゲーム情報
        /// </summary>
        public static LogicStatus status { get; private set; }

        /// <summary>
        ///     内部リクエスト
        /// </summary>
        public static LogicInternalRequest internalRequest { get; private set; }

        /// <summary>
        ///     イベント通知
        /// </summary>
        public static LogicEvent logicEvent { get; private set; }


        /// <summary>
        ///     時間計測
        /// </summary>
        public static MeasureTime logicTime
        {
            // The timer is taken from LogicTime.measureTime rather than created here, but Start
            // and Clear still drive it.
            get { return LogicTime.measureTime; }
        }


        public static T GetCtl<T>() where T : Ctl
        {
            // The lookup is delegated to the CtlList built in Initialize, so calling this before
            // Initialize dereferences null.
            return logicCtlList.GetCtl<T>();
        }
    }
}
