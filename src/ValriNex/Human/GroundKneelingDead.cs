/*
 * Death while kneeling. It stops the GroundAttitude from switching away, signals InvokeDeadStart
 * and plays DownKneeling, then signals InvokeDeadEnd. It has no exit of its own. Leaving clears
 * the jobs and turns the attitude's transition check back on.
 */
using Prirerex;

namespace ValriNex.Human
{
    /// <summary>
    /// 地上四足っ膝立ての時の死亡
    /// </summary>
    public class GroundKneelingDead : DeadState
    {
        JobLinear jobLinear;

        #region states

        public GroundKneelingDead(ParamAccessor param)
        : base(param)
        {
            jobLinear = new JobLinear();
        }

        public override void OnActive(StateTransitionInfo info)
        {
            //死亡時の判定ということで親から自身への遷移を拒否
            FindParent<GroundAttitude>(true).transitionCheck = false;

            //Controllerに死亡開始を伝える
            a.controller.InvokeDeadStart();

            //死亡モーション
            jobLinear.Add(new JobFigureAnim(a.controller.figure, "DownKneeling"));
            // Queued after the animation, so InvokeDeadEnd fires only once DownKneeling completes.
            jobLinear.Add(new JobAction(() => {
                //Controllerに死亡を伝える
                a.controller.InvokeDeadEnd();
            }));

            jobLinear.Start();
        }

        public override void OnDeactive(StateTransitionInfo info)
        {
            jobLinear.Clear();

            // Restores the check that OnActive turned off.
            FindParent<GroundAttitude>(true).transitionCheck = true;
        }

        #endregion
    }
}
