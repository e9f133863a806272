/*
 * Wraps one master prayer row with an evolution level and derives the asset paths, voice
 * availability and special group from them. Every path builds on resourceName, which joins the
 * five-digit zero-padded prayer ID and the evolution level.
 */
using WebAPIData;

namespace Game
{
    /// <summary>
    /// 祈り人情報
    /// マスターから詳細を読んだとこからも生成可能
    /// </summary>
    public class PRPrayerInfo
    {
        /// <summary>
        /// The default constructor gives an empty master row and evolution level 0.
        /// </summary>
        public PRPrayerInfo()
        {
            master = new MasterPrayerList();
        }

        public PRPrayerInfo(WebAPIData.MasterPrayerList _master, int evo)
        {
            this.master = _master;
            this.evolutionLevel = evo;
        }

        /// <summary>
        /// Replaces only the master row; evolutionLevel keeps its value.
        /// </summary>
        public void Clear()
        {
            master = new MasterPrayerList();
        }

        /// <summary>祈り人マスター情報</summary>
        public WebAPIData.MasterPrayerList master {
            get;
            private set;
        }
    
        /// <summary>祈り人進化段階(0から)</summary>
        public int evolutionLevel {
            get;
            set;
        }

        public int maxEvolutionLevel {
            get {
                return master.prayer_evolution_level_max;
            }
        }

        /// <summary>ボイスがあるか</summary>
        public bool hasVoice {
            get {
                // A prayer with no special row counts as having voice.
                DefSpecialPrayer.Row row = DefSpecialPrayer.ByPrayerID(master.master_prayer_id);
                if (row == null)
                {
                    return true;
                }
                return row.hasVoice;
            }
        }

        public int prayerGroupSpecial {
            get {
                DefSpecialPrayer.Row row = DefSpecialPrayer.ByPrayerID(master.master_prayer_id);
                // The special row's group is used only when it is above 0; otherwise the master
                // group is used.
                if (row == null || row.specialGroup <= 0)
                {
                    return master.prayer_group;
                }
                else
                {
                    return row.specialGroup;
                }
            }
        }

        /// <summary>
        /// リソース名
        /// </summary>
        public string resourceName {
            get
            {
                // For example, ID 123 at evolution 2 gives 00123_2.
                return string.Format("{0:D5}_{1}", master.master_prayer_id, evolutionLevel);
            }
        }
    
        /// <summary>祈り人画像のディレクトリパス取得</summary>
        public string imageAssetDirPath {
            get
            {
                return string.Format("/Archive/Prayer/{0}/Image/", resourceName);
            }
        }

        /// <summary>祈り人ボイスのディレクトリパス取得</summary>
        public string voiceAssetDirPath {
            get
            {
                return string.Format("/Archive/Prayer/{0}/Voice/", resourceName);
            }
        }

        /// <summary> 祈り人の画像取得（小） jacket_icon_char</summary>
        public string iconAssetPath {
            get
            {
                // For 00123_2 this is /Archive/Prayer/00123_2/Image/s_00123_2. imageAssetPath is
                // the same without the s_ prefix.
                return string.Format("{0}s_{1}", imageAssetDirPath, resourceName);
            }
        }

        /// <summary> 祈り人の画像取得（大） jacket_char</summary>
        public string imageAssetPath {
            get
            {
                return string.Format("{0}{1}", imageAssetDirPath, resourceName);
            }
        }

        /// <summary>プロフィールボイス</summary>
        public string profileAssetPath {
            get
            {
                return GetVoiceAssetPathFromVoiceID(5100);
            }
        }

        /// <summary>ボイス1</summary>
        public string voice1AssetPath {
            get
            {
                return GetVoiceAssetPathFromVoiceID(1270);
            }
        }

        /// <summary>ボイス2</summary>
        public string voice2AssetPath {
            get
            {
                return GetVoiceAssetPathFromVoiceID(1280);
            }
        }

        public string GetVoiceAssetPathFromVoiceID( int id )
        {
            // For example, ID 5100 for 00123_2 gives /Archive/Prayer/00123_2/Voice/00123_2_5100.
            return string.Format("{0}{1}_{2}", voiceAssetDirPath, resourceName, id );
        }


        public override string ToString()
        {
            return string.Format("[prayerID:{0} name:\"{1}\" evolutionLevel:{2} rarity:{3} group:{4}]", master.master_prayer_id, master.prayer_name, evolutionLevel, master.prayer_rarity, master.prayer_group);
        }
    }
}
