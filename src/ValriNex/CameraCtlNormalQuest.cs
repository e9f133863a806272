/*
 * Drives the camera for Normal quests, following one fighter through CameraFocusFighter and
 * showing the camera's place as an arrow on the progress gauge. Ready caps the camera path at the
 * goal's x when a goal exists, creates the arrow and subscribes to logic and HUD events. Start
 * points the watch camera at the first-place fighter's face. Focus changes are ignored until the
 * countdown starts CameraFocusFighter. After that, a frame timer updates zoom and the arrow, and
 * focus moves on HUD touches, arrow clicks, a fighter going down or a fighter reaching the goal.
 * End unsubscribes, destroys the arrow and clears every helper.
 */
using UnityEngine;

namespace ValriNex
{
    /// <summary>
    /// カメラ切替
    /// </summary>
    public class CameraCtlNormalQuest
    {
        private MainCamera mainCamera;
        private HudArrow hudArrow;
        private CameraFocusFighter cameraFocusFighter;
        private Prirerex.RepeatTimerFrame repeatTimerFrame;
        /// <summary>
        /// Shared by every delayed switch; each WaitAndChangeNextFighter clears it first, so only
        /// the latest pending switch can fire.
        /// </summary>
        private LogicWaitTimer focusChangeTimer;
        public event System.Action<FighterPlug> onChangeTargetFighterPlug;

        public CameraCtlNormalQuest()
        {
            repeatTimerFrame = new Prirerex.RepeatTimerFrame();
            cameraFocusFighter = new CameraFocusFighter();
            focusChangeTimer = new LogicWaitTimer();
        }

        public void Ready()
        {
            mainCamera = Context.segment.mainCamera;

            if (Context.segment.stageWayGraph.wayGroupGoal != null)
            {
                mainCamera.cameraPath.SetMaxXPosition(Context.segment.stageWayGraph.wayGroupGoal.goalStagePoint.position.x);
            }

            //具現化ポイントのアイコンを作成する
            hudArrow = HudArrow.MakeCameraArrow();

            Logic.logicEvent.onStartRemainTimeCountDown += OnStartRemainTimeCountDown;
            Logic.logicEvent.onDamage += OnDamage;
            Logic.logicEvent.onEnterGoal += OnEnterGoal;

            Context.hud.progressGauge.gameObject.SetActive(true);
            Context.hud.progressGauge.AddArrow(hudArrow);
            Context.hud.progressGauge.onClickArrow += OnHudProgressGaugeClickArrow;
            Context.hud.party.onTouchFighter += OnHudTouchFighter;
        }

        //全てのReadyが終わった後に呼ばれるStart
        public void Start()
        {
            var plugCtl = Service.GetCtl<PlugCtl>();
            FighterPlug setPlug = plugCtl.fighterPlugSet.GetPlugFromPlace(FighterPlace.First, true);
            mainCamera.watchPositionState.targetPosition = setPlug.fighterFigure.faceTransform.position;
            mainCamera.ToWatchPosition();
        }

        public void End()
        {
            Logic.logicEvent.onStartRemainTimeCountDown -= OnStartRemainTimeCountDown;
            Logic.logicEvent.onDamage -= OnDamage;
            Logic.logicEvent.onEnterGoal -= OnEnterGoal;
            Context.hud.progressGauge.RemoveArrowAndDestroy(hudArrow);
            hudArrow = null;
            Context.hud.progressGauge.onClickArrow -= OnHudProgressGaugeClickArrow;
            Context.hud.party.onTouchFighter -= OnHudTouchFighter;

            mainCamera.Clear();
            cameraFocusFighter.Clear();
            repeatTimerFrame.Clear();
            focusChangeTimer.Clear();
            mainCamera = null;
        }

        // --------------------------------------------------------------------
        // property
        // --------------------------------------------------------------------
        public FighterPlug targetFighterPlug
        {
            get
            {
                return cameraFocusFighter.targetFighterPlug;
            }
        }

