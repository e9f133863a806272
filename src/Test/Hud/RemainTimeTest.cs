/*
 * Counts the HUD remain time down from 70. The button sets remainSecond and starts a 1-second wait
 * timer, and OnTimeTestTimer subtracts one and restarts the same timer.
 */
using ValriNex;
using Prirerex;
using Debug = Prirerex.DebugEx;

namespace Test.Hud
{
    /// <summary>
    /// 残り時間のテスト
    /// </summary>
    public class RemainTimeTest : TestCmp<HudTest>
    {
        //======================================================================
        //	The follow are Function.
        //======================================================================
        /// <summary>
        /// constructor
        /// </summary>
        public RemainTimeTest()
        {
        }

        public override void MainStart()
        {
            m.debugGUI.AddButton("RemainTimeStart", () => 
            {
                m.hudRoot.remainTime.remainSecond = 70;
                m.waitTimer.Start(1f, _n => this.OnTimeTestTimer());
            }
            );

        }

        private void OnTimeTestTimer()
        {
            m.hudRoot.remainTime.remainSecond -= 1;
            // Restarting the timer from its own callback makes it repeat each second: 70, 69, 68
            // and so on. This class has no condition that ends the chain.
            m.waitTimer.Start(1f, _n => this.OnTimeTestTimer());
        }
    }
}
