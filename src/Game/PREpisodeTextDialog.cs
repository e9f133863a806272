/*
 * Modal dialog that shows an episode's text beside up to two prayer portraits. Show stores a
 * completion callback, fills the text and starts loading the images. It also schedules a delayed
 * scroll reset and then opens the dialog. Pressing OK runs the callback and destroys the dialog.
 * HideAndDestroy closes it without the callback.
 */
using UnityEngine;
using System;

namespace Game {
	public class PREpisodeTextDialog : MonoBehaviour {
		private Prirerex.Dialog dialog;
		private UIButton buttonOK;
		private UIScrollView scrollView;
		private Prirerex.WaitTimerFrame waitTimerFrame;
		private Action endAction;
		private Prirerex.UILabelKinsokuText uiLabelKinsokuText;

		private Prirerex.AssetHolder assetHolder;
		private UITexture prayerImage1;
		private UITexture prayerImage2;

		private void Awake() {
			// Each dialog owns its own asset holder for the portrait textures. OnDestroy clears
			// it.
			assetHolder = Prirerex.AssetResource.MakeAssetHolder();
			prayerImage1 = Prirerex.Util.FindAndGetComponent<UITexture>(gameObject, "TextureCharL");
			prayerImage2 = Prirerex.Util.FindAndGetComponent<UITexture>(gameObject, "TextureCharR");


			dialog              = Prirerex.Util.GetComponent<Prirerex.Dialog>(gameObject);
			buttonOK            = Prirerex.Util.FindAndGetComponent<UIButton>(gameObject, "ButtonOK");
			uiLabelKinsokuText  = Prirerex.Util.FindAndGetComponent<Prirerex.UILabelKinsokuText>(gameObject, "LabelText");
			scrollView          = Prirerex.Util.FindAndGetComponent<UIScrollView>(gameObject, "ScrollView");
			waitTimerFrame      = new Prirerex.WaitTimerFrame();

			EventDelegate.Set(
				buttonOK.onClick,
				OnClickButtonOK
			);
		}

		private void OnDestroy() {
			if (waitTimerFrame != null) {
				waitTimerFrame.Clear();
			}
			if (assetHolder != null) {
				assetHolder.Clear();
			}
		}

		public void Show(Prirerex.DialogParent dialogparent, string text, PRPrayerInfo prayer1, PRPrayerInfo prayer2, Action end) {
			endAction = end;
			uiLabelKinsokuText.text = text;
			UpdatePrayerImage(prayer1, prayer2);
			// Clearing first cancels any scroll reset still pending from an earlier Show. The
			// reset then runs through WaitTimerFrame with a count of 3, not at once.
			waitTimerFrame.Clear();
			waitTimerFrame.Start(3, _n => { scrollView.ResetPosition(); });
			dialog.Show(dialogparent);
		}

		public void HideAndDestroy() {
			// The callback is dropped here, so closing this way never runs it.
			endAction = null;
			dialog.HideAndDestroy();
		}

		private void UpdatePrayerImage(PRPrayerInfo prayer1, PRPrayerInfo prayer2) {
			// Old textures are cleared before loading, so the previous portraits never show while
			// the new ones load. A null prayer leaves its slot empty.
			assetHolder.Clear();
			prayerImage1.mainTexture = null;
			prayerImage2.mainTexture = null;

			if (prayer1 != null) {
				assetHolder.AddLoadAsset(prayer1.imageAssetPath);
			}
			if (prayer2 != null) {
				assetHolder.AddLoadAsset(prayer2.imageAssetPath);
			}

			// Textures are assigned only in the load-complete callback, after both requested paths
			// have been loaded together.
			assetHolder.StartLoadAsset(() => {
				if (prayer1 != null) {
					prayerImage1.mainTexture = assetHolder.GetTexture2D(prayer1.imageAssetPath);
				}
				if (prayer2 != null) {
					prayerImage2.mainTexture = assetHolder.GetTexture2D(prayer2.imageAssetPath);
				}
			});
		}

		private void OnClickButtonOK() {
			if (endAction != null) {
				// The callback runs before the dialog is destroyed.
				endAction();
			}
			dialog.HideAndDestroy();
		}

		public static PREpisodeTextDialog MakeDialog() {
			var prefab = Prirerex.Util.ResourceInstantiate<GameObject>("PrayerRelation/EpisodeTextDialog");
			return Prirerex.Util.GetComponent<PREpisodeTextDialog>(prefab);
		}

	}
}
