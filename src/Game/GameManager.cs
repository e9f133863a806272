namespace Game
{
	/// <summary>
	/// Game-wide definitions: the item types of rewards and presents (the item_type values the
	/// server sends).
	/// </summary>
	public class GameManager
	{
		public enum ItemType
		{
			Warrior = 1,
			Prayer = 2,
			WarriorUru = 3,
			KingDokuro = 4,
			MemoryPiece = 6,
			DokuroGold = 10,
		}
	}
}
