/*
 * Loads and instantiates field effects described by rows of DefEffect.masterTable, together with
 * their sound effects. Callers reserve rows by category, call StartLoad and wait for its callback,
 * then create effects by category and ID. Each created effect gets its SE clips and is handed to
 * the 2D or 3D parent set through SetEffectParent. SoundMaker and AssetHolder load side by side,
 * and nowLoading stays true until both finish. Clear releases the parents, sounds and assets
 * together.
 */
using UnityEngine;
using System;
using System.Linq;
using Prirerex;
using Prirerex.Asset;
using Game;

namespace ValriNex
{
	/// <summary>
	/// エフェクトメーカー
	/// 
	/// エフェクトの使用はActionToolに集約させる
	/// </summary>
	public class EffectMaker
	{
		/// <summary>エフェクトの利用する3Dの親</summary>
		public EffectParent		effectParent3D			{ get; private set; }
		/// <summary>エフェクトの利用する2Dの親</summary>
		public EffectParent2D	effectParent2D			{ get; private set; }
		/// <summary>ロード中か</summary>
		public bool				nowLoading				{ get { return soundMaker.nowLoading || assetHolder.nowLoading; } }




		private AssetHolder		assetHolder;
		private SoundMaker		soundMaker;
		private System.Action	endAction;

		


		/// <summary>
		/// コンストラクタ
		/// </summary>
		public EffectMaker()
		{
			soundMaker					= new SoundMaker();
			assetHolder					= AssetResource.MakeAssetHolder();
		}


		/// <summary>
		/// エフェクトのルートを指定する
		/// </summary>		
		public void SetEffectParent( EffectParent effparent3d, EffectParent2D effparent2d )
		{
			if ( effectParent3D != null )
			{
				effectParent3D.Clear();
			}
			if ( effectParent2D != null )
			{
				effectParent2D.Clear();
			}
			effectParent3D = effparent3d;
			effectParent2D = effparent2d;
		}



		/// <summary>
		/// データを破棄
		/// </summary>
		public void Clear()
		{
			if ( effectParent2D != null )
			{
				effectParent2D.Clear();
				effectParent2D = null;
			}
			if ( effectParent3D != null )
			{
				effectParent3D.Clear();
				effectParent3D = null;
			}
			soundMaker.Clear();
			assetHolder.Clear();
		}



		/// <summary>
		/// ロードをする予約
		/// </summary>
		public void ReserveDefaultEffect()
		{
			// These six categories are the ones the Make methods look up, so each Make method's
			// category is covered by this reservation.
			ReserveCategoryEffect( "GROUND" );
			ReserveCategoryEffect( "WATER" );
			ReserveCategoryEffect( "ATTACK" );
			ReserveCategoryEffect( "ETC" );
			ReserveCategoryEffect( "OTHER" );
			ReserveCategoryEffect( "HIT" );
		}



		/// <summary>
		/// ロードをする予約
		/// </summary>
		public void ReserveCategoryEffect( string category )
		{
			// Every row whose category matches is reserved; rows without a path are skipped in
			// ReserveFromDefEffectRow.
			var select = from row in DefEffect.masterTable
				where ( row.category == category )
				select row;

			foreach ( var row in select )
			{
				ReserveFromDefEffectRow( row );
			}
		}



		/// <summary>
		/// ロードを開始する
		/// </summary>
		public void StartLoad( System.Action end )
		{
			soundMaker.StartLoad( OnLoadEnd );
			assetHolder.StartLoadAsset( OnLoadEnd );

			// endAction is stored after both loads have started: a loader with nothing to load ends
			// at once, and must not end the whole load before the other has begun.
			endAction	= end;
			OnLoadEnd();
		}


		/// <summary>
		/// ロードが終わったとき
		/// </summary>
		private void OnLoadEnd()
		{
			// StartLoad and both loaders call this. It does nothing while either loader is busy,
			// then takes and clears endAction before invoking it, so the caller's callback runs
			// once.
			if ( nowLoading ) return;

			if ( endAction != null )
			{			
				System.Action action		= endAction;
				endAction					= null;
				action();
			}
		}



		/// <summary>
		/// 地面の通常エフェクトを作る
		/// </summary>
		public FigureBodyEffect MakeGroundEffect( string subcategory, string effectid, bool force )
		{
			InitializedCheck();

			// Only GROUND lookups use a subcategory; the other Make methods pass an empty one.
			var row = DefEffect.ByCategorySubCategoryEffectID( "GROUND", subcategory, effectid );
			// The as cast yields null when the lookup gives no row, the row has no path, or the
			// prefab's FieldEffect is not a FigureBodyEffect. force only chooses between logging
			// an error or a warning, and null is returned either way.
			FigureBodyEffect eff = MakeFieldEffect( row ) as FigureBodyEffect;
			
			if ( eff == null )
			{	//作成失敗
				if ( force )
				{
					Log.Error ( "エフェクト effectid:{0} を作成できません", effectid )					;
				}
				else
				{
					Log.Warning ( "エフェクト effectid:{0} を作成できません", effectid ); 
				}
			}

			return eff;
		}




		/// <summary>
		/// 水中の通常エフェクトを作る
		/// </summary>
		public T MakeWaterEffect<T>( string effectid, bool force ) where T : FieldEffect
		{
			InitializedCheck();

			var row = DefEffect.ByCategorySubCategoryEffectID( "WATER", string.Empty, effectid );
			// T lets the caller ask for any FieldEffect subtype; a prefab whose component is
			// another type gives null.
			T eff = MakeFieldEffect( row ) as T;
			
			if ( eff == null )
			{	//作成失敗
				if ( force )
				{
					Log.Error( "エフェクト effectid:{0} を作成できません", effectid );
				}
				else
				{
					Log.Warning( "エフェクト effectid:{0} を作成できません", effectid );
				}
			}

			return eff;
		}



