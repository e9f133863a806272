/*
 * Sizes an NGUI widget under the page to the page's measured content bounds plus one panel clip
 * size, converted into the page's unscaled units. This gives the scroll view room to reach every
 * edge at any zoom. Awake shrinks the widget, Start measures the bounds after BoundsWaitFrame
 * frames, and ResizePadding then runs again whenever PRPageFG changes its scale.
 */
using UnityEngine;

namespace Game
{
    /// <summary>
    /// 祈り人相関がズームしたとき用のスクロール領域を取得しておくもの
    /// PageFGの子に置いとく
    /// </summary>
    public class PRPageFGPadding : MonoBehaviour
    {
        /// <summary>一度作って反映されるまで待つフレーム数</summary>
        public const int BoundsWaitFrame = 10;

        private UIWidget mUIWidget;

        private PRPageFG mPageFG;
        
        //マスの範囲を計算する用、これを残して画像の大きさにして表示倍率を掛けて計算する
        private Bounds originalBounds;

        private Prirerex.WaitTimerFrame waitTimer;

        private UIPanel mPanel;

        void Awake()
        {
            waitTimer = new Prirerex.WaitTimerFrame();

            // Starting at the origin with a 1 by 1 size keeps this widget's own share of the
            // bounds measured in Start negligible.
            transform.localPosition = Vector3.zero;
            uiWidget.width = 1;
            uiWidget.height = 1;
        }
        
        private void OnDestroy()
        {
            if (waitTimer != null)
            {
                waitTimer.Clear();
            }
        }

        private void Start()
        {
            Prirerex.Log.Assert(true);
            /**
            最初に初期化に時間がかかるらしく、親の表示に使っている画像が読み込まれた後だと範囲が変わってしまうので、
            複数フレーム待ってから範囲を計算して、その後はその大きさを利用して範囲計算する
            */
            waitTimer.Start(BoundsWaitFrame, (_n) =>
                {
                    // The bounds are measured once, relative to the page transform, so they stay
                    // in unscaled page units and need no re-measuring on zoom.
                    originalBounds = NGUIMath.CalculateRelativeWidgetBounds(pageFG.transform);
                    ResizePadding();
                }
            );
        }
        
        private UIWidget uiWidget {
            get {
                if (mUIWidget == null)
                {
                    mUIWidget = Prirerex.Util.GetComponent<UIWidget>(gameObject, false);
                }
                return mUIWidget;
            }
        }

        private PRPageFG pageFG {
            get {
                if (mPageFG == null)
                {
                    mPageFG = Prirerex.Util.GetComponentInParent<PRPageFG>(gameObject, false);
                }
                return mPageFG;
            }
        }

        private UIPanel panel {
            get {
                if (mPanel == null)
                {
                    mPanel = Prirerex.Util.GetComponentInParent<UIPanel>(gameObject, false);
                }
                return mPanel;
            }
        }

        /// <summary>
        /// 現在のページの倍率にあわせて大きさを変更する
        /// </summary>
        public void ResizePadding()
        {
            //これがnullになるのは管理情報がずれていった時のみ
            if (uiWidget == null || panel == null || pageFG == null || originalBounds.size.magnitude < 1f)
            {
                // This also returns early until Start has measured the bounds, because
                // originalBounds has zero size before then.
                return;
            }
            Vector2 paddingsize;
            paddingsize.x = panel.finalClipRegion.z;
            paddingsize.y = panel.finalClipRegion.w;
            //スクロールの領域を計算するので、ページの倍率で逆に戻してやる
            paddingsize.x /= pageFG.transform.localScale.x;
            paddingsize.y /= pageFG.transform.localScale.y;
            
            Vector2 size = (Vector2)originalBounds.size + paddingsize;
            transform.localPosition = originalBounds.center;
            // The int cast truncates any fraction.
            uiWidget.width = (int)size.x;
            uiWidget.height = (int)size.y;
        }
    }
}
