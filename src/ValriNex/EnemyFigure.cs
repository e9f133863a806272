using System;
using UnityEngine;

using Prirerex;


namespace ValriNex
{
    /// <summary>
    /// 敵のフィギュア
    /// </summary>
    public class EnemyFigure : Figure
    {
        public event Action<FighterFigure> onAttackToFighter;
        public event Action<EnemyUruSpawnPoint> onUruSpawn;

        protected override void Awake()
        {
            base.Awake();

            // Entering an enemy-dead area is seen through the receivers, as the fighter sees the
            // goal.
            featureReceivers.onChange += OnChangeFeatureReceiver;
        }

        public void Initialize(EnemyInfo info, ActionTool tool)
        {
            this.figureActionController.Initialize(info.actionParamInfo, tool);

            this.figureEffectController.Initialize(tool);
        }

        /// <summary>
        /// ウルが飛び出す位置（頭）
        /// </summary>
        public Transform pointUru { get { return this.featureReceivers.receiverHead.transform; } }

        public EnemyPlug enemyPlug { get { return this.plugConnection.GetPlug<EnemyPlug>(); } }

        public override StageItemType stageItemType { get { return StageItemType.EnemyFigure; } }

        private void OnTriggerEnter2D(Collider2D collider)
        {
            // ウル生成ポイントに接触
            EnemyUruSpawnPoint spawnpoint = collider.GetComponent<EnemyUruSpawnPoint>();
            if (spawnpoint != null && this.onUruSpawn != null)
            {
                this.onUruSpawn(spawnpoint);
            }

            // 武器がフィッターの弱点に当たった
            StageItemWeakPoint weakpoint = Util.GetComponent<StageItemWeakPoint>(collider.gameObject, false);
            if (weakpoint == null || weakpoint.stageItem.stageItemType != StageItemType.FighterFigure)
            {
                return;
            }
            // Only a shown weapon hits, and only where its box touches the weak point.
            if (this.figureWeapon == null || !this.figureWeapon.gameObject.activeInHierarchy
                || this.WeakpointMagnitude(weakpoint.boxCollider2D) > 0f)
            {
                return;
            }
            if (this.onAttackToFighter != null)
            {
                this.onAttackToFighter(weakpoint.stageItem as FighterFigure);
            }
        }

        /// <summary>
        /// 敵死亡エリアに入ったらプラグに知らせる
        /// </summary>
        private void OnChangeFeatureReceiver(FeatureReceivers receivers)
        {
            FeatureEnemyDead feature = receivers.FindEnterFeatureFromType(FeatureType.EnemyDead) as FeatureEnemyDead;
            // A figure not connected to a plug (a viewer's figure) has no one to tell.
            if (feature == null || this.plugConnection == null)
            {
                return;
            }

            this.enemyPlug.OnFeatureEnemyDead(feature);
        }
    }
}
