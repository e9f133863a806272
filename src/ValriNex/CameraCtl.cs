/*
 * Chooses the camera behaviour for the current quest type and forwards calls to it. Ready creates
 * the normal-quest controller for Normal quests, or the boss/daily controller for Daily and Boss
 * quests, and subscribes to its target-change event. Start, End and both properties delegate to
 * whichever controller exists. Target changes from either controller are re-raised through this
 * class's own onChangeTargetFighterPlug event, which AutoManualCtl listens to.
 */
using UnityEngine;

namespace ValriNex
{
    /// <summary>
    /// カメラ切替
    /// </summary>
    public class CameraCtl : Ctl
    {
        private CameraCtlNormalQuest normal;
        private CameraCtlBossDailyQuest daily;
        public event System.Action<FighterPlug> onChangeTargetFighterPlug;

        public override void Ready()
        {
            if (Logic.status.questType == QuestType.Normal)
            {
                normal = new CameraCtlNormalQuest();
                normal.onChangeTargetFighterPlug += OnChangeTargetFighterPlug;
                normal.Ready();
            }
            else if (Logic.status.questType == QuestType.Daily || Logic.status.questType == QuestType.Boss)
            {
                daily = new CameraCtlBossDailyQuest();
                daily.onChangeTargetFighterPlug += OnChangeTargetFighterPlug;
                daily.Ready();
            }
            else
            {
                // Any other quest type leaves both controllers null, so a later Start logs an
                // error and targetFighterPlug returns null.
                Prirerex.Log.Error();
            }
        }

        /// <summary>
        /// PlugCtlなどがReadyし終わった後に呼ばれるStart関数
        /// </summary>
        public override void Start()
        {
            if (normal != null)
            {
                normal.Start();
            }
            else if (daily != null)
            {
                daily.Start();
            }
            else
            {
                Prirerex.Log.Error();
            }
        }

        /// <summary>
        /// Both controllers are checked separately. Each is unsubscribed before its End and nulled
        /// afterwards, so a second End does nothing.
        /// </summary>
        public override void End()
        {
            if (normal != null)
            {
                normal.onChangeTargetFighterPlug -= OnChangeTargetFighterPlug;
                normal.End();
                normal = null;
            }

            if (daily != null)
            {
                daily.onChangeTargetFighterPlug -= OnChangeTargetFighterPlug;
                daily.End();
                daily = null;
            }
        }

        /// <summary>
        /// Returns null with a warning before Ready, or when no controller was created.
        /// </summary>
        public FighterPlug targetFighterPlug
        {
            get
            {
                if (normal != null)
                {
                    return normal.targetFighterPlug;
                }
                else if (daily != null)
                {
                    return daily.targetFighterPlug;
                }
                else
                {
                    Prirerex.Log.Warning("CameraCtl is not ready");
                    return null;
                }
            }
        }

        /// <summary>
        /// Boss and Daily quests return null without logging, unlike the case where no controller
        /// exists.
        /// </summary>
        public ArticleEventCamera articleEventCamera
        {
            get
            {
                if (normal != null)
                {
                    return normal.articleEventCamera;
                }
                else if (daily != null)
                {
                    //ArticleEventCameraがデイリーでは登場しない
                    return null;
                }
                else
                {
                    Prirerex.Log.Error();
                    return null;
                }
            }
        }

        private void OnChangeTargetFighterPlug(FighterPlug plug)
        {
            if (onChangeTargetFighterPlug != null)
            {
                onChangeTargetFighterPlug(plug);
            }

        }
    }
}
