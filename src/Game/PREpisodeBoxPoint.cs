/*
 * Marks a spot that holds one episode's box. It renames its GameObject after the serialized
 * episode ID, and because of ExecuteInEditMode this also happens in the editor. UpdateEpisodeBox
 * either fills the child box with the title and new flag, or swaps in an uncompleted placeholder.
 */
using UnityEngine;

namespace Game {
	[ExecuteInEditMode]
	public class PREpisodeBoxPoint : MonoBehaviour{
		[SerializeField]
		private int mEpisodeID;

		[SerializeField]
		private PRRelationType mRelationType;

		private PREpisodeBox mEpisodeBox;
		private PREpisodeBox mUncompletedEpisodeBox;

		private void Awake(){
			UpdateStatus();
		}

		/// <summary>
		/// Once a placeholder exists, it takes precedence. Otherwise the first child PREpisodeBox
		/// is looked up once and cached.
		/// </summary>
		public PREpisodeBox episodeBox {
			get {
				if (mUncompletedEpisodeBox != null) {
					return mUncompletedEpisodeBox;
				}
				if (mEpisodeBox == null) {
					mEpisodeBox = Prirerex.Util.GetCompontInChildren<PREpisodeBox>(gameObject, false);
				}
				return mEpisodeBox;
			}
		}

		public PRRelationType relationType {
			get {
				return mRelationType;
			}
			set {
				mRelationType = value;
			}
		}

		public void UpdateStatus(){
			// An ID of 0 names the object "Unknown"; episode 12 names it "12".
			name = mEpisodeID != 0 ? mEpisodeID.ToString() : "Unknown";
		}

		public void UpdateEpisodeBox(PRRelationData episodes, PRNewFlag newflag) {
			if (episodes.IsCompleteEpisode(mEpisodeID)) {
				// Marking the episode shown before reading its flag does not clear the flag early.
				// PRNewFlag writes to its next list but reads its old list.
				newflag.SetEpisodeShowFlg(mEpisodeID);
				episodeBox.SetEpisode(mEpisodeID, episodes.GetEpisodeTitle(mEpisodeID), newflag.GetEpisodeNewFlg(mEpisodeID));
			}
			else {
				SwitchUnCompleted();
			}
			UpdateStatus();
		}

		private void SwitchUnCompleted() {
			// Reading episodeBox fills mEpisodeBox from the children when no placeholder exists
			// yet, so the original box can be hidden.
			if (episodeBox != null &&  mEpisodeBox != null) {
				mEpisodeBox.gameObject.SetActive(false);
			}
			// The placeholder is built only once and attached under this point with its local
			// transform kept.
			if (mUncompletedEpisodeBox == null) {
				mUncompletedEpisodeBox = PREpisodeBox.MakeUnconnectedEpisodeBox();
				Prirerex.Util.AddChildKeepLocalParam(gameObject, mUncompletedEpisodeBox.gameObject);
			}
		}
	}
}
