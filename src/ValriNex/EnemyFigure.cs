using System;
using UnityEngine;

using Prirerex;


namespace ValriNex
{
    /// <summary>
    /// An enemy's figure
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
        /// Where urus spring out (the head)
        /// </summary>
        public Transform pointUru { get { return this.featureReceivers.receiverHead.transform; } }

        public EnemyPlug enemyPlug { get { return this.plugConnection.GetPlug<EnemyPlug>(); } }

        public override StageItemType stageItemType { get { return StageItemType.EnemyFigure; } }

        private void OnTriggerEnter2D(Collider2D collider)
        {
            // Touched an uru spawn point
            EnemyUruSpawnPoint spawnpoint = collider.GetComponent<EnemyUruSpawnPoint>();
            if (spawnpoint != null && this.onUruSpawn != null)
            {
                this.onUruSpawn(spawnpoint);
            }

            // A weapon hit the fighter's weak point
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
        /// Tells the plug when the enemy enters a death area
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
