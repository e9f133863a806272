/*
 * Shows a loading screen while another task loads, and moves a progress bar that never goes
 * backward. A caller queues the task to load with SetCurrentTo. When this node becomes current,
 * the loading UI is created and fades in. On switching, the node keeps the device awake and
 * unloads unused assets, then makes the queued task current and hands the UI a function that reads
 * that task's progress. On closing, the items are hidden, then the panel fades out, and only after
 * that does ClosingEnd run. On exit, the UI object is destroyed.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Prirerex;

namespace Game
{
    /// <summary>
    /// Tasks run behind the loading screen must report loadProgress; LoadingTask reads it on every
    /// UI update, clamped to 0..1.
    /// </summary>
    public abstract class LoadProgressTask : TaskNode
    {
        /// <summary>
        /// ロードの進捗度合い(0.0f ~ 1.0f)
        /// </summary>
        public abstract float loadProgress { get; }
    }
    
    public class LoadingTask : TaskNode
    {
        private FrameCoroutine frameCoroutine;

        /// <summary>
        /// 前のハンドラを終了して、次のハンドラを開始する
        /// Handler が null の場合はそのまま現在のハンドラを継続する
        /// </summary>
        public LoadProgressTask nextTask { get; set; }

        LoadingUI loadingUI;
        /// <summary>
        /// Keeps the task being loaded after nextTask is cleared, so the progress function can
        /// still read it.
        /// </summary>
        LoadProgressTask loadingTask;
        /// <summary>
        /// Highest clamped progress seen so far, so the bar only grows; for example, readings of
        /// 0.4 and then 0.3 both show 0.4.
        /// </summary>
        float maxProgressValue;

        public LoadingTask()
        {
            frameCoroutine = new FrameCoroutine();
        }

        /// <summary>
        /// nextTask must be set before SetCurrent, because OnSwitched reads it to decide what to
        /// load.
        /// </summary>
        public void SetCurrentTo(LoadProgressTask next, object param = null)
        {
            nextTask = next;
            SetCurrent(param);
        }

        public override void OnActive(TaskTransitionInfo info)
        {
            loadingUI = LoadingUI.MakeLoadingUI();
        }

        public override void OnOpening(TaskTransitionInfo info)
        {
            loadingUI.FadeIn(() =>
            {
                OpeningEnd();
            });
        }

        public override void OnSwitched(TaskTransitionInfo info)
        {
            // With nothing queued, a switch leaves the current load and the sleep setting as they
            // are.
            if (nextTask == null)
            {
                return;
            }

            //スリープモードへの移行を禁止
            Util.NeverSleep( true );

            //invokeHandler は GC しないよう事前に保持しておく
            loadingTask     = nextTask;
            // Cleared so that a later switch without a new SetCurrentTo does not start the same
            // task again.
            nextTask        = null;
            // Each new load starts the bar from zero; without this reset, the maximum from the
            // previous load would hold the bar full.
            maxProgressValue     = 0f;

            // The loaded task becomes current only after the asset unload finishes, and the
            // progress function is attached only then, so the bar never polls a task that has not
            // started.
            frameCoroutine.Start(
                UnloadUnusedAssetsCoroutine(() =>
                {
                    loadingTask.SetCurrent(info.param);
                    loadingUI.SetProgressUpdateFunction(ProgressUpdateFunction);
                    loadingUI.ShowItems();
                })
            );
       }

        public override void OnDeactive(TaskTransitionInfo info)
        {
            // Undoes the NeverSleep(true) from OnSwitched; it runs on deactivation even if
            // OnSwitched returned early.
            Util.NeverSleep( false );
        }

        public override void OnClosing(TaskTransitionInfo info)
        {
            // Chains three steps: items tween out, then the panel fades, then ClosingEnd, so the
            // node closes only once the UI is fully hidden.
            loadingUI.Hidetems(() =>
                {
                    loadingUI.FadeOut(
                        () =>
                        {
                            ClosingEnd();
                        }
                    );
                });
        }

        public override void OnExit(TaskTransitionInfo info)
        {
            // After this, ProgressUpdateFunction returns the last maximum instead of touching the
            // finished task.
            loadingTask = null;
            GameObject.Destroy(loadingUI.gameObject);
        }

        /// <summary>
        /// Polls the AsyncOperation once per frame and calls end only after it reports done; end
        /// may be null.
        /// </summary>
        IEnumerator UnloadUnusedAssetsCoroutine(Action end)
        {
            var c = Resources.UnloadUnusedAssets();
            while (!c.isDone)
                yield return 0;

            if (end != null) end();
        }

        float ProgressUpdateFunction()
        {
            if (loadingTask == null) { return maxProgressValue; }
            // Example: with max 0.5 and a reading of 1.2, the clamp gives 1.0 and the max becomes
            // 1.0; a later reading of 0.7 still returns 1.0.
            maxProgressValue = Mathf.Max(maxProgressValue, Util.Clamp(loadingTask.loadProgress, 0.0f, 1.0f));
            return maxProgressValue;            
        }
    }
}
