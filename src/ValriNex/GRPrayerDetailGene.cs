/*
 * Sets six gene sprites and a nation caption from a prayer. Races up to RaceType.Ryugu in enum
 * order are the only ones for which these sprites and the caption can show; for every other race
 * all of them are hidden. The ones digit of each value picks the sprite name, and a value above 10
 * also lights that sprite's effect.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex
{
	public class GRPrayerDetailGene : MonoBehaviour
	{

		public void SetGene(PrayerInfo prayerInfo) {
			UISprite uru1_1 = Prirerex.Util.FindAndGetComponent<UISprite>(this.gameObject,"uru1-1",true);
			UISprite uru1_2 = Prirerex.Util.FindAndGetComponent<UISprite>(this.gameObject,"uru1-2",true);
			UISprite uru2_1 = Prirerex.Util.FindAndGetComponent<UISprite>(this.gameObject,"uru2-1",true);
			UISprite uru2_2 = Prirerex.Util.FindAndGetComponent<UISprite>(this.gameObject,"uru2-2",true);
			UISprite uru3_1 = Prirerex.Util.FindAndGetComponent<UISprite>(this.gameObject,"uru3-1",true);
			UISprite uru3_2 = Prirerex.Util.FindAndGetComponent<UISprite>(this.gameObject,"uru3-2",true);
			UISprite cap = Prirerex.Util.FindAndGetComponent<UISprite>(this.gameObject,"caption_nation",true);

			bool kokutiFlg = prayerInfo.raceType <= RaceType.Ryugu;

			this.SetKaisho(uru1_1,prayerInfo.slot1,kokutiFlg);
			this.SetKaisho(uru1_2,prayerInfo.slot2,kokutiFlg);
			this.SetGene(uru2_1,prayerInfo.mutation1,kokutiFlg);
			this.SetGene(uru2_2,prayerInfo.mutation2,kokutiFlg);
			this.SetGene(uru3_1,prayerInfo.groupGene1,kokutiFlg);
			this.SetGene(uru3_2,prayerInfo.groupGene2,kokutiFlg);

			cap.spriteName = "genecaption_nation" + (int)prayerInfo.raceType;
			cap.gameObject.SetActive(kokutiFlg);
		}

		private void SetGene(UISprite spr, int n, bool flg)
		{

			if (n > 0) {
				// Example: 13 gives icon_gene_03 with its effect lit, while 3 gives the same
				// sprite with no effect.
				spr.spriteName = "icon_gene_0" + n%10;

				GameObject effect = Prirerex.Util.Find(spr.gameObject,"effect",true);
				effect.SetActive(n > 10 && flg);
			}
			spr.gameObject.SetActive(n > 0 && flg);
		}

		private void SetKaisho(UISprite spr,int n,bool flg)
		{

			// Unlike SetGene, a value of 0 still gets a sprite and is shown; for example, 12 gives
			// icon_gene_05_2 with its effect lit.
			spr.spriteName = "icon_gene_05_" + n%10;

			GameObject effect = Prirerex.Util.Find(spr.gameObject,"effect",true);
			effect.SetActive(n > 10 && flg);
			
			spr.gameObject.SetActive(flg);
		}


	}
}
