namespace ValriNex
{
	/// <summary>
	/// The kind of attack a figure makes (table column attack_type).
	/// </summary>
	public enum AttackType
	{
		None,
		Sword,
		Bow,
		Magic,
		EnemyAxe,
		EnemyGun,
		EnemyHammer,
		EnemyCommander,
		EnemyBoss,
	}
}
