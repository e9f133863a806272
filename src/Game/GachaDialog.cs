/*
 * Runs the gacha selection dialog. Show fills cost and count labels from the user's gold and
 * tickets, then wires the 1, 5 and DC buttons. Each button goes through OnBtnOk: a prayer-capacity
 * check, a cost confirmation, and a WebAPI GachaStart request. When that request ends, StartGacha
 * takes the GachaTask from the task root, fills it from the stored start data, attaches
 * OnGachaEndReport and OnGachaResultEnd, and moves to it through LoadingTask. A Retry on the
 * result screen creates a new GachaDialog marked by SetGachaAction, so its start and close report
 * back through _endaction. SetContinue starts the redirect path, which reloads user data and uses
 * the quest prayer candidate response instead.
 */
using System;
using System.Collections.Generic;
using Prirerex;
using UnityEngine;
using ValriNex;

namespace Game {
    /// <summary>
    /// Awake fetches the Dialog on the same object, and Show, Exit and OnBtnReturn drive it, so the
    /// attribute keeps that component present.
    /// </summary>
    [RequireComponent(typeof(Dialog))]
    public class GachaDialog : MonoBehaviour {
        /// <summary>
        /// Set in Awake; Show displays this dialog through it and both close paths hide and destroy
        /// through it.
        /// </summary>
        private Dialog selfDialog = null;
        /// <summary>
        /// Stored by Show; the limit, confirmation, purchase and probability dialogs opened from
        /// this one are shown under it.
        /// </summary>
        private DialogParent dialogParent = null;

        /// <summary>
        /// Called by OnBtnReturn after any retry report and before the dialog is destroyed; left
        /// null it is skipped.
        /// </summary>
        public Action onReturn;
        /// <summary>
        /// True only after SetGachaAction got a non-null callback, i.e. this dialog was opened from
        /// a result-screen Retry. It makes StartGacha reuse the running GachaTask and makes closing
        /// report Wait.
        /// </summary>
        private bool bRetry = false;
        /// <summary>
        /// Result-flow callback saved by SetGachaAction; it is read only while bRetry is true.
        /// </summary>
        Action<GachaNextState> _endaction;

        /// <summary>
        /// Copy of the last StartGacha argument; when true the gacha's next task is HomeTask.
        /// </summary>
        private bool _bRedirectResult;
        /// <summary>
        /// Built and initialized in Awake; turns server warrior and candidate fields into the
        /// FighterInfo and PrayerInfo objects the GachaTask displays.
        /// </summary>
        private ActionPartDataMaker dataMaker;
        /// <summary>
        /// Kept in a field so the load-complete callback in LoadBGM can read the clips from the
        /// same holder.
        /// </summary>
        private AssetHolder asset;

        private void Awake() {
            selfDialog = Util.GetComponent<Dialog>(gameObject);
            dataMaker = new ActionPartDataMaker();
            // Initialize gets an empty completion callback, so nothing here waits on it.
            dataMaker.Initialize(() =>
            {
            });
        }

        /// <summary>
        /// Used by the close button and by the tutorial path in StartGacha. A retry dialog first
        /// reports GachaNextState.Wait to the result flow; the dialog is destroyed in every case.
        /// </summary>
        private void OnBtnReturn() {
            if (bRetry) {
                _endaction(GachaNextState.Wait);
            }

            if (onReturn != null) {
                onReturn();
            }
            selfDialog.HideAndDestroy();
        }

        public void Exit() {
            selfDialog.HideAndDestroy();
        }

        /// <summary>
        /// ガチャ開始
        /// </summary>
        /// <param name="gacha"></param>
        private void _startGachaInner(GachaTask gacha) {
            // Reads the response stored by the last GachaStart request, so this runs only from
            // StartGacha, which OnBtnOk calls from the request's completion callback.
            var gachaStartData = WebAPI._GachaStartData;

            gacha.fighterInfo = dataMaker.MakeFighterInfoForGacha(
                gachaStartData.master_warrior_id,
                gachaStartData.warrior_attribute,
                gachaStartData.warrior_name
                );

            List<PrayerInfo> prayerInfoList = new List<ValriNex.PrayerInfo>();
            // candidate_count bounds the loop, so candidate_list must hold at least that many
            // entries; a count of 5 yields five PrayerInfo in server order.
            for (int i = 0; i < gachaStartData.candidate_count; i++)
            {
                prayerInfoList.Add(dataMaker.MakeCandidatePrayerInfo(gachaStartData.candidate_list[i]));
            }
            // Replaces any list left on the task by an earlier draw.
            gacha.prayerInfoList = prayerInfoList;
        }

