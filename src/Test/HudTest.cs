/*
 * Sets up a HUD test scene and the real-time timer used by its countdown tests. HudTest.Start
 * initializes assets, logic time and sound volume, then chains asynchronous loads: action tables,
 * then SE, then character data. Only the final callback calls OnInitialized, which creates the
 * shared objects the tests read and adds one test component per inspector flag. It then runs
 * TestReady on all tests before TestStart on any. HudTestLogicRemainTime implements
 * ILogicRemainTime with an end time on Time.realtimeSinceStartup and a stored remainder while
 * paused.
 */
using ValriNex;
using Prirerex;
using System;
using UnityEngine;

namespace Test
{
    /// <summary>
    /// Each bool below is passed to the matching test's Initialize, and the public fields further
    /// down are the shared context those tests read.
    /// </summary>
    public class HudTest : MonoBehaviour
    {
	    [Header("祈り人カットインテスト")]
        public bool prayerCutinDialogTestFlg = false;

        [Header("祈り人カットインテスト(開始終了時)")]
        public bool questStartEndCutinDialogTestFlg = false;

        [Header("ボスHPテスト")]
        public bool bossHPTestFlg = false;

        [Header("スカルカウンターテスト")]
        public bool skullCounterTestFlg = false;

        [Header("祈り人吹き出しダイアログ")]
        public bool partyBalloonDialogTestFlg = false;

        [Header("目玉アニメーション")]
        public bool eyeAnimationTestFlg = false;

        [Header("祈り人説明ダイアログ表示")]
        public bool prayerDetailDialogTestFlg = false;

        [Header("戦士スロットレイアウト")]
        public bool partySlotLayoutTestFlg = false;

        [Header("死の風ダイアログ")]
        public bool deathWindDialogTestFlg = false;

        [Header("残り時間ダイアログ")]
        public bool remainTimeDialogTestFlg = false;

        [Header("カウントダウンダイアログ")]
        public bool countDownDialogTestFlg = false;

        [Header("残り時間増加ダイアログ")]
        public bool extendTimeDialogTestFlg = false;

        [Header("スキル発動ダイアログ")]
        public bool invokePrayerSkillDialog = false;

        [Header("目玉ゲージテスト")]
        public bool eyeGaugeTestFlg = false;

        [Header("パーティテスト")]
        public bool partyTestFlg = false;

        [Header("パーティアイコン表示テスト")]
        public bool partyIconTestFlg = false;

        [Header("撤退確認ダイアログ")]
        public bool retreatConfirmDialogTestFlg = false;

        [Header("レベルアップダイアログ")]
        public bool levelUpDialogTestFlg = false;

        [Header("ウルスコアテスト")]
        public bool uruScoreTestFlg = false;

        [Header("ステージ選択ダイアログテスト")]
        public bool stageSelectDialogTestFlg = false;

        [Header("時刻テスト")]
        public bool remainTimeTestFlg = false;

        [Header("プログレスバーテスト")]
        public bool progressGaugeTestFlg = false;

        [Header("進行速度変更メニュー")]
        public bool playSpeedMenuTestFlg = false;

        [Header("救出祈り人表示テスト")]
        public bool prayerDropTestFlg = false;

        [Header("敵第N波終了ダイアログ")]
        public bool enemyWaveEndDialogFlg = false;

        [Header("ゴールメンバーテスト")]
        public bool goalMemberTestFlg = false;

        [Header("戦士ステータス(ポーズ画面)ダイアログ")]
        public bool fighterStatusDialogTestFlg = false;

        [Header("チュートリアル用ダイアログ")]
        public bool tutorialDialogTestFlg = false;

        [PartyID]
        public string partyID;

        public Prirerex.WaitTimerSecond waitTimer;

        public HudRoot hudRoot;
        public HudDebugKey keyController;
        public Prirerex.DebugGUI debugGUI;

        public ActionData actionData;
        public CharacterDataMaker characterDataMaker;
        public Game.SoundMaker soundMaker;

        static Action<TestCmp<HudTest>> art = null;

