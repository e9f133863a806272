/*
 * Marks some urus in the segment as special when the session is readied, for each of four matter
 * types, and clears the mark from all urus when it ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Prirerex;

namespace ValriNex
{
	/// <summary>
	/// うる物理モード
	/// </summary>	
	public class UruSpecialCtl : Ctl
	{
		public UruSpecialCtl()
		{
		}



		public override void Ready()
		{
			Log.Assert( Logic.status.urus.Count == 0 );

			PutSpecialUru( MatterType.Sky );
			PutSpecialUru( MatterType.Wind );
			PutSpecialUru( MatterType.Fire );
			PutSpecialUru( MatterType.Water );
		}

		/// <summary>
		/// 必要なスペシャルの数だけ、スペシャルを設定する
		/// </summary>
		void PutSpecialUru( MatterType matter )
		{
			// デフォルト属性
			MatterType defmatter = Logic.status.stageInfo.defaultMatterType;

			// The count needed for each matter type comes from the logic status, so Logic must be
			// ready before this runs.
			int needcount = Logic.status.urus.needSecialUruCount[ matter ];

			//うるさんとすべてのうるさんのリスト
			var uruparent	= Context.segment.articleParent;
			var	urulist		= uruparent.articleUruList;

			//ボス戦利用は全ての場合があるので
			System.Collections.Generic.IEnumerable<ArticleUru> select = System.Linq.Enumerable.Where( urulist, ( ArticleUru _a ) =>
			{
				return ( _a.GetMatterType( defmatter ) == matter );
			});

			// Picks random candidates without repeats until the needed count is met or candidates
			// run out; for example, a need of 3 with 2 matching urus marks both and stops.
			for ( List<ArticleUru> targets = System.Linq.Enumerable.ToList( select ); 
				needcount > 0 && targets.Count > 0; 
				needcount-- )
			{
				int index = ActionUtil.RandomRangeInt( 0, targets.Count - 1 );

				ArticleUru targetUru = targets[index];
				targets.RemoveAt( index );

				targetUru.isSpecial	= true;
			}
		}



		public override void Start()
		{
		}


		public override void End()
		{
			foreach( ArticleUru uru in Context.segment.articleParent.articleUruList )
			{
				uru.isSpecial	= false;
			}
		}

	} // UruSpecialCtl
} // ValriNex