        /// <summary>
        /// 該当祝福からのガチャ誘導の結果取得
        /// </summary>
        /// <param name="gacha"></param>
        private void _startGachaInnerRedirectResult(GachaTask gacha) {
            // Same building as _startGachaInner, but from the QuestPrayerCandidate response that
            // SetContinue requests before calling StartGacha(true).
            var gachaStartData = WebAPI._QuestPrayerCandidateData;

            gacha.fighterInfo = dataMaker.MakeFighterInfoForGacha(
                gachaStartData.master_warrior_id,
                gachaStartData.warrior_attribute,
                gachaStartData.warrior_name
                );

            List<PrayerInfo> prayerInfoList = new List<ValriNex.PrayerInfo>();
            for (int i = 0; i < gachaStartData.candidate_count; i++)
            {
                prayerInfoList.Add(dataMaker.MakeCandidatePrayerInfo(gachaStartData.candidate_list[i]));
            }
            gacha.prayerInfoList = prayerInfoList;
        }

        /// <summary>
        /// Fills the task only when USE_WEB_API is set; the flag picks which stored response is
        /// read.
        /// </summary>
        private void _startGacha(GachaTask gacha, bool bRedirectResult = false) {
            if (USE_WEB_API) {
                if (!bRedirectResult) {
                    _startGachaInner(gacha);
                } else {
                    _startGachaInnerRedirectResult(gacha);
                }
            } else {
            }
        }

        /// <summary>
        /// ガチャのスタート処理(Noをだした特別サーバーへ誘導）
        /// </summary>
        /// <param name="bRedirectResult">該当祝福からのガチャ誘導の結果取得かどうか</param>
        private void StartGacha(bool bRedirectResult = false) {
            // Stored first so the nextTask choice below uses this call's value.
            _bRedirectResult = bRedirectResult;
            // A retry dialog refills the GachaTask that is already running. It hands control back
            // with Retry instead of switching tasks through LoadingTask, and it leaves the BGM
            // playing.
            if (bRetry) {
                TaskRootNode taskRootNode = Root.Get().taskRootNode;
                GachaTask gacha = taskRootNode.GetChild<GachaTask>();
                _startGacha(gacha, bRedirectResult);
                // Callbacks are reattached on every start so the task reports back to this dialog
                // instance rather than an earlier one.
                gacha.gachaEndReport = OnGachaEndReport;
                gacha.gachaResultEnd = OnGachaResultEnd;
                gacha.redirectResult = bRedirectResult;
                _endaction(GachaNextState.Retry);
            } else {
                // Only a fresh start fades out the current BGM before the gacha task takes over.
                SoundUtil.FadeOutBGM();
                TaskRootNode taskRootNode = Root.Get().taskRootNode;
                GachaTask gacha = taskRootNode.GetChild<GachaTask>();
                _startGacha(gacha, bRedirectResult);
                gacha.gachaEndReport = OnGachaEndReport;
                gacha.gachaResultEnd = OnGachaResultEnd;
                gacha.redirectResult = bRedirectResult;

                // リダイレクトでガチャ結果が返ってくる場合は、戻る先はホームのみ
                if (_bRedirectResult)
                {
                    gacha.nextTask = taskRootNode.GetChild<HomeTask>();
                }
                else
                {
                    // Otherwise the gacha returns to whatever task was current when it started,
                    // such as the screen that opened this dialog.
                    gacha.nextTask = Root.Get().taskRootNode.currentTask;
                }
                // Data, callbacks, redirect flag and nextTask are all set on the task before this
                // hand-off.
                taskRootNode.GetChild<LoadingTask>().SetCurrentTo(gacha);

                // In the tutorial Show deactivated this dialog and started the draw itself, so the
                // dialog is closed here once the task is set up; bRetry is false on this path, so
                // no Wait is reported.
                if (TutorialManager.IsTutorial())
                {
                    OnBtnReturn();
                }
            }
        }


        private void OnBtnOk1() {
            OnBtnOk(1);
        }

