/*
 * Cut-in dialog that shows a prayer's portrait and then plays its voice, or a timed text message
 * when it has none, before closing itself. Show prepares the children and opens the Dialog. After
 * the show animation ends, voiceWaitTimer waits waitTime1 and starts the voice or message. The
 * timer is then restarted for the voice or message time plus waitTime2, after which the dialog
 * hides and destroys itself. Hiding stops the timer and the voice, and the end callback runs when
 * the dialog is removed.
 */
using System;
using System.Linq;
using UnityEngine;
using Prirerex;

namespace ValriNex
{
    [RequireComponent(typeof(Prirerex.Dialog))]
    public class HudPrayerCutinDialog : MonoBehaviour
    {
        /// <summary>
        /// ダイアログ表示終了後ボイス再生までの待ち時間
        /// </summary>
        [Header("ダイアログ表示終了後ボイス再生までの待ち時間")]
        public float waitTime1 = 0.25f;
        /// <summary>
        /// ボイス再生終了後ダイアログ非表示アニメまでの待ち時間
        /// </summary>
        [Header("ボイス再生終了後ダイアログ非表示アニメまでの待ち時間")]
        public float waitTime2 = 0.25f;
        /// <summary>
        /// 最低限のボイス再生時間.ボイスが短いときの対処のため
        /// </summary>
        [Header("最低限のボイス再生時間.ボイスが短いときの対処のため")]
        public float minimumVoicePlayTime;

        /// <summary>
        /// ボイスが無いキャラのメッセージ表示時間1行毎
        /// </summary>
        [Header("ボイスが無いキャラのメッセージ表示時間1行毎")]
        public float messageTextShowTimePerLine = 3;

        /// <summary>
        /// 発音するボイスタイプ
        /// </summary>
        [Header("発音するボイスタイプ")]
        [PrayerVoiceTypeUIAttribute]
        public PrayerVoiceType prayerVoiceType;

        /// <summary>
        /// 祈り人のボイステキストを表示させるか
        /// </summary>
        [Header("祈り人のボイステキストを表示させるか")]
        public bool showVoiceTextFlg;

        Prirerex.Dialog dialog;
        System.Action endAction;
        VoiceIcon voiceIcon;
        PrayerInfo prayerInfo;
        CharacterDataMaker dataMaker;
        WaitTimerSecond voiceWaitTimer;

        CharacterImage characterImage;
        GRDetailVoiceMessage voiceMessage;
        GRDetailVoiceMessageParent voiceMessageParent;

        /// <summary>
        /// Handle of the playing voice, used by the voice icon and to stop playback on hide.
        /// </summary>
        int voiceSerial;

        public enum DialogType
        {
            Revival,
            HPShort,
            RemainTimeShort,
            CrashSkullTower,
            Drop,
        }

        void Awake()
        {
            this.voiceWaitTimer = new Prirerex.WaitTimerSecond();

            this.dialog = Util.GetComponent<Prirerex.Dialog>(this.gameObject);
            this.voiceIcon = Util.FindAndGetComponent<VoiceIcon>(this.gameObject, "VoiceIcon");
            // Looked up with false so a prefab may lack these objects; the message branch below
            // checks both for null.
            voiceMessage = Prirerex.Util.FindAndGetComponent<GRDetailVoiceMessage>(this.gameObject, "VoiceMessage", false);
            voiceMessageParent = Prirerex.Util.FindAndGetComponent<GRDetailVoiceMessageParent>(this.gameObject, "VoiceMessageParent", false);

            // Touch-to-close is accepted only after the show animation finishes, with a 0.5 second
            // touch wait.
            var hideOnTouch = this.gameObject.AddComponent<DialogHideOnTouch>();
            hideOnTouch.waitShowAnimationEnd = true;
            hideOnTouch.touchWaitTime = 0.5f;
        }

        public void Show(Prirerex.DialogParent dialogparent, CharacterDataMaker maker, Game.SoundMaker sound, PrayerInfo info, System.Action action)
        {
            HudSEPlayer.InitializeChildren(this.gameObject, sound);
            HudAnimatorEvent.InitializeChildren(this.gameObject, sound);

            // Puts the whole dialog on the dialog parent's layer, so it is drawn together with
            // that parent.
            Prirerex.Util.SetLayerRecursive(this.gameObject, dialogparent.gameObject.layer);
            this.endAction = action;
            this.prayerInfo = info;
            this.dataMaker = maker;

            characterImage = Prirerex.Util.FindAndGetComponent<CharacterImage>(this.gameObject, "Image", false);

            // The text label is filled only when this inspector flag is set; a null info leaves it
            // empty.
            if (showVoiceTextFlg)
            {
                UILabel uiLabel = Util.FindAndGetComponent<UILabel>(this.gameObject, "VoiceTextMessage");
                if (info != null)
                    uiLabel.text = maker.GetPrayerVoiceText(info.prayerResourceInfo, prayerVoiceType);
                else
                    uiLabel.text = string.Empty;
            }


            // The portrait is optional; when present, it is shown only for a non-null prayer.
            if (characterImage != null && this.prayerInfo != null)
            {
                characterImage.gameObject.SetActive(true);
                characterImage.SetPrayerImage(this.dataMaker, this.prayerInfo);
            }
            else if (characterImage != null)
            {
                characterImage.gameObject.SetActive(false);
            }

            this.dialog.Show(dialogparent);
        }

