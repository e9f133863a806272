/*
 * Shows one prayer card inside a box point. Awake finds the child parts, keeps the placeholder
 * face texture, wires the button and clears the display. After that, PRPrayerBoxPoint calls either
 * SetNoHas for an unowned prayer or LoadStart for an owned one. LoadStart picks sprite names from
 * the tables by evolution level and master fields and loads the face icon through assetHolder. A
 * click is passed on, only while prayerInfo is set, to the PRStage above this object together with
 * the parent box point.
 */
using UnityEngine;

namespace Game
{
    /// <summary>
    /// 祈り人のボックス
    /// </summary>
    public class PRPrayerBox : MonoBehaviour
    {
        /// <summary>
        /// Holds this card's icon loads. It is cleared in Clear, at the start of LoadStart and,
        /// through Clear, on destroy.
        /// </summary>
        private Prirerex.AssetHolder assetHolder;

        private UILabel uiName;

        private UITexture uiTexture;

        private UIButton uiButton;

        private GameObject newIcon;

        private UISprite nationSprite;

        private UISprite raritySprite;

        private UISprite frameSprite;

        private UISprite prayerBGSprite;

        private GameObject goSelect;
        /// <summary>
        /// The face texture the prefab starts with, reused for unowned cards.
        /// </summary>
        private UnityEngine.Texture noHasIconTexture;

        /// <summary>
        /// Indexed as [evolution level][rarity], with column 0 set to string.Empty. For example,
        /// level 1 with rarity 3 gives char_icon_rarity_sr2.
        /// </summary>
        private string[][] raritySpriteNameTable = new string[3][]
        {
            new string[6]{ string.Empty, "char_icon_rarity_c1","char_icon_rarity_r1","char_icon_rarity_sr1","char_icon_rarity_ssr1","char_icon_rarity_ur1"},
            new string[6]{string.Empty,"char_icon_rarity_c2","char_icon_rarity_r2","char_icon_rarity_sr2","char_icon_rarity_ssr2","char_icon_rarity_ur2"},
            new string[6]{string.Empty,"char_icon_rarity_c3","char_icon_rarity_r3","char_icon_rarity_sr3","char_icon_rarity_ssr3","char_icon_rarity_ur3"}
        };

        //枠
        private string[] frameSpriteNameTable = new string[3] { "char_icon_prayerframe1", "char_icon_prayerframe2", "char_icon_prayerframe3" };

        //背景
        private string[] uruSpriteNameTable = new string[5] { string.Empty, "char_icon_prayerbg1", "char_icon_prayerbg2", "char_icon_prayerbg3", "char_icon_prayerbg4" };

        //国旗
        private string[][] nationSpriteNameTable = new string[3][] 
        {
            new string[7] { string.Empty, "char_icon_nation1_1","char_icon_nation2_1","char_icon_nation3_1","char_icon_nation4_1","char_icon_nation5_1","char_icon_nation6_1"},
            new string[7] { string.Empty, "char_icon_nation1_2","char_icon_nation2_2","char_icon_nation3_2","char_icon_nation4_2","char_icon_nation5_2","char_icon_nation6_2"},
            new string[7] { string.Empty, "char_icon_nation1_3","char_icon_nation2_3","char_icon_nation3_3","char_icon_nation4_3","char_icon_nation5_3","char_icon_nation6_3"}
        };

