/*
 * Holds the enemy plugs of a stage and lets callers find one by its EnemyInfo, iterate them in
 * insertion order, and start or stop them all at once. Each plug is stored twice: in a dictionary
 * keyed by EnemyInfo for lookup, and in a list for enumeration and for first. Add marks a plug as
 * owned by setting its plugSet, and Remove clears that again, expecting the plug to be stopped
 * first. Two flags mark a running StartAll or EndAll, and assertions in Add and Remove check them.
 */
using System.Collections.Generic;
using System.Linq;

namespace ValriNex
{
  /// <summary>
  /// +------------------------------+
  /// ˇ              EnemyInfo
  /// EnemyPlugSet <>------- EnemyPlug
  /// </summary>
  public class EnemyPlugSet : IEnumerable<EnemyPlug>, IPlugSet
  {
    /// <summary>
    /// EnemyInfoからEnemyPlugに引くために辞書のキーは独自クラス(EnemyInfo)にしてある
    /// nameはオブジェクトとして唯一だけど, hashがあれば十分
    /// </summary>
    private Dictionary<EnemyInfo, EnemyPlug> serialMap;

    /// <summary>
    /// foreach用のアクセス
    /// </summary>
    private List<EnemyPlug> enemyPlugs;

    public EnemyPlugSet()
    {
      serialMap = new Dictionary<EnemyInfo, EnemyPlug>();
      enemyPlugs = new List<EnemyPlug>();
    }

    IEnumerator<EnemyPlug> IEnumerable<EnemyPlug>.GetEnumerator()
    {
      return enemyPlugs.GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return enemyPlugs.GetEnumerator();
    }

    public void Add(EnemyPlug plug)
    {
      // Adding while StartAll or EndAll is looping is rejected, since StartAll walks serialMap
      // directly.
      Prirerex.Log.Assert(!nowStartAll && !nowEndAll);
      Prirerex.Log.Assert(plug.plugSet == null, "すでに追加済み");
      Prirerex.Log.Assert(plug.enemyInfo != null, "異常");
      plug.plugSet = this;
      // Indexer assignment rather than Dictionary.Add, so a second plug with an equal EnemyInfo
      // replaces the map entry while the list still gains it.
      serialMap[plug.enemyInfo] = plug;
      enemyPlugs.Add(plug);
    }

    public void Clear()
    {
      EndAll();
      serialMap.Clear();
    }

    /// <summary>
    /// Deferred LINQ: the list is read when the result is enumerated, not when the property is
    /// called.
    /// </summary>
    public IEnumerable<EnemyFigure> figures { get { return enemyPlugs.Select(i => i.enemyFigure).Cast<EnemyFigure>(); } }

    public void Remove(Plug plug)
    {
      // Removal is allowed during EndAll, which walks a copy of the map, but not during StartAll,
      // which walks serialMap itself.
      Prirerex.Log.Assert(!nowStartAll);

      if (plug.plugSet == null)
      {
        Prirerex.Log.Warning("すでに削除されている");
        return;
      }
      Prirerex.Log.Assert((plug.plugSet == this), "PlugParentが対応していない");
      Prirerex.Log.Assert(!plug.isActive, "停止していない");      
      Prirerex.Log.Assert(serialMap.ContainsKey(((EnemyPlug)plug).enemyInfo));

      serialMap.Remove(((EnemyPlug)plug).enemyInfo);
      enemyPlugs.Remove(((EnemyPlug)plug));
      plug.plugSet = null;
    }

    /// <summary>
    /// ループからアクセスされてる場合の削除を容認しない
    /// 原則, EnemyPlug.Remove()*だけ*使う
    /// </summary>
    private bool nowStartAll = false;
    private bool nowEndAll = false;

    /// <summary>
    /// 全て起動
    /// </summary>
    public void StartAll()
    {
      Prirerex.Log.Assert(!nowStartAll && !nowEndAll);

      nowStartAll = true;

      foreach (var i in serialMap)
      {
        var plug = i.Value;
        if (!plug.isActive) plug.Start();
      }

      nowStartAll = false;
    }

    /// <summary>
    /// 全て停止
    /// </summary>
    public void EndAll()
    {
      Prirerex.Log.Assert(!nowStartAll && !nowEndAll);

      nowEndAll = true;

      // Ending a plug may lead to its removal from this set, and enumerating serialMap while it
      // changes would throw InvalidOperationException, so the loop runs over a copy.
      var current = new Dictionary<EnemyInfo, EnemyPlug>(this.serialMap);
      foreach (var i in current)
      {
        var plug = i.Value;
        if (plug.isActive) plug.End();
      }

      nowEndAll = false;
    }

    /// <summary>
    /// EnemyInfoを指定して取得
    /// </summary>
    public EnemyPlug this[EnemyInfo info]
    {
      get
      {
        EnemyPlug plug;
        // A missing info logs its name and hash code and yields null, so callers must handle null.
        if (serialMap.TryGetValue(info, out plug)) return plug;
        Prirerex.Log.Warning("info:{0} hash:{1}", info.name, info.GetHashCode());
        return null;
      }
    }

    /// <summary>
    /// EnemyPlug数を取得
    /// </summary>
    public int Count { get { return serialMap.Count; } }

    /// <summary>
    /// 最初に追加された EnemyPlug を取得
    /// </summary>
    public EnemyPlug first { get { if (enemyPlugs.Count > 0) return enemyPlugs[0]; return null; } }
  }
}
