/*
 * Dialog for unlocking an episode with memory pieces. Show takes the episode and the player's
 * piece counts keyed by memory_piece_type. It fills the condition panel, the top item and the
 * episode info, then picks the buttons: an OK button when the episode cannot be released,
 * otherwise Unlock and Back. Unlock raises onRelease when the player has enough pieces or the
 * episode has a positive release_dokuro_gold; otherwise it shows a message box. OK and Back close
 * the dialog and run the end callback once, and Back raises onCancel first.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Prirerex;

namespace Game
{
    /// <summary>
    /// キオク解放メニュー画面
    /// </summary>
    [RequireComponent(typeof(Dialog))]
    public class PRPrayerEpisodeUnlockDialog : MonoBehaviour
    {
        //============================================================
        // スキンのGameObject
        //============================================================
        EpisodeUnlockTopItem topItem;
        PREpisodeUnlockTerm unlockTerm;
        EpisodeUnlockEpisode unlockEpisode;

        // ダイアログ
        Dialog dialog;
        // OKボタン
        UIButton buttonOK;
        // アンロックボタン
        UIButton buttonUnlock;
        // リターンボタン
        UIButton buttonBack;

        // 終了時に呼び出されるデリゲート
        Action endAction;
        // エピソード情報
        SkitEpisodeInfo episodeInfo;
        // 所持しているmemory_pieceの数
        System.Collections.Generic.Dictionary<int, int> memoryPiece;
        // メッセージダイアログ
        MessageDialog messageDialog;
        // Unlock
        public event Action<SkitEpisodeInfo> onRelease;
        public event Action<SkitEpisodeInfo> onCancel;

        //============================================================
        // MonoBehaviour
        //============================================================
        void Awake()
        {
            unlockTerm = Util.FindAndGetComponent<PREpisodeUnlockTerm>(gameObject, "Term", true);
            topItem = Util.FindAndGetComponent<EpisodeUnlockTopItem>(gameObject, "TopItem", true);
            unlockEpisode = Util.FindAndGetComponent<EpisodeUnlockEpisode>(gameObject, "Episode", true);
            dialog = Util.GetComponent<Dialog>(gameObject, true);
            buttonOK = Util.FindAndGetComponent<UIButton>(gameObject, "btn_ok", true);
            buttonUnlock = Util.FindAndGetComponent<UIButton>(gameObject, "btn_unlock", true);
            buttonBack = Util.FindAndGetComponent<UIButton>(gameObject, "btn_back", true);

            EventDelegate.Set(buttonOK.onClick, OnButtonOK);
            EventDelegate.Set(buttonUnlock.onClick, OnButtonUnlock);
            EventDelegate.Set(buttonBack.onClick, OnButtonBack);
        }

        //============================================================
        // パブリックメソッド
        //============================================================
        /// <summary>
        /// 表示
        /// </summary>
        public void Show(DialogParent dialogparent, SkitEpisodeInfo episode, Dictionary<int,int> memorypiece, Action end)
        {
            // The end callback is kept until OK or Back runs it. HideAndDestroy clears it without
            // running it.
            endAction = end;

            // 現在のエピソード情報
            episodeInfo = episode;
            // 所持しているkioku_pieceの個数
            memoryPiece = memorypiece;

            // ライヤー設定
            Util.SetLayerRecursive(gameObject, dialogparent.gameObject.layer);

            //==============================
            // 表示設定
            //==============================
            // 解放条件
            unlockTerm.UpdateInfo(episode, HasMemoryPiece());
            // 上部のアイテム表示
            topItem.UpdateTopKiokuIcon(episode, memorypiece);
            // エピソードの情報
            unlockEpisode.UpdateInfo(episode);
            // ボタンの設定
            // 解放条件を满たしていない場合はOKボタン
            buttonOK.gameObject.SetActive(!episode.isReleasable);
            // 戻る・解放ボタン
            buttonUnlock.gameObject.SetActive(episode.isReleasable);
            // The OK button and the Unlock/Back pair are never shown together, because one follows
            // isReleasable and the other its negation. Unlock is then disabled if the player lacks
            // enough pieces.
            buttonBack.gameObject.SetActive(episode.isReleasable);
            // 解放ボタンは所持しているアイテムがなければ解放できない
            buttonUnlock.isEnabled = HasMemoryPiece();
            // ダイアログ表示
            dialog.Show(dialogparent);
        }

        /// <summary>
        /// 非表示
        /// </summary>
        public void HideAndDestroy()
        {
            // Any open message box is closed first so it does not stay on screen after this dialog
            // is destroyed.
            HideMessageDialog();
            dialog.HideAndDestroy();
            endAction = null;
        }

        //============================================================
        // プライベートメソッド
        //============================================================
        /// <summary>
        /// OKボタンが押されてた
        /// </summary>
        void OnButtonOK()
        {
            HideMessageDialog();
            dialog.HideAndDestroy();
            InvokeEndAction();
        }
        /// <summary>
        /// 契りを交わすボタンが押された
        /// </summary>
        void OnButtonUnlock()
        {
            // Release goes ahead with enough pieces or when release_dokuro_gold is above 0. This
            // method does not close the dialog in either case.
            if (HasMemoryPiece() || episodeInfo.master.release_dokuro_gold > 0)
            {
                // 解放可能ならアンロック
                if (onRelease != null)
                {
                    onRelease(episodeInfo);
                }
            }
            else
            {
                // Any earlier message box is closed before a new one is made, so messageDialog
                // holds at most one.
                HideMessageDialog();
                messageDialog = MessageDialog.MakeDialog();
                messageDialog.buttonStyle = MessageDialog.Style.OK;
                messageDialog.text = "解放に必要なキオクが足りません。\nこのエピソードはキオクでのみ解放できます。";
                messageDialog.Show(dialog.dialogParent, null);
            }
        }

        /// <summary>
        /// 戻るボタンが押された
        /// </summary>
        void OnButtonBack()
        {
            if(onCancel != null)
            {
                // onCancel runs before the dialog is destroyed, and the end callback runs after
                // that.
                onCancel(episodeInfo);
            }
            dialog.HideAndDestroy();
            InvokeEndAction();
        }

        /// <summary>
        /// 終了時の通知
        /// </summary>
        void InvokeEndAction()
        {
            HideMessageDialog();
            if (endAction != null)
            {
                // endAction is copied and cleared before the call, so the callback runs at most
                // once, even if it leads back into this method or into HideAndDestroy.
                Action act = endAction;
                endAction = null;
                act();
            }
        }

        /// <summary>
        /// メッセージダイアログを非表示
        /// </summary>
        void HideMessageDialog()
        {
            if (messageDialog != null)
            {
                messageDialog.HideAndDestroy();
                messageDialog = null;
            }
        }

        /// <summary>
        /// メモリーピースを持っているか
        /// </summary>
        bool HasMemoryPiece()
        {
            int playerHas = 0;
            // TryGetValue leaves playerHas at 0 when the type is missing. Holding 4 of a type that
            // needs 5 gives false, and a needed count of 0 gives true even with no entry.
            memoryPiece.TryGetValue(episodeInfo.master.memory_piece_type, out playerHas );
            return (playerHas >= episodeInfo.master.memory_piece_num);
        }

        //============================================================
        // static関数
        //============================================================
        /// <summary>
        /// キオク解放ダイアログの作成
        /// </summary>
        public static PRPrayerEpisodeUnlockDialog MakeDialog()
        {
            // Instantiates the prefab at this resource path and returns its dialog component. Show
            // must be called next.
            GameObject dialogObject = Util.ResourceInstantiate<GameObject>("PrayerRelation/PrayerEpisodeUnlockDialog",true);
            return Util.GetComponent<PRPrayerEpisodeUnlockDialog>(dialogObject, true);
        }
    }
}
