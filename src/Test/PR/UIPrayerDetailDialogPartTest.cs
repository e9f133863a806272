/*
 * Looks up parts of the prayer detail dialog under the harness's _Test object: the dialog, its
 * parameter panel, its evolution selector and one prayer button. Each private test method adds a
 * labeled group of buttons that drives one part with owned-prayer entries, skit episodes fetched
 * for prayer 1001 or a hand-built episode row. The lookups are path-based, so renaming a node in
 * the dialog hierarchy breaks them.
 */
using Game;
using Prirerex;
using UnityEngine;
using System.Linq;

namespace Test.PR
{
public class UIPrayerDetailDialogPartTest : TestCmp<PRPrayerRelationUITest>
{
  private PRPrayerDetailDialog detailDialog;
  private PRDetailParam detailParam;
  private PRDetailPrayerButton prayerButton1;
  private PRDetailEvolutionSelect evolutionSelect;
  private PRPrayerDetailDialog dialogNew;

  public override void MainStart()
  {
    m.goTest.SetActive(true);

    // _PrayerDetailDialog is activated before the lookups that follow.
    Util.Find(m.goTest, "_PrayerDetailDialog").SetActive(true);
    detailDialog = Util.FindAndGetComponent<PRPrayerDetailDialog>(m.goTest, "PrayerDetailDialog");
    evolutionSelect = Util.FindAndGetComponent<PRDetailEvolutionSelect>(m.goTest, "evolution_select");

    prayerButton1 = Util.FindAndGetComponent<PRDetailPrayerButton>(detailDialog.gameObject, "grid/btn1");
    // evolutionSelect keeps the selector found under the dialog's param/evolution_select, because
    // this assignment comes after the one made from goTest.
    evolutionSelect = Util.FindAndGetComponent<PRDetailEvolutionSelect>(detailDialog.gameObject, "param/evolution_select");
    detailParam = Util.FindAndGetComponent<PRDetailParam>(detailDialog.gameObject, "PrayerDetailDialog/param");
  }

  private void SkitItemAddTest()
  {
    var tab = Util.GetCompontInChildren<PRDetailTabEpisode>(this.gameObject);

    m.debugGUI.AddLabel("SkitItemAddTest");

    m.debugGUI.AddButton("Group1", () =>
    {
      // The callback needs at least two episodes, because it writes the release flag of index 1.
      // It then hands the tab a new prayer info, the memory pieces from MakeMemoryPiece and the
      // episodes.
      m.skitData.GetPrayerSkitEpisodes(1001, (_episodes) =>
      {
        PRPrayerInfo info = m.MakePrayerInfo();
        info.master.prayer_group = 1;
        _episodes[1].master.is_release = 0;
        tab.SetParam(m.MakePrayerInfo(), m.MakeMemoryPiece(), _episodes);
      });
    });

    m.debugGUI.AddButton("Group1", () =>
    {
      m.skitData.GetPrayerSkitEpisodes(1001, (_episodes) =>
      {
        PRPrayerInfo info = m.MakePrayerInfo();
        info.master.prayer_group = 2;
        // This variant sets the second episode's release flag to 1, where the other sets it to 0.
        _episodes[1].master.is_release = 1;
        tab.SetParam(m.MakePrayerInfo(), m.MakeMemoryPiece(), _episodes);
      });
    });
  }

  private void SkitItemTest()
  {
    // The same row object is changed on every press, so its values move on between presses.
    var row = new WebAPIData.EpisodeList();
    row.episode_id = 123;
    row.episode_name = "テストエピソード";
    row.episode_type = 1;
    row.is_release = 0;
    row.memory_piece_num = 100;
    row.memory_piece_type = 1;

    var info = new SkitEpisodeInfo(row);

    m.debugGUI.AddLabel("SkitItemTest");

    m.debugGUI.AddButton("Lock1", () =>
    {
      row.is_release = 0;

      var item = Util.FindAndGetComponent<PRDetailSkitItem>(detailDialog.gameObject, "panel/grid/skit");
      item.SetSkitEpisodeInfo(info);
      // Each press advances the row after setting the item; after two presses memory_piece_type is
      // 3 and memory_piece_num is 120.
      row.memory_piece_type++;
      row.memory_piece_num += 10;
    });

    m.debugGUI.AddButton("Unlock", () =>
    {
      row.is_release = 1;

      // The skit item is looked up again on each press under panel/grid/skit.
      var item = Util.FindAndGetComponent<PRDetailSkitItem>(detailDialog.gameObject, "panel/grid/skit");
      item.SetSkitEpisodeInfo(info);
      row.memory_piece_type++;
      row.memory_piece_num += 10;
    });
  }

  private void DetailDialogTest()
  {
    m.debugGUI.AddLabel("DetailDialogTest");

    m.debugGUI.AddButton("Initialize", () =>
    {
      // Passes the first three owned entries, starts at index 0 and gives an empty close callback.
      detailDialog.Show(m.prayerRelationUI.dialogParent, m.hasPrayerID.MakeHasPrayerInfoListLength(3).ToArray(), 0, () =>
      {
      });
    });
  }

  private void DetailParamTest()
  {
    m.debugGUI.AddLabel("DetailParamTest");

    m.debugGUI.AddButton("Initialize", () =>
    {
      detailParam.Initialize(m.hasPrayerID.MakeHasPrayerInfoListLength(3).ToArray(), 0);
    });
  }

  private void EvolutionSelectTest()
  {
    m.debugGUI.AddLabel("EvolutionSelectTest");

    m.debugGUI.AddButton("maxlevel0", () =>
    {
      // The first argument to SetPrayers is the max level, from 0 to 2, and each of these buttons
      // passes three entries.
      evolutionSelect.SetPrayers(0, m.hasPrayerID.MakeHasPrayerInfoListLength(3).ToArray());
    });

    m.debugGUI.AddButton("maxlevel1", () =>
    {
      evolutionSelect.SetPrayers(1, m.hasPrayerID.MakeHasPrayerInfoListLength(3).ToArray());
    });

    m.debugGUI.AddButton("maxlevel2", () =>
    {
      evolutionSelect.SetPrayers(2, m.hasPrayerID.MakeHasPrayerInfoListLength(3).ToArray());
    });

    m.debugGUI.AddButton("maxlevel2 1", () =>
    {
      // These buttons pass fewer entries than max level 2 allows: one entry here and two in the
      // next button.
      evolutionSelect.SetPrayers(2, new PRPrayerInfo[] {
        m.HasPrayerInfoAt(0)
      });
    });

    m.debugGUI.AddButton("maxlevel2 2", () =>
    {
      evolutionSelect.SetPrayers(2, new PRPrayerInfo[] {
        m.HasPrayerInfoAt(0),
        m.HasPrayerInfoAt(1)
      });
    });

    // The onSelect handler is added after the buttons and does nothing.
    evolutionSelect.onSelect += (_info) =>
    {
    };
  }

  private void PrayerButtonTest1()
  {
    m.debugGUI.AddLabel("UIPrayerDetailDialogPartTest");

    m.debugGUI.AddButton("SetPrayer", () =>
    {
      // Uses the first owned entry; HidePrayer hides it again.
      prayerButton1.SetPrayer(m.HasPrayerInfoAt(0));
    });

    m.debugGUI.AddButton("HidePrayer", () =>
    {
      prayerButton1.HidePrayer();
    });
  }
}
}
