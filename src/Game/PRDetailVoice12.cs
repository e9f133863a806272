/*
 * Voice 1 and 2 view. Two scroll views each hold a label with a voice's text, read from the asset
 * holder at the prayer info's voice1 and voice2 asset paths. Each label also carries a button, and
 * tapping it plays the matching audio clip. SetParam stores the holder and the prayer info for
 * those taps, fills the labels and returns both views to their start. OnDestroy clears the wait
 * timer that the reset uses.
 */
using System.Text;
using UnityEngine;
using Prirerex;

namespace Game
{
    /// <summary>
    /// ボイス１・２画面
    /// </summary>
    public class PRDetailVoice12 : MonoBehaviour
    {
        //============================================================
        // プライベートフィールド
        //============================================================
        // ボイス１・２のテキスト
        UILabelKinsokuText labelText1;
        UILabelKinsokuText labelText2;
        // ボイス１・２のスクロールビュー
        UIScrollView scrollView1;
        UIScrollView scrollView2;
        // アセットホルダー
        AssetHolder assetHolder;
        // 祈り人情報
        PRPrayerInfo prayerInfo;
        // 待ちタイマー
        WaitTimerFrame waitTimerFrame;

        // MonoBehaviour
        void Awake()
        {
            waitTimerFrame = new WaitTimerFrame();
            scrollView1 = Util.FindAndGetComponent<UIScrollView>(gameObject, "area1/panel1", true);
            scrollView2 = Util.FindAndGetComponent<UIScrollView>(gameObject, "area2/panel2", true);
            labelText1 = Util.FindAndGetComponent<UILabelKinsokuText>(gameObject, "area1/panel1/label_text", true);
            labelText2 = Util.FindAndGetComponent<UILabelKinsokuText>(gameObject, "area2/panel2/label_text", true);
            // The buttons sit on the label objects themselves, so tapping a voice's text plays
            // that voice.
            var button1 = Util.GetComponent<UIButton>(labelText1.gameObject,true);
            var button2 = Util.GetComponent<UIButton>(labelText2.gameObject, true);
            EventDelegate.Set(button1.onClick, OnClickVoice1);
            EventDelegate.Set(button2.onClick, OnClickVoice2);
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
        public void SetParam(AssetHolder holder, PRPrayerInfo prayerinfo)
        {
            assetHolder = holder;
            prayerInfo = prayerinfo;
            labelText1.text = holder.GetString(prayerinfo.voice1AssetPath);
            labelText2.text = holder.GetString(prayerinfo.voice2AssetPath);

            ScrollViewResetPosition(scrollView1);
            ScrollViewResetPosition(scrollView2);
        }

        //============================================================
        // プライベートメソッド
        //============================================================
        void ScrollViewResetPosition(UIScrollView scrollview)
        {
            // Momentum and spring are cleared before ResetPosition so the view stays where it is
            // put. The scrollbars are refreshed now and again when the shared wait timer fires
            // with a count of 3.
            scrollview.currentMomentum = Vector3.zero;
            scrollview.DisableSpring();
            scrollview.ResetPosition();
            scrollview.UpdateScrollbars(true);
            waitTimerFrame.Start(3, (_n) =>
            {
                scrollview.UpdateScrollbars(true);
            });
        }

        //============================================================
        // コールバック
        //============================================================
        void OnClickVoice1()
        {
            // Taps before SetParam are ignored, because no holder or prayer info has been stored.
            if (assetHolder == null)
            {
                return;
            }
            string path = prayerInfo.voice1AssetPath;
            AudioClip clip = assetHolder.GetAudioClip(path);
            // A clip that is already playing is left alone, so repeated taps do not restart it.
            // Otherwise all playing voices are stopped first, so the new voice does not overlap an
            // earlier one.
            if(!SoundUtil.IsPlayingAudioClip(clip))
            {
                SoundUtil.StopVoiceAll();
                SoundUtil.PlayVoice(clip, 0.0f);
            }
        }
        void OnClickVoice2()
        {
            if (assetHolder == null)
            {
                return;
            }
            string path = prayerInfo.voice2AssetPath;
            AudioClip clip = assetHolder.GetAudioClip(path);
            if (!SoundUtil.IsPlayingAudioClip(clip))
            {
                SoundUtil.StopVoiceAll();
                SoundUtil.PlayVoice(clip, 0.0f);
            }
        }
    }
}
