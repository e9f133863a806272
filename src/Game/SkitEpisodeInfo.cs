/*
 * Wraps one server episode record and turns its raw fields into an enum type, a release flag and a
 * rank letter.
 */
using Prirerex;
using WebAPIData;

namespace Game
{
	//-------------------------------------------------
	public class SkitEpisodeInfo
	{
	    //-------------------------------------------------
	    public enum EpisodeType
	    {
	        None = -1,       ///< none
	        Normal = 0,      ///< 通常
	        Evolution,       ///< 進化
			Event,           ///< イベント
			Sacrifice,       ///< 供物
			Sharebed,        ///< 寝床
			Levelup,         ///< 勇者のレベル
			Prologue,        ///< プロローグ
			Epilogue,        ///< エピローグ
	    }
	    
	    //-------------------------------------------------
		public SkitEpisodeInfo(WebAPIData.EpisodeList m)
		{
			master = m;
		}
		
	    //-------------------------------------------------
	    public EpisodeList master
	    {
	        get; set;
	    }
		
	    //-------------------------------------------------
		public EpisodeType episodeType
		{
			get
			{
				// 列挙型を直値から合わせる.
				return (EpisodeType)master.episode_type;
			}
		}
		
		//-------------------------------------------------
		public bool isReleasable
		{
			get
			{
				// True if either count is above zero; both at zero or negative gives false.
				return  (master.memory_piece_num > 0) ||  // 記憶の欠片が足りている.
						(master.release_dokuro_gold > 0)  // 解放に必要なドクロゴールドがある.
						;

			}
		}
	    
	    //-------------------------------------------------
		public string questClearRankName
		{
			get
			{
				// Example: a rank of 2 gives "A". Zero, 7 or any other number outside 1–6 gives
				// "X".
				switch(master.quest_clear_rank)
				{
				case 1: return "S";
				case 2: return "A";
				case 3: return "B";
				case 4: return "C";
				case 5: return "D";
				case 6: return "E";
				default: return "X";
				}
			}
		}
	}
}
