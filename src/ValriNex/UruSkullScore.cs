/*
 * Keeps per-matter uru totals and a skull count, with static helpers that subtract or add two
 * scores into a new one.
 */
using System.Collections.Generic;

namespace ValriNex
{
	/// <summary> ウルと骸骨のスコア </summary>
	public class UruSkullScore
	{
		private Dictionary<MatterType, int> uruScore;

		public UruSkullScore()
		{
			uruScore = new Dictionary<MatterType, int>();

			// The dictionary is filled through ActionUtil.MatterDictionaryInitialize; GetUruScore
			// throws KeyNotFoundException for any type that was not added.
			ActionUtil.MatterDictionaryInitialize(uruScore);
			skullScore = 0;
		}

		public UruSkullScore(UruSkullScore src)
		{
			// Copies the entries into a separate dictionary, so later changes to either score do
			// not affect the other.
			uruScore = new Dictionary<MatterType, int>(src.uruScore);
			skullScore = src.skullScore;
		}

		public void Clear()
		{
			ActionUtil.MatterDictionaryInitialize(uruScore);
			skullScore = 0;
		}

		public int GetUruScore(MatterType type)
		{
			return uruScore[type];
		}

		public void SetUruScore(MatterType type, int n)
		{
			uruScore[type] = n;
		}

		public int skullScore { get; set; }

		/// <summary>
		/// スコアの差分
		/// </summary>
		public static UruSkullScore ScoreDiff(UruSkullScore s1, UruSkullScore s2)
		{
			// Only Sky, Wind, Fire and Water are computed; any other type keeps its freshly
			// initialized value. Results may be negative, e.g. Sky 3 minus Sky 5 gives -2.
			UruSkullScore temp = new UruSkullScore();

			temp.SetUruScore(MatterType.Sky, s1.GetUruScore(MatterType.Sky) - s2.GetUruScore(MatterType.Sky));
			temp.SetUruScore(MatterType.Wind, s1.GetUruScore(MatterType.Wind) - s2.GetUruScore(MatterType.Wind));
			temp.SetUruScore(MatterType.Fire, s1.GetUruScore(MatterType.Fire) - s2.GetUruScore(MatterType.Fire));
			temp.SetUruScore(MatterType.Water, s1.GetUruScore(MatterType.Water) - s2.GetUruScore(MatterType.Water));
			temp.skullScore = s1.skullScore - s2.skullScore;

			return temp;
		}

		/// <summary>
		/// スコアの和
		/// </summary>
		public static UruSkullScore ScoreSum(UruSkullScore s1, UruSkullScore s2)
		{
			// Covers the same four types as ScoreDiff, e.g. Sky 3 plus Sky 5 gives 8, and the
			// skull counts add.
			UruSkullScore temp = new UruSkullScore();

			temp.SetUruScore(MatterType.Sky, s1.GetUruScore(MatterType.Sky) + s2.GetUruScore(MatterType.Sky));
			temp.SetUruScore(MatterType.Wind, s1.GetUruScore(MatterType.Wind) + s2.GetUruScore(MatterType.Wind));
			temp.SetUruScore(MatterType.Fire, s1.GetUruScore(MatterType.Fire) + s2.GetUruScore(MatterType.Fire));
			temp.SetUruScore(MatterType.Water, s1.GetUruScore(MatterType.Water) + s2.GetUruScore(MatterType.Water));
			temp.skullScore = s1.skullScore + s2.skullScore;

			return temp;
		}
	}
}
