/*
 * Drives the camera for Boss and Daily quests. Ready hides the progress gauge, subscribes to
 * party-slot touches and to the start of the remaining-time countdown, and caches the main camera.
 * Start, run after every Ready, sets the first plug as target and points the watch camera at the
 * first-place fighter's face. When the countdown starts, the camera switches to range view
 * anchored on the outermost body, and a repeating timer recomputes that anchor every 0.25 seconds.
 * The target is reported through onChangeTargetFighterPlug; End unsubscribes, clears the timer and
 * drops the references.
 */
using UnityEngine;

namespace ValriNex
{
    public class CameraCtlBossDailyQuest
    {
        public event System.Action<FighterPlug> onChangeTargetFighterPlug;
        private LogicRepeatTimer cameraAnchorUpdateTimer;
        private MainCamera mainCamera;

        public CameraCtlBossDailyQuest()
        {
            cameraAnchorUpdateTimer = new LogicRepeatTimer();
        }

        public void Ready()
        {
            Context.hud.progressGauge.gameObject.SetActive(false);
            Context.hud.party.onTouchFighter += OnHudTouchFighter;
            Logic.logicEvent.onStartRemainTimeCountDown += OnStartRemainTimeCountDown;
            mainCamera = Context.segment.mainCamera;
        }

        //全てのReadyが終わった後に呼ばれる
        public void Start()
        {
            var plugCtl = Service.GetCtl<PlugCtl>();

            // The target is set here without raising onChangeTargetFighterPlug; the first event
            // comes when the countdown starts.
            this.targetFighterPlug = PlugCtl.Get().fighterPlugSet.GetFirstPlug(true);
            FighterPlug focusPlug = plugCtl.fighterPlugSet.GetPlugFromPlace(FighterPlace.First, true);
            mainCamera.watchPositionState.targetPosition = focusPlug.fighterFigure.faceTransform.position;
            mainCamera.ToWatchPosition();
        }

        public void End()
        {
            Context.hud.party.onTouchFighter -= OnHudTouchFighter;
            Logic.logicEvent.onStartRemainTimeCountDown -= OnStartRemainTimeCountDown;
            this.targetFighterPlug = null;
            mainCamera = null;
            cameraAnchorUpdateTimer.Clear();
        }

        // --------------------------------------------------------------------
        // property
        // --------------------------------------------------------------------
        public FighterPlug targetFighterPlug
        {
            get;
            private set;
        }

        #region CameraControl

        private void OnStartRemainTimeCountDown()
        {
            // The anchor is computed once before switching to range view; the timer then repeats
            // the computation.
            UpdateDailyQuestCameraAnchor();
            mainCamera.ToRangeView();

            //time_limitのカウントダウンが開始したタイミングから視点移動を行う
            //少しカメラアンカーの更新を止めてから、視点移動を開始する演出
            cameraAnchorUpdateTimer.Start(0.25f, (_) => //Time.deltaTimeは1/60だと 0.01658となって0.25が3.9割り切れない
            {
                UpdateDailyQuestCameraAnchor();
            });

            // The target is reset to the first plug even if a slot was touched earlier. The event
            // is raised every time, even when the target did not change.
            this.targetFighterPlug = PlugCtl.Get().fighterPlugSet.GetFirstPlug(true);
            if (onChangeTargetFighterPlug != null)
            {
                onChangeTargetFighterPlug(this.targetFighterPlug);
            }
        }

        private void UpdateDailyQuestCameraAnchor()
        {
            // In RightFixAnchor mode the smallest x wins: fighters compare body x, and enemies
            // compare body x plus the left edge of their initial bounds. For example, a fighter at
            // x 2 and an enemy at x 1 with bounds min.x -0.5 give 0.5 < 2, so the enemy's
            // transform is chosen with offset -0.5. The offset is passed as the x of the Vector2.
            if (mainCamera.rangeView.anchorMode == CameraViewRange.AnchorMode.RightFixAnchor)
            {
                float anchorOffsetMin = 0f;
                Transform rightPosition = null;
                foreach (var plug in PlugCtl.Get().fighterPlugSet)
                {
                    if (rightPosition == null || plug.figure.bodyPosition.x < rightPosition.position.x)
                    {
                        rightPosition = plug.figure.bodyTransform;
                    }
                }
                foreach (var enemy in PlugCtl.Get().enemyPlugSet)
                {
                    if (rightPosition == null || enemy.figure.bodyPosition.x + enemy.figure.initialBoundsFromBodyPosition.min.x < rightPosition.position.x + anchorOffsetMin)
                    {
                        rightPosition = enemy.figure.bodyTransform;
                        anchorOffsetMin = enemy.figure.initialBoundsFromBodyPosition.min.x;
                    }
                }
                mainCamera.rangeView.SetMoveTransform(rightPosition, new Vector2(anchorOffsetMin, 0f));
            }
            else
            {
                // Mirror of the branch above: the largest x wins, and enemies are measured by the
                // right edge (bounds max.x) of their initial bounds.
                float anchorOffsetMax = 0;
                Transform leftPosition = null;
                foreach (var plug in PlugCtl.Get().fighterPlugSet)
                {
                    if (leftPosition == null || plug.figure.bodyPosition.x > leftPosition.position.x)
                    {
                        leftPosition = plug.figure.bodyTransform;
                    }
                }
                foreach (var enemy in PlugCtl.Get().enemyPlugSet)
                {
                    if (leftPosition == null || enemy.figure.bodyPosition.x + enemy.figure.initialBoundsFromBodyPosition.max.x > leftPosition.position.x + anchorOffsetMax)
                    {
                        anchorOffsetMax = enemy.figure.initialBoundsFromBodyPosition.max.x;
                        leftPosition = enemy.figure.bodyTransform;
                    }
                }
                // With no fighters and no enemies, the transform stays null and is passed on as
                // null.
                mainCamera.rangeView.SetMoveTransform(leftPosition, new Vector2(anchorOffsetMax, 0f));
            }
        }

        private void OnHudTouchFighter(FighterInfo next)
        {
            FighterPlug next_plug = PlugCtl.Get().fighterPlugSet[next];
            // Touching the current target does nothing. Otherwise the HUD slot is selected from
            // the touched fighter's place before the event is raised.
            if (next_plug != this.targetFighterPlug)
            {
                Context.hud.party.selectSlot = (int)next.place;
                this.targetFighterPlug = next_plug;

                if (onChangeTargetFighterPlug != null)
                {
                    onChangeTargetFighterPlug(this.targetFighterPlug);
                }
            }
        }

        #endregion CameraControl
    }
}
