/*
 * Drives a show or hide transition for an object carrying a UIPanel or UIWidget, and leaves the
 * per-frame motion to subclasses through the virtual hooks. Show and Hide first stop any running
 * transition. They then run the first step of the matching iterator at once and pass the rest to a
 * FrameCoroutine. Each iterator sets alpha, waits AnchorWaitFrame frames, records localPosition,
 * then calls the progress hook every frame until EndAnimation sets the end flag. ExitAnimation is
 * reached at the end of the iterator or from Skip; it forces the final alpha, restores the
 * recorded position, and calls the end hook and onAnimation(false).
 */
using System.Collections;
using System;
using UnityEngine;

namespace Prirerex
{
    public abstract class UIShowHideAnim : MonoBehaviour
    {
        public enum AnimationState
        {
            None,
            Show,
            Hide,
        };

        /// <summary>
        /// Number of frames both iterators yield before recording localPosition and before the
        /// subclass progress loop starts.
        /// </summary>
        const int AnchorWaitFrame = 3;
        /// <summary>
        /// Called with true when a transition begins. Called with false from ExitAnimation when a
        /// Show or Hide finishes or is skipped.
        /// </summary>
        public Action<bool> onAnimation;
        FrameCoroutine frameCoroutine;
        bool isInitialized;
        /// <summary>
        /// True only between the position capture after the wait frames and ResetLocalPosition, so
        /// a position that was never recorded is never restored.
        /// </summary>
        bool originalLocalPositionFlg;
        /// <summary>
        /// Set by EndAnimation and cleared after the wait frames, so a call made during those
        /// frames is discarded.
        /// </summary>
        bool animationEndFlg;
        UIPanel selfPanel;
        UIWidget selfWidget;


        void Awake()
        {
            Initialize();
        }

        void OnDestroy()
        {
            // コルーチン削除
            if (frameCoroutine != null)
            {
                frameCoroutine.Clear();
            }
        }

        void Initialize()
        {
            // Public entry points call this too, so they work even before Awake has run;
            // OnInitialize therefore runs once per component.
            if (isInitialized)
            {
                return;
            }
            animationEndFlg = false;
            isInitialized = true;
            // panelを探す
            selfPanel = Util.GetComponent<UIPanel>(gameObject, false);
            selfWidget = Util.GetComponent<UIWidget>(gameObject, false);
            Log.Assert(selfPanel != null || selfWidget != null, "panelまたはwidgetが追加されていません");
            // コルーチン生成
            frameCoroutine = new FrameCoroutine();

            originalLocalPositionFlg = false;
            originalLocalPosition = Vector3.zero;
            animationState = AnimationState.None;

            OnInitialize();
        }

        public void Show(Action action)
        {
            Initialize();
            // Completes any running transition immediately (final alpha, end hook) before the new
            // one begins.
            Skip();
            var enumerator = ShowAnimation(action);
            // Runs the iterator up to its first yield now, so animationState, alpha and
            // onAnimation(true) take effect within this call rather than on a later frame.
            enumerator.MoveNext();
            frameCoroutine.Start(enumerator);
        }

        public void Hide(Action action)
        {
            Initialize();
            Skip();
            var enumerator = HideAnimation(action);
            enumerator.MoveNext();
            frameCoroutine.Start(enumerator);
        }

        public float alpha
        {
            get
            {
                Initialize();
                if (selfPanel != null)
                {
                    return selfPanel.alpha;
                }
                else
                {
                    return selfWidget.alpha;
                }
            }
            set
            {
                Initialize();
                // 一応
                float alpha = Mathf.Max(0.01f, value);
                if (selfPanel != null)
                {
                    selfPanel.alpha = alpha;
                }
                else
                {
                    selfWidget.alpha = alpha;
                }
            }
        }

        public Vector3 originalLocalPosition { get; set; }

        public AnimationState animationState { get; set; }

        /// <summary>
        /// アニメーションを終了するには、この関数を呼ぶ
        /// </summary>
        public void EndAnimation()
        {
            // 終了
            animationEndFlg = true;
        }

        /// <summary>
        /// 即時終了
        /// </summary>
        public void Skip()
        {
            // 何も表示していない場合は、スキップ不要
            if (animationState == AnimationState.None)
            {
                return;
            }

            // On this path the action passed to Show or Hide is not invoked; only the end hook and
            // onAnimation(false) run.
            Initialize();
            // コルーチンを停止
            frameCoroutine.Clear();
            // 終了処理
            ExitAnimation();
        }

