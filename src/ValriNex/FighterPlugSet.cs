/*
 * Holds the fighter plugs of a stage, keyed by FighterInfo for lookup and kept in a list sorted by
 * formation place for ordered access. Add re-sorts the list after each insertion, so enumeration,
 * GetFirstPlug, GetLastPlug and the neighbour searches all rely on ascending place order. StartAll
 * and EndAll start or stop every plug and set flags that assertions in Add and Remove check.
 * Remove expects a stopped plug that belongs to this set and clears its ownership.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ValriNex
{
  public class FighterPlugSet : IEnumerable<FighterPlug>, IPlugSet
  {
    /// <summary>
    /// FighterInfoからFighterPlugに引くために辞書のキーは独自クラス(FighterInfo)にしてある
    /// nameはオブジェクトとして唯一だけど, hashがあれば十分
    /// </summary>
    private Dictionary<FighterInfo, FighterPlug> serialMap;

    /// <summary>
    /// 前から順番に並べるための
    /// foreach用のアクセス
    /// </summary>
    private List<FighterPlug> playerPlugs;

    public FighterPlugSet()
    {
      serialMap = new Dictionary<FighterInfo, FighterPlug>();
      playerPlugs = new List<FighterPlug>();

      nowStartAll = false;
      nowEndAll = false;
    }

    IEnumerator<FighterPlug> IEnumerable<FighterPlug>.GetEnumerator()
    {
      return playerPlugs.GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return playerPlugs.GetEnumerator();
    }


    public void Add(FighterPlug plug)
    {
      Prirerex.Log.Assert(!nowStartAll && !nowEndAll);
      Prirerex.Log.Assert(plug.plugSet == null, "すでに追加済み");
      Prirerex.Log.Assert(plug.fighterInfo != null);

      plug.plugSet = this;
      serialMap[plug.fighterInfo] = plug;
      playerPlugs.Add(plug);
      // Sorts ascending by place value; places 2, 0 and 1 added in that order end up as 0, 1, 2.
      playerPlugs.Sort((_p1, _p2) => { return (int)_p1.fighterInfo.place - (int)_p2.fighterInfo.place; });
    }

    public void Clear()
    {
      // Stops all plugs before clearing the map and the list.
      EndAll();
      foreach (var plug in playerPlugs) plug.plugSet = null;
      serialMap.Clear();
      playerPlugs.Clear();
    }

    public IEnumerable<FighterFigure> figures
    {
      get { return playerPlugs.Select(i => i.fighterFigure).Cast<FighterFigure>(); }
    }

    public void Remove(Plug plug)
    {
      Prirerex.Log.Assert(!nowStartAll);

      if (plug.plugSet == null)
      {
        Prirerex.Log.Warning("すでに削除されている");
        return;
      }
      Prirerex.Log.Assert((plug.plugSet == this), "PlugParentが対応していない");
      Prirerex.Log.Assert(!plug.isActive, "停止していない");

      var player = (FighterPlug)plug;
      serialMap.Remove(player.fighterInfo);
      playerPlugs.Remove(player);
      plug.plugSet = null;
    }

    /// <summary>
    /// ループからアクセスされてる場合の削除を容認しない
    /// 原則, FighterPlug.Remove()*だけ*使う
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

      // Iterates a copy because ending a plug may remove it from this set, and serialMap must not
      // change while it is enumerated.
      var before = new Dictionary<FighterInfo, FighterPlug>(this.serialMap);
      foreach (var i in before)
      {
        var plug = i.Value;
        if (plug.isActive) plug.End();
      }

      nowEndAll = false;
    }

    /// <summary>
    /// FighterInfoを指定して取得
    /// </summary>
    public FighterPlug this[FighterInfo info]
    {
      get
      {
        FighterPlug plug;
        if (serialMap.TryGetValue(info, out plug))
        {
          return plug;
        }
        // Unlike the enemy set, a missing info returns null without a warning.
        return null;
      }
    }

    /// <summary>
    /// PlayerPlug数を取得
    /// </summary>
    public int Count { get { return serialMap.Count; } }

    /// <summary>
    /// 一番先頭にいるプラグを取得
    /// </summary>
    public FighterPlug GetFirstPlug(bool force = true)
    {
      FighterPlug plug = null;
      if ((0 < playerPlugs.Count)) plug = playerPlugs[0];
      // With force false, an empty set gives null without an assertion.
      if (force) Prirerex.Log.Assert(plug != null, "先頭ファイターが存在しない");
      return plug;
    }

    /// <summary>
    /// 一番後ろにいるプラグを取得
    /// </summary>
    public FighterPlug GetLastPlug()
    {
      // The last element has the highest place because the list is kept sorted.
      Prirerex.Log.Assert(0 < playerPlugs.Count);
      return playerPlugs[playerPlugs.Count - 1];
    }

    /// <summary>
    /// 指定した隊形番号のプラグを取得
    /// </summary>
    /// <param name="place">番地</param>
    /// <returns>プラグ</returns>
    public FighterPlug GetPlugFromPlace(FighterPlace place, bool force = true)
    {
      var filterplug = playerPlugs.Where(p => p.fighterInfo.place == place);
      var firstplug = filterplug.FirstOrDefault();
      // With force false, a missing place returns null silently, which NextMoveFighter relies on.
      Prirerex.Log.Assert(!force || firstplug != null, "place:{0} に対応するPlayerPlugはありません", place);
      return firstplug;
    }

    /// <summary>
    /// 自分より後ろにいて, 1つだけ前にいるPlugを取得
    /// </summary>
    /// <param name="place">番地</param>
    /// <returns>null もありえる</returns>
    public FighterPlug FindBackPlacePlug(FighterPlace place)
    {
      foreach (var i in playerPlugs)
      {
        // Because the list ascends by place, the first plug with a greater place is the nearest
        // one behind. For example, with places 0 and 2 and a query of 1, it returns the plug at 2.
        if (i.fighterInfo.place > place) return i;
      }
      return null;
    }

    /// <summary>
    /// 自分より前にいて, 1つだけ後ろにいるPlugを取得
    /// </summary>
    /// <param name="place">番地</param>
    /// <returns>null もありえる</returns>
    public FighterPlug FindForwardPlacePlug(FighterPlace place)
    {
      for (int i = playerPlugs.Count - 1; i >= 0; --i)
      {
        // Scanning from the end finds the largest place below the given one, which is the nearest
        // plug ahead. For example, with places 0 and 2 and a query of 2, it returns the plug at 0.
        if (playerPlugs[i].fighterInfo.place < place) return playerPlugs[i];
      }
      return null;
    }

    /// <summary>
    /// 次に動かすファイターを探す
    /// </summary>
    public FighterPlug NextMoveFighter(FighterPlace place)
    {
      // The loop checks the places after the given one in turn, skipping dead fighters and those
      // already at the goal.
      for (int i = 0; i < 3; i++)
      {
        // Wraps around over three place values, so the given place itself is tried last; for
        // example, starting at 1 it checks 2, then 0, then 1.
        place = (FighterPlace)(((int)place + 1) % 3);
        var plug = GetPlugFromPlace(place, false);
        if (plug != null && plug.isAlive && !plug.fighterInfo.isEnterGoal)
        {
          return plug;
        }
      }
      return null;
    }
  }
}
