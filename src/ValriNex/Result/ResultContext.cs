/*
 * Holds, as static properties, the objects the result states read. ResultCtl.Start fills them
 * before any state is entered, and ResultCtl.Clear resets the controller, the root and the result.
 */
namespace ValriNex.Result
{
	/// <summary>
	/// ステートコンテキスト.
	/// </summary>
	public static class ResultContext
	{
		public static void Initialize( ResultCtl c, CharacterDataMaker maker, Game.SoundMaker soundmaker, ResultRoot r, GameResult g )
		{
			ctl = c; characterDataMaker = maker; soundMaker = soundmaker; root = r;
			gameResult = g;
		}
		
		public static void Clear( )
		{
			ctl = null;
			root = null;
			gameResult = null;
		}
		
		public static ResultCtl ctl { get; private set; }
		public static Game.SoundMaker soundMaker { get; private set; }
		public static CharacterDataMaker characterDataMaker { get; private set; }
		public static ResultRoot root { get; private set; }
		public static GameResult gameResult { get; private set; }
	}
}
