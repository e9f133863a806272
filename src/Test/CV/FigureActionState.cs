/*
 * Base state shared by the fighter and enemy viewers. It owns the key controller and an
 * ActionData, and StartMove and EndMove bracket the time a figure is under key control. StartMove
 * starts the figure, hooks the bullet, magic and beam spawn events, hands the figure to the key
 * controller and points the camera at its centre; EndMove undoes each of these steps. The spawn
 * handlers build each projectile from the current figure info.
 */
using ValriNex;
using UnityEngine;
using Prirerex;

namespace Test.CV
{
    /// <summary>
    /// フィギュアの制御、移動制御、カメラ制御
    /// </summary>
    public class FigureActionState : StateNode
    {
        protected ActionData gameData { get; private set; }
        FigureKeyController figureKeyController;

        Figure moveFigure;
        FigureInfo moveFigureInfo;
        /// <summary>
        /// Guards against hooking the events twice if StartMove is called again before EndMove.
        /// </summary>
        bool isMove;

        public FigureActionState()
        {
            // The key controller lives on the viewer object and is added only if missing, so every
            // state drives the same one.
            figureKeyController = CVUtil.cv.gameObject.AddComponentIfNotExist<FigureKeyController>();
            gameData = new ActionData();
        }

        protected void StartMove(Figure figure, FigureInfo info)
        {
            // The figure and info are stored even when the guard below returns, so a second call
            // swaps the target without restarting control.
            moveFigureInfo = info;
            moveFigure = figure;

            if (isMove || moveFigure == null)
            {
                return;
            }

            isMove = true;

            moveFigure.MoveStart();
            figureKeyController.onSpawnBullet += OnSpawnBullet;
            figureKeyController.onSpawnMagic += OnSpawnMagic;
            figureKeyController.onSpawnBeam += OnSpawnBeam;

            figureKeyController.ControlStart(moveFigure, info);

            CVUtil.cv.cameraController.MoveStart(moveFigure.centerTransform);
        }

        protected void EndMove()
        {
            // EndMove can run when nothing was started, since ClearFigure always calls it;
            // removing a handler that was never added to a C# event does nothing.
            figureKeyController.onSpawnBullet -= OnSpawnBullet;
            figureKeyController.onSpawnMagic -= OnSpawnMagic;
            figureKeyController.onSpawnBeam -= OnSpawnBeam;

            isMove = false;

            if (moveFigure != null)
            {
                moveFigure.MoveEnd();
            }

            figureKeyController.ControlEnd();
            CVUtil.cv.cameraController.MoveStop();

            moveFigure = null;
            moveFigureInfo = null;
        }

        void OnSpawnBullet(Vector2 p1, Vector2 p2)
        {
            // 発射
            Bullet bullet = CVUtil.cv.stageItemMaker.MakeBullet(moveFigureInfo.bulletInfo.bulletID);
            float shootSpeed = moveFigureInfo.bulletInfo.velocity;
            // Turns Physics2D gravity, whose y is negative, into a positive magnitude scaled by
            // the bullet's gravityScale; for example, a gravity y of -9.81 with a scale of 2 gives
            // 19.62.
            float gravity = -UnityEngine.Physics2D.gravity.y * bullet.rigidbody2D.gravityScale;
            Vector2 velo = ActionUtil.ShootToTargetVelocity(shootSpeed, gravity, p1, p2);
            bullet.bodyPosition = p1;
            bullet.rigidbody2D.velocity = velo;
            bullet.UpdateDirection();
        }

        void OnSpawnMagic(Figure target)
        {
            FighterInfo fighterInfo = moveFigureInfo as FighterInfo;

            Log.Assert(fighterInfo != null, "戦士情報が指定されていない");

            // 発動
            var magic = CVUtil.cv.stageItemMaker.MakeMagic(fighterInfo.magicInfo.magicID);
            magic.MoveStart(CVUtil.cv.magicPositionTransform);
            moveFigure.chantMagic = true;
        }

        void OnSpawnBeam()
        {
            EnemyInfo enemyInfo = moveFigureInfo as EnemyInfo;

            var beam = CVUtil.cv.stageItemMaker.MakeBeam(enemyInfo.beamInfo.beamID);
            beam.onEnd += () =>
            {
                GameObject.Destroy(beam.gameObject);
            };

            // The beam is attached to a named child of the figure; if that child is not found, the
            // beam is made but never started.
            GameObject stickyTransform = Util.Find(moveFigure.gameObject, enemyInfo.beamInfo.stickyTransformName);
            if (stickyTransform != null)
            {
                beam.StartMove(stickyTransform.transform, Service.serviceAsset.soundMaker, moveFigure.facing);
            }
        }
    }
}
