/*
 * Plays a particle effect that either sits at a fixed position or follows a Transform through an
 * ObjectAnchor2D. The Set methods choose the mode and are ignored for 2D effects. PlayMain applies
 * the chosen mode and starts the particles, and the particles' finish runs the stored callback
 * once and can destroy the object.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex
{
	/// <summary>
	/// 分類の無いエフェクト
	/// </summary>
	public class EtcEffect : FieldEffect
	{
		/// <summary>
		/// 位置を処理する種類
		/// </summary>
		private enum PositionType
		{
			FixedPosition,	//	固定位置
			Anchor,			//	アンカーを使う(UIで使うためZ値は固定ではない)
		}




		private ObjectAnchor2D			anchor2D;
		private PositionType			positionType;
		private	System.Action			endAction;
		private	ParticlePlayer			particlePlayer;
		private	bool					autoDestroy;
		private Vector3					fixedPosition;




		protected override void Awake()
		{
			base.Awake();

			particlePlayer			= Util.AddComponentIfNotExist<ParticlePlayer>( gameObject );
			particlePlayer.onFinished+= OnFinished;
			// Until a Set method is called, a 3D effect plays at the world origin.
			positionType			= PositionType.FixedPosition;
			fixedPosition			= Vector3.zero;

			anchor2D				= Util.AddComponentIfNotExist<ObjectAnchor2D>( gameObject );
		}

		protected override void PlayMain( System.Action end, bool autodestroy )
		{
			gameObject.SetActive( true );
			
			// 2D effects are never moved here; their position is left as it is.
			if ( !is2D )
			{
				if ( positionType == PositionType.FixedPosition )
				{
					transform.position = fixedPosition;
				}
				else if ( positionType == PositionType.Anchor )
				{
					anchor2D.UpdateAnchor();
				}
			}

			endAction		= end;
			autoDestroy		= autodestroy;
			
			particlePlayer.Play();

		}

		protected override void StopMain()
		{
			particlePlayer.Stop();
			gameObject.SetActive( false );
		}


		


		/// <summary>
		/// 固定位置を設定する
		/// </summary>
		public void SetFixedPosition( Vector3 p )
		{
			if ( is2D ) return;


			anchor2D.SetAnchorNormal( null );
			positionType	= PositionType.FixedPosition;
			fixedPosition	= p;
		}


		/// <summary>
		/// 固定位置を設定する
		/// </summary>
		public void SetFixedPositionEffectZ( Vector2 p )
		{
			if ( is2D ) return;


			anchor2D.SetAnchorNormal( null );
			positionType	= PositionType.FixedPosition;
			// Only x and y come from the caller; z is the effect layer's value from ItemZPosition.
			fixedPosition	= new Vector3( p.x, p.y, ItemZPosition.CalcZ( ItemZType.Effect ) );
		}


		/// <summary>
		/// アンカーを Transform に設定する
		/// </summary>
		public void SetAnchorNormal( Transform t )
		{
			if ( is2D ) return;


			positionType	= PositionType.Anchor;
			// This anchor is only applied when PlayMain calls UpdateAnchor, unlike
			// SetAnchorEffectZ, which applies it at once.
			anchor2D.SetAnchorNormal( t );
		}


		/// <summary>
		/// アンカーを Transform に設定する
		/// </summary>
		public void SetAnchorEffectZ( Transform t )
		{
			if ( is2D ) return;


			positionType	= PositionType.Anchor;
			anchor2D.SetAnchorFixedZ( t, ItemZPosition.CalcZ( ItemZType.Effect ) );
			anchor2D.UpdateAnchor();
		}



		/// <summary>
		/// エフェクトが終わったとき
		/// </summary>
		void OnFinished( ParticlePlayer p )
		{
			if ( endAction != null )
			{
				// Cleared before the call so the callback runs at most once.
				System.Action endaction = endAction;
				endAction = null;
				endaction();
			}
		
			if ( autoDestroy )
			{
				autoDestroy = false;
				GameObject.Destroy( gameObject );
			}
		}
	}
}
