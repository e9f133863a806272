/*
 * Builds lists of PRPrayerInfo entries for tests. The entries come either from every row of
 * TestDefMasterPrayer.masterTable or from IDs typed into an inspector string, and each prayer
 * becomes one entry per evolution level, from 0 up to the smaller of its maxEvolutionLevel and
 * mHasPrayerEvolutionLevel. The other public members rebuild that list on every call and then trim
 * it, index it or search it.
 */
using Game;
using System.Collections.Generic;
using UnityEngine;

namespace Test.PR
{
public class HasPrayerID : MonoBehaviour
{
  [SerializeField]
  private string mHasPrayerIDString;
  [SerializeField]
  private float mTextAreaHeight;
  [SerializeField, Range(0, 2)]
  private int mHasPrayerEvolutionLevel;
  [SerializeField]
  private bool mAllPrayers;

  private void Awake()
  {
  }

  public List<PRPrayerInfo> MakeHasPrayerInfoList()
  {
    var list = new List<PRPrayerInfo>();

    if (mAllPrayers)
    {
      foreach (var master in TestDefMasterPrayer.masterTable)
      {
        var prayerInfo = new PRPrayerInfo(master, 0);
        // Example: with mHasPrayerEvolutionLevel 1 and a master whose maxEvolutionLevel is 2,
        // levels 0 and 1 are added, so each prayer gives at most mHasPrayerEvolutionLevel + 1
        // entries.
        for (int i = 0; i <= prayerInfo.maxEvolutionLevel && i <= mHasPrayerEvolutionLevel; ++i)
        {
          list.Add(new PRPrayerInfo(master, i));
        }
      }
    }
    else
    {
      // IDs may be separated by spaces, commas, semicolons or line breaks, and empty pieces are
      // dropped, so "1001, 1002\n" yields two IDs.
      var strings = mHasPrayerIDString.Split(new char[] { ' ', '\n', ',', ';', '\r' }, System.StringSplitOptions.RemoveEmptyEntries);
      foreach (var str in strings)
      {
        var prayerId = Prirerex.Util.StringToIntDef(str);
        var master = TestDefMasterPrayer.ByPrayerID(prayerId);
        // A row whose prayer_name is null or empty adds nothing for that ID.
        if (string.IsNullOrEmpty(master.prayer_name))
        {
          continue;
        }

        var prayerInfo = new PRPrayerInfo(master, 0);
        for (int i = 0; i <= prayerInfo.maxEvolutionLevel && i <= mHasPrayerEvolutionLevel; ++i)
        {
          list.Add(new PRPrayerInfo(master, i));
        }
      }
    }
    return list;
  }

  public List<PRPrayerInfo> MakeHasPrayerInfoListLength(int n)
  {
    var list = MakeHasPrayerInfoList();
    // Keeps only the first n entries; when n is at least the count, the whole list is returned.
    if (n < list.Count)
    {
      list.RemoveRange(n, list.Count - n);
    }
    return list;
  }

  public PRPrayerInfo firstPrayerInfo
  {
    // An empty list makes the indexer throw ArgumentOutOfRangeException.
    get { var list = MakeHasPrayerInfoList(); return list[0]; }
  }

  public PRPrayerInfo GetPrayerInfo(int prayerid, int evolutionlevel)
  {
    var list = MakeHasPrayerInfoList();
    // Find returns the first entry matching both ID and level, or null when none does.
    var info = list.Find((_info) => { return _info.master.master_prayer_id == prayerid && _info.evolutionLevel == evolutionlevel; });
    return info;
  }
}
}
