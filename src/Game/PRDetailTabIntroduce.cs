/*
 * Shows two text passages, each in its own scroll view, read as strings from the asset holder at
 * the prayer info's voice1 and voice2 asset paths. Awake looks up both scroll views and their
 * labels by child path. SetParam fills the labels and then returns both views to their start
 * position. OnDestroy clears the wait timer that the reset uses.
 */
using Prirerex;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// はじめに表示
    /// </summary>
    public class PRDetailTabIntroduce : MonoBehaviour
    {
        UILabelKinsokuText labelText1;
        UILabelKinsokuText labelText2;
        // スクロールビュー
        UIScrollView scrollView1;
        UIScrollView scrollView2;
        // 待ちタイマー
        WaitTimerFrame waitTimerFrame;

        //============================================================
        // MonoBehaviour
        //============================================================
        void Awake()
        {
            waitTimerFrame = new WaitTimerFrame();
            scrollView1 = Util.FindAndGetComponent<UIScrollView>(gameObject, "area1/panel1",true);
            scrollView2 = Util.FindAndGetComponent<UIScrollView>(gameObject, "area2/panel2",true);
            labelText1 = Util.FindAndGetComponent<UILabelKinsokuText>(gameObject, "area1/panel1/label_text", true);
            labelText2 = Util.FindAndGetComponent<UILabelKinsokuText>(gameObject, "area2/panel2/label_text", true);
        }

        void OnDestroy()
        {
            if (waitTimerFrame != null)
            {
                waitTimerFrame.Clear();
            }
        }

        //============================================================
        // パブリックメソッド
        //============================================================
        // パラメータ設定
        public void SetParam(AssetHolder holder, PRPrayerInfo prayerinfo)
        {
            labelText1.text = holder.GetString(prayerinfo.voice1AssetPath);
            labelText2.text = holder.GetString(prayerinfo.voice2AssetPath);

            ScrollViewResetPosition(scrollView1);
            ScrollViewResetPosition(scrollView2);
        }

        //============================================================
        // プライベートメソッド
        //============================================================
        // 位置をリセット
        void ScrollViewResetPosition(UIScrollView scrollview)
        {
            // Momentum is zeroed and the spring disabled before ResetPosition, so no leftover drag
            // motion moves the view after it is put back.
            scrollview.currentMomentum  = Vector3.zero;
            scrollview.DisableSpring();
            scrollview.ResetPosition();
            scrollview.UpdateScrollbars(true);
            // The scrollbars are refreshed now and again when the wait timer fires with a count of
            // 3. One timer serves both scroll views.
            waitTimerFrame.Start(3, (_n) =>
            {
                scrollview.UpdateScrollbars(true);
            });
        }
    }
}
