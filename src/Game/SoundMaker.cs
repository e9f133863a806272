/*
 * Loads sound-effect and BGM clips by ID through the DefSoundSE and DefSoundBGM tables, which must
 * be initialized first. The Reserve methods queue clip paths on this instance's own asset holder.
 * StartLoad begins that load and calls end when it finishes, after which GetSE and GetBGM return
 * clips. Unknown IDs are skipped, and only SE lookups log a warning.
 */
using UnityEngine;

namespace Game {
	public class SoundMaker {

		public const string ActionTitleBGM = "TITLE";
		public const string ActionClearBGMIntro = "CLEAR_INTRO";
		public const string ActionClearBGMLoop = "CLEAR_LOOP";


		// ガチャ
		public const string GachaBGM = "GACHA";
		public const string GachaResultBGMIntro = "GACHA_RESULT_INTRO";
		public const string GachaResultBGMLoop = "GACHA_RESULT_LOOP";
		


		//------------------------------
		const string SEDir = "/Archive/Sound/SE/";
		const string BGMDir = "/Archive/Sound/BGM/";

		Prirerex.AssetHolder assetHolder;
		public SoundMaker() {
			assetHolder = Prirerex.AssetResource.MakeAssetHolder();
		}

		/// <summary>
		/// Resets this instance's holder.
		/// </summary>
		public void Clear() {
			assetHolder.Clear();
		}
		

		//-----------------------------------------
		public void ReserveSE(string seid) {
			// Returning on an empty ID also skips the lookup's warning.
			if(string.IsNullOrEmpty(seid)) {
				return;
			}
			DefSoundSE.Row data = DefSoundSE.BySEID(seid);
			if(data == null) {
				return;
			}
			// The path is SEDir joined with the table's path, and GetSE must build the same path
			// to find the clip.
			assetHolder.AddLoadAsset(Prirerex.Asset.PathUtil.Combine(SEDir, data.path));
		}

		public void ReserveAllSE() {
			// masterTable is null until DefSoundSE is initialized, so this throws before the
			// tables load.
			foreach(DefSoundSE.Row data in DefSoundSE.masterTable) {
				ReserveSE(data.seID);
			}
		}


		public void ReserveBGM(string bgmid) {
			// ByBGMID itself returns null for null or empty IDs, so no separate check is needed.
			DefSoundBGM.Row data = DefSoundBGM.ByBGMID(bgmid);
			if(data != null) {
				assetHolder.AddLoadAsset(Prirerex.Asset.PathUtil.Combine(BGMDir, data.path));
			}
		}


		public void ReserveAllBGM() {
			foreach(DefSoundBGM.Row data in DefSoundBGM.masterTable) {
				ReserveBGM(data.bgmID);
			}
		}

		public void StartLoad(System.Action end) {
			assetHolder.StartLoadAsset(end);
		}

		public bool nowLoading {
			get { return assetHolder.nowLoading; }
		}

		//-----------------------------------------
		public AudioClip GetSE(string seid) {
			if(string.IsNullOrEmpty(seid)) {
				return null;
			}
			DefSoundSE.Row data = DefSoundSE.BySEID(seid);
			if(data == null) {
				return null;
			}

			return assetHolder.GetAudioClip(Prirerex.Asset.PathUtil.Combine(SEDir, data.path));
		}

		public AudioClip GetBGM(string bgmid) {
			DefSoundBGM.Row data = DefSoundBGM.ByBGMID(bgmid);
			if(data == null) {
				return null;
			}
			// Returns the clip at the same path ReserveBGM queued.
			return assetHolder.GetAudioClip(Prirerex.Asset.PathUtil.Combine(BGMDir, data.path));
		}

		//-----------------------------------------



	}
}
