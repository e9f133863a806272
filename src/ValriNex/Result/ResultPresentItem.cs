/*
 * Shows one quest present as an icon with its name and count. The icon is an item icon, a prayer
 * icon or a fighter icon, depending on which info is set. Item icons are set at once. Prayer and
 * fighter resources are first loaded through this component's own CharacterDataMaker, and the icon
 * is updated in the load callback. The maker is cleared on each SetPresentInfo and on destroy.
 */
using UnityEngine;


namespace ValriNex.Result
{
	public class ResultPresentItem : MonoBehaviour {

		CharacterDataMaker dataMaker;
		PartyPrayerItem2 prayerIcon;
		CharacterImage fighterIcon;
		ItemInfoIcon itemInfoIcon;
		UILabel labelName;
		UILabel labelNum;

		void Awake() {
			dataMaker = new CharacterDataMaker();
			prayerIcon = Prirerex.Util.FindAndGetComponent<PartyPrayerItem2>( gameObject, "PrayerItem" );
			itemInfoIcon = Prirerex.Util.FindAndGetComponent<ItemInfoIcon>( gameObject, "ItemIcon" );
			fighterIcon = Prirerex.Util.FindAndGetComponent<CharacterImage>( gameObject, "FighterIcon" );
			labelName = Prirerex.Util.FindAndGetComponent<UILabel>( gameObject, "LabelName" );
			labelNum = Prirerex.Util.FindAndGetComponent<UILabel>( gameObject, "LabelNum" );
			// All three icons start active; SetPresentInfo hides those without info.
			itemInfoIcon.gameObject.SetActive( true );
			prayerIcon.gameObject.SetActive( true );
			fighterIcon.gameObject.SetActive( true );
		}

		void OnDestroy() {
			if( dataMaker != null ) {
				dataMaker.Clear();
			}
		}

		public void SetPresentInfo( QuestPresentInfo presentinfo ) {
			// Clears any earlier reservation before a new load is queued.
			dataMaker.Clear();
			// Each icon's visibility follows its own info, but only the first non-null of item,
			// prayer and fighter gets filled in.
			itemInfoIcon.gameObject.SetActive( presentinfo.itemInfo != null );
			prayerIcon.gameObject.SetActive( presentinfo.prayerInfo != null );
			fighterIcon.gameObject.SetActive( presentinfo.fighterInfo != null );
			if( presentinfo.itemInfo != null ) {
				itemInfoIcon.SetIcon( presentinfo.itemInfo );
			}
			else if( presentinfo.prayerInfo != null ) {
				dataMaker.ReservePrayer( presentinfo.prayerInfo.prayerResourceInfo );
				dataMaker.StartLoad( () => {
					prayerIcon.UpdatePrayer( dataMaker, presentinfo.prayerInfo );
				} );
			}
			else if( presentinfo.fighterInfo != null ) {
				dataMaker.ReserveFighter( presentinfo.fighterInfo.fighterResourceInfo );
				dataMaker.StartLoad( () => {
					fighterIcon.SetFighterIcon( dataMaker, presentinfo.fighterInfo );
				} );
			}

			labelName.text = presentinfo.name;
			// Count gets an "x" prefix, so 5 shows as "x5".
			labelNum.text = string.Format("x{0}", presentinfo.presentNum);
		}
	}
}
