/*
 * Adds debug buttons for the countdown dialog. "remain 10" restarts a shared 10-second test timer
 * and shows a new dialog that hides and destroys itself through the callback given to Show.
 * "Pause/Resume" toggles that timer's pause.
 */
using ValriNex;
using UnityEngine;

namespace Test.Hud
{
    public class CountDownDialogTest : TestCmp<HudTest>
    {
        public override void MainStart()
        {
            m.debugGUI.AddLabel("カウントダウンダイアログ");

            var testTime = new HudTestLogicRemainTime();

            m.debugGUI.AddButton("remain 10", () =>
            {
                testTime.Start(10);
                var d = HudCountDownDialog.MakeDialog();
                d.Show(m.hudRoot.dialogParent, m.soundMaker, testTime,()=> {
                    d.HideAndDestroy();
                });
            });

            m.debugGUI.AddButton("Pause/Resume", () =>
            {
                testTime.isPause = !testTime.isPause;
            });
        }
    }
}
