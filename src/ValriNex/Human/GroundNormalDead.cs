/*
 * Death from running out of HP. It stops the GroundAttitude from switching away, signals
 * InvokeDeadStart and plays Down, then signals InvokeDeadEnd. It has no exit of its own. Leaving
 * clears the jobs and turns the attitude's transition check back on.
 */
using Prirerex;

namespace ValriNex.Human
{
    /// <summary>
    /// 通常死亡状態(HP0)
    /// </summary>
    public class GroundNormalDead : DeadState
    {
        JobLinear jobLinear;

        #region states

        public GroundNormalDead(ParamAccessor param)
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
            jobLinear.Add(new JobFigureAnim(a.controller.figure, "Down"));
            // Runs only after the Down animation completes.
            jobLinear.Add(new JobAction(() => {
                //Controllerに死亡を伝える
                a.controller.InvokeDeadEnd();
            }));

            jobLinear.Start();
        }

        public override void OnDeactive(StateTransitionInfo info)
        {
            jobLinear.Clear();

            // Undoes the transitionCheck change made in OnActive.
            FindParent<GroundAttitude>(true).transitionCheck = true;
        }

        #endregion
    }
}
