/*
 * Lists every voice of a prayer as rows of a grid scroll view. CreateAllVoiceListTable parses the
 * voice list CSV from the asset holder and keeps only the rows whose audio clip is found and is
 * longer than 0.417 seconds. SetParam clears the grid, clones the source item for each kept row,
 * labels it and hooks its tap to play that voice. It then lays out the grid and refreshes its
 * scrollbars.
 */
using UnityEngine;
using System.Collections.Generic;
using Prirerex;

namespace Game
{
    /// <summary>
    /// ボイスすべて
    /// </summary>
    public class PRDetailVoiceAll : MonoBehaviour
    {
        /// <summary>
        /// ボイスリスト
        /// </summary>
        class VoiceListRow
        {
            // ボイスID
            public int voiceID = 0;
            // タイトル
            public string title = string.Empty;
        }
        //============================================================
        // 定数
        //============================================================
        /// <summary>
        /// ボイスリストStringのアセットパス
        /// </summary>
        public const string VoiceListAssetPath = "/Archive/Table/PrayerRelation/voice_list.csv";

        //============================================================
        // プライベートフィールド
        //============================================================
        // グリッドスクロールビュー
        GridScrollView gridScrollView;
        // アセットホルダー
        AssetHolder assetHolder;
        // 祈り人情報
        PRPrayerInfo prayerInfo;
        // 待ちタイマー
        WaitTimerFrame waitTimerFrame;

        //============================================================
        // MonoBehaviour
        //============================================================
        void Awake()
        {
            waitTimerFrame = new WaitTimerFrame();
            gridScrollView = Util.FindAndGetComponent<GridScrollView>(gameObject, "panel",true);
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
        /// <summary>
        /// パラメータ設定
        /// </summary>
        public void SetParam(AssetHolder holder, PRPrayerInfo prayerinfo)
        {
            // Clearing first removes the rows of the previously shown prayer before the new ones
            // are added.
            gridScrollView.Clear();
            assetHolder = holder;
            prayerInfo = prayerinfo;
            // ボイスリスト作成
            var voicelist = CreateAllVoiceListTable(holder, prayerinfo);
            // 表示
            foreach(var row in voicelist)
            {
                // クローンを作成
                var go = gridScrollView.CloneSourceItem();
                SetVoiceItemUpdate(go, row);
                gridScrollView.AddItem(go);
            }
            // Reposition lays out the added items. The scrollbars are refreshed now and again when
            // the wait timer fires with a count of 3.
            gridScrollView.Reposition();
            gridScrollView.uiScrollView.UpdateScrollbars(true);
            waitTimerFrame.Start(3, (_n) =>
            {
                gridScrollView.uiScrollView.UpdateScrollbars(true);
            });
        }

        //============================================================
        // プライベートメソッド
        //============================================================
        /// <summary>
        /// ボイス項目の設定
        /// </summary>
        void SetVoiceItemUpdate(GameObject go, VoiceListRow row)
        {
            UILabel label = Util.FindAndGetComponent<UILabel>(go, "label_text",true);
            UIButton button = Util.GetComponent<UIButton>(go,true);
            label.text = row.title;
            // The handler captures row but reads prayerInfo and assetHolder from the fields when
            // the tap happens, and it turns the row's voiceID into an asset path. A clip that is
            // already playing is left alone; otherwise all voices are stopped before it plays.
            EventDelegate.Set(button.onClick, () =>
            {
                string path = prayerInfo.GetVoiceAssetPathFromVoiceID(row.voiceID);
                AudioClip clip = assetHolder.GetAudioClip(path);
                if (!SoundUtil.IsPlayingAudioClip(clip))
                {
                    SoundUtil.StopVoiceAll();
                    SoundUtil.PlayVoice(clip, 0.0f);
                }
            });
        }

        /// <summary>
        /// すべてボイスリストを作成する
        /// </summary>
        List<VoiceListRow> CreateAllVoiceListTable(AssetHolder holder, PRPrayerInfo info)
        {
            // リストをロードする
            string str = holder.GetString(VoiceListAssetPath);
            // A missing or empty CSV logs a warning and returns an empty list, so the grid is
            // shown with no rows.
            if (string.IsNullOrEmpty(str))
            {
                Log.Warning("ロード失敗:{0}", VoiceListAssetPath);
                return new List<VoiceListRow>();
            }
            var voicelist = GeneCSV.ToObject<VoiceListRow>(str);

            // ボイスが再生出来ない場合は表示しないようにする
            List<VoiceListRow> list = new List<VoiceListRow>();
            foreach(var row in voicelist)
            {
                var clip = holder.GetAudioClip(info.GetVoiceAssetPathFromVoiceID(row.voiceID));
                if(clip != null)
                {
                    // AudioClip.length is in seconds. Rows with a missing clip, or a clip of 0.417
                    // seconds or less, are dropped. For example, a 0.3 second clip is hidden and a
                    // 1.2 second clip is listed.
                    if(clip.length > 0.417f)
                    {
                        list.Add(row);
                    }
                }
            }
            return list;
        }
    }

}
