/*
 * Owns a fighter's AI. Start builds the work area and the four top-level states under the root
 * node, then enters the start state. SetAIMode switches which root child is current, and End tears
 * everything down. States read fighterPlug and fighterAIWork from this object in their
 * constructors, so both must be assigned before the states are created. isStarted is asserted
 * false in Start to catch a second start without an End.
 */
using Prirerex;
using System;
using UnityEngine;

namespace ValriNex.AI2
{
    /// <summary>
    /// FighterAIを作成するとき、アッセンブルブラウザで作ったマイアッセンブルの情報とステージWayGroundを渡してください。
    /// </summary>
    public class FighterAI : FigureAI
    {
        public event Action<EnemyPlug> onLockOnEnemy;

        public FighterAI()
        {
            // The root exists from construction, but children are only added in Start and removed
            // again in End.
            stateRootNode = new StateRootNode();
        }

        public void Start(FighterPlug plug, StageWayGraph sgw)
        {
            Log.Assert(isStarted == false);
            isStarted = true;

            fighterPlug = plug;

            // AIのモードはオートとして初期化する
            aiMode = AIMode.Auto;

            // AIの開始
            fighterAIWork = new FighterAIWork(plug, sgw);
            // The work area is created and started before the states are built, because each state
            // caches it in its constructor.
            fighterAIWork.Start();

            // ステート構築
            stateRootNode.AddChildNode(new StartFighterAIState(this));
            stateRootNode.AddChildNode(new ThinkFighterAIState(this));
            stateRootNode.AddChildNode(new ManualFighterAIState(this));
            stateRootNode.AddChildNode(new YubaFighterAIState(this));

            // ステートのスタート
            stateRootNode.GetChild<StartFighterAIState>(true).SetCurrent(null);
        }

        public void End()
        {
            isStarted = false;

            // ステートのクリア
            stateRootNode.SetCurrent(null);
            stateRootNode.ClearAllChildNode();

            fighterAIWork.End();
            isStarted = false;
            fighterPlug = null;
            fighterAIWork = null;
        }


        public FighterPlug fighterPlug { get; private set; }

        /// <summary>
        /// Returns the same object as fighterAIWork, typed as the base AIWork.
        /// </summary>
        public AIWork work { get { return fighterAIWork; } }
        public FighterAIWork fighterAIWork { get; private set; }

        public StateRootNode stateRootNode { get; private set; }

        public bool isStarted { get; private set; }

        /// <summary>
        /// 操作モード　自動操作 → Think()ステート アシスト付き手動 → Manual()ステート
        /// </summary>
        public AIMode aiMode { get; private set; }

        public void SetAIMode(AIMode aimode)
        {
            aiMode = aimode;
            switch (aimode) {
                // 手動で、アシストなし
                case AIMode.NoMove:
                    // With no current child, the fighter runs neither AI logic nor the manual key
                    // controller.
                    stateRootNode.SetCurrent(null);
                    break;

                // 手動で、アシストあり
                case AIMode.Manual:
                    stateRootNode.GetChild<ManualFighterAIState>(true).SetCurrent(null);
                    break;

                // 自動操作
                case AIMode.Auto:
                    stateRootNode.GetChild<ThinkFighterAIState>(true).SetCurrent(null);
                    break;

                // 油場操作
                case AIMode.Yuba:
                    stateRootNode.GetChild<YubaFighterAIState>(true).SetCurrent(null);
                    break;

                default:
                    Log.Error("不明なタイプ aimode:{0}",aimode);
                    break;
            }
        }

        public void InvokeLockOnEnemy(EnemyPlug enemy)
        {
            // The null check covers the case where nothing has subscribed.
            if (onLockOnEnemy != null) {
                onLockOnEnemy(enemy);
            }
        }
    }
}
