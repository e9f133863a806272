/*
 * Points the main camera at one fighter. SetFighter chooses the target. The event-camera articles
 * in the segment, hooked in Start and unhooked in Clear, switch the camera between an article's
 * fixed viewpoint and watching the fighter's face. A repeat timer with an interval of 1 copies the
 * target's facing to the camera follow area. Start must run before SetFighter, because SetFighter
 * and SetFocus use the camera that Start caches.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex
{
    /// <summary>
    /// 戦士にカメラ注意をあてます
    /// </summary>
    public class CameraFocusFighter
    {
        RepeatTimerFrame repeatTimer;
        MainCamera mainCamera;

        public CameraFocusFighter()
        {
            repeatTimer = new RepeatTimerFrame();
        }
        public void Start()
        {
            hasStarted = true;
            mainCamera = Context.segment.mainCamera;
            articleEventCamera = null;

            Context.segment.articleParent.articleEventCamera.ForEach(delegate(ArticleEventCamera _f)
            {
                _f.onTrigger += OnEventCameraTrigger;
            });

            repeatTimer.Start(1, OnUpdate);
        }
        public void Clear()
        {
            Context.segment.articleParent.articleEventCamera.ForEach(delegate(ArticleEventCamera _f)
            {
                _f.onTrigger -= OnEventCameraTrigger;
            });
            repeatTimer.Clear();
            targetFighterPlug = null;
            articleEventCamera = null;
            mainCamera = null;
            hasStarted = false;
        }
        public bool hasStarted{ get; private set; }
        public FighterPlug targetFighterPlug{ get; private set; }
        public ArticleEventCamera articleEventCamera{ get; private set; }

        public void SetFighter(FighterPlug plug)
        {
            // Passing the current plug again, including null when none is set, returns at once, so
            // the camera does not start a new transition.
            if(targetFighterPlug == plug) return; // 新規設定でない

            targetFighterPlug = plug;

            if(targetFighterPlug == null){
                // 固定視点リセット

                articleEventCamera = null;
                // With no target, the fixed viewpoint is set to where the camera is now, so it
                // stops in place instead of jumping, and the transition runs with a duration of 1.
                mainCamera.fixedPositionState.SetCameraPosition(mainCamera.position);
                mainCamera.ToFixedPoint(1);
            }
            else{
                // 戦士位置に
                ArticleEventCamera ec = Context.segment.articleParent.FindArticleEventCamera(targetFighterPlug.fighterFigure);
                // If FindArticleEventCamera returns null, SetFocus falls back to watching the
                // fighter's face transform.
                SetFocus(ec);
            }
        }
        private void OnEventCameraTrigger(ArticleEventCamera article, FighterFigure figure, bool flg)
        {
            // Triggers for any fighter other than the current target are ignored. A true flag
            // switches to that article's viewpoint, and false returns to the fighter.
            if(targetFighterPlug == null) return;
            if(targetFighterPlug.fighterFigure != figure) return;

            if(flg) SetFocus(article);
            else    SetFocus(null);
        }
        private void OnUpdate(int n)
        {
            if(targetFighterPlug != null){
                // Runs only while a target exists, and keeps the follow area facing the same way
                // as the fighter.
                mainCamera.cameraFollowArea.facing = targetFighterPlug.fighterFigure.facing;
            }
        }
        private void SetFocus(ArticleEventCamera article)
        {
            articleEventCamera = article;

            if(article != null){
                // An article focus puts the camera at the article's stored position and uses the
                // article's own transition duration.
                mainCamera.fixedPositionState.SetCameraPosition(article.cameraPosition);
                mainCamera.ToFixedPoint(article.transitionDuration);
            }
            else{
                // 戦士位置にフォーカス
                mainCamera.watchTransformState.targetTransform = targetFighterPlug.fighterFigure.faceTransform;
                mainCamera.ToWatchTransform( -1 );
            }
        }
    }
}