        private void OnBtnOk5() {
            OnBtnOk(5);
        }

        /// <summary>
        /// Passes 10, which OnBtnOk treats as the one-ticket draw: it counts as one prayer in the
        /// limit check and costs 1.
        /// </summary>
        private void OnBtnOkDC() {
            OnBtnOk(10);
        }

        /// <summary>
        /// ガチャ前アニメの音楽ロード
        /// </summary>
        private void LoadBGM() {
            var path = "/Archive/Sound/BGM/BGM_03/";
            var file1 = "BGM_03_intro";
            var file2 = "BGM_03";
            // Both clips come from one folder load. They are switched to only when both loaded and
            // that pair is not already playing, so the music is not restarted.
            asset = AssetResource.MakeAssetHolder();
            asset.AddLoadAsset(path);
            asset.StartLoadAsset(() => {
                AudioClip bgmClipIntro = asset.GetAudioClip(path + file1);
                AudioClip bgmClipLoop = asset.GetAudioClip(path + file2);
                // Unity objects convert to bool, so a clip that failed to load counts as false
                // here.
                if (bgmClipIntro && bgmClipLoop && !SoundUtil.IsPlayingSeparatedAudioClipBGM(bgmClipIntro, bgmClipLoop)) {
                    SoundUtil.NextSeparatedBGM(bgmClipIntro, bgmClipLoop);
                }
            });
        }

        /// <summary>
        /// ok1を押したときの処理
        /// </summary>
        /// <param name="n">1、5か10</param>
        private void OnBtnOk(int n) {
            GameData.Setting setting = GameData.GetSetting();
            UserData userData = UserData.userData;
            // Capacity is base maximum plus charged extra plus the over-limit allowance; e.g. max
            // 100, charge 20 and over-limit 10 give a limit of 130.
            int pray_max = userData.data.user_prayer_max + userData.data.user_prayer_charge_add;

            int limit_pray_max = pray_max + setting.user_prayer_over_limit;

            //加護視察のみのガチャはチケット1で可能なのでn=10ではn=1として処理する。
            int sabun = (n < 10 ? n : 1);
            // With limit 130 and 128 prayers held, n = 5 gives 133 > 130, so the limit dialog
            // opens and no request is sent; n = 10 counts as 1, so 129 passes.
            if (userData.prayerList.Count + sabun > limit_pray_max) {
                CommonMessageDialog dlg = CommonMessageDialog.create();
                dlg.PrayerLimitOver();
                dlg.onOK = () =>
                {//加護一覧へ
                    // Unlike the tutorial path, this one also starts loading the gacha BGM before
                    // fading to the prayer list.
                    LoadBGM();
                    TaskRootNode rootnode = Root.Get().taskRootNode;
                    PrayerListTask2 prayTask = rootnode.GetChild<PrayerListTask2>();

                    //遷移画面を設定しFadeTaskに飛ばす。
                    //FadeTask内でDialogが消える
                    FadeTask fade = rootnode.GetChild<FadeTask>();
                    fade.SetCurrentTo(prayTask);
                };
                dlg.Show(dialogParent);
                // The draw is abandoned; the user continues from the limit dialog.
                return;
            }

            if (USE_WEB_API) {
                // No request is sent until the confirmation dialog's OK callback runs.
                GachaConfirmDialog confimDlg = GachaConfirmDialog.create();
                confimDlg.onOK = () =>
                {
                    WebAPI web = new WebAPI();
                    // The home info's gacha_update value goes with the request; the tutorial sends
                    // an empty string instead.
                    web.GachaStart(n, WebAPI._HomeInfoData.gacha_update);
                    web.RequestAllEnd(() =>
                    {
                        StartGacha();//successのみからのみ進む。
                    });
                    // Returns true only for error 665, after showing a notice whose OK fades to
                    // HomeTask; every other code returns false.
                    web.SetErrorFunction((errno) =>
                    {
                        //データ更新エラー
                        if (errno == 665)
                        {
                            MessageDialog dlg2 = MessageDialog.MakeDialog();
                            dlg2.buttonStyle = MessageDialog.Style.OK;
                            dlg2.text = "データ更新のため、\n大神殿にもどります";
                            dlg2.Show(ErrorMessageUI.Get().dialogParent, (MessageDialog.Button _button) =>
                            {
                                TaskRootNode taskRootNode = Root.Get().taskRootNode;
                                taskRootNode.GetChild<FadeTask>().SetCurrentTo(taskRootNode.GetChild<HomeTask>());
                            });
                            return true;
                        }
                        return false;
                    });
                };
                // Shown cost defaults to gacha_cost_1, becomes gacha_cost_5 for n = 5, and a fixed
                // 1 for n = 10; the second SetParam argument flags the n = 10 case.
                int cost = GameData.GetSetting().gacha_cost_1;
                if (n == 5)
                {
                    cost = GameData.GetSetting().gacha_cost_5;
                }
                if (n == 10) {
                    cost = 1;
                }
                confimDlg.SetParam(cost, n == 10);
                confimDlg.Show(dialogParent);
            } else {
                // Without the web API the draw starts at once, with no confirmation.
                StartGacha();
            }
        }

