/*
 * Spawns an enemy each time the logic raises onNeedSpawnEnemy while this plug is active. It builds
 * spawn parameters from the event's enemy ID, then registers and starts an EnemyPlug that reuses
 * the given EnemyInfo.
 */
using UnityEngine;

namespace ValriNex
{
  /// <summary>
  /// デイリークエストの敵出しPlug
  /// </summary>
  public class EnemySpawnPlug2 : Plug
  {
    private WayGroupEnemySpawn2 wayGroupEnemySpawn;

    public EnemySpawnPlug2(WayGroupEnemySpawn2 group)
    {
      wayGroupEnemySpawn = group;
      SetKeyObject(new object());
    }

    protected override void StartMain()
    {
      Logic.logicEvent.onNeedSpawnEnemy += OnNeedSpawnDailyQuestEnemy;
    }

    protected override void EndMain()
    {
      Logic.logicEvent.onNeedSpawnEnemy -= OnNeedSpawnDailyQuestEnemy;
    }

    private void OnNeedSpawnDailyQuestEnemy(EnemyInfo enemyinfo)
    {
      var enemyparam = wayGroupEnemySpawn.MakeEnemySpawnParam(enemyinfo.enemyID);
      var plug = new EnemyPlug(enemyinfo, enemyparam);
      PlugCtl.Get().enemyPlugSet.Add(plug);
      plug.Start();
    }
  }
}
