/*
 * Particle effect played at playPosition with z forced to the effect depth for 3D effects, while
 * 2D effects keep their transform. On finishing it runs the end callback once and destroys itself
 * if auto-destroy was requested.
 */
using UnityEngine;
using System;
using Prirerex;

namespace ValriNex {
public class HitEffect : FieldEffect
{
	Action				endAction;
	ParticlePlayer 		particlePlayer;
	bool				autoDestroy;

	
	public Vector2 playPosition { get; set; }

	protected override void Awake()
	{
		base.Awake();

		particlePlayer = Util.AddComponentIfNotExist<ParticlePlayer>( gameObject );
		particlePlayer.onFinished += OnFinished;
	}
	
	// 再生
	protected override void PlayMain( Action end, bool autodestroy )
	{
		gameObject.SetActive( true );

		// 2Dじゃないと無理やりZ値を設定丸
		if ( ! is2D )
		{
			transform.position = new Vector3( playPosition.x, playPosition.y, ItemZPosition.CalcZ( ItemZType.Effect ) );
		}

		endAction 	= end;
		autoDestroy 	= autodestroy;
	
		particlePlayer.Play();
	}
	
	// 停止
	protected override void StopMain()
	{
		particlePlayer.Stop();

		gameObject.SetActive( false );
	}
	
	// パーティクルが停止したら呼ばれる
	private void OnFinished( ParticlePlayer p )
	{
		if ( endAction != null )
		{
			Action	a = endAction;
			endAction = null;
			a();
		}

		if ( autoDestroy )
		{
			// Reset first so a repeated finish notification cannot destroy twice.
			autoDestroy = false;
			Destroy( gameObject );
		}
	}
}

} // namespace ValriNex