        /// <summary>
        /// tutlrial用。5回　無条件ガチャ
        /// </summary>
        private void OnBtnOK5_Tutorial() {
            // Same capacity check as OnBtnOk with n fixed at 5, but no confirmation and no BGM
            // load.
            int n = 5;
            GameData.Setting setting = GameData.GetSetting();
            UserData userData = UserData.userData;
            int pray_max = userData.data.user_prayer_max + userData.data.user_prayer_charge_add;
            int limit_pray_max = pray_max + setting.user_prayer_over_limit;
            if (userData.prayerList.Count + n > limit_pray_max) {
                CommonMessageDialog dlg = CommonMessageDialog.create();
                dlg.PrayerLimitOver();
                dlg.onOK = () =>
                {
                    //加護一覧へ
                    TaskRootNode rootnode = Root.Get().taskRootNode;
                    PrayerListTask2 prayTask = rootnode.GetChild<PrayerListTask2>();

                    //遷移画面を設定しFadeTaskに飛ばす。
                    //FadeTask内でDialogが消える
                    FadeTask fade = rootnode.GetChild<FadeTask>();
                    fade.SetCurrentTo(prayTask);
                };
                dlg.Show(dialogParent);
                return;
            }

            if (USE_WEB_API) {
                // friend_flag is written and saved before the requests are queued.
                PlayerPrefs.SetInt("friend_flag", 1);
                PlayerPrefs.Save();

                WebAPI web = new WebAPI();
                // Tutorial save and GachaStart share one WebAPI object; its completion callback
                // sends the GachaEnd tutorial event and then starts the gacha.
                web.ExecuteTutorialSave(5);
                web.GachaStart(n, string.Empty);
                web.RequestAllEnd(() =>
                {
                    TutorialManager.OnEvent("GachaEnd");
                    StartGacha();
                });
            } else {
                StartGacha();
            }
        }



        /// <summary>
        /// 購入
        /// </summary>
        private void OnBtnBuy() {
            DmmItemListController dlg = new DmmItemListController();
            // A finished purchase reruns UpdateView, so the ok and buy buttons switch to match the
            // new holdings.
            dlg.onBuy += (WebAPIData.MasterArticleList item) => { UpdateView(); };
            dlg.Show(dialogParent);
        }

        /// <summary>
        /// 報酬受け取り可能報告
        /// </summary>
        private void OnGachaEndReport(PrayerInfo[] prayers, Action endaction) {
            // Sends the candidate IDs of the received prayers with GachaEnd, then refetches the
            // prayer list. UserData is updated from the server before endaction lets the gacha
            // task continue.
            if (USE_WEB_API) {
                WebAPI web = new WebAPI();
                List<WebAPIData.PrayerGetList> getParameters = new List<WebAPIData.PrayerGetList>();
                // An empty prayers array sends an empty list.
                foreach (var pinfo in prayers)
                {
                    WebAPIData.PrayerGetList v = new WebAPIData.PrayerGetList();
                    v.candidate_id = pinfo.candidateID;
                    getParameters.Add(v);
                }
                web.GachaEnd(getParameters);
                web.PrayerList();//ガチャで増えた祝福を取得
                web.RequestAllEnd(() =>
               {
                   // This flag is written on every completed report, in or out of the tutorial.
                   PlayerPrefs.SetInt("tutorial_end_flag", 1);
                   PlayerPrefs.Save();
                   // The local list is replaced wholesale by the server's list.
                   UserData.userData.prayerList = WebAPI._PrayerListData.prayer_list;
                    endaction();
               });
            } else {
                endaction();
            }
        }

