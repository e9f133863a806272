/*
 * Voice tab that switches between two child views, one showing voices 1 and 2 and one listing all
 * voices. SetParam keeps the asset holder and the prayer info and applies the current mode again.
 * The two buttons call UpdateMode, which records the mode, disables the button of the mode already
 * shown, shows the matching view and passes the stored data to it.
 */
using UnityEngine;
using Prirerex;

namespace Game
{
    /// <summary>
    /// ボイスタブ
    /// </summary>
    public class PRDetailTabVoice:MonoBehaviour
    {
        //============================================================
        // 列挙型
        //============================================================
        /// <summary>
        /// 表示モード
        /// </summary>
        enum ShowMode
        {
            Voice12,    // ボイス１・２
            VoiceAll,   // ボイス全て
        };
        //============================================================
        // プライベートフィールド
        //============================================================
        // 祈り人情報
        PRPrayerInfo prayerInfo;
        // アセットホルダー
        AssetHolder assetHolder;
        // ボイス１・２画面
        PRDetailVoice12 detailVoice12;
        // ボイス全て 画面
        PRDetailVoiceAll detailVoiceAll;
        // ボタン ボイス１・２
        UIButton btnVoice12;
        // ボタン ボイス全て
        UIButton btnVoiceAll;
        // 現在の表示モード
        ShowMode showMode;

        //============================================================
        // MonoBehaviour
        //============================================================
        void Awake()
        {
            detailVoice12 = Util.FindAndGetComponent<PRDetailVoice12>(gameObject,"voice_12",true);
            detailVoiceAll = Util.FindAndGetComponent<PRDetailVoiceAll>(gameObject,"voice_all",true);
            btnVoice12 = Util.FindAndGetComponent<UIButton>(gameObject, "btn_voice12", true);
            btnVoiceAll = Util.FindAndGetComponent<UIButton>(gameObject, "btn_voice_all", true);
            EventDelegate.Set(btnVoice12.onClick, OnClickVoice12);
            EventDelegate.Set(btnVoiceAll.onClick, OnClickVoiceAll);
        }

        //============================================================
        // パブリックメソッド
        //============================================================
        /// <summary>
        /// パラメータ設定
        /// </summary>
        public void SetParam(AssetHolder holder, PRPrayerInfo prayerinfo)
        {
            assetHolder = holder;
            prayerInfo = prayerinfo;
            // showMode defaults to Voice12, the first enum member, so the first call shows the
            // voice 1 and 2 view. Later calls keep whichever mode was picked last.
            UpdateMode(showMode);
        }

        //============================================================
        // プライベートメソッド
        //============================================================
        /// <summary>
        /// モードを入れ替える
        /// </summary>
        void UpdateMode(ShowMode mode)
        {
            showMode = mode;
            // Each button is disabled while its own mode is showing, so only the button that leads
            // to the other view can be pressed.
            btnVoice12.isEnabled = (mode != ShowMode.Voice12);
            btnVoiceAll.isEnabled = (mode != ShowMode.VoiceAll);
          // Only the view for the current mode receives SetParam, so the hidden view is filled
          // when the mode switches to it.
          FadeSetActive.Get(detailVoice12.gameObject).SetActive(mode == ShowMode.Voice12);
          FadeSetActive.Get(detailVoiceAll.gameObject).SetActive(mode == ShowMode.VoiceAll);
            if (mode == ShowMode.Voice12)
            {
                // ボイス１・２セットアップ
                detailVoice12.SetParam(assetHolder, prayerInfo);
            }
            else
            {
                // ボイス全て セットアップ
                detailVoiceAll.SetParam(assetHolder, prayerInfo);
            }
        }

        //============================================================
        // コールバック
        //============================================================
        void OnClickVoice12()
        {
            // Clicks before the first SetParam are ignored, because no asset holder or prayer info
            // has been stored yet to pass on.
            if (assetHolder == null)
            {
                return;
            }
            UpdateMode(ShowMode.Voice12);
        }
        void OnClickVoiceAll()
        {
            if (assetHolder == null)
            {
                return;
            }
            UpdateMode(ShowMode.VoiceAll);
        }
    }
}
