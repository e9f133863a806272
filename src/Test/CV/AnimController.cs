/*
 * Plays figure animations picked in the shared SelectAnimMenu. Start subscribes OnAnimSelect to
 * the menu, and CollectFigureAnim sets the target figure and fills the menu from it. Each
 * selection replaces whatever JobLinear holds with a single JobFigureAnim for the chosen state.
 * End unsubscribes and clears the job, the target and the menu, so Start and End must be called in
 * pairs to avoid a double subscription.
 */
using UnityEngine;
using ValriNex;
using Prirerex;

namespace Test.CV
{
    public class AnimController
    {
        JobLinear jobLinear;
        ValriNex.Figure targetFigure;

        public AnimController()
        {
            jobLinear = new JobLinear();
        }

        public void Start()
        {
            CVUtil.cv.selectAnimMenu.onSelect += OnAnimSelect;
        }

        /// <summary>
        /// ゲームで使われるアニメーションを取得
        /// </summary>
        public void CollectFigureAnim(ValriNex.Figure figure)
        {
            jobLinear.Clear();
            
            targetFigure = figure;
            CVUtil.cv.selectAnimMenu.CollectFigureAnim(targetFigure);
        }

        public void End()
        {
            CVUtil.cv.selectAnimMenu.onSelect -= OnAnimSelect;
            jobLinear.Clear();
            targetFigure = null;
            CVUtil.cv.selectAnimMenu.Clear();
        }

        void OnAnimSelect()
        {
            // Selections made before CollectFigureAnim, or after End, play nothing.
            if (targetFigure == null)
            {
                return;
            }

            PlayFigureAnim(CVUtil.cv.selectAnimMenu.selectFighterAnimState);
        }

        void PlayFigureAnim(string statename)
        {
            var job = new JobFigureAnim(targetFigure, statename);
            
            jobLinear.Clear();
            jobLinear.Add(job);
            jobLinear.endCallback = () =>
            {
            };
            jobLinear.Start();
        }
    }
}