		/// <summary>
		/// 攻撃エフェクトを作る
		/// </summary>
		public AttackEffect MakeAttackEffect( string effectid, bool force )
		{
			InitializedCheck();

			var row = DefEffect.ByCategorySubCategoryEffectID( "ATTACK", string.Empty, effectid );
			AttackEffect eff = MakeFieldEffect( row ) as AttackEffect;
			
			if ( eff == null )
			{	//作成失敗
				if ( force )
				{
					Log.Error( "エフェクト effectid:{0} を作成できません", effectid );
				}
				else
				{
					Log.Warning( "エフェクト effectid:{0} を作成できません", effectid );
				}
			}

			return eff;
		}

		/// <summary>
		/// ヒットエフェクトを作る
		/// </summary>
		public HitEffect MakeHitEffect( string effectid, bool force )
		{
			InitializedCheck();

			var row = DefEffect.ByCategorySubCategoryEffectID( "HIT", string.Empty, effectid );
			HitEffect eff = MakeFieldEffect( row ) as HitEffect;
			
			if ( eff == null )
			{	//作成失敗
				if ( force )
				{
					Log.Error( "エフェクト effectid:{0} を作成できません", effectid );
				}
				else
				{
					Log.Warning( "エフェクト effectid:{0} を作成できません", effectid );
				}
			}

			return eff;
		}


		/// <summary>
		/// 分類なしのエフェクトを作る
		/// </summary>
		public EtcEffect MakeEtcEffect( string effectid, bool force = false )
		{
			InitializedCheck();

			var row = DefEffect.ByCategorySubCategoryEffectID( "ETC", string.Empty, effectid );
			EtcEffect eff = MakeFieldEffect( row ) as EtcEffect;
			
			if ( eff == null )
			{	//作成失敗
				if ( force )
				{
					Log.Error( "エフェクト effectid:{0} を作成できません", effectid );
				}
				else
				{
					Log.Warning( "エフェクト effectid:{0} を作成できません", effectid );
				}
			}

			return eff;
		}




		/// <summary>
		/// 特殊エフェクトを作る
		/// </summary>
		public T MakeOtherEffect<T>( string effectid, bool force ) where T : FieldEffect
		{
			InitializedCheck();

			var row = DefEffect.ByCategorySubCategoryEffectID( "OTHER", string.Empty, effectid );
			T eff = MakeFieldEffect( row ) as T;
			
			if ( eff == null )
			{	//作成失敗
				if ( force )
				{
					Log.Error( "エフェクト effectid:{0} を作成できません", effectid );
				}
				else
				{
					Log.Warning( "エフェクト effectid:{0} を作成できません", effectid );
				}
			}

			return eff;
		}






		/// <summary>
		/// DefEffect.Row からロード予約する
		/// </summary>
		private void ReserveFromDefEffectRow( DefEffect.Row row )
		{
			// Rows without a path are skipped here, matching MakeFieldEffect, which returns null
			// for them.
			if ( string.IsNullOrEmpty( row.path ) ) return;


			//ロード予約
			soundMaker.ReserveSE( row.seID1 );
			soundMaker.ReserveSE( row.seID2 );
			// The asset path is built the same way as in MakeFieldEffect, so the instance there is
			// made from the asset reserved here.
			assetHolder.AddLoadAsset( Prirerex.Asset.PathUtil.Combine( DefActionSetting.assetPathEffectDir, row.path ) );
		}

		/// <summary>
		/// DefEffect.Row からエフェクトを作る
		/// </summary>
		public FieldEffect MakeFieldEffect( DefEffect.Row row )
		{
			// Returns null for a missing row or empty path, before anything is instantiated.
			if ( row == null || string.IsNullOrEmpty( row.path ) )
			{	//作成失敗
				return null;
			}

			GameObject effectObject 	= null;
			FieldEffect fieldEffect		= null;
						
			effectObject = assetHolder.Instantiate<GameObject>( PathUtil.Combine( DefActionSetting.assetPathEffectDir,  row.path ) );
			fieldEffect  = Util.GetComponent<FieldEffect>( effectObject, true );

			// is2D is set right after instantiation, so it is in place before the caller positions
			// or plays the effect.
			fieldEffect.is2D = row.is2D;

			//SE設定
			if ( !string.IsNullOrEmpty( row.seID1 ) )
			{
				fieldEffect.audioClipSE1		= soundMaker.GetSE( row.seID1 );
				fieldEffect.audioClipSE1Delay	= row.seDelay1;
			}

			//SE設定1
			if ( !string.IsNullOrEmpty( row.seID2 ) )
			{
				fieldEffect.audioClipSE2 		= soundMaker.GetSE( row.seID2 );
				fieldEffect.audioClipSE2Delay	= row.seDelay2;
			}

			// Requires SetEffectParent to have given a non-null parent of the matching kind; the
			// row's is2D flag decides which parent's ready list takes the effect.
			if ( row.is2D )
			{
				effectParent2D.AddReadyList( fieldEffect );
			}
			else
			{
				effectParent3D.AddReadyList( fieldEffect );
			}

			return fieldEffect;
		}



		private void InitializedCheck()
		{
			// Each Make method calls this before its DefEffect lookup.
			Log.Assert( ActionTableUtil.isInitialized, "DefTableUtilが初期化されていません" );
		}

	} // EffectMaker
} // ValriNex
