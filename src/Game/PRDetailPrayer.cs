/*
 * Shows a prayer's full image with a cross-fade between prayers, and a tap toggles the zoom
 * between two preset transforms. Show fades out a copy of the current image while the new texture
 * loads. LoadEnd then fades the real image back in with the new texture. The zoom state carries
 * over when the prayer changes, and dragging is turned on only after a zoom-in tween finishes.
 */
using UnityEngine;
using System;

namespace Game
{
	public class PRDetailPrayer : MonoBehaviour
	{
		TweenScale tweenScale;
		TweenPosition tweenPosition;
		Prirerex.InvokeTweeners invokeTweeners;
		UITexture characterImage;
		Transform zoomOutTransform;
		Transform zoomInTransform;
		Prirerex.AssetHolder assetHolder;
		PRPrayerInfo prayerInfo;
		UIDragObject dragObject;
		UIButton zoomToggleButton;

		bool zoomInFlg;

		[Header("祈り人画像をフェードアウトさせる時間")]
		public float prayerImageHideDuration = 0.25f;
		[Header("祈り人画像をフェードインさせる時間")]
		public float prayerImageShowDuration = 0.15f;


		void Awake()
		{
			assetHolder = Prirerex.AssetResource.MakeAssetHolder();
			zoomOutTransform = Prirerex.Util.Find(gameObject, "zoom_out_position_scale").transform;
			zoomInTransform = Prirerex.Util.Find(gameObject, "zoom_in_position_scale").transform;
			characterImage = Prirerex.Util.FindAndGetComponent<UITexture>(gameObject, "char");
			zoomToggleButton = Prirerex.Util.GetComponent<UIButton>(characterImage.gameObject);
			zoomToggleButton.tweenTarget = null;
			tweenScale = Prirerex.Util.GetComponent<TweenScale>(characterImage.gameObject);
			tweenPosition = Prirerex.Util.GetComponent<TweenPosition>(characterImage.gameObject);
			invokeTweeners = Prirerex.Util.AddComponentIfNotExist<Prirerex.InvokeTweeners>(characterImage.gameObject);
			dragObject = Prirerex.Util.GetComponent<UIDragObject>(characterImage.gameObject);
			dragObject.enabled = false;
			// zoomInFlg starts true, so the first tap toggles to the zoom-out transform.
			zoomInFlg = true;
			EventDelegate.Set(zoomToggleButton.onClick, OnClickZoomToggle);
		}

		void OnDestroy()
		{
			if( assetHolder != null)
			{
				assetHolder.Clear();
			}
		}

		public void Show(PRPrayerInfo prayer)
		{
			// Pending zoom tweens are skipped before the image is snapped to the transform of the
			// current zoom state.
			invokeTweeners.Skip();
			prayerInfo = prayer;
			ResetImagePosition(zoomInFlg);

			var clone = Prirerex.Util.Instantiate(characterImage.gameObject);
			Prirerex.Util.AddChildKeepLocalParam(characterImage.transform.parent.gameObject, clone.gameObject);
			Prirerex.FadeSetActive.Get(clone).duration = prayerImageHideDuration;
			Prirerex.FadeSetActive.Get(clone).SetActive(false);
			// The copy is destroyed half a second after its fade time ends. With the default hide
			// time of 0.25, that is 0.75 seconds.
			UnityEngine.Object.Destroy(clone, prayerImageHideDuration + 0.5f);
			characterImage.gameObject.SetActive(false);

			// A load still pending from an earlier Show is cancelled before the new image path is
			// queued.
			assetHolder.LoadCancel();
			assetHolder.AddLoadAsset(prayer.imageAssetDirPath);
			assetHolder.StartLoadAsset(LoadEnd);
		}

		void LoadEnd()
		{
			Prirerex.FadeSetActive.Get(characterImage.gameObject).duration = prayerImageShowDuration;
			Prirerex.FadeSetActive.Get(characterImage.gameObject).SetActive(true);
			characterImage.mainTexture = assetHolder.GetTexture2D(prayerInfo.imageAssetPath);
			ResetImagePosition(zoomInFlg);
		}

		void OnClickZoomToggle()
		{
			zoomInFlg = ! zoomInFlg;
			ZoomInOutStart(zoomInFlg);
		}

		void ZoomInOutStart(bool zoominflg)
		{
			// The button and dragging stay off while the tween runs. The callback re-enables the
			// button and turns dragging on only for the zoomed-in state.
			zoomToggleButton.isEnabled = false;
			dragObject.enabled = false;
			dragObject.CancelMovement();
			// Tweens start from the current transform rather than the previous target, so a zoom
			// begun from a dragged position moves on from there.
			tweenScale.from = characterImage.transform.localScale;
			tweenPosition.from = characterImage.transform.localPosition;
			Transform t = zoominflg ? zoomInTransform : zoomOutTransform;
			tweenScale.to = t.localScale;
			tweenPosition.to = t.localPosition;
			invokeTweeners.ResetToBeginning();
			invokeTweeners.PlayFoward(
				() =>
				{
					zoomToggleButton.isEnabled = true;
					dragObject.enabled = zoominflg;
				});
		}

		void ResetImagePosition(bool zoominflg)
		{
			Transform t = zoominflg ? zoomInTransform : zoomOutTransform;
			characterImage.transform.localScale = t.localScale;
			characterImage.transform.localPosition = t.localPosition;
		}
	}
}
