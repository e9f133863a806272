/*
 * Base component for played effects. Play or PlayAndDestroy sets a 2D render queue when needed,
 * schedules the delayed sounds, hands off to the subclass's PlayMain, then broadcasts OnEffectPlay
 * through SendMessage. Stop cancels pending sounds, calls StopMain and broadcasts OnEffectStop.
 * The timer is created in Awake, so playing requires Awake to have run.
 */
using UnityEngine;
using System;
using Prirerex;

namespace ValriNex {
// NGUIパーティクルの呼び忘れがないように専用のMonoBehaviourを
// 作って、継承させて使う。
public abstract class FieldEffect : MonoBehaviour
{
	// UruGetEffect.prefabを参考に
	public enum PlaySENumber
	{
		SE1		= 0,
		None	= 1,
	}

	/// <summary>
	/// A single timer schedules both clips, and Stop and OnDestroy clear it so pending sounds do
	/// not play after the effect ends.
	/// </summary>
	LogicWaitTimer		soundWaitTimer;

	public AudioClip	audioClipSE1 { get; set; }
	public float		audioClipSE1Delay { get; set; }
	public AudioClip	audioClipSE2 { get; set; }
	public float		audioClipSE2Delay { get; set; }

	public bool			is2D { get; set; }

	// 継承先で必要な初期処理をする。
	protected virtual void Awake()
	{
		soundWaitTimer = new LogicWaitTimer();
	}

	// 継承先で必要な破棄処理をする
	protected virtual void OnDestroy()
	{
		if ( soundWaitTimer != null )	soundWaitTimer.Clear();
	}

	// 継承先で必要な再生処理をする
	protected abstract void PlayMain( Action end, bool autodestroy );

	// 継承先で必ずコンポーネント側で停止処理をする
	protected abstract void StopMain();

	// エフェクトを再生して自動破棄する。
	public void PlayAndDestroy( Action end = null )
	{
		CallPlayMain( end, true );
	}

	// エフェクトを再生する。
	public void Play( Action end = null )
	{
		CallPlayMain( end, false );
	}

	private void CallPlayMain( Action end, bool autodestroy )
	{
		// 2Dエフェクトであれば、レンダーキューを設定する
		if ( is2D ) 
		{
			// The render queue is set before PlayMain activates the object, so the first drawn
			// frame already sorts as a 2D effect.
			RendererRenderQueue	render = Util.AddComponentIfNotExist<RendererRenderQueue>( gameObject );
			render.renderQueue = ItemRenderQueuePosition.CalcRenderQueue( RenderQueueType.Effect2D );
		}

		// 音を再生
		PlaySound();

		// コンポーネント側で Play 処理をする
		PlayMain( end, autodestroy );

		// 何かしらの処理をしたい時に
		SendMessage( "OnEffectPlay", this, SendMessageOptions.DontRequireReceiver );
	}

	// エフェクトを停止する。
	public void Stop()
	{
		soundWaitTimer.Clear();

		// コンポーネント側で Stop 処理をする
		StopMain();

		// 何かしらの処理をしたい時に
		SendMessage( "OnEffectStop", this, SendMessageOptions.DontRequireReceiver );

	}

	// 鳴らしたい音声を鳴らす
	private void PlaySound()
	{
		// SE1 再生
		if ( audioClipSE1 != null )
		{
			// A clip plays only when assigned, after its own delay.
			soundWaitTimer.Start( audioClipSE1Delay , _n => {
				SoundUtil.PlaySE( audioClipSE1, 0.0f );
			});
		}
		// SE2 再生
		if ( audioClipSE2 != null )
		{
			soundWaitTimer.Start( audioClipSE2Delay , _n => {
				SoundUtil.PlaySE( audioClipSE2, 0.0f );
			});
		}
	}

}

} // namespace ValriNex
