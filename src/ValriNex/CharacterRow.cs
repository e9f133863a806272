/*
 * Holds the columns fighters and enemies share, which ActionData.SetCharacterInfo copies into a
 * FigureInfo.
 */
namespace ValriNex
{
	/// <summary>
	/// 戦士・敵に共通するキャラクターの行データ
	/// </summary>
	public class CharacterRow
	{
		public string name;
		public int maxHP;
		public int attack;
		public int defense;
		public int maxShield;
		public string figureID;
		public string actionParamID;
		public float criticalRate;
		public float maxAttackRate;
		public MatterType matterType;
		public string bulletID;
	}
}
