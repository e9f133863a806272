/*
 * Shows a prayer's evolution result. setParam fills the message and catch-copy labels from a sound
 * asset. Show lays out the race, rarity and before/after images, then opens the Dialog component.
 * An animation event from the "FG" object starts the prayer's voice. The prayer ID and evolution
 * level fields are shared by all these steps, so setParam must run before Show if the view is to
 * use the given prayer; without it, UpdateView builds its own default parameters. Closing stops
 * all voices, runs onReturn, destroys the dialog and reports a tutorial event.
 */
using UnityEngine;

using Prirerex;


namespace Game
{
    [RequireComponent(typeof(Dialog))]
    public class EvolutionPrayerDialog : MonoBehaviour
    {
        Dialog selfDialog = null;
        DialogParent dialogParent = null;
        public System.Action onReturn = null;

        bool isLocalTest = false;

        ValriNex.VoiceIcon voiceIcon;

        /// <summary>
        /// Set by setParam; UpdateView fills it with a default object if it is still null.
        /// </summary>
        GameData.PrayerParam param = null;

        string   strPrayerMessage = "祈り人のセリフ";

        int master_prayer_id = 4018;
        int prayer_evolution_level = 2;

        bool USE_WEB_API = false;
        
        static System.Action<bool>  bof = null;

        public void setParam( GameData.PrayerParam _param )
        {
            param = _param;
            master_prayer_id = param.master.master_prayer_id;
            prayer_evolution_level = param.param.prayer_evolution_level;
            

            // Copied into locals so the asynchronous callback below keeps this call's ID and level
            // even if the fields change before it runs.
            int iPrayerID = this.master_prayer_id;
            int iEvolution = this.prayer_evolution_level;
            // Cleared first so the previous catch copy does not stay visible until the asset
            // arrives.
            Util.FindAndGetComponent<UILabel>(this.gameObject, "PrayerCatchCopy/LabelCatchCopy", true).text = string.Empty;

            GeneAsset.GetSound(iPrayerID ,iEvolution , (asset) =>
            {
                // Example: ID 4018 at level 2 gives the folder "/Archive/Prayer/04018_2/Voice/",
                // and the message key becomes that folder plus "04018_2_1270"; D05 pads the ID to
                // five digits.
                string a_first_voice_path = string.Format("/Archive/Prayer/{0:D05}_{1}/Voice/", iPrayerID, iEvolution);
                string prayerMessageKey = a_first_voice_path + string.Format("{0:D05}_{1}_1270", iPrayerID, iEvolution);
                strPrayerMessage = asset.GetString(prayerMessageKey);

                var prayerMessageLabel = Util.FindAndGetComponent<UILabel>(this.gameObject, "PrayerMessage/Message");
                prayerMessageLabel.text = string.Format("{0}", strPrayerMessage);
                
                // Uses the same folder as the message, with the 5010 suffix instead of 1270.
                string prayerCatchCopyKey = a_first_voice_path + string.Format("{0:D05}_{1}_5010", iPrayerID, iEvolution);
                string strPrayerCatchCopy = asset.GetString(prayerCatchCopyKey);

                var prayerCatchLabel = Util.FindAndGetComponent<UILabel>(this.gameObject, "PrayerCatchCopy/LabelCatchCopy", true);
                prayerCatchLabel.text = string.Format("{0}", strPrayerCatchCopy);

            } , GeneAsset.HolderType.PRAYER_SOUND);
        }


        void Awake()
        {
            selfDialog = Util.GetComponent<Dialog>(gameObject);

            // ローカルテスト用
            if ( !Root.isInitialized)
            {
                isLocalTest = true;
            }

            // The flag is set only when Root was not yet initialized, and only then does this
            // block initialize Root, AssetResource and GeneAsset.
            if (isLocalTest)
            {
                Root.Initialize();
                Prirerex.AssetResource.Initialize();
                // GeneAsset.Initialize runs inside the table-load callback, so it waits until the
                // asset bundle table has loaded; Root and AssetResource are initialized before the
                // load starts.
                AssetResource.containerFactory.assetBundleContainerFactory.assetBundleTable.Load((bool flag) =>
                    {
                        GeneAsset.Initialize();
                    });
            }
            // ローカルテスト用
        }

        void OnBtnReturn()
        {
            // Voices are stopped before onReturn runs, so the caller's code starts with this
            // dialog's voice already silent.
            Prirerex.SoundUtil.StopVoiceAll();
            //shortcut - 戻るボタンが押されたときの処理
            if (onReturn != null)
            {
                onReturn();
            }
            selfDialog.HideAndDestroy();
            
            // The tutorial is told the evolution has ended only after the dialog has been hidden
            // and destroyed.
            if (TutorialManager.IsTutorial())
            {
                TutorialManager.OnEvent("EvolutionEnd");
            }
        }


        void OnBtnOk()
        {
            // The OK button closes exactly as the return path does, including onReturn and the
            // tutorial event.
            OnBtnReturn();
        }


        bool IsActiveButtonGetAll()
        {
            return false;
        }

