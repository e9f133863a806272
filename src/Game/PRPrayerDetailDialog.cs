/*
 * Dialog that shows a prayer's details, with a list of prayers to move between. Show puts the
 * dialog on the parent's layer and hands the array and starting index to the parameter panel and
 * the current prayer to the prayer view. It then sets the background from the first prayer's group
 * and opens the dialog. When the parameter panel reports a selection, the prayer view follows. The
 * back button runs the end callback and then removes the dialog. Requests passed to
 * OnPlaySkitEpisode and OnUnlockSkitEpisode are relayed to onPlay and onRelease.
 */
using System;
using UnityEngine;
using Prirerex;

namespace Game
{
    /// <summary>
    /// 祈り人詳細ダイアログ
    /// </summary>
    [RequireComponent(typeof(Dialog))]
    public class PRPrayerDetailDialog : MonoBehaviour
    {
        //============================================================
        // イベント
        //============================================================
        /// <summary>
        /// 再生ボタンが押された時
        /// </summary>
        public Action<SkitEpisodeInfo> onPlay;
        /// <summary>
        /// 契りを交わすを選択したら通知される
        /// </summary>
        public Action<SkitEpisodeInfo> onRelease;

        //============================================================
        // プライベートフィールド
        //============================================================
        // ダイアログ
        Dialog dialog;
        // 祈り人情報リスト
        PRPrayerInfo[] prayerInfos;
        // 祈り人詳細パラメータ
        PRDetailParam detailParam;
        // 祈り人詳細
        PRDetailPrayer detailPrayer;
        // 終了時に呼び出されるデリゲート
        Action endAction;
        // チュートリアル中のblockCollider
        GameObject blockColliderTutorial;

        //============================================================
        // MonoBehaviour
        //============================================================
        void Awake()
        {
            dialog = Util.GetComponent<Dialog>(gameObject, true);
            detailParam = Util.FindAndGetComponent<PRDetailParam>(gameObject, "param", true);
            // Subscribing here keeps the prayer view matched to the prayer chosen in the parameter
            // panel for as long as the dialog exists.
            detailParam.onSelectPrayer += OnSelectPrayer;
            detailPrayer = Util.FindAndGetComponent<PRDetailPrayer>(gameObject, "prayer", true);
            blockColliderTutorial = Util.Find(gameObject, "block_collider_tutorial", true);
            // The tutorial blocker starts hidden. Only SetActiveBlockColliderTutorial turns it on.
            blockColliderTutorial.SetActive(false);

            // もどるボタン
            var button = Util.FindAndGetComponent<UIButton>(gameObject, "btn/btn_return",true);
            EventDelegate.Set(button.onClick, OnClickBackButton);
        }

        //============================================================
        // パブリックメソッド
        //============================================================
        /// <summary>
        /// 表示
        /// </summary>
        public void Show(DialogParent dialogparent, PRPrayerInfo[] prayerinfos, int current, Action endaction)
        {
            // A null or empty array is rejected at the start because the background is read from
            // index 0. current is used as given to index the array.
            Log.Assert(prayerinfos != null);
            Log.Assert(prayerinfos.Length > 0);
            // Every child is moved to the parent's layer, so the dialog sits on the same layer as
            // the parent it is shown in.
            Util.SetLayerRecursive(gameObject, dialogparent.gameObject.layer);

            endAction = endaction;
            prayerInfos = prayerinfos;

            // 祈り人手詳細
            detailPrayer.Show(prayerinfos[current]);
            // パラメータ詳細
            detailParam.Initialize(prayerinfos, current);

            // 背景とグループの設定
            SetPrayerBGAndGroup();
            // 表示
            dialog.Show(dialogparent);
        }