        void OnDialogShowAnimationEnd()
        {
            // Cleared before restarting so a pending wait from an earlier show cannot fire
            // alongside this one.
            voiceWaitTimer.Clear();
            voiceWaitTimer.Start(waitTime1,
                _n1 =>
                {
                    AudioClip voice = null;
                    string message = null;
                    // With no prayer, both voice and message stay null and the fallback wait below
                    // is used.
                    if (this.prayerInfo != null)
                    {
                        if (this.prayerInfo.hasVoice)
                            voice = this.dataMaker.GetPrayerVoice(this.prayerInfo.prayerResourceInfo, prayerVoiceType);
                        else
                            message = this.dataMaker.GetPrayerVoiceText(this.prayerInfo.prayerResourceInfo, prayerVoiceType);
                    }

                    float waitTime3;
                    if (voice != null)
                    {
                        this.voiceSerial = Prirerex.SoundUtil.PlayVoice(voice, 0);
                        this.voiceIcon.SetVoiceSerial(voiceSerial);
                        // Short voices are stretched: a 1.2 second clip with minimumVoicePlayTime
                        // 2 and waitTime2 0.25 keeps the dialog open 2.25 seconds after playback
                        // starts.
                        waitTime3 = Mathf.Max(voice.length, minimumVoicePlayTime) + waitTime2;
                    }
                    else if(message != null && voiceMessage != null && voiceMessageParent != null)
                    {
                        // Text time scales with the line count: three lines at the default 3
                        // seconds per line give 9 seconds, plus 0.25 for 9.25.
                        var duration = messageTextShowTimePerLine * Game.GeneUtil.LineCount(message);
                        waitTime3 = duration + waitTime2;
                        voiceMessage.showDulation = duration;
                        voiceMessageParent.ShowMessage(message);
                    }
                    else
                    {
                        // With neither a voice nor a showable message, the dialog still waits
                        // minimumVoicePlayTime plus waitTime2. That is 0.25 seconds by default,
                        // unless the minimum is set in the inspector.
                        waitTime3 = minimumVoicePlayTime + waitTime2;
                    }

                    // The same timer is reused for the second wait, and its callback ends the
                    // dialog.
                    voiceWaitTimer.Start(waitTime3,
                        _n2 => this.dialog.HideAndDestroy());
                });
        }

        void OnDialogHideAnimationStart()
        {
            // Stops the pending close and the voice, so hiding by any route cuts playback short.
            this.voiceWaitTimer.Clear();
            Prirerex.SoundUtil.Stop(this.voiceSerial);
        }

        void OnDialogRemoved()
        {
            if (this.endAction != null)
                this.endAction();
        }

        public void HideAndDestroy()
        {
            // Clearing the callback first means closing from outside does not report completion to
            // the caller.
            this.endAction = null;
            dialog.HideAndDestroy();
        }

        public static HudPrayerCutinDialog MakeDialog(DialogType type)
        {
            GameObject prefab = null;
            // Each DialogType has its own prefab; an unlisted value logs an error and returns
            // null, so callers must check the result.
            switch (type)
            {
                case DialogType.Revival:
                    prefab = Util.ResourceInstantiate<GameObject>("ActionPart/Prefab/Dialog/Cutin/PrayerCutinDialogRevival");
                    break;
                case DialogType.HPShort:
                    prefab = Util.ResourceInstantiate<GameObject>("ActionPart/Prefab/Dialog/Cutin/PrayerCutinDialogHPShort");
                    break;
                case DialogType.RemainTimeShort:
                    prefab = Util.ResourceInstantiate<GameObject>("ActionPart/Prefab/Dialog/Cutin/PrayerCutinDialogRemainTimeShort");
                    break;
                case DialogType.CrashSkullTower:
                    prefab = Util.ResourceInstantiate<GameObject>("ActionPart/Prefab/Dialog/Cutin/PrayerCutinDialogCrashSkullTower");
                    break;
                case DialogType.Drop:
                    prefab = Util.ResourceInstantiate<GameObject>("ActionPart/Prefab/Dialog/Cutin/PrayerCutinDialogDrop");
                    break;
                default:
                    Prirerex.Log.Error("不明なタイプ type:{0}",type);
                    return null;
            }
            return Prirerex.Util.GetComponent<HudPrayerCutinDialog>(prefab);
        }
    }
}
