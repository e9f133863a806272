/*
 * Per-fighter AI work area built on AIWork. It holds the lock-on targets (an enemy and a
 * destructible item), the movement targets, the stuck time and the spawn parameters. It also
 * exposes the current pin way point of each lock-on target. States write the lock-on plugs and
 * read these pin getters on every tick. The getters return null and log a warning when the target
 * is missing or inactive, so callers have to handle null.
 */
using Prirerex;
using UnityEngine;

namespace ValriNex.AI2
{
    /// <summary>
    /// 戦闘AIの作業領域
    /// </summary>
    public class FighterAIWork : AIWork
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="fighterplug">画面上に存在する戦闘機</param>
        /// <param name="stgraph">ステージのWayGroup（移動できる場所）情報</param>
        public FighterAIWork(FighterPlug fighterplug, StageWayGraph stgraph) : base(fighterplug, stgraph)
        {
            fighterPlug = fighterplug;
            fighterAI = fighterplug.fighterAI;

            fighterPlace = fighterPlug.fighterInfo.place;

            // Boss and Daily quests replace the neighborhood search cost with the boss setting;
            // other quest types keep the value set by the base class.
            if(Logic.status.questType == QuestType.Boss || Logic.status.questType == QuestType.Daily){
                neighborhoodSearchCost = DefActionSetting.neighborhoodSearchCostBoss;
            }
        }

        /// <summary>
        /// 作業領域更新
        /// 毎フレームごとに行われる処理して下さい。
        /// </summary>
        public override void UpdateWorkSub()
        {
        }

        //---- 索敵用 ----

        /// <summary>
        /// 敵に照準を合わせる
        /// </summary>
        public EnemyPlug lockOnEnemyPlug { get; set; }

        /// <summary>
        /// 破壊オブジェクトをロックオンする
        /// </summary>
        public CrashItemPlug lockOnCrashItemPlug { get; set; }

        public FighterPlug fighterPlug{ get; set; }

        public FighterAI fighterAI{ get; private set; }

        public FighterPlace fighterPlace{ get; private set; }

        /// <summary>
        /// 移動できない状態が何秒間続いているのか
        /// </summary>
        public float moveStuckProgressTime { get; set; }



        // ---- 敵のpinWayPoint ----

        /// <summary>
        /// 敵の現在位置となるポイントを取得します。<br/>
        /// <see cref="lockOnEnemyPlug"/>がnullも
        /// しくは非アクティブの場合、nullを返します。
        /// </summary>
        public WayPoint lockOnEnemyPinWayPoint {
            get {
                if (lockOnEnemyPlug == null || !lockOnEnemyPlug.isActive) {
                    // The warning is logged on every call while the target is missing, which can
                    // be on every 0.1 s think tick.
                    Log.Warning("ロックオンしている敵のpinを取得できない");
                    return null;
                }
                // An enemy's pin is read through that enemy's own AI work area.
                return lockOnEnemyPlug.ai.work.wrkPinWayPoint;
            }
        }

        // ---- 破壊オブジェクトのpinWayPoint ----

        /// <summary>
        /// 破壊オブジェクトの現在位置となるポイントを取得します。<br/>
        /// <see cref="lockOnCrashItemPlug"/>がnullも
        /// しくは非アクティブの場合、nullを返します。
        /// </summary>
        public WayPoint lockOnCrashItemWayPoint {
            get {
                if (lockOnCrashItemPlug == null || !lockOnCrashItemPlug.isActive) {
                    Log.Warning("ロックオンしている破壊オブジェクトのpinを取得できない");
                    return null;
                }
                // A destructible item's pin is read from the item plug itself, because an item has
                // no AI.
                return lockOnCrashItemPlug.wrkPinWayPoint;
            }
        }

        // ---- 移動座標 ----

        /// <summary>
        /// 移動ループの移動先
        /// </summary>
        public WayPoint moveWayPoint { get; set; }

        /// <summary>
        /// 敵に接近/攻撃 する接近先
        /// </summary>
        public WayPoint approachWayPoint { get; set; }

        /// <summary>
        /// 戦闘機の定位置
        /// </summary>
        public WayGroupMoveRange moveAroundRange { get; set; }



        // ---- その他 ----

        public EnemySpawnParam enemySpawnParam { get; set; }
    }  // FighterAIWork
}
