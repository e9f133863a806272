/*
 * Controls one skit object's alpha, position and uniform scale, either instantly or through tweens
 * found on the same GameObject. Each setter and each new animation first jumps the matching
 * running tween to its end. This keeps one tween per property active and stops a stale tween from
 * overwriting an instant set.
 */
using UnityEngine;
namespace Game
{
	[RequireComponent(typeof(UIWidget))]
	public class SkitObject : MonoBehaviour
	{
		private TweenAlpha tweenAlpha;
		private TweenPosition tweenPosition;
		private TweenScale tweenScale;
		private UIWidget uiWidget;
		
		private void Awake()
		{
			uiWidget = Prirerex.Util.GetComponent<UIWidget>(this.gameObject, true);
			tweenAlpha = Prirerex.Util.GetComponent<TweenAlpha>(this.gameObject, true);
			tweenPosition= Prirerex.Util.GetComponent<TweenPosition>(this.gameObject, true);
			tweenScale = Prirerex.Util.GetComponent<TweenScale>(this.gameObject, true);
		}
		private void OnDestroy()
		{
			Clear();
		}
		
		public void Clear()
		{
			// Finishes the tweens first so none of them rewrites the reset values. The position
			// returns to the origin with Z kept, and scale and alpha return to 1.
			Skip();
			SetPosition(Vector2.zero);
			SetScale(1.0f);
			SetAlpha(1.0f);
		}
		
		public void Skip()
		{
			SkipTweener(tweenAlpha);
			SkipTweener(tweenPosition);
			SkipTweener(tweenScale);
		}
		
		public void AlphaAnimation(float to, float duration)
		{
			SkipTweener(tweenAlpha);
			// SkipTweener has just jumped any running fade to its end, so the new fade starts from
			// that end value, not from where the old fade was.
			tweenAlpha.from = uiWidget.alpha;
			tweenAlpha.to = to;
			tweenAlpha.duration = duration;
			tweenAlpha.ResetToBeginning();
			tweenAlpha.PlayForward();
		}
		
		public void ScalingAnimation(float scale,float duration)
		{
			SkipTweener(tweenScale);
			tweenScale.from = this.transform.localScale;
			tweenScale.to = new Vector3(scale,scale,scale);
			tweenScale.duration = duration;
			tweenScale.ResetToBeginning();
			tweenScale.PlayForward();
		}
		
		public void MoveAnimation(Vector2 pos,float duration)
		{
			SkipTweener(tweenPosition);
			tweenPosition.from = this.transform.localPosition;
			// Z is taken from the current position; only X and Y move.
			tweenPosition.to = new Vector3(pos.x,pos.y,this.transform.localPosition.z);
			tweenPosition.duration = duration;
			tweenPosition.ResetToBeginning();
			tweenPosition.PlayForward();
		}
		
		public void SetAlpha(float alpha)
		{
			SkipTweener(tweenAlpha);
			uiWidget.alpha = alpha;
		}
		
		public float GetAlpha()
		{
			return uiWidget.alpha;
		}
		
		public void SetPosition(Vector2 pos)
		{
			SkipTweener(tweenPosition);
			this.transform.localPosition = new Vector3(pos.x,pos.y,this.transform.localPosition.z);
		}
		
		public Vector2 GetPosition()
		{
			return new Vector2(this.transform.localPosition.x,this.transform.localPosition.y);
		}
		
		public void SetScale(float scale)
		{
			SkipTweener(tweenScale);
			this.transform.localScale = new Vector3(scale,scale,scale);
		}
		
		public float GetScale()
		{
			return this.transform.localScale.x;
		}
		
		private void SkipTweener(UITweener tweener)
		{
			// A disabled tween is left alone. A running one is stopped and sampled at its end:
			// factor 0 when amountPerDelta is negative (reverse play), otherwise 1.
			if(tweener == null || tweener.enabled == false)
			{
				return;
			}
			tweener.enabled = false;
			tweener.ResetToBeginning();
			tweener.tweenFactor = (tweener.amountPerDelta < 0f) ? 0f : 1f;
			tweener.Sample(tweener.tweenFactor, false);
		}
	}
}
