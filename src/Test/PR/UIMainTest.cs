/*
 * Runs the full relation screen once the harness has loaded the work page list. It then creates a
 * relation controller and a detail controller. When the relation controller raises onPrayerDetail,
 * the detail controller opens with every evolution of the chosen prayer.
 */
using UnityEngine;

namespace Test.PR
{
public class UIMainTest : TestCmp<PRPrayerRelationUITest>
{
  private Game.PrayerRelationController relationController;
  private Game.PrayerDetailController detailController;

  public override void MainStart()
  {
    // ワークページデータのロードが全部終わったら始める
    m.ReadyPageList(OnEndReadyPageList);
  }

  private void OnEndReadyPageList()
  {
    relationController = new Game.PrayerRelationController();
    detailController = new Game.PrayerDetailController();

    // The handler is attached before Ready and Start, so it is in place before the controller
    // begins running.
    relationController.onPrayerDetail += OnPrayerDetail;

    relationController.Ready(m.prayerRelationUI, m.relationData, Game.PRPageType.WorkPage1Normal);
    relationController.Start();
    relationController.SetPage(m.startPageType);
  }

  private void OnPrayerDetail(Game.PRPrayerInfo prayerinfo)
  {
    var evolutions = m.relationData.GetPrayerEvolutions(prayerinfo.master.master_prayer_id);
    // The chosen entry's evolutionLevel selects the starting evolution; the dialog goes under the
    // relation UI's dialogParent, and null is passed as the last argument.
    detailController.Start(evolutions, prayerinfo.evolutionLevel,
                           relationController.mainUI.dialogParent,
                           relationController.mainUI.gameObject,
                           null);
  }
}
}
