/*
 * Spawns the head left behind by a defeated enemy. The constructor reads the head position, figure
 * ID, skull data and facing from the enemy plug once, and keys itself on the enemy's data.
 * StartMain calls CatchSkull and places a moving head, or ends shortly afterwards if no head is
 * made for that figure. The plug ends when the head reports its end.
 */
using Prirerex;
using UnityEngine;

namespace ValriNex
{
	/// <summary>
	/// 敵の頭
	/// </summary>
	public class EnemyHeadPlug : StageItemPlug
	{
		private string enemyFigureID;
		private Vector2 initialPosition;
		private LogicWaitTimer waitTimer;
		private SkullInfo skullInfo;
		private Facing enemyFacing;

		public EnemyHeadPlug(EnemyPlug enemyplug)
		{
			waitTimer = new LogicWaitTimer();

			initialPosition = enemyplug.enemyFigure.GetPivotPosition(FigurePivot.HeadCenter);
			enemyFigureID = enemyplug.enemyInfo.figureID;
			skullInfo = enemyplug.enemyInfo.skullInfo;
			enemyFacing = enemyplug.enemyFigure.facing;

			SetKeyObject(enemyplug.enemyInfo);
		}

		public WayPoint wayPoint { get; private set; }

		public EnemyHead enemyHead { get; private set; }

		public override StageItem stageItem { get { return enemyHead; } }

		protected override void StartMain()
		{
			Logic.request.CatchSkull(skullInfo);

			enemyHead = Service.serviceAsset.stageItemMaker.MakeEnemyHead(enemyFigureID);
			if (enemyHead == null)
			{
				//試作で頭のないMonarchの場合
				waitTimer.Start(0.1f, _n => { End(); });
				return;
			}
			enemyHead.SetFacing(enemyFacing);
			Context.segment.itemParent.AddEnemyHead(enemyHead, initialPosition);
			plugConnection.Connect(enemyHead);

			enemyHead.onEnd += OnEndHead;

			enemyHead.MoveStart();
		}

		protected override void EndMain()
		{
			if (enemyHead != null)
			{
				enemyHead.MoveEnd();
				// Deactivating first hides the head at once, since Unity's Destroy takes effect
				// only at the end of the frame.
				enemyHead.gameObject.SetActive(false);
				GameObject.Destroy(enemyHead.gameObject);
				enemyHead = null;
			}
			waitTimer.Clear();
		}

		/// <summary>
		/// EnemyHeadが消滅した
		/// </summary>
		private void OnEndHead()
		{
			if (!isActive)
				return;

			End();
		}
	}
}