        /// <summary>
        /// ガチャリザルトの終了後の処理 
        /// </summary>
        /// <param name="button"></param>
        /// <param name="dialogparent"></param>
        private void OnGachaResultEnd(GachaResultButtonType button, DialogParent dialogparent, Action<GachaNextState> endaction) {
            // Retry refreshes user info and opens a new GachaDialog under the result screen's
            // parent. SetGachaAction makes it a retry dialog, so its start or close reports back
            // through endaction.
            if (button == GachaResultButtonType.Retry) {
                SoundUtil.StopVoiceAll();
                WebAPI web = new WebAPI();
                web.UserInfo();
                web.RequestAllEnd(()=>{
                    UserData userData=UserData.userData;
                    userData.SetUserData(WebAPI._UserInfoData);
                    GachaDialog dlg = GachaDialog.create();
                    dlg.onReturn = () =>
                    {
                    };
                    dlg.SetGachaAction(endaction);
                    dlg.Show(dialogparent);
                });
            } else {
                // Any other button ends the flow with GachaNextState.End.
                endaction(GachaNextState.End);
            }
        }

        private void SetGachaAction(Action<GachaNextState> endaction = null) {
            // A null callback clears bRetry but leaves any earlier _endaction in place; the old
            // value is harmless because it is read only while bRetry is true.
            if (endaction == null) {
                bRetry = false;
            } else {
                bRetry = true;
                _endaction = endaction;
            }
        }

        /// <summary>
        /// 該当キャラID毎の祝福を確認中かどうかフラグをとる。
        /// </summary>
        /// <param name="bContinue">該当キャラ毎ガチャからか。</param>
        public void SetContinue(bool bContinue = false) {
            // Only true does anything. Master data loads first; then user, ordeal, warrior,
            // prayer, party, quest prayer candidate and announcement requests run together. After
            // UserData and the param lists are rebuilt and CheckFirstPrayer finishes,
            // StartGacha(true) builds the draw from the candidate response.
            if (bContinue) {
                transform.localPosition = new Vector3(0, 1000, 0); // 一瞬見えるのを防ぐ
                WebAPI web = new WebAPI();
                web.MastarLoad(() =>
                {
                    WebAPI gachaInfoWeb = new WebAPI();
                    gachaInfoWeb.UserInfo();
                    gachaInfoWeb.OrdealList();
                    gachaInfoWeb.WarriorList(1);
                    gachaInfoWeb.PrayerList();
                    gachaInfoWeb.PartyList();
                    gachaInfoWeb.QuestPrayerCandidate();
                    gachaInfoWeb.AnnounceMessage();
                    gachaInfoWeb.RequestAllEnd(() =>
                    {
                        //init
                        UserData userData = UserData.userData;
                        userData.SetUserData(WebAPI._UserInfoData);
                        userData.warriorList = WebAPI._WarriorListData.warrior_list;
                        userData.prayerList = WebAPI._PrayerListData.prayer_list;
                        userData.partyList = WebAPI._PartyListData.party_list;
                        UserData.userData.InitSaveData();
                        GameData.MakeWarriorParamList();
                        GameData.MakePrayerParamList();
                        GameData.CheckFirstPrayer(() =>
                        {
                            StartGacha(true);
                        });
                    });
                });
            }
        }


        private bool IsActiveButtonGetAll() {
            return false;
        }

        /// <summary>
        /// Not reassigned in this class, so the offline branches run only if this initializer
        /// changes.
        /// </summary>
        private bool USE_WEB_API = true;

