/*
 * Shows one prayer as an icon button. Its frame is chosen by evolution level and its background by
 * prayer_groupgene1, and onClick is raised with its prayer. HidePrayer turns it into an empty,
 * disabled slot, and SetSelect and SetLabelVisible do nothing on an empty slot.
 */
using UnityEngine;
using System;

namespace Game
{
	public class PRDetailPrayerButton : MonoBehaviour
	{
		Prirerex.AssetHolder assetHolder;
		GameObject goSelectFrame;
		GameObject goLabel;
		GameObject goIcon;
		UITexture iconImage;
		UIButton uiButton;
		UISprite uiSpriteFrame;
		UISprite uiSpriteUru;

		/// <summary>
		/// Indexed by evolution level. Levels 0 to 2 have names, and any other level logs a warning
		/// and gets an empty name.
		/// </summary>
		string[] frameSpriteNameTable =
			new string[]
			{
				"char_icon_prayerframe1",
				"char_icon_prayerframe2",
				"char_icon_prayerframe3",
			};

		/// <summary>
		/// Indexed by prayer_groupgene1, where values 0 to 4 are in range.
		/// </summary>
		string[] prayerBGSpriteNameTable =
			new string[]
			{
				string.Empty,
				"char_icon_prayerbg1",
				"char_icon_prayerbg2",
				"char_icon_prayerbg3",
				"char_icon_prayerbg4",
			};


		public event Action<PRPrayerInfo> onClick;


		void Awake()
		{
			assetHolder = Prirerex.AssetResource.MakeAssetHolder();
			goSelectFrame = Prirerex.Util.Find(gameObject, "select");
			goLabel = Prirerex.Util.Find(gameObject, "label");
			goIcon = Prirerex.Util.Find(gameObject, "icon");
			iconImage = Prirerex.Util.FindAndGetComponent<UITexture>(goIcon, "charface");
			uiButton = Prirerex.Util.GetComponent<UIButton>(gameObject);
			uiSpriteFrame = Prirerex.Util.FindAndGetComponent<UISprite>(gameObject, "frame");
			uiSpriteUru = Prirerex.Util.FindAndGetComponent<UISprite>(gameObject, "uru");
			EventDelegate.Set(uiButton.onClick, OnButtonClick);
		}

		void OnDestroy()
		{
			if( assetHolder != null)
			{
				assetHolder.Clear();
			}
		}

		public void SetPrayer(PRPrayerInfo info)
		{
			prayerInfo = info;
			goSelectFrame.SetActive(false);
			goIcon.SetActive(true);
			goLabel.SetActive(true);
			uiButton.isEnabled = true;
			// The previous icon is cleared so that it does not show while the new one loads.
			iconImage.mainTexture = null;
			uiSpriteFrame.spriteName = ArrayAt(frameSpriteNameTable, info.evolutionLevel);
			uiSpriteUru.spriteName = ArrayAt(prayerBGSpriteNameTable, info.master.prayer_groupgene1);
			// The load is started with no cancel first; a finished load sets its icon only
			// while its prayer is still the one shown.
			assetHolder.AddLoadAsset(prayerInfo.iconAssetPath);
			assetHolder.StartLoadAsset(
				() =>
				{
					if( prayerInfo == info)
					{
						iconImage.mainTexture = assetHolder.GetTexture2D(info.iconAssetPath);
					}
				});
		}

		public void HidePrayer()
		{
			prayerInfo = null;
			iconImage.mainTexture = null;
			uiButton.isEnabled = false;
			goSelectFrame.SetActive(false);
			goIcon.SetActive(false);
			goLabel.SetActive(false);
		}

		public PRPrayerInfo prayerInfo{private set; get;}

		public void SetSelect(bool flg)
		{
			if( prayerInfo != null)
			{
				// A selected button is disabled and its select frame fades in, and deselecting
				// reverses both.
				uiButton.isEnabled = ! flg;
				Prirerex.FadeSetActive.Get(goSelectFrame).SetActive(flg);
			}
		}

		public void SetLabelVisible(bool flg)
		{
			if( prayerInfo != null)
			{
				goLabel.SetActive(flg);
			}
		}

		void OnButtonClick()
		{
			if( onClick != null)
			{
				onClick(prayerInfo);
			}
		}

		string ArrayAt(string[] array, int index1)
		{
			// Out-of-range indexes, including negative ones, log a warning and return an empty
			// name instead of throwing.
			if( index1 < 0 || index1 >= array.Length)
			{
				Prirerex.Log.Warning("アクセスエラー index:{0} length:{1}", index1, array.Length);
				return string.Empty;
			}
			return array[index1];
		}
	}
}
