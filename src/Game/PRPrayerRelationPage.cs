/*
 * Root of the prayer relation page. It finds the PRWorkPageList below it and, three frames of a
 * WaitTimerFrame later, reports the stage scene load as finished unless the page test is running.
 */
using UnityEngine;

namespace Game
{
    public class PRPrayerRelationPage : MonoBehaviour
    {
        private Prirerex.WaitTimerFrame waitTimerFrame;

        private void Awake()
        {
            //下までにある PRWorkPageList を取得しておく
            workPageList = Prirerex.Util.GetCompontInChildren<PRWorkPageList>(gameObject, true);

            waitTimerFrame = new Prirerex.WaitTimerFrame();
            waitTimerFrame.Start(3, _n =>
            {
                if (!Test.PRPrayerRelationPageTest.nowTest)
                {
                    AssetResourceSceneLoader.InvokeStageSceneLoadEnd(gameObject);
                }
            });
        }

        private void OnDestroy()
        {
            if (waitTimerFrame != null)
            {
                // The timer is cleared and the reference dropped so its pending callback is not
                // left tied to a destroyed page.
                waitTimerFrame.Clear();
                waitTimerFrame = null;
            }
        }

        /// <summary>下までにある PRWorkPageList</summary>
        public PRWorkPageList workPageList {
            get;
            private set;
        }
    }
}