        /// <summary>
        /// Each count is holdings divided by cost in integer math; e.g. 2500 gold with costs 300
        /// and 1500 gives 8 single and 1 five-draw. A count of 0 hides the ok button and shows the
        /// buy button with its price.
        /// </summary>
        private void UpdateView() {
            GameData.Setting setting = GameData.GetSetting();
            int ritualCost = setting.gacha_cost_1;
            int ritalCost5 = setting.gacha_cost_5;
            // The ticket draw costs one ticket, so its count equals the tickets held.
            int diviCost = 1;

            int ownGold = UserData.userData.data.user_dokuro_gold;
            int diviSeat = UserData.userData.data.user_ticket10;
            int ownNum = ownGold / ritualCost;
            int ownNum5 = ownGold / ritalCost5;
            int ownDiviNum = diviSeat / diviCost;
            bool hasTicket = ownNum > 0 ? true : false;
            bool hasTicket5 = ownNum5 > 0 ? true : false;
            bool hasTicketDC = ownDiviNum > 0 ? true : false;

            UILabel obj = Util.FindAndGetComponent<UILabel>(gameObject, "gacha/info/own/Label");
            obj.text = string.Format("{0}", ownGold);
            Util.FindAndGetComponent<UILabel>(gameObject, "gacha/info/dcn/Label").text = string.Format("{0}", diviSeat);

            // gacha 1?
            obj = Util.FindAndGetComponent<UILabel>(gameObject, "gacha/GachaGrid/Gacha1/ok/btn_gacha/dokuroNum");
            obj.text = string.Format("{0}", ritualCost);
            obj = Util.FindAndGetComponent<UILabel>(gameObject, "gacha/GachaGrid/Gacha1/ok/Label");
            obj.text = string.Format("あと{0}回救出可能", ownNum);
            Util.Find(gameObject, "gacha/GachaGrid/Gacha1/ok").SetActive(hasTicket);
            Util.Find(gameObject, "gacha/GachaGrid/Gacha1/buy").SetActive(!hasTicket);
            if (!hasTicket)
            {
                Util.FindAndGetComponent<UILabel>(gameObject, "gacha/GachaGrid/Gacha1/buy/price/dokuroNum").text = ritualCost.ToString();
            }

            // gacha 5?
            obj = Util.FindAndGetComponent<UILabel>(gameObject, "gacha/GachaGrid/Gacha5/ok/btn_gacha/dokuroNum");
            obj.text = string.Format("{0}", ritalCost5);
            obj = Util.FindAndGetComponent<UILabel>(gameObject, "gacha/GachaGrid/Gacha5/ok/Label");
            obj.text = string.Format("あと{0}回救出可能", ownNum5);
            Util.Find(gameObject, "gacha/GachaGrid/Gacha5/ok").SetActive(hasTicket5);
            Util.Find(gameObject, "gacha/GachaGrid/Gacha5/buy").SetActive(!hasTicket5);
            if (!hasTicket5)
            {
                Util.FindAndGetComponent<UILabel>(gameObject, "gacha/GachaGrid/Gacha5/buy/price/dokuroNum").text = ritalCost5.ToString();
            }

            // divine light?
            obj = Util.FindAndGetComponent<UILabel>(gameObject, "gacha/GachaGrid/GachaDC1/ok/btn_gacha/dokuroNum");
            obj.text = string.Format("{0}", diviCost);
            obj = Util.FindAndGetComponent<UILabel>(gameObject, "gacha/GachaGrid/GachaDC1/ok/Label");
            obj.text = string.Format("あと{0}回救出可能", ownDiviNum);
            Util.Find(gameObject, "gacha/GachaGrid/GachaDC1/ok").SetActive(hasTicketDC);
            Util.Find(gameObject, "gacha/GachaGrid/GachaDC1/buy").SetActive(!hasTicketDC);
            if (!hasTicketDC)
            {
                Util.FindAndGetComponent<UILabel>(gameObject, "gacha/GachaGrid/GachaDC1/buy/price/dokuroNum").text = diviCost.ToString();
            }

            // button event
            UIButton btn_rarity = Util.FindAndGetComponent<UIButton>(gameObject, "link/btn_rarity");
            GeneUtil.SetButtonScale(btn_rarity);
            GeneUtil.SetButtonSe(btn_rarity, GeneSound.SE.OK, false);
            GeneUtil._EventDelegate.Set(btn_rarity.onClick, () =>
            {
                GachaProbability dlg = GachaProbability.create();
                dlg.Show(dialogParent);
                dlg.onClose = () =>
                {
                };
            });
            UIButton btn_dcrarity = Util.FindAndGetComponent<UIButton>(gameObject, "link/btn_dcrarity");
            GeneUtil.SetButtonScale(btn_dcrarity);
            GeneUtil.SetButtonSe(btn_dcrarity, GeneSound.SE.OK, false);
            GeneUtil._EventDelegate.Set(btn_dcrarity.onClick, () =>
            {
                GachaProbability dlg = GachaProbability.create(2);
                dlg.Show(dialogParent, 2);
                dlg.onClose = () =>
                {
                };
            });
        }


