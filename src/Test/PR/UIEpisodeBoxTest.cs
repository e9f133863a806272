/*
 * Finds the PREpisodeBox under the harness's _Test object and adds buttons that set episode 1001
 * with its new flag off or on. A further button clears the box.
 */
using Game;
using Prirerex;
using UnityEngine;

namespace Test.PR
{
public class UIEpisodeBoxTest : TestCmp<PRPrayerRelationUITest>
{
  private PREpisodeBox episodeBox;

  public override void MainStart()
  {
    // The _Test hierarchy is made active before the box is looked up inside it.
    m.SetTestActive(true);
    episodeBox = Util.FindAndGetComponent<PREpisodeBox>(m.goTest, "_EpisodeBox/EpisodeBox1Like");

    m.debugGUI.AddLabel("EpisodeBoxTest");

    m.debugGUI.AddButton("エピソード1001,new:false", () =>
    {
      episodeBox.SetEpisode(1001, "テスト", false);
    });
    m.debugGUI.AddButton("エピソード1001,new:true", () =>
    {
      episodeBox.SetEpisode(1001, "テスト", true);
    });

    m.debugGUI.AddButton("クリア", () =>
    {
      episodeBox.Clear();
    });
  }

}
}
