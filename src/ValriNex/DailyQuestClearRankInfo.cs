/*
 * Holds one daily quest's clear-rank data: three wave counts for ranks S, A and B, and four
 * messages for ranks S, A, B and E. Values are set only through a constructor, and the
 * parameterless one gives zero counts and empty messages.
 */
namespace ValriNex
{
	public class DailyQuestClearRankInfo
	{
		public DailyQuestClearRankInfo ()
		{
			waveCountS = 0;
			waveCountA = 0;
			waveCountB = 0;
			clearRankMessageS = string.Empty;
			clearRankMessageA = string.Empty;
			clearRankMessageB = string.Empty;
			clearRankMessageE = string.Empty;
		}
		
		public DailyQuestClearRankInfo(int wave_s, int wave_a, int wave_b, string str_s, string str_a, string str_b, string str_e)
		{
			waveCountS = wave_s;
			waveCountA = wave_a;
			waveCountB = wave_b;
			clearRankMessageS = str_s;
			clearRankMessageA = str_a;
			clearRankMessageB = str_b;
			clearRankMessageE = str_e;
		}
		
		public int waveCountS
		{
			get;
			private set;
		}

		public int waveCountA
		{
			get;
			private set;
		}

		public int waveCountB
		{
			get;
			private set;
		}

		public string clearRankMessageS
		{
			get;
			private set;
		}

		public string clearRankMessageA
		{
			get;
			private set;
		}

		public string clearRankMessageB
		{
			get;
			private set;
		}

		public string clearRankMessageE
		{
			get;
			private set;
		}
	}
}
