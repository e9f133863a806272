/*
 * Static helpers for the action part. It covers ballistic velocity solvers for jumps and
 * projectiles built on the 2D gravity setting, and friction values read lazily from physics
 * material resources and cached in static fields. It also has facing and sign conversions,
 * clamping and random ranges, and lookups that walk up to a hierarchy root and search its children
 * for camera and article components. Factories map enum values to components, and lookups return
 * display names and master prayer data. The methods are independent apart from the shared static
 * material and friction caches.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Prirerex;

namespace ValriNex {
// アクションパート用の汎用処理をまとめたクラス
public static class ActionUtil
{
	/// <summary>
	/// HUD layout size; the min and max X below are half of this width, 1136 / 2 = 568, so the
	/// content spans -568 to 568 around the centre.
	/// </summary>
	public const float HudContentWidth = 1136;
	public const float HudContentHeight = 640;
	public const float HudContentWidthMaxX = 568;
	public const float HudContentWidthMinX = -568;

	/// <summary>
	/// Loaded on first access by the friction properties and reused afterwards.
	/// </summary>
	static PhysicsMaterial2D	figureDefaultPhysicMaterial;
	static PhysicsMaterial2D	groundDefaultPhysicMaterial;
	/// <summary>
	/// Negative means not computed yet; DefaultFigureFrictionForce fills it once and reuses it.
	/// </summary>
	static float				mDefaultFigureFrictionForceAlpha = -1;
	
	// 常に true を返す
	public static bool isMobile
	{
		get { return true; }
	}

	// 足場の上に着地計算
	public static bool FigureGroundJumpVelocity( Figure fig, Vector2 mid_pos, Vector2 end_pos, out Vector2 velocity )
	{
		// Uses gravity scale 1 and the figure's body position as the launch point, so the result
		// suits a figure with default gravity.
		return JumpVelocity( 1, fig.bodyPosition, mid_pos, end_pos, out velocity );
	}

	// yvelocity が 0になる時間を求める
	public static float FigureJumpMaxTime( float yvelocity )
	{
		// Time to the apex is vy / g; with gravity.y = -9.81 and yvelocity 9.81 the result is 1
		// second.
		return yvelocity / -Physics2D.gravity.y;
	}

	// 落下、移動
	public static bool JumpVelocity( float gravityscale, Vector2 start_pos, Vector2 mid_pos, Vector2 end_pos, out Vector2 velocity )
	{
		// Left at zero whenever a case below returns false.
		velocity = Vector2.zero;
	
		// 開始位置からの差分にする
		Vector2	p1 = mid_pos - start_pos;
		Vector2	p2 = end_pos - start_pos;

		Vector2	rv;

		// 左向きの場合は x を反転して計算する
		bool	in_re;
		// If either point lies to the left, both x values are negated so the solve is done for a
		// rightward jump, and vx is negated back at the end.
		if ( p1.x < 0 || p2.x < 0 )
		{
			in_re = true;
			p1.x = -p1.x;
			p2.x = -p2.x;
		}
		else
		{
			in_re = false;
		}
		
		// The parabola through start, mid and end gives p.y/p.x = vy/vx - g·p.x/(2vx²) for each
		// point; subtracting the two equations leaves vx² = a0 / a1.
		float	gravity = -gravityscale * Physics2D.gravity.y;	// 重力加速度

		// NOTE length の長さじゅなく、x を使用してる場合もある
		float	a0 = ( p2.x - p1.x ) * 0.5f * gravity;
		// A point straight above or below the start would divide by zero in the slope terms below.
		if ( Mathf.Abs( p1.x ) < 0.001 || Mathf.Abs( p2.x ) < 0.001f )
		{
			return false;
		}

		float	a1 = p1.y/p1.x - p2.y/p2.x;
		// Equal slopes mean the three points are collinear, so no parabola passes through them.
		if ( Mathf.Abs( a1 ) < 0.0001 )
		{
			return false;
		}

		// x velocity の二乗
		float doko = a0 / a1;
		// a0 and a1 of opposite sign give a negative vx², so no real horizontal speed exists.
		if(doko < 0)
		{
			return false;
		}
		
		// ここに x velocityが入る
		rv.x = Mathf.Sqrt(doko);
		
		if ( Mathf.Abs( rv.x ) < 0.0001f )
		{
			return false;
		}
		
		// ここに y velocity が入る
		rv.y = rv.x * p1.y / p1.x + p1.x * gravity / ( 2.0f * rv.x );

		// 保存した鏡状態を戻します
		if ( in_re )
		{
			rv.x = -rv.x;
		}
		
		velocity = rv;
		
		return true;
	}
	
	// A から位置 B に飛び道具を当たるベクトルを求める。発射速度（ｖ）、重力加速度（ｇ）と、着弾場所が必要
	public static Vector2 ShootToTargetVelocity( float v, float g, Vector2 p1, Vector2 p2, bool arch = false )
	{
		return ShootToTargetFromOriginVelocity( v, g, p2 - p1, arch );
	}

	// A位置原点（がVectorゼロってこと）から B（Vectorに距離で入ってます）への発射推移
	public static Vector2 ShootToTargetFromOriginVelocity( float v, float g, Vector2 t, bool arch )
	{
		// Without gravity the shot flies straight, so the velocity simply points at the target.
		if ( g <= 0 )
		{
			return v * t.normalized;
		}
	
		bool	in_rev;
		if ( t.x < 0 )
		{
			in_rev = true;
			t.x = -t.x;
		}
		else
		{
			in_rev = false;
		}
		
		float	v2 = v*v;
		float	a = t.x * t.x;
		
		// With u = tan of the launch angle, the trajectory through the target gives b·u² - t.x·u +
		// d = 0. The code solves for the negated angle, which is undone by the minus on sin below.
		float	b = g * a / ( 2.0f * v2 );		// b * ( sec*sec ) + c * sec + d = 0 という二次方程式になるので
		float	c = -t.x;
		float	d = g * a / ( 2.0f * v2 ) + t.y;

		// 解の公式に代入すると sec が求まる
		float	det = c*c - 4.0f*b*d;
		// A target out of reach gives a negative discriminant; clamping to 0 falls back to the
		// single boundary root t.x / (2b).
		if ( det <= 0.0f )
		{
			det = 0;
		}

		// b is zero when t.x is zero, a target straight above or below, and the quadratic formula
		// would divide by zero.
		if ( Mathf.Abs( b ) <= 0.0001f )
		{
			return Vector2.zero;
		}
		
		// アーチをどっち回りで曲げるかのにゃ
		float theta = Mathf.Atan(( -t.x+(arch?-1:1)*Mathf.Sqrt( det ) )/ ( 2.0f*b ) );
		if ( float.IsNaN( theta ) )
		{
			Log.Warning( "theta is nan" );
			return Vector2.zero;
		}

		// 角度から速度を求める
		Vector2 rv = new Vector2(v*Mathf.Cos( theta ),-v*Mathf.Sin( theta ) );

		// 左向きだったら反転を戻す
		if ( in_rev )
		{
			rv.x = -rv.x;
		}

		return rv;
	}

	// 質量と重力スケールから摩擦力を求める
	public static float DefaultFigureFrictionForce( float mass, float gravity_scale )
	{
		if ( mDefaultFigureFrictionForceAlpha < 0 )
		{
			// alpha is |gravity.y| times the mean of the two material frictions. With |g| = 10 and
			// frictions 0.4 and 0.6, alpha = 5, so mass 2 at gravity scale 1 gives 10.
			mDefaultFigureFrictionForceAlpha = Mathf.Abs( Physics.gravity.y ) * ( defaultFigureFriction + defaultGroundFriction ) * 0.5f;
		}
		
		return mass * gravity_scale * mDefaultFigureFrictionForceAlpha;
	}

	// キャラクタ用 PhysicMaterial の摩擦係数
	public static float defaultFigureFriction
	{
		get
		{
			if ( figureDefaultPhysicMaterial == null )
			{
				// Loaded from resources on first use and cached in the static field.
				figureDefaultPhysicMaterial = Util.ResourceLoad<PhysicsMaterial2D>( "ActionPart/PhysicMaterial/Figure", true );
			}
			
			return figureDefaultPhysicMaterial.friction;
		}
	}

	// 地面用 PhysicMaterial の摩擦係数
	public static float defaultGroundFriction
	{
		get
		{
			if ( groundDefaultPhysicMaterial == null )
			{
				groundDefaultPhysicMaterial = Util.ResourceLoad<PhysicsMaterial2D>( "ActionPart/PhysicMaterial/Ground", true );
			}
			
			return groundDefaultPhysicMaterial.friction;
		}
	}

	// 左右の向きを反転する
	public static Facing Flip( Facing facing )
	{
		if ( facing == Facing.L )	return Facing.R;
		if ( facing == Facing.R )	return Facing.L;
		
		// Any value other than L or R logs an error and falls back to L.
		Log.Error( "不明なタイプ facing:{0}", facing );
		return Facing.L;
	}
	// 数値の符号から向きを求める
	public static Facing IntToFacing( int n, Facing zero_facing )
	{
		// A zero value carries no direction, so the caller's default is returned.
		if ( n == 0 )	return zero_facing;
		if ( n < 0 )	return Facing.L;
		return Facing.R;
	}

	public static Facing FloatToFacing( float n, Facing zero_facing )
	{
		if ( n == 0 )	return zero_facing;
		if ( n < 0 )	return Facing.L;
		return Facing.R;
	}

	public static Facing Vector3ToFacing( Vector3 self, Vector3 other, Facing def, float alpha = 0.01f )
	{
		float i = other.x - self.x;
		// Differences within ±alpha count as level and return the default; with alpha 0.01, a gap
		// of 0.005 keeps def.
		if ( i > alpha )	return Facing.R;
		if ( i < -alpha )	return Facing.L;
		return def;
	}

	public static Facing Vector2ToFacing( Vector2 self, Vector2 other, Facing def, float alpha = 0.01f )
	{
		float i = other.x - self.x;
		if ( i > alpha )	return Facing.R;
		if ( i < -alpha )	return Facing.L;
		return def;
	}

	// 閾値を使って -1, 0, 1 に分ける
	public static int To3Value( float n, float alpha )
	{
		// Values inside the dead zone become 0; with alpha 0.1, 0.05 gives 0 and -0.2 gives -1.
		if ( Mathf.Abs( n ) < alpha )	return 0;
		if ( n > 0 )					return 1;
		return -1;
	}

	public static int To3Value( int n )
	{
		if ( n < 0 )			return -1;
		if ( n > 0 )			return 1;
		return 0;
	}

	// 2点の差が範囲内にあるか
	public static bool InTargetRange( Vector2 range, Vector2 p1, Vector2 p2 )
	{
		Vector3	dist = p1 - p2;
		
		// range holds half-widths and both comparisons are strict, so a difference exactly equal
		// to the range is outside.
		return Mathf.Abs( dist.x ) < range.x && Mathf.Abs( dist.y ) < range.y ;
	}

	// xyの容量が越えないようにします
	public static Vector2 VectorLimit( Vector2 v, Vector2 max_v )
	{
		// Each axis is clamped on its own and keeps its sign; (-5, 2) with max (3, 3) becomes (-3,
		// 2).
		if ( Mathf.Abs( v.x ) > max_v.x )
		{
			if ( v.x >= 0 )		v.x = max_v.x;
			else				v.x = -max_v.x;
		}
		
		if ( Mathf.Abs( v.y ) > max_v.y )
		{
			if ( v.y >= 0 )		v.y = max_v.y;
			else				v.y = -max_v.y;
		}

		return v;
	}
	
	public static Vector2 HorzRange( float horz )
	{
		return new Vector2( horz, 1000 ); // とにかく自由に動けるものとして、横だけ指定さてて
	}
	
	// min～max の乱数
	public static float RandomRangeFloat( float min, float max )
	{
		// Random.value spans 0 to 1 inclusive, so both min and max can be returned.
		return UnityEngine.Random.value * ( max - min ) + min;
	}

	// int同士のときはこっちを使ってね
	public static int RandomRangeInt( int min, int max )
	{
		// Unity's integer Range excludes its upper bound, so adding 1 makes max reachable; (1, 3)
		// yields 1, 2 or 3.
		return UnityEngine.Random.Range( min, max + 1 );
	}

	// y 速度から最大の高さを求める
	public static float VelocityYToMaxHeight( float vy, float gravity_scale ) 
	{
		// h = vy² / (2·g·scale); vy 10 with gravity 10 and scale 1 gives 5.
		return 0.5f * vy * vy / ( -Physics2D.gravity.y * gravity_scale );
	}

	// 最大の高さから必要な y 速度を求める
	public static float MaxHeightToVelocityY( float h, float gravity_scale = 1.0f )
	{
		// Inverse of VelocityYToMaxHeight: h 5 with gravity 10 gives √100 = 10.
		return Mathf.Sqrt( -Physics2D.gravity.y * gravity_scale * 2.0f * h );
	}

	public static CameraPathGizmo FindCameraPathGizmo( GameObject go ) 
	{
		if ( go == null )	return null;

		// Searches from the root of go's hierarchy so any object in the same tree finds the same
		// component; GetComponentInChildren returns the first active match, or null.
		GameObject 		root 		= Util.FindRoot( go );
		CameraPathGizmo	gizmo 	= root.GetComponentInChildren<CameraPathGizmo>( );
		
		return gizmo;
	}

	public static AlongPathCamera FindAlongPathCamera( GameObject go ) 
	{
		if ( go == null )	return null;
		
		GameObject 		root		= Util.FindRoot( go );
		AlongPathCamera	camera	= root.GetComponentInChildren<AlongPathCamera>( ) ;
		
		return camera;
	}
	
	public static MainCamera FindMainCamera( GameObject go ) 
	{
		if ( go == null )	return null;
		
		GameObject 		root		= Util.FindRoot( go );
		MainCamera		camera	= root.GetComponentInChildren<MainCamera>( ) ;
		
		return camera;
	}

	public static CameraPath FindCameraPath( GameObject go ) 
	{
		if ( go == null )	return null;

		GameObject 	root 	= Util.FindRoot( go );
		CameraPath	path	= root.GetComponentInChildren<CameraPath>( );
		
		return path;
	}

	public static CameraViewRange FindCameraViewRange( GameObject go ) 
	{
		if ( go == null )	return null;
		
		GameObject 	root = Util.FindRoot( go );
		return root.GetComponentInChildren<CameraViewRange>() ;
	}

	public static ArticleParent FindArticleParent( GameObject go ) 
	{
		if ( go == null )	return null;
		
		GameObject 	root = Util.FindRoot( go );
		return root.GetComponentInChildren<ArticleParent>() ;
	}
	
	// カメラパスのポイントを作る
	public static CameraPathPoint MakeCameraPathPoint( GameObject parent )
	{
		// The new object is made a child of parent and gets a display gizmo, the path point itself
		// and the point gizmo, each added only if missing.
		GameObject	go = new GameObject();
		Util.AddChildIdentity( parent, go );
		
		// ポイントを表示するギズモ
		Util.AddComponentIfNotExist<CubeGizmo>( go );
		
		// カメラパスのポイント
		CameraPathPoint point = Util.AddComponentIfNotExist<CameraPathPoint>( go );
		
		// ポイント用のギズモ
		Util.AddComponentIfNotExist<CameraPathPointGizmo>( go );
		
		return point;
		
	}

	// g の下で使われていない prefix + 番号 の名前を返す。番号は 1 から探す。
	public static string GetUnusedName( GameObject g, string prefix )
	{
		int n = 1;
		
		// Counts up from 1 until no object named prefix+n is found; with Point1 and Point2
		// present, Point3 is returned.
		for ( ; Util.Find( g, prefix + n, false ) != null; n ++ ) ;

		return prefix + n;
	}

	public static WayGroup AddWayGroupComponent( GameObject go, WayGroupType type )
	{
		// Each enum value adds its own component type; SkullTower maps to WayGroupCrashItem. An
		// unlisted value logs an error and returns null.
		switch ( type )
		{
		case WayGroupType.Wall:				return go.AddComponent<WayGroupWall>();
		case WayGroupType.Start:				return go.AddComponent<WayGroupStart>();
		case WayGroupType.Goal:				return go.AddComponent<WayGroupGoal>();
		case WayGroupType.Jump:				return go.AddComponent<WayGroupJump>();
		case WayGroupType.EnemySpawn:		return go.AddComponent<WayGroupEnemySpawn>();
		case WayGroupType.EnemySpawn2:		return go.AddComponent<WayGroupEnemySpawn2>();
		case WayGroupType.EnemyDead:			return go.AddComponent<WayGroupEnemyDead>();
		case WayGroupType.Water:				return go.AddComponent<WayGroupWater>();
		case WayGroupType.Hang:				return go.AddComponent<WayGroupHang>();
		case WayGroupType.SkullTower:		return go.AddComponent<WayGroupCrashItem>();
		case WayGroupType.ExtendTimeItem:	return go.AddComponent<WayGroupExtendTimeItem>();
		case WayGroupType.MoveRange: 		return go.AddComponent<WayGroupMoveRange>();
		case WayGroupType.RockSpawn: 		return go.AddComponent<WayGroupRockSpawn>();
		}
		
		Log.Error( "不明なタイプ type:{0}", type );
		return null;
	}

	public static Feature AddFeatureComponent( GameObject go, FeatureType type )
	{
		Feature result = null;
		switch ( type )
		{
		case FeatureType.WallCling:				result = go.AddComponent<FeatureCling>();				break;
		case FeatureType.WallClimbUp:			result = go.AddComponent<FeatureClimbUp>();				break;
		case FeatureType.WallSide:				result = go.AddComponent<FeatureWallSide>();				break;
		case FeatureType.Start:					result = go.AddComponent<FeatureStart>();				break;
		case FeatureType.Goal:					result = go.AddComponent<FeatureGoal>();					break;
		case FeatureType.Jumpable:				result = go.AddComponent<FeatureJumpable>();				break;
		case FeatureType.ItemSpawn:				result = go.AddComponent<FeatureItemSpawn>();			break;
		case FeatureType.ItemSpawnPosition:		result = go.AddComponent<FeatureItemSpawnPosition>();	break;
		case FeatureType.EnemyDead:				result = go.AddComponent<FeatureEnemyDead>();			break;
		case FeatureType.Water:					result = go.AddComponent<FeatureWater>();				break;
		default:
			Log.Error( "type:{0}", type );
			return null;
		}

		// Checks that the added component reports the requested type, catching a mismatched case
		// above.
		Log.Assert( result.GetFeatureType() == type );
		return result;
	}

	// 種類に応じた Article コンポーネントを追加する
	public static Article AddArticleComponent( GameObject go, ArticleType type )
	{
		// An unlisted type adds nothing, logs an error and returns null.
		switch ( type )
		{
		case ArticleType.Uru:				return go.AddComponent<ArticleUru>();
		case ArticleType.EventCamera:		return go.AddComponent<ArticleEventCamera>();
		case ArticleType.TutorialMessage:	return go.AddComponent<ArticleTutorialMessage>();
		case ArticleType.Rescue:			return go.AddComponent<ArticleRescue>();
		}
		
		Log.Error( "type:{0}", type );
		return null;
	}

	public static string FighterTypeToOccupation( FighterType type )
	{
		switch ( type )
		{
		case FighterType.Sword:		return "剣の者";
		case FighterType.Hatchet:	return "鉈の者";
		case FighterType.Spear:		return "槍の者";
		case FighterType.Bow:		return "弓の者";
		case FighterType.Hammer:	return "鎚の者";
		case FighterType.Nail:		return "爪の者";
		case FighterType.Magic:		return "妖の者";
		}
		
		// An unlisted type logs an error and yields an empty string.
		Log.Error( "不明なタイプ:{0}", type );
		return string.Empty;
	}
	
	public static string RaceTypeToName( RaceType race )
	{
		switch ( race )
		{
		case RaceType.Plains:	return "草原の民";
		case RaceType.Forest:	return "森の民";
		case RaceType.Valley:	return "渓谷の民";
		case RaceType.Island:	return "島の民";
		case RaceType.Mountain:	return "高山の民";
		case RaceType.Cave:		return "洞窟の民";
		}

		// Unlike the occupation lookup, an unknown race returns a fallback name without logging.
		return "不明";
	}

	// level に応じて2つの範囲を補間し、その範囲内の乱数を返す
	public static float LerpRange( int level,  float range1min, float range1max,  float range2min, float range2max  )
	{
		// Mathf.Lerp clamps t to 0..1, so levels above 100 behave as 100. For level 50 with ranges
		// (0,10) and (10,20), the random value lies in 5..15.
		float 	t 	= level / 100.0f;
		float 	min = Mathf.Lerp( range1min, range2min, t );
		float 	max = Mathf.Lerp( range1max, range2max, t );
		
		float 	rv 	= RandomRangeFloat( min, max );
		
		return rv ;
	}

	// 全属性をゼロで初期化
	public static void MatterDictionaryInitialize( Dictionary<MatterType, int> dic )
	{
		// Sets these five keys to zero, overwriting any existing values and leaving other keys
		// untouched.
		dic[MatterType.None]	= 0;
		dic[MatterType.Sky]	= 0;
		dic[MatterType.Wind]	= 0;
		dic[MatterType.Fire]	= 0;
		dic[MatterType.Water]	= 0;
	}

	// ID に対応するマスター祈りデータを取得する
	public static WebAPIData.MasterPrayerList GetMasterPrayerList( int master_prayer_id )
	{
		WebAPIData.MasterPrayerList result = null;
	
		// A linear search returns the first entry with a matching id; if the data is not loaded or
		// no entry matches, a warning is logged and null is returned.
		if ( WebAPI._MasterPrayerData != null && WebAPI._MasterPrayerData.master_prayer_list != null )
		{
			foreach ( WebAPIData.MasterPrayerList list in WebAPI._MasterPrayerData.master_prayer_list )
			{
				if ( list.master_prayer_id == master_prayer_id )
				{
					result = list;
					break;
				}
			}
		}
		
		if ( result == null )
		{
			Log.Warning( "master_prayer_id:{0} に対応するIDが存在しない", master_prayer_id );
		}
		return result;
	}
}

} // namespace ValriNex
