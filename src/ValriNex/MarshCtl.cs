/*
 * Keeps one MarshApply per field fighter: Start creates and starts them, End stops and drops them,
 * and EnterWater forwards a fighter's in-water flag to its entry, silently skipping fighters
 * without one.
 */
using System.Collections.Generic;
using Prirerex;

namespace ValriNex
{
	// 沼処理
	public class MarshCtl : Ctl
	{
		public MarshCtl()
		{
			marshApplyMap = new Dictionary<FighterInfo, MarshApply>();
		}

		public override void Ready(){}

		public override void Start()
		{
			foreach( KeyValuePair<int,FighterInfo> kv in Logic.status.fighters ) marshApplyMap[kv.Value] = new MarshApply( kv.Value );
			foreach( KeyValuePair<FighterInfo, MarshApply> kv in marshApplyMap )
				kv.Value.Start();
		}

		public override void End()
		{
			foreach( KeyValuePair<FighterInfo, MarshApply> kv in marshApplyMap ) kv.Value.End();
			marshApplyMap.Clear();
		}

		// 水に入っているか設定
		public void EnterWater( FighterInfo info, bool flg )
		{
			MarshApply marshInfo;
			// コンポーネントが検出できない。おそらくサポートがいない
			if( marshApplyMap.TryGetValue( info, out marshInfo ) == false ) return;
			marshInfo.EnterWater( flg );
		}
		
		Dictionary<FighterInfo, MarshApply> marshApplyMap;
	}
}