        public ArticleEventCamera articleEventCamera
        {
            get
            {
                return cameraFocusFighter.articleEventCamera;
            }
        }

        private void OnStartRemainTimeCountDown()
        {
            // CameraFocusFighter must start before ChangeTargetFighterPlug is called, since that
            // method returns early while hasStarted is false.
            cameraFocusFighter.Start();
            repeatTimerFrame.Start(1, OnUpdate);

            //time_limitのカウントダウンが開始したタイミングから視点移動を行う
            this.ChangeTargetFighterPlug(PlugCtl.Get().fighterPlugSet.GetFirstPlug(true));
        }

        private void OnDamage(Damage damage)
        {
            if (damage.isFighterDamage)
            {
                // A downed fighter gets the focus at once. After 3 seconds the focus moves on, if
                // it still points at that fighter.
                if (!damage.isAlive) // 倒れてたら
                {
                    FighterPlug focus_plug = PlugCtl.Get().fighterPlugSet[damage.fighterInfo];
                    this.ChangeTargetFighterPlug(focus_plug);
                    this.WaitAndChangeNextFighter(3f, focus_plug);
                }
            }
        }

        private void OnEnterGoal(FighterInfo fighter)
        {
            // After 4 seconds the focus moves past a fighter that reached the goal, but only if
            // that fighter is the target both now and when the timer fires.
            this.WaitAndChangeNextFighter(4f, PlugCtl.Get().fighterPlugSet[fighter]);
        }

        private void OnHudProgressGaugeClickArrow(HudArrow arrow)
        {
            // Arrows carrying no FighterPlug parameter are ignored.
            var plug = arrow.GetParam<FighterPlug>(false);
            if (plug != null)
            {
                this.ChangeTargetFighterPlug(plug);
            }
        }

        private void OnHudTouchFighter(FighterInfo fighter)
        {
            FighterPlug plug = PlugCtl.Get().fighterPlugSet[fighter];
            if (plug != null)
            {
                this.ChangeTargetFighterPlug(plug);
            }
        }

        private void OnUpdate(int n)
        {
            // Runs on each tick of the frame timer: zoom follows the debug key and the arrow
            // follows the camera's position ratio.
            mainCamera.cameraZoom = Context.hud.debugKey.zoomIn;
            //カメラの位置を計算
            hudArrow.gaugePosition = mainCamera.GetCameraPositionRatio();
        }

        private void ChangeTargetFighterPlug(FighterPlug next)
        {
            // Choosing the current target again, or choosing any target before the countdown
            // starts, changes nothing and raises no event.
            if (this.targetFighterPlug == next || !cameraFocusFighter.hasStarted)
            {
                return;
            }

            Context.hud.party.selectSlot = (int)next.fighterInfo.place;

            cameraFocusFighter.SetFighter(next);
            if (onChangeTargetFighterPlug != null)
            {
                onChangeTargetFighterPlug(this.targetFighterPlug);
            }
        }

        private void WaitAndChangeNextFighter(float waittimer, FighterPlug plug)
        {
            // No wait is scheduled unless the plug is the current target.
            if (cameraFocusFighter.targetFighterPlug != plug)
            {
                // 既にフォーカス変更したら、このコールバックは必要無い
                return;
            }

            focusChangeTimer.Clear();
            focusChangeTimer.Start(waittimer, (_n) =>
            {
                // Checked again when the timer fires, because the focus may have changed or the
                // game may have ended during the wait.
                if (cameraFocusFighter.targetFighterPlug != plug || !Logic.status.gameStatusIsGame)
                {
                    //既にフォーカス変更したら、このコールバックは必要無い
                    //戦闘不能になった場合を考慮して、戦慄でない場合は各オペレーションの反応をなくす。
                    return;
                }

                FighterPlug next = PlugCtl.Get().fighterPlugSet.NextMoveFighter(plug.fighterPlace);
                // When NextMoveFighter returns null, the focus stays where it is.
                if (next != null)
                {
                    // 次はこの人
                    ChangeTargetFighterPlug(next);
                }
            });
        }
    }
}