        void UpdateView()
        {
            // Without setParam, a default param is built here with group 6 and rarity 4, and the
            // second pair of assignments leaves prayer 1019 at evolution level 1.
            if (param == null)
            {
                param = new GameData.PrayerParam();
                param.master = new WebAPIData.MasterPrayerList();
                param.master.prayer_group = 6;
                param.master.prayer_rarity = 4;
                strPrayerMessage = "祈り人メッセージ";

                var prayermessagelabel_local = Util.FindAndGetComponent<UILabel>(this.gameObject, "PrayerMessage/Message");
                prayermessagelabel_local.text = string.Format("{0}", strPrayerMessage);
                
                master_prayer_id = 4018;
                prayer_evolution_level = 2;

                master_prayer_id = 1019;
                prayer_evolution_level = 1;
            }


            //種族
            int group_id = param.master.prayer_group;

            // Index 0 is never read. Indices 1 to 6 match the group IDs, so the loop below
            // activates only the current group's object and deactivates the other five. A group
            // outside 1 to 6 leaves all six off.
            string[] race_prefab_name = new string[7] { "未定義", "Grass1", "Forest2", "Valley3", "Island4", "HighMountain5", "Cave6" };

            for (int loop = 1; loop <= 6; loop++)
            {
                if (loop == group_id)
                {
                    Util.Find(this.gameObject, "Race/" + race_prefab_name[loop]).SetActive(true);
                }
                else
                {
                    Util.Find(this.gameObject, "Race/" + race_prefab_name[loop]).SetActive(false);
                }
            }


            //レアリティ
            int rarity = param.master.prayer_rarity;

            // Star k is shown when rarity is at least k, so rarity 4 shows star1 to star4 and
            // hides star5. The null check skips stars missing from the hierarchy.
            for (int loop = 1; loop <= 5; loop++)
            {
                var star = Util.Find(this.gameObject, "Rarity/star" + loop, false);

                if( star != null )
                {
                    star.SetActive(rarity >= loop);
                }
            }

            string[] rarity_prefab_name = new string[5] { "未定義", "rarity1rarityRing", "rarity2rarityRing", "rarity3rarityRing", "rarity4rarityRing" };

            // Only the ring whose number equals the rarity is shown, so rarity 4 activates
            // "rarity4rarityRing" alone; a rarity outside 1 to 5 shows no ring.
            for (int loop = 1; loop <= 5; loop++)
            {
                var ring = Util.Find(this.gameObject, string.Format("RarityRing/rarity{0}rarityRing" , loop), false);
                if (ring != null)
                {
                    ring.SetActive(loop == rarity);
                }
            }

            // The "1stEvolutionOnly" object is hidden at level 2 and shown at any other level.
            Util.Find(this.gameObject, "FG/1stEvolutionOnly").SetActive(this.prayer_evolution_level == 2 ? false : true);

            //画像
            GameObject prayerImageView = Util.Find(gameObject, "PrayerImage");

            UITexture texture = Util.FindAndGetComponent<UITexture>(prayerImageView, "BeforeImage");
            // The before image uses the level below the target, so evolving to level 2 shows level
            // 1 in BeforeImage and level 2 in AfterImage.
            GeneAsset.GetPrayerImage(texture, master_prayer_id, prayer_evolution_level - 1);

            texture = Util.FindAndGetComponent<UITexture>(prayerImageView, "AfterImage");
            GeneAsset.GetPrayerImage(texture,  master_prayer_id, prayer_evolution_level);

            voiceIcon = Util.FindAndGetComponent<ValriNex.VoiceIcon>(this.gameObject, "VoiceIcon");

            AnimEvent animEvent = Util.FindAndGetComponent<AnimEvent>(this.gameObject, "FG");
            // Routes animation events from "FG" to AnimationEventRecv, which needs the voiceIcon
            // assigned just above.
            animEvent.funcAnimEventRecv = this.AnimationEventRecv;
        }

        public void Show( DialogParent dialogparent )
        {
            dialogParent = dialogparent;
            // The whole hierarchy takes the parent's layer before it is activated.
            Util.SetLayerRecursive(this.gameObject, dialogparent.gameObject.layer);

            this.gameObject.SetActive(true);

            // UpdateView runs before the dialog is shown, so the voice icon and the animation hook
            // exist before the show animation can send events.
            UpdateView();

            //閉じるボタン
            UIButton okButton = Util.FindAndGetComponent<UIButton>(this.gameObject, "Button/OKButton");
            GeneUtil._EventDelegate.Set(okButton.onClick, OnBtnOk);
            GeneUtil.SetButtonScale(okButton);
            GeneUtil.SetButtonSe(okButton, GeneSound.SE.CLICK);

            selfDialog.Show(dialogparent);
        }

        void OnDialogShowAnimationEnd()
        {
        }


        void AnimationEventRecv( string strTag )
        {
            // Any other tag is ignored.
            if (strTag == "VoiceTiming")
            {
                Prirerex.SoundUtil.StopVoiceAll();
                // Voices are stopped and the voice holder is cleared before each load, so a
                // repeated event restarts the voice rather than playing over it.
                GeneAsset.Clear(GeneAsset.HolderType.PRAYERS_VOICE ,  GeneAsset.HolderType.ALL);
                
                GeneAsset.PrayerVoiceLoad(master_prayer_id , prayer_evolution_level , () =>
                                          {
                                              // Plays the voice with the same 1270 suffix as the
                                              // message text and gives the returned serial to the
                                              // voice icon.
                                              int serial  =  GeneAsset.PrayerVoicePlay(master_prayer_id, prayer_evolution_level, 1270);
                    voiceIcon.SetVoiceSerial(serial);
                });
            }
        }

        public static EvolutionPrayerDialog create()
        {
            // Instantiates the prefab from its resource path and returns its EvolutionPrayerDialog
            // component; the caller still has to call setParam and Show.
            GameObject go = Util.ResourceInstantiate<GameObject>("Dialog/EvolutionPrayerDialog");
            return Util.GetComponent<EvolutionPrayerDialog>(go);
        }
    }
}
