/*
 * Shows one episode entry: a title label, a "new" icon and a select button. When the button is
 * clicked, the stored episode ID is passed to a PRStage found through the parent lookup. Awake
 * must find the child objects before Clear or SetEpisode runs.
 */
using UnityEngine;

namespace Game {
	public class PREpisodeBox : MonoBehaviour{
		private UILabel uiLabel;
		private UIButton uiSelectButton;
		private int episodeID;
		private GameObject newIcon;

		private void Awake() {
			// The lookups pass false, and a missing child leaves its field null. Clear checks for
			// null, but SetEpisode asserts instead.
			newIcon = Prirerex.Util.Find(gameObject, "NewIcon", false);
			uiLabel         = Prirerex.Util.FindAndGetComponent<UILabel>(gameObject, "LabelTitle", false);
			uiSelectButton  = Prirerex.Util.GetCompontInChildren<UIButton>(gameObject, false);
			if (uiSelectButton != null) {
				EventDelegate.Set(uiSelectButton.onClick, OnClickSelectButton);
			}
		}

		public void Clear() {
			if (uiLabel != null) {
				uiLabel.text = string.Empty;
			}
			if (newIcon != null) {
				newIcon.SetActive(false);
			}
		}

		public void SetEpisode(int episodeid, string text, bool newflg) {
			Prirerex.Log.Assert(uiLabel != null, "ラベルが存在しない");
			Prirerex.Log.Assert(newIcon != null, "Newアイコンが存在しない");
			// This ID stays 0 until SetEpisode runs, so a click before then reports episode 0.
			episodeID = episodeid;
			uiLabel.text = text;
			newIcon.SetActive(newflg);
		}

		private void OnClickSelectButton() {
			// If no PRStage is found, the click does nothing.
			var relationAdvent = Prirerex.Util.GetComponentFromParent<PRStage>(gameObject, false);
			if (relationAdvent != null) {
				relationAdvent.OnSelectEpisodeBox(episodeID);
			}
		}

		/// <summary>
		/// Builds the placeholder box from the EpisodeBoxUncompleted prefab. PREpisodeBoxPoint uses
		/// it for episodes that are not complete.
		/// </summary>
		public static PREpisodeBox MakeUnconnectedEpisodeBox() {
			var prefab = Prirerex.Util.ResourceInstantiate<GameObject>("PrayerRelation/EpisodeBox/EpisodeBoxUncompleted");
			return Prirerex.Util.GetComponent<PREpisodeBox>(prefab);
		}
	}
}
