/*
 * Fills one explanation balloon from a PrayerInfo: the skill name and description, the level, the
 * prayer name and the race icon. The labels are found once by child name in Awake.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex.Hud
{
	public class PrayerDetailExplain : MonoBehaviour
	{
		UILabel skillNameLabel;
		UILabel skillDetailLabel;
		UILabel prayerLevel;
		UILabel prayerNameLabel;
		RaceIcon raceIcon;

		void Awake() {
			skillNameLabel = Util.FindAndGetComponent<UILabel>(gameObject, "SkillName");
			skillDetailLabel = Util.FindAndGetComponent<UILabel>(gameObject, "SkillDetail");
			prayerLevel = Util.FindAndGetComponent<UILabel>(gameObject, "Level");
			prayerNameLabel = Util.FindAndGetComponent<UILabel>(gameObject, "Name");
			raceIcon = Util.FindAndGetComponent<RaceIcon>(gameObject, "DetailBG");
		}

		public void SetPrayerInfo(PrayerInfo info) {

			// The info and its skillInfo must be non-null, because nothing here checks them.
			skillNameLabel.text = info.skillInfo.name;
			skillDetailLabel.text = info.skillInfo.description;

			prayerLevel.text = string.Format("{0}", info.level);
			prayerNameLabel.text = info.name;
			raceIcon.SetRaceType(info.raceType);
		}
	}
}