        IEnumerator ShowAnimation(Action action)
        {
            animationState = AnimationState.Show;
            // 透過タイプはアルファを最小化しておくと、アンカーの計算が正常に入ります
            alpha = 0f;
            // localPositionを座標無しに
            originalLocalPositionFlg = false;
            // 開始から適用するアクション
            if (onAnimation != null)
            {
                onAnimation(true);
            }
            // アンカーの計算が入るのを待つ為のフレーム
            for (int i = 0; i < AnchorWaitFrame; ++i)
            {
                yield return 0;
            }
            // フラグリセット
            animationEndFlg = false;
            // OnShowStart runs before the position is recorded, so any localPosition it sets
            // becomes the one restored at the end; in HideAnimation the capture comes first.
            OnShowStart();
            // UIAnchorが無い場合にずれた表示になるのを防ぐ
            var local_pos = transform.localPosition;
            originalLocalPositionFlg = true;
            originalLocalPosition = local_pos;

            // The flag is tested before each progress call. EndAnimation inside OnShowStart
            // therefore ends the loop with no progress call, and a call inside OnShowProgress ends
            // it on the next frame.
            while (animationEndFlg == false)
            {
                OnShowProgress();
                yield return 0;
            }

            // 終了処理
            ExitAnimation();

            // 終了処理後のコールバック
            if (action != null)
            {
                action();
            }
            yield break;
        }

        IEnumerator HideAnimation(Action action)
        {
            animationState = AnimationState.Hide;
            alpha = 1f;
            // localPositionを座標無しに
            originalLocalPositionFlg = false;
            // 開始から適用するアクション
            if (onAnimation != null)
            {
                onAnimation(true);
            }
            // アンカーの計算が入るのを待つ為のフレーム
            for (int i = 0; i < AnchorWaitFrame; ++i)
            {
                yield return 0;
            }
            var local_pos = transform.localPosition;
            originalLocalPositionFlg = true;
            originalLocalPosition = local_pos;
            // フラグリセット
            animationEndFlg = false;
            OnHideStart();

            while (animationEndFlg == false)
            {
                OnHideProgress();
                yield return 0;
            }

            // 終了処理
            ExitAnimation();

            // 終了処理後のコールバック
            if (action != null)
            {
                action();
            }
            yield break;
        }

        void ExitAnimation()
        {
            switch (animationState)
            {
                case AnimationState.None:
                    break;
                case AnimationState.Show:
                    alpha = 1f;
                    ResetLocalPosition();
                    break;
                case AnimationState.Hide:
                    alpha = 0f;
                    ResetLocalPosition();
                    break;
                default:
                    Log.Error();
                    break;
            }
            // ステート保存
            var state = animationState;
            // ステート変更
            animationState = AnimationState.None;
            switch (state)
            {
                case AnimationState.None:
                    break;
                case AnimationState.Show:
                    OnShowEnd();
                    break;
                case AnimationState.Hide:
                    OnHideEnd();
                    break;
                default:
                    Log.Error();
                    break;
            }
            if (state != AnimationState.None && onAnimation != null)
            {
                onAnimation(false);
            }
        }

        /// <summary>
        /// localPositionをアニメーション開始時に保存していた物に戻す
        /// </summary>
        void ResetLocalPosition()
        {
            // If the transition was skipped during the wait frames, the flag is still false and
            // localPosition is left where it is.
            if (originalLocalPositionFlg)
            {
                transform.localPosition = originalLocalPosition;
                originalLocalPositionFlg = false;
            }
        }

        /// <summary>
        /// 最初に一回だけ
        /// </summary>
        public virtual void OnInitialize() { }

        /// <summary>
        /// 表示アニメーション開始
        /// </summary>
        public virtual void OnShowStart() { }

        /// <summary>
        /// 表示アニメーション終了
        /// </summary>
        public virtual void OnShowEnd() { }

        /// <summary>
        /// 表示アニメーション中
        /// </summary>
        public virtual void OnShowProgress() { }

        /// <summary>
        /// 非表示アニメーション開始
        /// </summary>
        public virtual void OnHideStart() { }

        /// <summary>
        /// 非表示アニメーション終了
        /// </summary>
        public virtual void OnHideEnd() { }

        /// <summary>
        /// 非表示アニメーション中
        /// </summary>
        public virtual void OnHideProgress() { }
    }
}
