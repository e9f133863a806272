/*
 * Fires one enemy bullet and ends it on contact. The constructor registers bullet data with the
 * logic layer and keeps the launch and target points. StartMain creates the bullet, sets its
 * launch velocity from the bullet speed and effective gravity, and listens for ground and stage
 * item hits. Ending removes the bullet data and destroys the object after a delay.
 */
using Prirerex;
using UnityEngine;

namespace ValriNex
{
	/// <summary>
	/// 弾
	/// </summary>
	public class EnemyBulletPlug : BulletPlug
	{
		private Vector2 shotPosition;
		private Vector2 targetPosition;

		Bullet mBullet;
		BulletInfo mBulletInfo;


		public EnemyBulletPlug(EnemyInfo enemyinfo, Vector2 p1, Vector2 p2)
		{
			mBulletInfo = Logic.request.AddEnemyBullet(enemyinfo);
			SetKeyObject(mBulletInfo);

			shotPosition = p1;
			targetPosition = p2;
		}

		public override BulletInfo bulletInfo { get { return mBulletInfo; } }

		public override Bullet bullet { get { return mBullet; } }

		public bool repelled { get; private set; }

		/// <summary>
		/// 開始
		/// </summary>
		protected override void StartMain()
		{
			mBullet = Service.serviceAsset.stageItemMaker.MakeBullet(bulletInfo.bulletID);
			plugConnection.Connect(bullet);

			Context.segment.bulletParent.Add(bullet.gameObject);

			float v0 = bulletInfo.velocity;
			// Effective gravity is the magnitude of the global 2D gravity scaled by the bullet's
			// own gravity scale, e.g. |-9.81| × 0.5 = 4.905.
			float g = Mathf.Abs(Physics2D.gravity.y) * bullet.rigidbody2D.gravityScale;
			bullet.rigidbody2D.velocity = ActionUtil.ShootToTargetVelocity(v0, g, shotPosition, targetPosition, false);
			bullet.bodyPosition = shotPosition;

			bullet.onHitGround += OnBulletHitGround;
			bullet.onHitStageItem += OnHitStageItem;

			bullet.UpdateDirection();
		}

		/// <summary>
		/// 終了
		/// </summary>
		protected override void EndMain()
		{
			bullet.onHitGround -= OnBulletHitGround;
			bullet.onHitStageItem -= OnHitStageItem;
			bullet.StopMove();

			Logic.request.RemoveBullet(bulletInfo);

			UnityEngine.Object.Destroy(bullet.gameObject, 1.5f);//消滅エフェクトが出る暇をあげる
		}

		/// <summary>
		/// Bulletが地面についた
		/// </summary>
		private void OnBulletHitGround(Bullet b)
		{
			End();
		}

		/// <summary>
		/// Bulletが敵にヒットした
		/// </summary>
		private void OnHitStageItem(Bullet b, StageItem figure)
		{
			// A bullet that has already been reflected no longer interacts with fighters.
			if (b.reflectFlg)
				return;

			if (figure.stageItemType == StageItemType.FighterFigure)
			{
				FighterFigure fighterFigure = figure as FighterFigure;
				Log.Assert(fighterFigure != null);

				// Hammer fighters bounce the bullet back at the centre of the overlap between
				// their weak point and the bullet; other fighters take logic damage, and the
				// bullet ends only when a damage result comes back.
				if (fighterFigure.fighterPlug.fighterInfo.fighterType == FighterType.Hammer)
				{
					Vector2 hitPoint = ColliderUtil.OverlapCenter(fighterFigure.weakPoint.boxCollider2D, bullet.boxCollider2D);
					b.Reflect(Service.serviceAsset.effectMaker, hitPoint);
				}
				else
				{
					Damage damage = Logic.request.HitBulletAttackToFighter(bulletInfo, fighterFigure.fighterPlug.fighterInfo);
					if (damage != null)
					{
						End();
					}
				}
			}
		}
	}
}
