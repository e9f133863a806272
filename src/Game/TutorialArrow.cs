/*
 * Points a tutorial arrow at a spot: SetTarget places and rotates this object, then bobs its Arrow
 * child.
 */
namespace Game
{
	public class TutorialArrow : UnityEngine.MonoBehaviour 
	{
		private UIWidget arrow;
		

		//ローカル位置、ローカル回転、矢印の移動理
		public void SetTarget(UnityEngine.Vector3 pos, float dir, float dist)
		{
			this.gameObject.SetActive(true);
			this.gameObject.transform.localPosition = pos;
			this.gameObject.transform.localEulerAngles = new UnityEngine.Vector3(0.0f,0.0f, 180.0f +dir);
			// The child sits dist units back along local x and ping-pongs 10 units along +x every
			// 0.3 seconds; reusing an existing tween lets repeated calls retarget it.
			arrow = Prirerex.Util.FindAndGetComponent<UIWidget>(gameObject, "Arrow", true);
			arrow.transform.localPosition = new UnityEngine.Vector3(-dist,0.0f);
			TweenPosition tween = Prirerex.Util.AddComponentIfNotExist<TweenPosition>(arrow.gameObject);
			tween.from = new UnityEngine.Vector3(-dist,0.0f);
			tween.to = new UnityEngine.Vector3(-dist+10.0f,0.0f);
			tween.duration = 0.3f;
			tween.style = UITweener.Style.PingPong;
			tween.enabled = true;
		}
	}
}