        void Awake()
        {
            //情報消しておく
            prayerInfo = null;

            assetHolder = Prirerex.AssetResource.MakeAssetHolder();

            //NEWアイコン
            newIcon = Prirerex.Util.Find(gameObject, "icon_new", true);

            //画像
            uiTexture = Prirerex.Util.FindAndGetComponent<UITexture>(gameObject, "charface", true);
            // This must run before the Clear at the end of Awake, which sets mainTexture to null.
            noHasIconTexture = uiTexture.mainTexture;
            //名前
            uiName = Prirerex.Util.FindAndGetComponent<UILabel>(gameObject, "Name/Label", true);

            //祈り人の国背景
            nationSprite = Prirerex.Util.FindAndGetComponent<UISprite>(gameObject, "icon_nation", true);

            //祈り人のレアリティ
            raritySprite = Prirerex.Util.FindAndGetComponent<UISprite>(gameObject, "rarity", true);

            //祈り人の枠
            frameSprite = Prirerex.Util.FindAndGetComponent<UISprite>(gameObject, "frame", true);

            //祈り人の色背景
            prayerBGSprite = Prirerex.Util.FindAndGetComponent<UISprite>(gameObject, "uru", true);

            //ボタン取得
            uiButton = Prirerex.Util.GetCompontInChildren<UIButton>(gameObject, true);

            //フォーカス用
            goSelect = Prirerex.Util.Find(gameObject, "Select", false);

            //ボタンにイベントつける
            EventDelegate.Set(uiButton.onClick, OnClickSelectButton);

            //フォーカス解除
            SetFocus(false);

            //クリア
            Clear();
        }

        private void OnDestroy()
        {
            Clear();
        }

        /// <summary>画面にちらっと出すやつ</summary>
        public void SetFocus(bool flg)
        {
            if (goSelect == null)
            {
                return;
            }
            // Both calls go through FadeSetActive.Get on the same object, so the 0.25 s duration
            // applies to this fade.
            Prirerex.FadeSetActive.Get(goSelect).duration = 0.25f;
            Prirerex.FadeSetActive.Get(goSelect).SetActive(flg);
        }

        /// <summary>祈り人情報</summary>
        public PRPrayerInfo prayerInfo {
            get;
            private set;
        }

        /// <summary>自分の親にいる、PRPrayerBoxPointを取得</summary>
        public PRPrayerBoxPoint prayerBoxPoint {
            get {
                // This is not cached: the parents are searched on every read. A missing point logs
                // a warning with the hierarchy path and yields null.
                PRPrayerBoxPoint res = Prirerex.Util.GetComponentFromParent<PRPrayerBoxPoint>(gameObject, false);
                if (res == null)
                {
                    Prirerex.Log.Warning("PRPrayerBoxPointが無い path:{0}", Prirerex.Util.GetHierarchyPath(gameObject));
                    return null;
                }
                return res;
            }
        }

        /// <summary>
        /// 自分の下のオブジェクトを depth を正しく設定していく
        /// PanelとかWidget設定しないと再ソートされないので、EpisodeBoxとかからでも使えるようにしとく
        /// </summary>
        /// <returns>設定しておいた次のdepth</returns>
        public int SetStartAtWidgetDepth(int depth)
        {
            return Prirerex.PanelUtil.SetStartAtWidgetDepth(gameObject, depth);
        }

        /// <summary>
        /// 表示初期化
        /// </summary>
        public void Clear()
        {
            if (assetHolder != null)
            {
                assetHolder.Clear();
            }
            if (uiTexture != null)
            {
                uiTexture.mainTexture = null;
            }
            if (uiName != null)
            {
                uiName.text = string.Empty;
            }
            if (newIcon != null)
            {
                newIcon.SetActive(false);
            }
            // With prayerInfo cleared, clicks on the card do nothing until LoadStart sets it
            // again.
            prayerInfo = null;
        }

        /// <summary>祈っていない人形に</summary>
        public void SetNoHas(int evolutionlevel)
        {
            //ちゃんと初期化
            Clear();

            // evolutionlevel indexes frameSpriteNameTable directly here, so it must be 0 to 2.
            // LoadStart uses the range-checked GetFrameSpriteName instead.
            nationSprite.gameObject.SetActive(false);
            raritySprite.gameObject.SetActive(false);
            frameSprite.spriteName = frameSpriteNameTable[evolutionlevel];
            uiTexture.mainTexture = noHasIconTexture;

            //未取得の祈り人の人をタップしても、詳細画面が開かないようにしたい
            uiButton.isEnabled = false;

            //未取得の祈り人の名前は「？？？」と表示
            uiName.text = "???";

            //NEWアイコンももちろん表示しない
            newIcon.SetActive(false);
        }

