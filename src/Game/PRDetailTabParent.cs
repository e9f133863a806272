/*
 * Switches the prayer detail area between four tab views: episode, profile, voice and introduce.
 * Awake finds them as children. SetCurrentTab turns each tab on or off through FadeSetActive so
 * that only the matching one is shown, then passes data to that tab alone. The episode tab takes
 * the memory piece counts and the episode list, while the other three take the asset holder and
 * the prayer info. SetCurrentTabNone hides all four.
 */
using Prirerex;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// タブ
    /// </summary>
    public class PRDetailTabParent : MonoBehaviour
    {
        //============================================================
        // プライベートフィールド
        //============================================================
        // エピソード
        PRDetailTabEpisode tabEpisode;
        // プロフィール用
        PRDetailTabProfile tabProfile;
        // ボイス
        PRDetailTabVoice tabVoice;
        // 「はじめに」
        PRDetailTabIntroduce tabIntroduce;

        //============================================================
        // MonoBehaviour
        //============================================================
        // Awake
        void Awake()
        {
            tabEpisode = Util.FindAndGetComponent<PRDetailTabEpisode>(gameObject,"info_episode",true);
            tabProfile = Util.FindAndGetComponent<PRDetailTabProfile>(gameObject, "info_profile",true);
            tabVoice = Util.FindAndGetComponent<PRDetailTabVoice>(gameObject, "info_voice",true);
            tabIntroduce = Util.FindAndGetComponent<PRDetailTabIntroduce>(gameObject, "info_introduce",true);
        }

        /// <summary>
        /// すべてOFF
        /// </summary>
        public void SetCurrentTabNone()
        {
            // Hides every tab and passes no data to any of them.
            FadeSetActive.Get(tabEpisode.gameObject).SetActive(false);
            FadeSetActive.Get(tabProfile.gameObject).SetActive(false);
            FadeSetActive.Get(tabVoice.gameObject).SetActive(false);
            FadeSetActive.Get(tabIntroduce.gameObject).SetActive(false);
        }

        //============================================================
        // パブリックメソッド
        //============================================================
        /// <summary>
        /// 現在のタブを表示
        /// </summary>
        public void SetCurrentTab(
            AssetHolder holder,
            PRDetailTabType tabtype,
            PRPrayerInfo prayerinfo,
            System.Collections.Generic.Dictionary<int, int> memorypiece,
            System.Collections.Generic.List<SkitEpisodeInfo> skitepisodelist
            )
        {
            // Each flag is true for only one tab type, so at most one tab is active afterwards. A
            // tab type outside these four leaves all of them off and none receives data.
            FadeSetActive.Get(tabEpisode.gameObject).SetActive(tabtype == PRDetailTabType.Episode);
            FadeSetActive.Get(tabProfile.gameObject).SetActive(tabtype == PRDetailTabType.Profile);
            FadeSetActive.Get(tabVoice.gameObject).SetActive(tabtype == PRDetailTabType.Voice);
            FadeSetActive.Get(tabIntroduce.gameObject).SetActive(tabtype == PRDetailTabType.Introduce);

            // パラメータの設定
            if (tabtype == PRDetailTabType.Episode)
            {
                // Data is set after the visibility switch and only for the shown tab, so hidden
                // tabs keep whatever they were last given. memorypiece maps memory_piece_type to
                // the count held.
                tabEpisode.SetParam(prayerinfo, memorypiece, skitepisodelist);
            }
            else if (tabtype == PRDetailTabType.Profile)
            {
                tabProfile.SetParam(holder, prayerinfo);
            }
            else if (tabtype == PRDetailTabType.Voice)
            {
                tabVoice.SetParam(holder, prayerinfo);
            }
            else if (tabtype == PRDetailTabType.Introduce)
            {
                tabIntroduce.SetParam(holder, prayerinfo);
            }
        }
    }
}
