/*
 * Dialog that explains one nation group. Show loads the background from Resources at once and
 * opens the dialog. It then loads nation.csv asynchronously and puts that group's text into the
 * label. The CSV is reloaded on every Show, and the holder is cleared on destroy.
 */
using UnityEngine;

namespace Game {
	/// <summary>
	/// 国家の解説文ダイアログ
	/// </summary>
	[RequireComponent(typeof(Prirerex.Dialog))]
	public class PRNationDialog : MonoBehaviour {
		/// <summary>
		/// One row of nation.csv, filled by GeneCSV.ToObject: a group number and its text.
		/// </summary>
		public class GroupRow {
			public int    group;
			public string text;
		}

		private const string NationTextAssetPath = "/Archive/Table/PrayerRelation/nation.csv";

		private UITexture nationImage;
		private UIButton btnReturn;
		private UILabel nationLabel;
		private Prirerex.Dialog dialog;

		private Prirerex.AssetHolder assetHolder;

		private void Awake() {
			assetHolder = Prirerex.AssetResource.MakeAssetHolder();
			nationLabel = Prirerex.Util.FindAndGetComponent<UILabel>(gameObject, "NationLabel");
			dialog      = Prirerex.Util.GetComponent<Prirerex.Dialog>(gameObject);
			nationImage = Prirerex.Util.FindAndGetComponent<UITexture>(gameObject,  "bg_nation");
			btnReturn   = Prirerex.Util.FindAndGetComponent<UIButton>(gameObject,  "btn_return");
			EventDelegate.Set(
				btnReturn.onClick,
				OnClickReturn
			);
		}

		private void OnDestroy() {
			if (assetHolder != null) {
				assetHolder.Clear();
			}
		}

		public void Show(Prirerex.DialogParent dialogparent, int group) {
			// The group number is appended to the resource path; group 2 loads
			// "bg_nation/bg_nation2".
			nationImage.mainTexture = Prirerex.Util.ResourceLoad<Texture2D>("bg_nation/bg_nation" + group);
			dialog.Show(dialogparent);

			// Clearing first drops anything loaded by an earlier Show on this same dialog.
			assetHolder.Clear();
			assetHolder.AddLoadAsset(NationTextAssetPath);

			assetHolder.StartLoadAsset(() => {
				var groupRow = GeneCSV.ToObject<GroupRow>(assetHolder.GetString(NationTextAssetPath));
				// If several rows share the group, Find takes the first. If none matches, the
				// assert reports it.
				var data = groupRow.Find( g => g.group == group);
				Prirerex.Log.Assert(data != null, "group:{0}に対応するデータがありません", group);
				nationLabel.text = data.text;
			});
		}

		private void OnClickReturn() {
			dialog.HideAndDestroy();
		}

		public void HideAndDestroy() {
			dialog.HideAndDestroy();
		}

		public static PRNationDialog MakeDialog() {
			var prefab = Prirerex.Util.ResourceInstantiate<GameObject>("PrayerRelation/NationDialog");
			return Prirerex.Util.GetComponent<PRNationDialog>(prefab);
		}
	}
}
