/*
 * Holds a stage's uru and skull score plus copies of dropped prayers. The copy constructor copies
 * the score and builds a new list holding the same prayer references.
 */
using System.Collections.Generic;

namespace ValriNex
{
	/// <summary> ステージスコア </summary>
	public class StageScore
	{
		public StageScore()
		{
			uruSkullScore = new UruSkullScore();
			dropPrayerInfoList = new List<PrayerInfo>();
		}

		public StageScore(StageScore score)
		{
			uruSkullScore = new UruSkullScore(score.uruSkullScore);
			dropPrayerInfoList = new List<PrayerInfo>(score.dropPrayerInfoList);
		}

		public void Clear()
		{
			uruSkullScore.Clear();
			dropPrayerInfoList.Clear();
		}

		public List<PrayerInfo> dropPrayerInfoList { get; private set; }

		public void UruCatch(UruInfo uru)
		{
			MatterType m = uru.matterType;
			// Adds the uru's points to the total for its matter type, e.g. 3 + 2 gives 5.
			uruSkullScore.SetUruScore(m, uruSkullScore.GetUruScore(m) + uru.point);
		}

		public void AddSkull(SkullInfo skull)
		{
			uruSkullScore.skullScore++;
		}

		public void AddDropPrayer(PrayerInfo prayer)
		{
			// Stores a PrayerInfo built from the argument, not the argument itself.
			dropPrayerInfoList.Add(new PrayerInfo(prayer));
		}

		public int GetUruScore(MatterType matter) { return uruSkullScore.GetUruScore(matter); }

		public int skullScore { get { return uruSkullScore.skullScore; } }

		public UruSkullScore uruSkullScore { get; private set; }
	}
}
