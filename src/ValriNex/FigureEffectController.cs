/*
 * Plays the visual, sound and camera effects that accompany one figure's animation. Initialize
 * must run first: it builds the shared ParamAccessor, a wait timer, and a state tree holding a
 * ground and a water effect state. MoveStart subscribes the handlers to the figure's animation
 * events and makes the ground state current. MoveEnd unsubscribes them, clears the current state
 * and clears the timer. Most handlers, along with Damage and SplashBackEffect, first test that the
 * figure or anchor is inside the camera view, then have the ActionTool's makers build and play the
 * effect.
 */
using UnityEngine;
using System;
using Prirerex;

namespace ValriNex
{
    /// <summary>
    /// Figureに付随するエフェクトを制御する
    /// </summary>
    public class FigureEffectController : MonoBehaviour
    {
        /// <summary>
        /// Schedules the delayed spawns made by OnEtcEffectRange. MoveEnd clears it together with
        /// the event subscriptions.
        /// </summary>
        LogicWaitTimer waitTimer;
        public Prirerex.StateRootNode stateRootNode{ get; private set; }

        /// <summary>
        /// The same accessor is passed to both effect states built in Initialize, so the states and
        /// the handlers share one controller, Figure and ActionTool.
        /// </summary>
        ValriNex.Effect.ParamAccessor a;
        public void Initialize(ActionTool tool)
        {
            a = new Effect.ParamAccessor(this, tool);
            waitTimer = new LogicWaitTimer();
            stateRootNode = new Prirerex.StateRootNode();
            stateRootNode.AddChildNode(new Effect.GroundState(a));
            stateRootNode.AddChildNode(new Effect.WaterState(a));
        }
        /// <summary>
        /// MoveStart asserts this is false. Subscribing twice would make each handler run twice per
        /// animation event.
        /// </summary>
        bool isStarted;
        // ---------------------------------------------
        // 開始時の初期化
        public void MoveStart()
        {
            // 開始、終了の呼ばれる回数がおかしい
            Prirerex.Log.Assert(!isStarted, "すでに開始済み");
            isStarted = true;

            a.figureAnimationEvent.onAttackEffect += OnAttackEffect;
            a.figureAnimationEvent.onEtcEffect += OnEtcEffect;
            a.figureAnimationEvent.onEtcEffectAnchor += OnEtcEffecAnchor;
            a.figureAnimationEvent.onEtcEffectRange += OnEtcEffectRange;
            a.figureAnimationEvent.onSEEffect += OnSEEffect;
            a.figureAnimationEvent.onCameraEffect += OnCameraEffect;

            // Every start begins in the ground effect state, regardless of which state was current
            // before MoveEnd cleared it.
            stateRootNode.GetChild<Effect.GroundState>(true).SetCurrent(null);   
        }

        // 終了時の後始末
        public void MoveEnd()
        {
            isStarted = false;

            a.figureAnimationEvent.onAttackEffect -= OnAttackEffect;
            a.figureAnimationEvent.onEtcEffect -= OnEtcEffect;
            a.figureAnimationEvent.onEtcEffectAnchor -= OnEtcEffecAnchor;
            a.figureAnimationEvent.onEtcEffectRange -= OnEtcEffectRange;
            a.figureAnimationEvent.onSEEffect -= OnSEEffect;
            a.figureAnimationEvent.onCameraEffect -= OnCameraEffect;

            // Leaves no effect state current until the next MoveStart.
            stateRootNode.SetCurrent(null);

            waitTimer.Clear();
        }

        // ------------------------------------
        // ダメージ発生
        public void Damage(DamageActionInfo info)
        {
            // 画面内かチェックする
            if (!a.tool.actionToolCamera.InViewVolume(a.figure.bodyPosition, 0f, 0f)) {
                return;
            }
            // Off-screen hits are dropped before the ID is looked at. An empty hitEffectID means
            // the damage shows no hit effect.
            if (String.IsNullOrEmpty(info.hitEffectID)) {
                return;
            }
            // Created with true and used without a null check. The effect is placed at the hit
            // point from the info, not at the figure's body.
            HitEffect e = a.tool.effectMaker.MakeHitEffect(info.hitEffectID, true);
            e.playPosition = info.hitPosition;
            e.PlayAndDestroy();
        }

