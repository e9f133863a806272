/*
 * Keeps one MagicApply per field fighter for a game. Start builds the map from
 * Logic.status.fighters, StartMagic and EndMagic route to that fighter's entry, and End stops each
 * fighter's magic before emptying the map.
 */
using System.Collections.Generic;
using Prirerex;

namespace ValriNex
{
	// 戦魔処理
	public class MagicCtl : Ctl
	{
		public MagicCtl()
		{
			magicApplyMap = new Dictionary<FighterInfo, MagicApply>();
		}

		public override void Ready(){}

		public override void Start()
		{
			foreach( KeyValuePair<int,FighterInfo> kv in Logic.status.fighters ) magicApplyMap[kv.Value] = new MagicApply( kv.Value );
		}

		public override void End()
		{
			// Looks entries up by the current field fighters, so each of them must still have the
			// entry Start created.
			foreach( KeyValuePair<int,FighterInfo> kv in Logic.status.fighters ) magicApplyMap[kv.Value].EndMagic();
			magicApplyMap.Clear();
		}
		
		// 戦魔開始
		public void StartMagic( FighterInfo fighter, EnemyInfo enemy )
		{
			Prirerex.Log.Assert( magicApplyMap.ContainsKey(fighter) == true, "fighterが含まれていない" );
			magicApplyMap[fighter].StartMagic( enemy );
		}

		// 戦魔終了
		public void EndMagic( FighterInfo fighter )
		{
			// Unlike StartMagic there is no assert; a fighter missing from the map makes the
			// dictionary indexer throw KeyNotFoundException.
			magicApplyMap[fighter].EndMagic();
		}

		Dictionary<FighterInfo, MagicApply> magicApplyMap;
	}
}