        /// <summary>
        /// key:memory_piece_type value:memory_piece_num
        /// </summary>
        public void UpdateSkitInfo(System.Collections.Generic.Dictionary<int, int> memorypiece, System.Collections.Generic.List<SkitEpisodeInfo> skitepisodes)
        {
            // Counts are keyed by memory_piece_type. Both arguments go straight to the parameter
            // panel.
            detailParam.UpdateSkitInfo(memorypiece,skitepisodes);
        }
        /// <summary>
        /// 非表示
        /// </summary>
        public void HideAndDestroy()
        {
            // Drops all callbacks without running endAction, so closing from code does not report
            // an end. Voices are stopped so none keep playing after the dialog is gone.
            endAction = null;
            onPlay = null;
            onRelease = null;
            SoundUtil.StopVoiceAll();
            dialog.HideAndDestroy();
        }

        /// <summary>
        /// 現在の祈り人情報
        /// </summary>
        public PRPrayerInfo currentPrayerInfo
        {
            // This is the prayer the parameter panel last selected, which can differ from the
            // index passed to Show.
            get{ return detailParam.currentPrayerInfo; }
        }

        /// <summary>
        /// チュートリアル中のblockColliderの表示非表示
        /// </summary>
        public void SetActiveBlockColliderTutorial(bool flg)
        {
            blockColliderTutorial.SetActive(flg);
        }

        //============================================================
        // プライベートメソッド
        //============================================================
        // 背景とグループの設定
        void SetPrayerBGAndGroup()
        {
            GameObject parts = Util.Find(gameObject, "parts", true);
            // nationmarkの色
            GameObject prayerBG = Util.Find(parts, "prayerbg", true);
            UISprite nationMarkSpirite = Util.FindAndGetComponent<UISprite>(prayerBG, "prayerbg/mark", true);
            // The sprite name is the prefix plus the group number, so group 2 gives
            // home_collection_nationmark2. The first prayer in the array decides it, not the
            // current one.
            nationMarkSpirite.spriteName = "home_collection_nationmark" + prayerInfos[0].master.prayer_group;
            // 国の背景
            UITexture bgnation = Util.FindAndGetComponent<UITexture>(parts, "bg_nation", true);

            // The texture path is the fixed prefix plus the first prayer's prayerGroupSpecial
            // value, loaded through Util.ResourceLoad.
            Texture2D texture = Util.ResourceLoad<Texture2D>("bg_nation/bg_nation" + prayerInfos[0].prayerGroupSpecial, true);
            bgnation.mainTexture = texture;
        }

        //============================================================
        // コールバック
        //============================================================
        /// <summary>
        /// 祈り人が選択された
        /// </summary>
        void OnSelectPrayer(PRPrayerInfo info)
        {
            detailPrayer.Show(info);
        }

        /// <summary>
        /// もどるボタンが押された
        /// </summary>
        void OnClickBackButton()
        {
            // コールバック呼び出し
            if (endAction != null)
                endAction();
            // The end callback runs before the callbacks are cleared and the dialog is destroyed.
            // When the controller is the caller, its callback runs Clear, which also calls
            // HideAndDestroy on this dialog.
            endAction = null;
            onPlay = null;
            onRelease = null;
            SoundUtil.StopVoiceAll();
            // 自分自身を削除する
            dialog.HideAndDestroy();
        }

        // 再生ボタンが押された通知
        public void OnPlaySkitEpisode(SkitEpisodeInfo info)
        {
            // Nothing happens when no listener is set.
            if (onPlay != null)
            {
                onPlay(info);
            }
        }

        // 契りボタンが選択された
        public void OnUnlockSkitEpisode(SkitEpisodeInfo info)
        {
            if (onRelease != null)
            {
                onRelease(info);
            }
        }

        //============================================================
        // static関数
        //============================================================
        public static PRPrayerDetailDialog MakeDialog()
        {
            // Instantiates the prefab at this resource path and returns its PRPrayerDetailDialog
            // component. The dialog only appears once Show is called.
            GameObject dialogObject = Util.ResourceInstantiate<GameObject>("PrayerRelation/PrayerDetailDialog",true);
            return Util.GetComponent<PRPrayerDetailDialog>(dialogObject, true);
        }
    }
}
