/*
 * Collects asset paths for fighters, prayers and enemies into one AssetHolder, loads them
 * together, and then serves textures, audio clips and text from the loaded set. Callers reserve
 * first through the Reserve methods, then call StartLoad and wait for the callback or for
 * nowLoading to turn false before using the Get methods. LoadCancel and Clear pass straight
 * through to the holder.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex {
    public class CharacterDataMaker {

        private AssetHolder assetHolder;

        /// <summary>
        /// Read at each reservation, so SetPriority affects only paths reserved after it; the value
        /// is 0 until set.
        /// </summary>
        private int loadPriority;

        //-------------------------------------------------
        #region PUBLIC

        public CharacterDataMaker() {
            assetHolder = AssetResource.MakeAssetHolder();
        }

        public bool nowLoading {
            get {
                return assetHolder.nowLoading;
            }
        }

        public void SetPriority(int n) {
            loadPriority = n;
        }

        /// <summary>
        /// 実際に読み込み開始
        /// </summary>
        public void StartLoad(System.Action endaction) {

            // 登録されている分読み込む
            assetHolder.StartLoadAsset(endaction);
        }

        public void LoadCancel() {

            // アセットホルダのロードもキャンセルする
            assetHolder.LoadCancel();
        }

        public void Clear() {
            assetHolder.Clear();
        }
        #endregion



        //-------------------------------------------------
        #region 読み込みの予約



        /// <summary>
        /// パーティデータをロードするように指定する
        /// </summary>
        public void ReservePartyData(PartyInfo party) {

            // 戦士ロード
            foreach (FighterInfo finfo in party.fighterInfoList) {
                // Every fighter in the party is reserved through its resource info.
                ReserveFighter(finfo.fighterResourceInfo);
            }

            // 祈り子ロード
            foreach (PrayerInfo pinfo in party.allPrayerInfo) {
                // Prayers are taken from allPrayerInfo, separately from the fighter list.
                ReservePrayer(pinfo.prayerResourceInfo);
            }
        }

        /// <summary>
        /// ステージデータをロードするように指定する
        /// </summary>
        public void ReserveStageData(StageInfo stage) {

            // 祈り子ロード
            foreach (PrayerInfo pinfo in stage.prayerCandidateList) {
                ReservePrayer(pinfo.prayerResourceInfo);
            }

            // 選択ボス
            if (stage.useBossInfo != null) {
                ReserveEnemy(stage.useBossInfo.enemyResourceInfo);
            }
        }

        public void ReserveAllData() {

            // 戦士
            ReserveAllFighter();

            // 敵
            ReserveAllEnemy();

            // 祈り子
            ReserveAllPrayer();
        }

        public void ReserveAllFighter() {
            foreach (DefFighterResource.Row row in DefFighterResource.masterTable) {
                // Each master table row becomes a resource info with only its ID set, which is
                // then reserved.
                FighterResourceInfo f = new FighterResourceInfo();
                f.fighterResourceID = row.fighterResourceID;
                ReserveFighter(f);
            }
        }

        public void ReserveAllEnemy() {
            foreach (DefEnemyResource.Row row in DefEnemyResource.masterTable) {
                EnemyResourceInfo f = new EnemyResourceInfo();
                f.enemyResourceID = row.enemyResourceID;
                ReserveEnemy(f);
            }
        }

        public void ReserveAllPrayer() {
            foreach (DefPrayer.Row row in DefPrayer.masterTable) {
                PrayerResourceInfo f = new PrayerResourceInfo();
                f.prayerResourceID = row.prayerResourceID;
                ReservePrayer(f);
            }
        }

        public void ReservePrayer(PrayerResourceInfo res) {
            // A prayer reserves both its image directory and its voice directory.
            ReservePrayerImage(res);
            ReservePrayerVoice(res);
        }

        public void ReservePrayerImage(PrayerResourceInfo res) {
            assetHolder.AddLoadAsset(res.imageDirectoryAssetPath, loadPriority);
        }

        public void ReservePrayerVoice(PrayerResourceInfo res) {
            assetHolder.AddLoadAsset(res.voiceDirectoryAssetPath, loadPriority);
        }

        public void ReserveFighter(FighterResourceInfo res) {
            // Fighters are reserved by directory path, while the getters below read icon and image
            // file paths and voice paths.
            assetHolder.AddLoadAsset(res.directoryAssetPath, loadPriority);
        }

        public void ReserveEnemy(EnemyResourceInfo res) {
            // Enemies are reserved by their image file, the same path GetEnemyImageTexture reads.
            assetHolder.AddLoadAsset(res.imageFileAssetPath, loadPriority);
        }
        #endregion




        //-------------------------------------------------
        #region ロードしたものを取得する

        public Texture2D GetFighterIconTexture(FighterResourceInfo info) {
            return assetHolder.GetTexture2D(info.iconFileAssetPath);
        }
        public Texture2D GetFighterImageTexture(FighterResourceInfo info) {
            return assetHolder.GetTexture2D(info.imageFileAssetPath);
        }
        /// <summary>
        /// 戦士のボイスを取得
        /// </summary>
        public AudioClip GetFighterVoice(FighterResourceInfo info, string voiceid) {
            // 戦士ボイスは空文字は起こりうる
            string path = info.GetFighterVoiceAssetPath(voiceid);
            // A voice ID may have no path; in that case null is returned without asking the
            // holder.
            if (string.IsNullOrEmpty(path)) {
                return null;
            }
            return assetHolder.GetAudioClip(path);
        }

        public Texture2D GetPrayerIconTexture(PrayerResourceInfo info) {
            return assetHolder.GetTexture2D(info.iconFileAssetPath);
        }
        public Texture2D GetPrayerImageTexture(PrayerResourceInfo info) {
            return assetHolder.GetTexture2D(info.imageFileAssetPath);
        }
        public AudioClip GetPrayerVoice(PrayerResourceInfo info, PrayerVoiceType voicetype) {
            // 祈り子ボイスは空文字は起こりうる
            string path = info.GetPrayerVoiceAssetPath(voicetype);
            if (string.IsNullOrEmpty(path)) {
                return null;
            }
            return assetHolder.GetAudioClip(path);
        }
        public string GetPrayerVoiceText(PrayerResourceInfo info, PrayerVoiceType voicetype) {
            // 祈り子ボイスは空文字は起こりうる
            string path = info.GetPrayerVoiceTextAssetPath(voicetype);
            // A missing path, and a missing or empty text, both give an empty string, so this
            // method never returns null.
            if (string.IsNullOrEmpty(path)) {
                return string.Empty;
            }
            string text = assetHolder.GetString(path);
            if (string.IsNullOrEmpty(text)) {
                return string.Empty;
            }
            return text;
        }
        public string GetPrayerText(PrayerResourceInfo info, PrayerTextType texttype) {            
            string path = info.GetPrayerTextAssetPath(texttype);
            // Unlike the voice text, the path is passed to the holder without a check, and an
            // empty result becomes an empty string.
            string text = assetHolder.GetString(path);
            if (string.IsNullOrEmpty(text)) {
                return string.Empty;
            }
            return text;
        }
        public Texture2D GetEnemyImageTexture(EnemyResourceInfo info) {
            string path = info.imageFileAssetPath;
            // An enemy without an image path gives null.
            if (string.IsNullOrEmpty(path)) {
                return null;
            }
            return assetHolder.GetTexture2D(path);
        }
        #endregion
    }
}
