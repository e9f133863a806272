/*
 * Adds debug buttons that drive the boss HP gauge with one enemy made from "ENEMY1". The
 * Initialize buttons set hp to full or half of maxHP and reinitialize the gauge. The SetHP buttons
 * assign fixed values and call UpdateHP. The play speed menu is hidden first.
 */
using ValriNex;
using Prirerex;

namespace Test.Hud
{
    public class BossHPTest : TestCmp<HudTest>
    {
        HudBossHP bossHP;
        EnemyInfo enemyInfo;

        public override void MainStart()
        {
            m.hudRoot.playSpeedMenu.gameObject.SetActive(false);

            enemyInfo = m.actionData.MakeEnemyInfo("ENEMY1");
            bossHP = m.hudRoot.bossHP;

            m.debugGUI.AddLabel("BossHPTest");

            m.debugGUI.AddButton("Initialize Max", () =>
            {
                enemyInfo.hp = enemyInfo.maxHP;
                bossHP.Initialize(enemyInfo);
            });

            m.debugGUI.AddButton("Initialize Half", () =>
            {
                // Truncated to int, so a maxHP of 101 gives 50.
                enemyInfo.hp = (int)(enemyInfo.maxHP * 0.5f);
                bossHP.Initialize(enemyInfo);
            });

            m.debugGUI.AddButton("SetHP 0", () =>
            {
                enemyInfo.hp = 0;
                bossHP.UpdateHP(enemyInfo);
            });

            m.debugGUI.AddButton("SetHP 10", () =>
            {
                enemyInfo.hp = 10;
                bossHP.UpdateHP(enemyInfo);
            });

            m.debugGUI.AddButton("SetHP 50", () =>
            {
                enemyInfo.hp = 50;
                bossHP.UpdateHP(enemyInfo);
            });
        }
    }
}
