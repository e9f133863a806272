/*
 * Drives one fighter-fired bullet. The constructor registers it with the logic and keeps the shot
 * and target points. StartMain spawns the bullet object and launches it on a ballistic path to the
 * target. A hit on the ground, or a damaging hit on an enemy or crash item, ends the plug. EndMain
 * detaches the handlers, stops the bullet, removes it from the logic and schedules its object for
 * destruction.
 */
using UnityEngine;

namespace ValriNex
{
  /// <summary>
  /// FighterBullet 専用のPlug
  /// </summary>
  public class FighterBulletPlug : BulletPlug
  {
    private Bullet mBullet;

    private BulletInfo mBulletInfo;

    public FighterBulletPlug(FighterInfo fighter, Vector3 p1, Vector2 p2)
    {
      // The returned BulletInfo becomes this plug's key object and later supplies the bullet ID
      // and velocity.
      mBulletInfo = Logic.request.AddFighterBullet(fighter);

      shotPosition = p1;
      targetPosition = p2;

      SetKeyObject(mBulletInfo);
    }

    private Vector3 shotPosition = Vector3.zero;

    private Vector2 targetPosition = Vector2.zero;

    public override BulletInfo bulletInfo { get { return mBulletInfo; } }

    public override Bullet bullet { get { return mBullet; } }

    protected override void StartMain()
    {
      // バレットを作る
      mBullet = Service.serviceAsset.stageItemMaker.MakeBullet(bulletInfo.bulletID);
      plugConnection.Connect(mBullet);

      // 親子関係
      Context.segment.bulletParent.Add(mBullet.gameObject);
      mBullet.transform.position = shotPosition;

      // バレットを飛ばす
      var vel = bulletInfo.velocity;
      // Gravity magnitude for the launch solution; for example, gravity.y of -9.81 with
      // gravityScale 2 gives 19.62.
      var gravity = Mathf.Abs(Physics2D.gravity.y) * mBullet.rigidbody2D.gravityScale;
      mBullet.rigidbody2D.velocity = ActionUtil.ShootToTargetVelocity(vel, gravity, shotPosition, targetPosition);

      // onRemoveBulletにイベント追加
      mBullet.onHitGround += OnBulletHitGround;
      mBullet.onHitStageItem += OnHitStageItem;

      mBullet.UpdateDirection();
    }
    
    protected override void EndMain()
    {
      mBullet.onHitGround -= OnBulletHitGround;
      mBullet.onHitStageItem -= OnHitStageItem;

      mBullet.StopMove();
      Logic.request.RemoveBullet(bulletInfo);

      // The object is destroyed after a 3 second delay rather than at once, so it stays in the
      // scene briefly after the plug ends.
      GameObject.Destroy(mBullet.gameObject, 3);
    }

    private void OnBulletHitGround(Bullet b)
    {
      End();
    }

    private void OnHitStageItem(Bullet b, StageItem figure)
    {
      if (figure.stageItemType == StageItemType.EnemyFigure)
      {
        var enemyfigure = figure as EnemyFigure;
        Prirerex.Log.Assert(enemyfigure != null);

        var damage = Logic.request.HitBulletAttackToEnemy(bulletInfo,
          enemyfigure.enemyPlug.enemyInfo);
        // The plug ends only when the logic returns a damage; otherwise the bullet keeps flying.
        // Stage item types other than these three are ignored.
        if (damage != null)
        {
          End();
        }

      }
      else if (figure.stageItemType == StageItemType.SkullTower || figure.stageItemType == StageItemType.Rock)
      {
        var crashItem = figure as CrashItem;
        Prirerex.Log.Assert(crashItem != null);

        var damage = Logic.request.HitBulletAttackToCrashItem(bulletInfo, crashItem.crashItemPlug.crashItemInfo);
        if (damage != null)
        {
          End();
        }
      }
    }
  }
}