        void Start()
        {
            // Forces normal time scale at scene start.
            Time.timeScale = 1;

            // まずは通常と同じ通り initialize せんといかん
            AssetResource.Initialize(AssetResourceSetting.MakeFromResourceFile("ActionPartLoadSetting"), null);

            // 論理時間のスタート
            ValriNex.Logic.logicTime.Start();

            // 音量調整を反映する
            ValriNex.SoundVolumeSetting.ApplyVolumeToSoundUtil();

            // アセットのロードメッセージ
            gameObject.AddComponent<ValriNex.AssetResourceLoadMessage>();

            // キャラデータ生成機
            this.characterDataMaker = new CharacterDataMaker();

            // サウンド生成機
            this.soundMaker = new Game.SoundMaker();

            // Each step starts only in the previous step's completion callback, so sound and
            // character data load strictly after the action tables, and OnInitialized runs only
            // once all three are done.
            ValriNex.ActionTableUtil.Initialize(() =>
            {
                // SEデータ読み込み
                this.soundMaker.ReserveAllSE();
                this.soundMaker.StartLoad(() =>
                {
                    // キャラデータの試読み込み
                    this.characterDataMaker.ReserveAllData();
                    this.characterDataMaker.StartLoad(() =>
                    {
                        OnInitialized();
                    });
                }
                );
            }
            );
        }

        /// <summary>
        /// Must not run before the load chain in Start finishes, because the tests it starts read
        /// actionData and soundMaker from this component.
        /// </summary>
        void OnInitialized()
        {
            // ここに入った時点で初期化が完了している
            actionData = new ActionData();
            // An optional child named "_Test" is switched off when present; the lookup runs twice,
            // once to test for it and once to deactivate it.
            if (Util.Find(gameObject, "_Test", false) != null)
            {
                Util.Find(gameObject, "_Test", false).SetActive(false);
            }
            this.waitTimer = new WaitTimerSecond();
            // Created before the tests are set up, because test code such as BossHPTest adds
            // labels and buttons to it.
            this.debugGUI = gameObject.AddComponent<DebugGUI>();
            // HudRoot is looked up by name under this object; tests reach it through hudRoot.
            this.hudRoot = Util.FindAndGetComponent<HudRoot>(gameObject, "HudRoot");

            // The HUD is given the same sound maker whose SE were loaded during Start.
            hudRoot.SetSoundMaker(soundMaker);

            // The order of this list is the order in which TestReady and TestStart are called.
            var testList = new System.Collections.Generic.List<TestCmp<HudTest>>();
            // AddComponentIfNotExist reuses a test component already on this object; Initialize
            // receives the flag and returns the component as a TestCmp<HudTest> so it can be
            // collected.
            testList.Add(Util.AddComponentIfNotExist<Test.Hud.PrayerCutinDialogTest>(gameObject).Initialize(prayerCutinDialogTestFlg));
            testList.Add(Util.AddComponentIfNotExist<Test.Hud.QuestStartEndDialogTest>(gameObject).Initialize(questStartEndCutinDialogTestFlg));
            testList.Add(Util.AddComponentIfNotExist<Test.Hud.BossHPTest>(gameObject).Initialize(bossHPTestFlg));
            testList.Add(Util.AddComponentIfNotExist<Test.Hud.SkullCouterTest>(gameObject).Initialize(skullCounterTestFlg));
            testList.Add(Util.AddComponentIfNotExist<Test.Hud.PrayerBalloonDialogTest>(gameObject).Initialize(partyBalloonDialogTestFlg));
            testList.Add(Util.AddComponentIfNotExist<Test.Hud.EyeAnimationTest>(gameObject).Initialize(eyeAnimationTestFlg));
            testList.Add(Util.AddComponentIfNotExist<Test.Hud.PrayerDetailDialogTest>(gameObject).Initialize(prayerDetailDialogTestFlg));
            testList.Add(Util.AddComponentIfNotExist<Test.Hud.PartySlotLayoutTest>(gameObject).Initialize(partySlotLayoutTestFlg));
            testList.Add(Util.AddComponentIfNotExist<Test.Hud.DeathWindDialogTest>(gameObject).Initialize(deathWindDialogTestFlg));
            testList.Add(Util.AddComponentIfNotExist<Test.Hud.CountDownDialogTest>(gameObject).Initialize(countDownDialogTestFlg));
            testList.Add(Util.AddComponentIfNotExist<Test.Hud.ExtendTimeDialogTest>(gameObject).Initialize(extendTimeDialogTestFlg));
            testList.Add(Util.AddComponentIfNotExist<Test.Hud.RemainTimeDialogTest>(gameObject).Initialize(remainTimeDialogTestFlg));
            testList.Add(Util.AddComponentIfNotExist<Test.Hud.InvokePrayerSkillDialogTest>(gameObject).Initialize(invokePrayerSkillDialog));
            testList.Add(Util.AddComponentIfNotExist<Test.Hud.EyeGaugeTest>(gameObject).Initialize(eyeGaugeTestFlg));
            testList.Add(Util.AddComponentIfNotExist<Test.Hud.PartyTest>(gameObject).Initialize(partyTestFlg));
            testList.Add(Util.AddComponentIfNotExist<Test.Hud.StageSelectDialogTest>(gameObject).Initialize(stageSelectDialogTestFlg));
            testList.Add(Util.AddComponentIfNotExist<Test.Hud.RemainTimeTest>(gameObject).Initialize(remainTimeTestFlg));
            testList.Add(Util.AddComponentIfNotExist<Test.Hud.ProgressGaugeTest>(gameObject).Initialize(progressGaugeTestFlg));
            testList.Add(Util.AddComponentIfNotExist<Test.Hud.UruScoreTest>(gameObject).Initialize(uruScoreTestFlg));
            testList.Add(Util.AddComponentIfNotExist<Test.Hud.RetreatConfirmDialogTest>(gameObject).Initialize(retreatConfirmDialogTestFlg));
            testList.Add(Util.AddComponentIfNotExist<Test.Hud.PartyIconTest>(gameObject).Initialize(partyIconTestFlg));
            testList.Add(Util.AddComponentIfNotExist<Test.Hud.PlaySpeedMenuTest>(gameObject).Initialize(playSpeedMenuTestFlg));
            testList.Add(Util.AddComponentIfNotExist<Test.Hud.PrayerDropTest>(gameObject).Initialize(prayerDropTestFlg));
            testList.Add(Util.AddComponentIfNotExist<Test.Hud.EnemyWaveEndDialogTest>(gameObject).Initialize(enemyWaveEndDialogFlg));
            testList.Add(Util.AddComponentIfNotExist<Test.Hud.GoalMemberTest>(gameObject).Initialize(goalMemberTestFlg));
            testList.Add(Util.AddComponentIfNotExist<Test.Hud.FighterStatusDialogTest>(gameObject).Initialize(fighterStatusDialogTestFlg));
            testList.Add(Util.AddComponentIfNotExist<Test.Hud.TutorialMessageDialogTest>(gameObject).Initialize(tutorialDialogTestFlg));

            // Two separate passes ensure that every test is readied with this HudTest before any
            // test starts.
            testList.ForEach(_t => _t.TestReady(this));
            testList.ForEach(_t => _t.TestStart());
        }
    }


