/*
 * Draws a prayer's portrait in the message window. LoadStart chooses nation, rarity, frame and
 * background sprites from the lookup tables and loads the icon texture through this component's
 * own AssetHolder. Clear releases that holder's assets, blanks the texture and forgets the prayer;
 * it runs from both Awake and OnDestroy.
 */
using UnityEngine;
using Prirerex;
namespace Game
{
	/// <summary>
	/// メッセージウインドウの祈り人
	/// </summary>
	public class SkitMessagePrayer : MonoBehaviour
	{
		private AssetHolder assetHolder;
		/// <summary>
		/// The prayer last passed to LoadStart. The load callback reads its icon path, and Clear
		/// sets it back to null.
		/// </summary>
		public PRPrayerInfo prayerInfo{ get; private set;}

		private UITexture uiTexture;
		private UISprite nationSprite;
		private UISprite raritySprite;
		private UISprite frameSprite;
		private UISprite prayerBGSprite;

		/// <summary>
		/// Indexed [evolutionLevel][prayer_rarity]. Column 0 is empty, so rarity 0 gives an empty
		/// sprite name.
		/// </summary>
		private string[][] raritySpriteNameTable = new string[][]
		{
			new string[]{string.Empty,"char_icon_rarity_c1","char_icon_rarity_r1","char_icon_rarity_sr1","char_icon_rarity_ssr1","char_icon_rarity_ur1"},
			new string[]{string.Empty,"char_icon_rarity_c2","char_icon_rarity_r2","char_icon_rarity_sr2","char_icon_rarity_ssr2","char_icon_rarity_ur2"},
			new string[]{string.Empty,"char_icon_rarity_c3","char_icon_rarity_r3","char_icon_rarity_sr3","char_icon_rarity_ssr3","char_icon_rarity_ur3"}
		};
		/// <summary>
		/// Indexed by evolutionLevel; only levels 0 to 2 have an entry.
		/// </summary>
		private string[] frameSpriteNameTable = new string[]
		{
			"char_icon_prayerframe1",
			"char_icon_prayerframe2",
			"char_icon_prayerframe3",
		};
		/// <summary>
		/// Indexed by prayer_groupgene1; 0 maps to an empty name.
		/// </summary>
		private string[] uruSpriteNameTable = new string[]
		{
			string.Empty,
			"char_icon_prayerbg1",
			"char_icon_prayerbg2",
			"char_icon_prayerbg3",
			"char_icon_prayerbg4",
		};
		/// <summary>
		/// Indexed [evolutionLevel][prayer_group]. Groups 1 to 6 have names, and index 0 is empty.
		/// </summary>
		private string[][] nationSpriteNameTable = new string[][]
		{
			new string[]{string.Empty,"char_icon_nation1_1","char_icon_nation2_1","char_icon_nation3_1","char_icon_nation4_1","char_icon_nation5_1","char_icon_nation6_1"},
			new string[]{string.Empty,"char_icon_nation1_2","char_icon_nation2_2","char_icon_nation3_2","char_icon_nation4_2","char_icon_nation5_2","char_icon_nation6_2"},
			new string[]{string.Empty,"char_icon_nation1_3","char_icon_nation2_3","char_icon_nation3_3","char_icon_nation4_3","char_icon_nation5_3","char_icon_nation6_3"}
		};
		private void Awake()
		{
			this.prayerInfo = null;
			// Created per component, so Clear and LoadStart release only this portrait's assets.
			assetHolder = AssetResource.MakeAssetHolder();

			uiTexture = Prirerex.Util.FindAndGetComponent<UITexture>(this.gameObject, "charface",true);
			nationSprite = Prirerex.Util.FindAndGetComponent<UISprite>(this.gameObject, "icon_nation",true);
			raritySprite = Prirerex.Util.FindAndGetComponent<UISprite>(this.gameObject, "rarity",true);
			frameSprite = Prirerex.Util.FindAndGetComponent<UISprite>(this.gameObject, "frame",true);
			prayerBGSprite = Prirerex.Util.FindAndGetComponent<UISprite>(this.gameObject, "uru",true);			
			Clear();
		}
		private void OnDestroy()
		{
			Clear();
		}

		/// <summary>
		/// Searches parent objects on every read. If no PRPrayerBoxPoint is found, it logs a
		/// warning with the hierarchy path and returns null.
		/// </summary>
		public PRPrayerBoxPoint prayerBoxPoint
		{
			get
			{
				PRPrayerBoxPoint pbp = Prirerex.Util.GetComponentFromParent<PRPrayerBoxPoint>(this.gameObject, false);
				if(pbp ==null)
				{
					Log.Warning("PRPrayerBoxPointが無い path:{0}", Prirerex.Util.GetHierarchyPath(this.gameObject));
					return null;
				}
				return pbp;
			}
		}
		public void Clear()
		{
			if(assetHolder != null)
				assetHolder.Clear();
			if(uiTexture != null)
				uiTexture.mainTexture = null;
			
			prayerInfo = null;
		}
		public void LoadStart(PRPrayerInfo prayer)
		{
			// Releases the previous prayer's assets before queuing this prayer's icon.
			assetHolder.Clear();
			this.prayerInfo = prayer;

			nationSprite.spriteName = GetNationSpriteName(prayer.evolutionLevel, prayer.master.prayer_group);
			raritySprite.spriteName = GetRaritySpriteName(prayer.evolutionLevel, prayer.master.prayer_rarity);
			frameSprite.spriteName = GetFrameSpriteName(prayer.evolutionLevel);
			prayerBGSprite.spriteName = GetUruSpriteName(prayer.master.prayer_groupgene1);

			assetHolder.AddLoadAsset(this.prayerInfo.iconAssetPath);
			assetHolder.StartLoadAsset(
				delegate()
				{
					// Runs when loading completes and reads this.prayerInfo at that moment, not
					// the argument passed to LoadStart.
					this.uiTexture.mainTexture = this.assetHolder.GetTexture2D(this.prayerInfo.iconAssetPath);
				});
		}
		
		/// <summary>
		/// Both indices are bounds-checked. For example, level 1 with group 3 gives
		/// char_icon_nation3_2, while level 3 or group 7 gives an empty name.
		/// </summary>
		private string GetNationSpriteName(int level, int group)
		{
			if(level >=0  && level < nationSpriteNameTable.Length &&
			   group >=0 &&  group < nationSpriteNameTable[level].Length)
			{
				return this.nationSpriteNameTable[level][group]; 
			}
			return string.Empty;
		}
		/// <summary>
		/// Uses the same bounds rule as the nation lookup. For example, level 0 with rarity 2 gives
		/// char_icon_rarity_r1.
		/// </summary>
		private string GetRaritySpriteName(int level, int rarity)
		{
			if(level >=0  && level < raritySpriteNameTable.Length &&
			   rarity >=0 &&  rarity < raritySpriteNameTable[level].Length)
			{
				return this.raritySpriteNameTable[level][rarity]; 
			}
			return string.Empty;
		}
		private string GetFrameSpriteName(int level)
		{
			if(level >=0  && level < this.frameSpriteNameTable.Length)
			{
				return this.frameSpriteNameTable[level];
			}
			return string.Empty;
		}
		
		/// <summary>
		/// For example, 4 gives char_icon_prayerbg4, while 5 or -1 gives an empty name.
		/// </summary>
		private string GetUruSpriteName(int groupgene1)
		{
			if(groupgene1 >=0  && groupgene1 < this.uruSpriteNameTable.Length)
			{
				return this.uruSpriteNameTable[groupgene1];
			}
			return string.Empty;
		}
	}
}
