/*
 * Groups the starting serial values for each kind of action-part object as integer constants, one
 * per kind, so the code that numbers those objects reads all of its starting points from one
 * place.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex
{
// シリアル番号の管理クラス
public class ActionSerial
{
	// 各キャラ→クラスごとに管理
	public const int BulletInfoNextSerial			= 10000;
	public const int CrashItemInfoNextSerial		= 20000;
	public const int EnemyInfoNextSerial			= 30000;
	public const int FighterInfoNextSerial  		= 40000;
	public const int PrayerInfoNextSerial		= 50000;
	public const int SkullInfoNextSerial			= 60000;
	public const int UruInfoNextSerial			= 7000;
	public const int EnemySpawnPlugNextSerial 	= 80000;
	public const int ExtendTimeItemPlugNextSerial = 90000;
	public const int EventCameraPlugNextSerial	= 100000;
	public const int EnemyHeadInfoNextSerial		= 110000;
}

} // namespace ValriNex
