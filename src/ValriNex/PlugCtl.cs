/*
 * Builds and owns the plug sets that link stage objects and status entries to runtime plugs, and
 * is reachable through the static Get. Ready fills sets from the goals and way groups of the stage
 * way graph, the status fighters and the segment's articles, and preloads enemies for first-type
 * spawn groups. It then calls StartAll on the sets. Sets such as enemies, bullets, beams and magic
 * are created empty and are not filled here. End clears every set and the segment's item parent,
 * and the typed getters look up plugs by their info objects.
 */
using UnityEngine;
using System.Collections.Generic;
using Prirerex;

namespace ValriNex
{
    public class PlugCtl : Ctl
    {
        //隙間を詰めて配列化したリスト
        public PlugSet goalGatePlugSet { get; private set; }
        public FighterPlugSet fighterPlugSet { get; private set; }
        public EnemyPlugSet enemyPlugSet { get; private set; }
        public PlugSet enemySpawnPlugSet { get; private set; }
        public PlugSet bulletPlugSet { get; private set; }
        public PlugSet uruPlugSet { get; private set; }
        public PlugSet tutorialMessagePlugSet { get; private set; }
        public PlugSet crashItemPlugSet { get; private set; }
        public PlugSet skulPlugSet { get; private set; }
        public PlugSet extendTimeItemPlugSet { get; private set; }
        public PlugSet enemyHeadPlugSet { get; private set; }
        public PlugSet prayerCapsulePlugSet { get; private set; }
        public PlugSet magicPlugSet { get; private set; }
        public PlugSet rockSpawnPlugSet { get; private set; }
        public PlugSet beamPlugSet { get; private set; }

        public PlugCtl()
        {
            // The constructor registers this object as the single instance; the assert flags a
            // second construction while one is still set.
            Log.Assert(instance == null);
            instance = this;

            enemySpawnPlugSet = new PlugSet();
            enemyPlugSet = new EnemyPlugSet();
            fighterPlugSet = new FighterPlugSet();
            bulletPlugSet = new PlugSet();
            uruPlugSet = new PlugSet();
            crashItemPlugSet = new PlugSet();
            beamPlugSet = new PlugSet();
            skulPlugSet = new PlugSet();
            extendTimeItemPlugSet = new PlugSet();
            enemyHeadPlugSet = new PlugSet();
            prayerCapsulePlugSet = new PlugSet();
            magicPlugSet = new PlugSet();
            rockSpawnPlugSet = new PlugSet();
            tutorialMessagePlugSet = new PlugSet();
            goalGatePlugSet = new PlugSet();
        }