        public void Show(DialogParent dialogparent) {
            // Stored first because child dialogs opened from this one, including those in the
            // UpdateView handlers, use it.
            dialogParent = dialogparent;
            Util.SetLayerRecursive(gameObject, dialogparent.gameObject.layer);
            gameObject.SetActive(true);

            ////以下共通のもの
            UpdateView();

            
            // In the tutorial the five-draw starts at once and the dialog is deactivated without
            // selfDialog.Show; StartGacha later closes it through OnBtnReturn.
            if (TutorialManager.IsTutorial()) {
                OnBtnOK5_Tutorial();
                gameObject.SetActive(false);
            } else {
                UIButton btn_close = Util.FindAndGetComponent<UIButton>(gameObject, "btn_close");
                // Each buy button opens the same purchase list; the three ok buttons lead to
                // OnBtnOk with 1, 5 and 10.
                GeneUtil._EventDelegate.Set(btn_close.onClick, OnBtnReturn);
                GeneUtil.SetButtonScale(btn_close);
                GeneUtil.SetButtonSe(btn_close, GeneSound.SE.CLICK, false);
                UIButton btn_ok1 = Util.FindAndGetComponent<UIButton>(gameObject, "gacha/GachaGrid/Gacha1/ok/btn_gacha");
                GeneUtil._EventDelegate.Set(btn_ok1.onClick, OnBtnOk1);
                GeneUtil.SetButtonScale(btn_ok1);
                GeneUtil.SetButtonSe(btn_ok1, GeneSound.SE.CLICK, false);
                UIButton btn_buy1 = Util.FindAndGetComponent<UIButton>(gameObject, "gacha/GachaGrid/Gacha1/buy/btn_gold");
                GeneUtil._EventDelegate.Set(btn_buy1.onClick, OnBtnBuy);
                GeneUtil.SetButtonScale(btn_buy1);
                GeneUtil.SetButtonSe(btn_buy1, GeneSound.SE.CLICK, false);
                UIButton btn_ok5 = Util.FindAndGetComponent<UIButton>(gameObject, "gacha/GachaGrid/Gacha5/ok/btn_gacha");
                GeneUtil._EventDelegate.Set(btn_ok5.onClick, OnBtnOk5);
                GeneUtil.SetButtonScale(btn_ok5);
                GeneUtil.SetButtonSe(btn_ok5, GeneSound.SE.CLICK, false);
                UIButton btn_buy5 = Util.FindAndGetComponent<UIButton>(gameObject, "gacha/GachaGrid/Gacha5/buy/btn_gold");
                GeneUtil._EventDelegate.Set(btn_buy5.onClick, OnBtnBuy);
                GeneUtil.SetButtonScale(btn_buy5);
                GeneUtil.SetButtonSe(btn_buy5, GeneSound.SE.CLICK, false);
                UIButton btn_okdc = Util.FindAndGetComponent<UIButton>(gameObject, "gacha/GachaGrid/GachaDC1/ok/btn_gacha");
                GeneUtil._EventDelegate.Set(btn_okdc.onClick, OnBtnOkDC);
                GeneUtil.SetButtonScale(btn_okdc);
                GeneUtil.SetButtonSe(btn_okdc, GeneSound.SE.CLICK, false);
                UIButton btn_buydc = Util.FindAndGetComponent<UIButton>(gameObject, "gacha/GachaGrid/GachaDC1/buy/btn_gold");
                GeneUtil._EventDelegate.Set(btn_buydc.onClick, OnBtnBuy);
                GeneUtil.SetButtonScale(btn_buydc);
                GeneUtil.SetButtonSe(btn_buydc, GeneSound.SE.CLICK, false);

                // The dialog appears only after every handler is attached.
                selfDialog.Show(dialogparent);
            }
        }


        private void OnDialogShowAnimationEnd() {

        }

        /// <summary>
        /// Callers then call Show, plus SetGachaAction first when opening a retry dialog.
        /// </summary>
        public static GachaDialog create() {
            var obj = Util.ResourceInstantiate<GameObject>("Dialog/NewGachaDialog", true);
            return Util.GetComponent<GachaDialog>(obj);
        }
    }
}
