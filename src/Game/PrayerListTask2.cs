/*
 * Loads the PrayerListStage2 scene additively, subscribes to its home and return actions, starts
 * its slide-in once the screen is switched, and destroys it on exit. ReadyEnd is called only after
 * the stage has loaded, so OnSwitched can use prayerStage.
 */
using Prirerex;
using UnityEngine;

namespace Game
{
    public class PrayerListTask2 : TaskNode
    {
        private PrayerListStage2 prayerStage;

        // 開始された時の処理。この時点で、シーン、リソース等の読み込みを行う。
        public override void OnReady(Prirerex.TaskTransitionInfo info)
        {
            Prirerex.Log.Info("PrayerListTask OnReady");

            // The scene loads additively, and OnSceneLoadEnd receives the stage component.
            Root.Get().SceneLoad<PrayerListStage2>(Root.SceneType.prayerlist3, OnSceneLoadEnd, Prirerex.SceneLoader.LoadType.Additive);
        }

        // シーンロード解除後、コールバック
        private void OnSceneLoadEnd(PrayerListStage2 homestage)
        {
            prayerStage = homestage;

            // Subscriptions use +=, so a stage loaded again gets its own handlers.
            prayerStage.onHome += OnHome;
            prayerStage.onReturn += OnReturn;

            // Readiness is reported only after the handlers are attached.
            ReadyEnd();
        }


        // シーン切り替え直後に実行される、カメラも切り替わりも完了した後に実行される
        public override void OnSwitched(Prirerex.TaskTransitionInfo info)
        {
            prayerStage.OnStart();
        }

        // 終了時の処理
        public override void OnExit(Prirerex.TaskTransitionInfo info)
        {
            // 色々なオブジェクトを削除する。ただし、タスクそのものは削除しない
            // 削除はGameObjectのDestroy関数を呼び出す
            GameObject.Destroy(prayerStage.gameObject);
        }

        /// <summary>
        /// ホーム画面に戻る
        /// </summary>
        private void OnHome()
        {
            // Clears any stored return target before going home.
            GameData.ResetReturnTask();

            this.GetSibling<FadeTask>(true).SetCurrentTo(this.GetSibling<HomeTask>(true), null);
        }

        private void OnReturn()
        {
            // A stored return target has priority, then a world map return, and otherwise the home
            // screen.
            Prirerex.TaskNode task = GameData.GetReturnTask(this);
            
            if (task != null)
            {
                // 「戻る」で遷移した時には戻り先を無効化しておく
                GameData.ResetReturnTask(this);
                this.GetSibling<FadeTask>(true).SetCurrentTo(task, null);
                return;
            }

            if (GameData.param.ContainsKey("worldmap_return"))
            {
                // ワールドマップへ戻る場合
                GameData.param["worldmap_return"] = "@" + GameData.param["worldmap_return"];
                this.GetSibling<FadeTask>(true).SetCurrentTo(this.GetSibling<WorldMapTask2>(true), null);
            }
            else
            {
                // ホーム画面へ
                if (GameData.param.ContainsKey("return_menu"))
                {
                    // The same "@" prefix is applied to return_menu when present.
                    GameData.param["return_menu"] = "@" + GameData.param["return_menu"];
                }
                this.GetSibling<FadeTask>(true).SetCurrentTo(this.GetSibling<HomeTask>(true), null);
            }
        }
    }
}