        public override void Ready()
        {
            // Adds one goal-gate plug for each goal group in the stage way graph.
            foreach (WayGroupGoal goal in Context.segment.stageWayGraph.wayGroupGoals)
            {
                goalGatePlugSet.Add(new GoalGatePlug(goal));
            }

            //味方
            foreach (KeyValuePair<int, FighterInfo> pair in Logic.status.fighters)
            {
                // Fighters come from the status dictionary; only its values are used, and the int
                // keys are ignored.
                fighterPlugSet.Add(new FighterPlug(pair.Value));
            }

            //敵
            foreach (WayGroup wayGroup in Context.segment.stageWayGraph.wayGroups)
            {
                // Each way group is compared against three different types, so it lands in at most
                // one set in this loop.
                if (wayGroup.GetWayGroupType() == WayGroupType.EnemySpawn)
                {
                    WayGroupEnemySpawn groupSpawn = (WayGroupEnemySpawn)wayGroup;
                    // Only first-type spawn groups preload their enemy ID ahead of time;
                    // EnemySpawn2 groups are added without a preload.
                    enemySpawnPlugSet.Add(new EnemySpawnPlug(groupSpawn));

                    //プリロード
                    Logic.request.EnemyPreLoad(groupSpawn.spawnEnemyID);

                }

                if (wayGroup.GetWayGroupType() == WayGroupType.EnemySpawn2)
                {
                    //敵2
                    enemySpawnPlugSet.Add(new EnemySpawnPlug2((WayGroupEnemySpawn2)wayGroup));
                }

                if (wayGroup.GetWayGroupType() == WayGroupType.RockSpawn)
                {
                    //岩３
                    rockSpawnPlugSet.Add(new RockSpawnPlug((WayGroupRockSpawn)wayGroup));
                }


            }

            //どくろ塔
            foreach (WayGroup wayGroup in Context.segment.stageWayGraph.wayGroups)
            {
                if (wayGroup.GetWayGroupType() == WayGroupType.SkullTower)
                {
                    // Skull tower groups are cast to WayGroupCrashItem and stored in the
                    // crash-item set, which GetCrashItemPlug reads.
                    crashItemPlugSet.Add(new SkullTowerPlug((WayGroupCrashItem)wayGroup));
                }
            }

            //各種アイテム
            foreach (WayGroup wayGroup in Context.segment.stageWayGraph.wayGroups)
            {
                if (wayGroup.GetWayGroupType() == WayGroupType.ExtendTimeItem)
                {
                    extendTimeItemPlugSet.Add(new ExtendTimeItemPlug((WayGroupExtendTimeItem)wayGroup));
                }
            }


            //ウル
            foreach (ArticleUru articleUru in Context.segment.articleParent.articleUruList)
            {
                uruPlugSet.Add(new UruPlug(articleUru));
            }

            //チュートリアルメッセージ
            foreach (var article in Context.segment.articleParent.articleTutorialMessageList)
            {
                tutorialMessagePlugSet.Add(new TutorialMessagePlug(article));
            }

            //スタート
            goalGatePlugSet.StartAll();

            beamPlugSet.StartAll();
            fighterPlugSet.StartAll();
            enemySpawnPlugSet.StartAll();
            enemyPlugSet.StartAll();
            bulletPlugSet.StartAll();
            crashItemPlugSet.StartAll();
            uruPlugSet.StartAll();
            extendTimeItemPlugSet.StartAll();
            skulPlugSet.StartAll();
            magicPlugSet.StartAll();
            rockSpawnPlugSet.StartAll();
            tutorialMessagePlugSet.StartAll();
        }

        public override void Start()
        {

        }

        public override void End()
        {
            // Clears every set created in the constructor, then the segment's items.
            fighterPlugSet.Clear();
            enemySpawnPlugSet.Clear();
            enemyHeadPlugSet.Clear();
            enemyPlugSet.Clear();
            bulletPlugSet.Clear();
            crashItemPlugSet.Clear();
            extendTimeItemPlugSet.Clear();
            uruPlugSet.Clear();
            skulPlugSet.Clear();
            magicPlugSet.Clear();
            prayerCapsulePlugSet.Clear();
            rockSpawnPlugSet.Clear();
            tutorialMessagePlugSet.Clear();
            beamPlugSet.Clear();
            goalGatePlugSet.Clear();

            //アイテムも
            Context.segment.itemParent.Clear();

        }

        //取得
        public FighterPlug GetFighterPlug(FighterInfo info)
        {
            // Each lookup indexes the set by the info object; sets typed as plain PlugSet return a
            // base plug, which is cast to the specific plug type.
            return fighterPlugSet[info];
        }
        public EnemyPlug GetEnemyPlug(EnemyInfo info)
        {
            return enemyPlugSet[info];
        }
        public BulletPlug GetBulletPlug(BulletInfo info)
        {
            return (BulletPlug)bulletPlugSet[info];
        }
        public BeamPlug GetBeamPlug(BeamInfo info)
        {
            return (BeamPlug)beamPlugSet[info];
        }
        public MagicPlug GetMagicPlug(MagicInfo info)
        {
            return (MagicPlug)magicPlugSet[info];
        }

        public CrashItemPlug GetCrashItemPlug(CrashItemInfo info)
        {
            return (CrashItemPlug)crashItemPlugSet[info];
        }

        #region シングルトン
        /// <summary>
        /// Set by the constructor and returned as is by Get.
        /// </summary>
        static PlugCtl instance = null;
        public static PlugCtl Get()
        {
            return instance;
        }
        #endregion

    }
}
