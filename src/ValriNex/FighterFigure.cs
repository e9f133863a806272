/*
 * Gives a stage figure its fighter-specific parts and behaviour. Awake finds the fighter's uru
 * collider, adds a voice controller and starts watching the feature receivers for goal entry and
 * exit. Initialize then passes the fighter's info and the action tool to the action, effect and
 * voice controllers. The entry and other Fighter* calls go straight to the action controller.
 * Weapon hits and goal changes are re-raised as events for outside listeners.
 */
using System;
using UnityEngine;

using Prirerex;


namespace ValriNex
{
    /// <summary>
    /// フィッターのクラス
    /// </summary>
    public class FighterFigure : Figure
    {
        /// <summary>
        /// Raised by OnAttackEnemyFromFighterWeapon and OnAttackCrashItemFromFighterWeapon below;
        /// with no subscriber, a hit is dropped without error.
        /// </summary>
        public event Action<EnemyFigure> onAttackToEnemy;
        public event Action<CrashItem> onAttackToCrashItem;
        /// <summary>
        /// Carries the new goal state: true on entering the goal and false on leaving it.
        /// </summary>
        public event Action<bool> onEnterExitGoal;

        protected override void Awake()
        {
            base.Awake();

            //子オブジェクトからフィッターの当たり判定(兼風船をぶつけ判定)を探してきて登録しておく
            uruCollider = goFigure.GetCompontInChildren<FighterUruCollider>(true);

			this.fighterFigureVoiceController = this.gameObject.AddComponentIfNotExist<FighterFigureVoiceController> ();

            // Each time the receivers change, OnChangeFeatureReceiver re-checks whether the figure
            // is inside a goal.
            featureReceivers.onChange += OnChangeFeatureReceiver;

            reachedGoalFlg = false;
        }

        /// <summary>
        /// Call this once after the figure is made. UpdateActionParam runs last, so the copied
        /// parameters and collider radius override whatever the action controller set up.
        /// </summary>
        public void Initialize(FighterInfo info, ActionTool tool)
        {
            this.figureActionController.Initialize(info.actionParamInfo, tool);

            this.figureEffectController.Initialize(tool);

			this.fighterFigureVoiceController.Initialize (info.fighterResourceInfo, tool);

            UpdateActionParam(info);
        }

		public override void MoveStart()
		{
			// The voice controller starts before the base figure, and in MoveEnd it also stops
			// first.
			fighterFigureVoiceController.MoveStart ();

			base.MoveStart ();
		}

		public override void MoveEnd ()
		{
			fighterFigureVoiceController.MoveEnd ();

			base.MoveEnd ();
		}


        /// <summary>
        /// This can be called again later to apply new parameters. It copies into the controller's
        /// existing parameter object rather than swapping the reference, and it resizes the uru
        /// collider to uruGetRadius.
        /// </summary>
        public void UpdateActionParam(FighterInfo info)
        {
            info.actionParamInfo.CopyTo(this.figureActionController.actionParamInfo);
            this.uruCollider.colliderRadius = info.actionParamInfo.uruGetRadius;
        }


        /// <summary>
        /// 入場
        /// </summary>
        public bool FighterEntry(Facing facing, FighterPlace place)
        {
            return this.figureActionController.FighterEntry(facing, place);
        }
        /// <summary>
        /// フィッター退場ガチャ
        /// </summary>
        public bool FighterGacha()
        {
            return this.figureActionController.FighterGacha();
        }


        public bool FighterRevival()
        {

            return this.figureActionController.FighterRevival();

        }
        //
        // フィッターふあたた
        //
        public bool FighterFatata()
        {

            return this.figureActionController.FighterFatata();

        }

        /// <summary>
        /// 顔モデルへのTransform
        /// </summary>
        public Transform faceTransform { get { return this.featureReceivers.receiverHead.transform; } }

        /// <summary>
        /// 所属エリア
        /// </summary>
        public FighterPlace place { get; set; }
        /// <summary>
        /// 出口に行ったのか
        /// </summary>
        public bool reachedGoalFlg { get; private set; }

        /// <summary>
        /// フィッターが敵を攻撃
        /// </summary>
        public void OnAttackEnemyFromFighterWeapon(EnemyFigure enemy)
        {
            if (this.onAttackToEnemy != null)
            {
                this.onAttackToEnemy(enemy);
            }
        }

        /// <summary>
        /// フィッターが壊れる物を攻撃
        /// </summary>
        public void OnAttackCrashItemFromFighterWeapon(CrashItem crashitem)
        {
            if (this.onAttackToCrashItem != null)
            {
                this.onAttackToCrashItem(crashitem);
            }
        }

        /// <summary>
        /// ゴールに到達したのかを確認
        /// </summary>
        private void OnChangeFeatureReceiver(FeatureReceivers receivers)
        {
            // The flag compare means onEnterExitGoal fires only on a real change. If the figure
            // enters a goal, true fires once. Further receiver changes while it stays inside raise
            // nothing, and leaving fires false.
            bool reachedflg = receivers.EnteredFeatureFromType(FeatureType.Goal);

            if (reachedflg != this.reachedGoalFlg)
            {
                this.reachedGoalFlg = reachedflg;
                if (this.onEnterExitGoal != null)
                {
                    this.onEnterExitGoal(reachedflg);
                }
            }
        }

        /// <summary>
        /// This is the base receiver's box, exposed so event cameras can test against the fighter's
        /// area.
        /// </summary>
        public BoxCollider2D eventCameraBoxCollider2D { get { return featureReceivers.receiverBase.boxCollider2D; } }

		public FighterUruCollider uruCollider { get; private set; }

		public FighterFigureVoiceController fighterFigureVoiceController { get; private set; }

        /// <summary>
        /// This is looked up through the plug connection on each access, not cached.
        /// </summary>
        public FighterPlug fighterPlug{get{return this.plugConnection.GetPlug<FighterPlug>();}}

		public override StageItemType stageItemType {get{return StageItemType.FighterFigure;}}

    }
}
