/*
 * Shows the prayer's profile text in a single scroll view. SetParam reads the string at the prayer
 * info's profile asset path from the asset holder into the label, then returns the view to its
 * start position.
 */
using UnityEngine;
using Prirerex;

namespace Game
{
    /// <summary>
    /// プロフィール用のビュー
    /// </summary>
    public class PRDetailTabProfile : MonoBehaviour
    {
        //============================================================
        // プライベートフィールド
        //============================================================
        // テキスト
        UILabelKinsokuText kinsokuText;
        // スクロールビュー
        UIScrollView scrollView;
        // 待ちタイマー
        WaitTimerFrame waitTimerFrame;

        //============================================================
        // MonoBehaviour
        //============================================================
        // Awake
        void Awake()
        {
            waitTimerFrame = new WaitTimerFrame();
            kinsokuText = Util.FindAndGetComponent<UILabelKinsokuText>(gameObject, "label_text",true);
            scrollView = Util.FindAndGetComponent<UIScrollView>(gameObject,"panel",true);
        }

        void OnDestroy()
        {
            if(waitTimerFrame != null)
            {
                waitTimerFrame.Clear();
            }
        }

        //============================================================
        // パブリックメソッド
        //============================================================
        public void SetParam(AssetHolder holder, PRPrayerInfo prayerinfo)
        {
            // テキストをセットする
            kinsokuText.text = holder.GetString(prayerinfo.profileAssetPath);

            // スクロールビューを一番上までスクロール
            scrollView.currentMomentum = Vector3.zero;
            // Momentum is zeroed and the spring disabled before ResetPosition, so no leftover
            // scroll motion carries on after the jump.
            scrollView.DisableSpring();
            scrollView.ResetPosition();
            scrollView.UpdateScrollbars(true);
            // The scrollbars are updated right away and again when the wait timer fires with a
            // count of 3. OnDestroy clears this timer.
            waitTimerFrame.Start(3, (_n) =>
            {
                scrollView.UpdateScrollbars(true);
            });
        }
    }
}