    /// <summary>
    /// A countdown measured against Time.realtimeSinceStartup, so it keeps running regardless of
    /// Time.timeScale.
    /// </summary>
    public class HudTestLogicRemainTime : ValriNex.ILogicRemainTime
    {
        public int limitTime { get; private set; }
        /// <summary>
        /// The moment, in realtimeSinceStartup seconds, when the countdown reaches zero.
        /// </summary>
        private float endTime = 0f;
        private bool mIsPause = false;
        /// <summary>
        /// Seconds left at the moment of pausing; meaningful only while paused.
        /// </summary>
        private float pauseRemainSecond;

        public HudTestLogicRemainTime()
        {
        }

        /// <summary>
        /// Called at realtimeSinceStartup 100 with limit 10, endTime becomes 110. The pause flag is
        /// cleared directly rather than through isPause, so no remainder is recomputed.
        /// </summary>
        public void Start(int limit)
        {
            this.limitTime = limit;
            this.endTime = Time.realtimeSinceStartup + limit;
            this.mIsPause = false;
        }

        /// <summary>
        /// After Clear, endTime is 0, so remainTime reports 0 from then on; limitTime is kept.
        /// </summary>
        public void Clear()
        {
            endTime = 0;
            pauseRemainSecond = 0;
            mIsPause = false;
        }

        public float remainTime
        {
            get
            {
                if (isPause)
                {
                    // 進行をとめているなら保持していた値を返す
                    return pauseRemainSecond;
                }
                else
                {
                    // Clamped at zero so that an expired timer reports 0 rather than a negative
                    // value.
                    return Math.Max(0, (endTime - Time.realtimeSinceStartup));
                }
            }
        }

        public bool isPause
        {
            get { return mIsPause; }
            set
            {
                // Setting the same value again is ignored, so a second pause cannot overwrite the
                // stored remainder.
                if (value == mIsPause)
                    return;
                // Worked case: Start(10) at time 100 gives endTime 110. Pausing at 104 stores 6.
                // Resuming at 120 sets endTime to 126, so remainTime reads 5 at 121.
                if (value)
                {
                    // ポーズ時はポーズ直前の残り時間を記録しておく
                    pauseRemainSecond = Math.Max(0, (endTime - Time.realtimeSinceStartup));
                }
                else
                {
                    // ポーズ解除時には残り時間を保持したままゲーム開始するように制限時間を設定し直す
                    endTime = Time.realtimeSinceStartup + pauseRemainSecond;
                    // ポーズ時に保持していた値を消去
                    pauseRemainSecond = 0;
                }
                mIsPause = value;
            }
        }
    }

}
