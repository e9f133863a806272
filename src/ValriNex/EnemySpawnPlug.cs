/*
 * Spawns enemies when a fighter enters the trigger of its spawn group, up to the group's spawn
 * count per activation. Each spawned EnemyPlug is registered in the shared enemy set and then
 * started.
 */
using UnityEngine;

namespace ValriNex
{
  /// <summary>
  /// 敵出しPlug
  /// </summary>
  public class EnemySpawnPlug : Plug
  {
    public EnemySpawnPlug()
    {
      SetKeyObject(new object());
    }

    public EnemySpawnPlug(WayGroupEnemySpawn group)
      : this()
    {
      wayGroupEnemySpawn = group;
    }

    //
    // フィールド
    //

    public WayGroupEnemySpawn wayGroupEnemySpawn { get; set; }
    private int spawnCount = 0;

    public bool spawnEnable
    {
      get
      {
        if (wayGroupEnemySpawn == null) return false;
        // Example: with a group spawnCount of 3, the first three entries spawn and later ones do
        // nothing until the plug is restarted, because StartMain resets the counter to 0.
        return spawnCount < wayGroupEnemySpawn.spawnCount;
      }
    }

    //
    // Plugから継承される
    //

    protected override void StartMain()
    {
      spawnCount = 0;

      wayGroupEnemySpawn.featureEnemySpawnTrigger.onEnterFighterPlug += OnEnterPlayerPlug;
    }

    protected override void EndMain()
    {
      wayGroupEnemySpawn.featureEnemySpawnTrigger.onEnterFighterPlug -= OnEnterPlayerPlug;
    }

    private void OnEnterPlayerPlug(FighterPlug plug)
    {
      if (!spawnEnable) return;
      spawnCount++;

      var enemyPlug = new EnemyPlug(wayGroupEnemySpawn.MakeEnemySpawnParam());
      PlugCtl.Get().enemyPlugSet.Add(enemyPlug);
      enemyPlug.Start();
    }
  }
}