        /// <summary>祈り人情報のロードスタート</summary>
        public void LoadStart(PRPrayerInfo prayer, bool newflg)
        {
            // Any previous icon load is dropped before the new prayer's icon is queued.
            assetHolder.Clear();

            this.prayerInfo = prayer;
            newIcon.SetActive(newflg);
            nationSprite.gameObject.SetActive(true);
            raritySprite.gameObject.SetActive(true);
            
            // prayer.master must be set, since its name, group, rarity and prayer_groupgene1 feed
            // the label and the sprites below.
            uiName.text = EditName(prayer.master.prayer_name);

            //祈っていれば、タップしたら、祈り人詳細画面が開くように
            uiButton.isEnabled = true;

            nationSprite.spriteName = GetNationSpriteName(prayer.evolutionLevel, prayer.master.prayer_group);
            raritySprite.spriteName = GetRaritySpriteName(prayer.evolutionLevel, prayer.master.prayer_rarity);
            frameSprite.spriteName = GetFrameSpriteName(prayer.evolutionLevel);
            prayerBGSprite.spriteName = GetUruSpriteName(prayer.master.prayer_groupgene1);

            // The completion callback reads prayerInfo when the load finishes, so it uses the
            // prayer the card holds at that moment.
            assetHolder.AddLoadAsset(prayerInfo.iconAssetPath);
            assetHolder.StartLoadAsset( () =>
                {
                    uiTexture.mainTexture = (Texture)assetHolder.GetTexture2D(prayerInfo.iconAssetPath);
                }
            );
        }
        
        private void OnClickSelectButton()
        {
            // Cleared and unowned cards hold no prayerInfo, so their clicks stop here.
            if (prayerInfo == null)
            {
                return;
            }
            PRStage stage = Prirerex.Util.GetComponentFromParent<PRStage>(gameObject, false);
            if (stage != null)
            {
                stage.OnSelectPrayerBox(prayerBoxPoint);
            }
        }

        /// <summary>祈り人の名前整形</summary>
        private string EditName(string prayername)
        {
            // IndexOf > 0 means a dot after at least one character, so "AB・CD" becomes "AB". A dot
            // at index 0, or no dot, falls through.
            if (prayername.IndexOf("・") > 0)
            {
                return prayername.Substring(0, prayername.IndexOf("・"));
            }
            // A name longer than six characters that begins with the fixed six-character prefix
            // gets a line break after that prefix. A name cut at the dot above never reaches this
            // step.
            if (prayername.Length > 6 && prayername.Substring(0, 6) == "シルシちゃん")
            {
                //特別仕様
                //シルシちゃんの時は "シルシちゃん" で改行する
                prayername = prayername.Substring(0, 6) + "\n" + prayername.Substring(6);
            }
            return prayername;
        }

        //国背景取得
        private string GetNationSpriteName(int level, int group)
        {
            // Rows are evolution levels 0 to 2 and columns are the master group, with entries for
            // groups 1 to 6. Any index outside the table yields string.Empty instead of throwing.
            // For example, level 2 with group 4 gives char_icon_nation4_3.
            if (level >= 0 && level < nationSpriteNameTable.Length &&
                group >= 0 && group < nationSpriteNameTable[level].Length)
            {
                return nationSpriteNameTable[level][group];
            }
            return string.Empty;
        }

        //レアリティ取得
        private string GetRaritySpriteName(int level, int rarity)
        {
            if (level >= 0 && level < raritySpriteNameTable.Length &&
                rarity >= 0 && rarity < raritySpriteNameTable[level].Length)
            {
                return raritySpriteNameTable[level][rarity];
            }
            return string.Empty;
        }

        //枠取得
        private string GetFrameSpriteName(int level)
        {
            if (level >= 0 && level < frameSpriteNameTable.Length)
            {
                return frameSpriteNameTable[level];
            }
            return string.Empty;
        }

        //色つけ取得
        private string GetUruSpriteName(int groupgene1)
        {
            // Values 1 to 4 select a background sprite, and values outside 0 to 4 yield
            // string.Empty.
            if (groupgene1 >= 0 && groupgene1 < uruSpriteNameTable.Length)
            {
                return uruSpriteNameTable[groupgene1];
            }
            return string.Empty;
        }
    }
}