        // ------------------------------------
        // 飛沫を立てる
        public void SplashBackEffect(string splashback)
        {
            if (String.IsNullOrEmpty(splashback)) {
                return;
            }
            // Here the empty-ID test comes before the view test. The splash is anchored through
            // the figure's center transform.
            if (!a.tool.actionToolCamera.InViewVolume(a.figure.bodyPosition, 0f, 0f)) {
                return;
            }
            EtcEffect e = a.tool.effectMaker.MakeEtcEffect(splashback, false);
            // Created with false, so the result is null-checked before use, as in the other
            // EtcEffect paths.
            if (e != null) {
                e.SetAnchorEffectZ(a.figure.centerTransform);
                e.PlayAndDestroy();
            }
        }

        // ---------------------------------------------
        // パワーワザ、必殺技
        void OnAttackEffect(string effectid)
        {
            // 画面内かチェックする
            if (!a.tool.actionToolCamera.InViewVolume(a.figure.bodyPosition, 0f, 0f)) {
                return;
            }
            if (!String.IsNullOrEmpty(effectid)) {
                AttackEffect effect = a.tool.effectMaker.MakeAttackEffect(effectid, true);
                // The attack effect is given this figure as its target.
                effect.targetFigure = a.figure;
                effect.PlayAndDestroy();
            }
        }

        // -----------------------------------------------
        // その他エフェクト
        void OnEtcEffect(string effectid)
        {
            // 画面内かチェックする
            if (!a.tool.actionToolCamera.InViewVolume(a.figure.bodyPosition, 0f, 0f)) {
                return;
            }
            if (!String.IsNullOrEmpty(effectid)) {
                EtcEffect e = a.tool.effectMaker.MakeEtcEffect(effectid, false);
                if (e != null) {
                    // Receives the body position as a value at the moment of the event, not a
                    // transform.
                    e.SetFixedPositionEffectZ(a.figure.bodyPosition);
                    e.PlayAndDestroy();
                }
            }
        }

        /// <summary>
        /// Unlike the other handlers, this one tests visibility at the anchor transform's position,
        /// so an on-screen anchor plays even when the body is off-screen.
        /// </summary>
        void OnEtcEffecAnchor(string effid, Transform t)
        {
            // 画面内かチェックする
            if (!a.tool.actionToolCamera.InViewVolume(t.position, 0f, 0f)) {
                return;
            }

            if (!String.IsNullOrEmpty(effid)) {
                EtcEffect e = a.tool.effectMaker.MakeEtcEffect(effid, false);
                if (e != null) {
                    e.SetAnchorEffectZ(t);
                    e.PlayAndDestroy();
                }
            }
        }

        void OnEtcEffectRange(ActionAnimatorEvent.EffectRangeParam param)
        {
            // Schedules param.count spawns, each after a random delay between 0 and param.time.
            // For example, count 3 with time 1.5 gives three effects at random moments within 1.5
            // seconds. This path makes no camera view test.
            for (int i = 0; i < param.count; i++) {
                // 時間情報からコールバック
                waitTimer.Start(UnityEngine.Random.value * param.time, (int _n) => {
                        // The transform is checked when the timer fires, not when the spawn is
                        // scheduled, so a transform destroyed in the meantime skips that spawn.
                        if (param.transform != null) {
                            // The offset is random inside a rangeX by rangeY box centred on the
                            // transform. For example, rangeX 2 gives an x offset between -1 and 1.
                            Vector3 offset = new Vector3(ActionUtil.RandomRangeFloat(-param.rangeX * 0.5f, param.rangeX * 0.5f),
                                                         ActionUtil.RandomRangeFloat(-param.rangeY * 0.5f, param.rangeY * 0.5f));
                            EtcEffect e = a.tool.effectMaker.MakeEtcEffect(param.effectID, false);
                            if (e != null) {
                                e.SetFixedPositionEffectZ(param.transform.position + offset);
                                e.PlayAndDestroy();
                            }
                        }
                    });
            }
        }
        // -----------------------------------------------
        // SE
        void OnSEEffect(string seid)
        {
            // 画面内かチェックする
            if (!a.tool.actionToolCamera.InViewVolume(a.figure.bodyPosition, 0f, 0f)) {
                return;
            }
            if (!String.IsNullOrEmpty(seid)) {
                AudioClip clip = a.tool.soundMaker.GetSE(seid);
                SoundUtil.PlaySE(clip, 0f);
            }
        }

        // -----------------------------------------------
        // カメラ演出
        void OnCameraEffect(string cmd)
        {
            // Uses 0.1 margins for the view test, where every other handler here passes 0.
            if (!a.tool.actionToolCamera.InViewVolume(a.figure.bodyPosition, 0.1f, 0.1f)) {
                return;
            }
            // The command string from the animation event is passed to the camera unchanged.
            a.tool.actionToolCamera.StartAnimation(cmd);
        }

    }
}

/* vim: set expandtab: */
