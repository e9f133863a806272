/*
 * Animator-driven circle effect played at its current x and y with z moved to the effect depth,
 * optionally scaled to the input circle radius from the action settings. After the get animation
 * finishes, it runs the end callback once and destroys itself if requested.
 */
using UnityEngine;
using System;
using Prirerex;

namespace ValriNex {
public class YubaInputCircleEffect : FieldEffect
{
	[Header("スケールを入力範囲の大きさに合わせる")]
	public bool matchInputCircleScale; // アクションツールから変更して良いものかな？と思ったら合わせる。

	Action			endAction;
	AnimatorPlayer	animatorPlayer;
	bool			autoDestroy;

	protected override void Awake()
	{
		base.Awake();

		animatorPlayer = Util.AddComponentIfNotExist<AnimatorPlayer>( gameObject );
		animatorPlayer.onFinished += OnFinished;
	}
	
	// 再生
	protected override void PlayMain( Action end, bool autodestroy )
	{
		gameObject.SetActive( true );

		Vector3 pos = transform.position;
		transform.position = new Vector3( pos.x, pos.y, ItemZPosition.CalcZ( ItemZType.Effect ) );

		endAction 	= end;
		autoDestroy 	= autodestroy;

		// 入力に合わせたスケールを指定したり
		if ( matchInputCircleScale )
		{
			// The radius becomes a uniform scale, so 1.5 gives (1.5, 1.5, 1.5); without the flag
			// the prefab's own scale is kept.
			transform.localScale = Vector3.one * DefActionSetting.yubaInputCircleRadius; // NOTE スケールがそのままだと大きく見えてしまう絵だったので。
		}	
		
		animatorPlayer.playStateName = "get";
		animatorPlayer.Play();
	}
	
	// 停止
	protected override void StopMain()
	{
		animatorPlayer.Stop();

		gameObject.SetActive( false );
	}

	// 入力範囲の円が散るアニメーションが終わったら呼ばれる
	private void OnFinished( AnimatorPlayer p )
	{
		if ( endAction != null )
		{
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
