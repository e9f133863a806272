/*
 * Animator-driven circle effect that an ObjectAnchor2D keeps attached to anchorTransform at the
 * effect depth. Playing runs the get state; when the animation finishes, the end callback runs
 * once and the object destroys itself if requested. radius sets a uniform scale.
 */
using UnityEngine;
using System;
using Prirerex;

namespace ValriNex {
public class UruGetCircleEffect : FieldEffect
{
	Action			endAction;
	AnimatorPlayer	animatorPlayer;
	ObjectAnchor2D	objectAnchor2D;		// ウルのエフェクトはウルにつく用
	bool			autoDestroy;

	
	protected override void Awake()
	{
		base.Awake();

		objectAnchor2D = Util.AddComponentIfNotExist<ObjectAnchor2D>( gameObject );
		animatorPlayer = Util.AddComponentIfNotExist<AnimatorPlayer>( gameObject );
		animatorPlayer.onFinished += OnFinished;
	}
	
	// 再生
	protected override void PlayMain( Action end, bool autodestroy )
	{
		gameObject.SetActive( true );

		// ウルの位置づけ
		objectAnchor2D.anchorZPosition 	= ItemZPosition.CalcZ( ItemZType.Effect );
		endAction 							= end;
		autoDestroy 							= autodestroy;

		animatorPlayer.playStateName = "get";
		animatorPlayer.Play();
	}
	
	// 停止
	protected override void StopMain()
	{
		animatorPlayer.Stop();

		gameObject.SetActive( false );
	}

	// ウルの取った位置（波紋の位置）
	public Transform anchorTransform
	{
		// Usable only after Awake has added the anchor component.
		get { return objectAnchor2D.anchorTransform; }
		set { objectAnchor2D.anchorTransform = value; }
	}
	
	// ウルの円が散るアニメーションが終わったら呼ばれる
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
	
	// エフェクト実体への倍率を設定する
	public float radius
	{
		set {
			// A radius of 2 gives a local scale of (2, 2, 2).
			transform.localScale = Vector3.one * value;
		}
	}
	
}

} // namespace ValriNex
