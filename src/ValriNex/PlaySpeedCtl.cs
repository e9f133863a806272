/*
 * Manages the play-speed menu and the time scale of the action part. Ready records Unity's
 * maximumDeltaTime and fixedDeltaTime and sets normal speed; End resets the logic time scale to 1
 * and restores both recorded values. Outside tutorials, Start enables the menu and listens for
 * speed changes, results and the countdown start. The saved speed choice is applied only when the
 * countdown begins.
 */
using UnityEngine;

namespace ValriNex
{
    public class PlaySpeedCtl : Ctl
    {

        HudPlaySpeedMenu playSpeedMenu;
        float oldMaximumDeltaTime;
        float oldFixedDeltaTime;

        //コンストラクタ
        public PlaySpeedCtl()
        {
        }

        public override void Ready()
        {
            playSpeedMenu = Context.hud.playSpeedMenu;
            //MINを押している状態で表示
            playSpeedMenu.SetButtonEnabled(false);
            playSpeedMenu.SetSpeedType(HudPlaySpeedMenu.SpeedType.None);

            //元の値を控える
            oldMaximumDeltaTime = Time.maximumDeltaTime;
            oldFixedDeltaTime = Time.fixedDeltaTime;

            SetTimeScale(1);


        }

        public override void Start()
        {
            if (Logic.status.stageInfo.isTutorial)
            {
                //チュートリアルなら、変更不可
                return;
            }

            playSpeedMenu.SetButtonEnabled(true);

            //リザルトイベント
            Logic.logicEvent.onResult += OnResult;

            //速度変更イベント
            playSpeedMenu.onChange += this.OnChange;

            Logic.logicEvent.onStartRemainTimeCountDown += this.OnStartRemainTimeCountDown;

        }

        public override void End()
        {
            //timescaleを戻しておく
            Logic.logicTime.timeScale = 1;

            Time.maximumDeltaTime = oldMaximumDeltaTime;
            Time.fixedDeltaTime = oldFixedDeltaTime;

            Logic.logicEvent.onResult -= OnResult;
            Logic.logicEvent.onStartRemainTimeCountDown -= this.OnStartRemainTimeCountDown;

            playSpeedMenu.onChange -= this.OnChange;

            playSpeedMenu = null;
        }


        //速度が変更した
        void OnChange()
        {
            //変更
            SetTimeScale(playSpeedMenu.playSpeed);

            //次回起動時に使用する
            PlayerPrefs.SetInt("action_part_play_speed"
                , (int)playSpeedMenu.GetSpeedType());
            // The speed type is written under the same key that OnStartRemainTimeCountDown reads,
            // so the choice is restored at the next countdown.
            PlayerPrefs.Save();
        }

        //リザルト
        void OnResult()
        {
            //リザルト時はボタンを消すので、通常速度にしておく
            playSpeedMenu.SetSpeedType(HudPlaySpeedMenu.SpeedType.None);
            SetTimeScale(1);
        }

        void OnStartRemainTimeCountDown()
        {
            //カウントダウンの直前に。
            HudPlaySpeedMenu.SpeedType speedType
                = (HudPlaySpeedMenu.SpeedType)PlayerPrefs.GetInt("action_part_play_speed", 1);

            // A missing key gives type 1, cast straight to the enum; the menu then supplies the
            // playSpeed value used for the time scale.
            playSpeedMenu.SetSpeedType124(speedType);

            SetTimeScale(playSpeedMenu.playSpeed);
        }

        void SetTimeScale(float timescale)
        {
            Logic.logicTime.timeScale = timescale;

            //等倍以上の場合は調整する
            if (timescale >= 1)
            {
                // Dividing keeps the cap times the speed equal to the default cap; for example, at
                // timescale 2 the per-frame cap is half the default. Speeds below 1 keep the
                // default cap.
                Time.maximumDeltaTime = DefActionSetting.maximumDeltaTime / timescale;
            }
            else
            {
                Time.maximumDeltaTime = DefActionSetting.maximumDeltaTime;
            }

            // fixedDeltaTime is reset to the default whatever the speed.
            Time.fixedDeltaTime = DefActionSetting.fixedDeltaTime;
        }

    }
}
