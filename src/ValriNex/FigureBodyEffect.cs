/*
 * Particle effect placed at a chosen pivot of targetFigure when played, following that pivot every
 * frame while stickyFigure is set. When the particles finish it runs the end callback once, and
 * destroys itself if played with auto-destroy.
 */
using UnityEngine;
using System;
using Prirerex;

// キャラクタの一部に追従するエフェクト
namespace ValriNex {
public class FigureBodyEffect : FieldEffect
{
	[Header("キャラクタ位置にエフェクトが追従するか")]
	public bool stickyFigure;

	[Header("エフェクトを配置するキャラクタの位置")]
	public FigurePivot figurePivot;

	Action				endAction;
	ParticlePlayer		particlePlayer;
	bool				autoDestroy;

	float				zPosition;

	public Figure targetFigure { get; set; }


	protected override void Awake()
	{
		base.Awake();

		zPosition = 0;

		particlePlayer = Util.AddComponentIfNotExist<ParticlePlayer>( gameObject );
		particlePlayer.onFinished += OnFinished;
	}

	
	// 再生
	protected override void PlayMain( Action end, bool autodestroy )
	{
		// 2D用のサンプルだったのでここで合わせておく
		zPosition = ItemZPosition.CalcZ( ItemZType.Effect );

		// Positioned before activation so the effect appears at the figure from its first frame.
		UpdatePosition();

		gameObject.SetActive( true );

		// A missing figure only warns; the effect then plays where it already is, as
		// UpdatePosition does nothing.
		if ( targetFigure == null )
		{
			Log.Warning( "targetFigure {0} is null", Util.GetHierarchyPath( gameObject ) );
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

	private void Update()
	{
		if ( ! stickyFigure )	return;

		UpdatePosition();
	}


	// 座標を合わせる
	private void UpdatePosition()
	{
		if ( targetFigure == null )	return;

		Vector2	pos;
		pos = targetFigure.GetPivotPosition( figurePivot );

		transform.position = new Vector3( pos.x, pos.y, zPosition );
	}

	// パーティクルが停止したときに呼ばれる
	private void OnFinished( ParticlePlayer p )
	{
		if ( endAction != null )
		{
			// The callback is cleared before it runs, so a callback that replays the effect can
			// store a new one that survives.
			Action	a = endAction;
			endAction = null;
			a();
		}

		if ( autoDestroy )
		{
			autoDestroy = false;
			Destroy( gameObject );
		}
	}


}

} // namespace ValriNex
