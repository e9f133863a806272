/*
 * Shows a touch circle for one second, then hides it and runs a one-shot callback. Make
 * instantiates the circle from a Resources prefab. Show restarts the timer and replaces any
 * pending callback; HideAndDestroy cancels both and destroys the object without calling back.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex{
	public class TouchCircle : MonoBehaviour {

		//サークル表示時間
		[Header("サークル表示時間")]
		private float showDulation = 1f;

		private LogicWaitTimer waitTimer;

		//サークル表示終了時コールバック
		private System.Action showEnd;

		//キャッシュ用
		private Transform mTransform;

		void Awake(){
			mTransform = transform;
			waitTimer = new LogicWaitTimer();
		}

		void OnDestroy(){
			if(waitTimer != null){
				waitTimer.Clear();
			}
		}

		public void Show(System.Action showend){
			showEnd = showend;
			waitTimer.Clear();
			waitTimer.Start(showDulation, (_n)=>{
				waitTimer.Clear();
				gameObject.SetActive(false);
				if(showEnd != null){
					// The field is nulled before the call, so a callback that calls Show again
					// keeps its new callback.
					System.Action temp = showEnd;
					showEnd = null;
					temp();
				}
			});
		}

		//コールバックを反応させずに、すぐ削除する
		public void HideAndDestroy(){
			waitTimer.Clear();
			showEnd = null;
			gameObject.SetActive(false);
			GameObject.Destroy(gameObject);
		}
		
		//プロパティ
		public Vector2 position{
			get{ return mTransform.position; }
			// z always comes from the UruTouchCircle value of ItemZPosition, since a Vector2
			// carries none.
			set{ mTransform.position = new Vector3(value.x, value.y, ItemZPosition.CalcZ(ItemZType.UruTouchCircle)); }
		}
		
		/// <summary>
		/// タッチサークルを生成する
		/// </summary>
		public static TouchCircle Make(){
			GameObject go = Util.ResourceInstantiate<GameObject>("ActionPart/Prefab/Stage/Uru/UruBodyTouchCircle", true);
			return Util.GetComponent<TouchCircle>(go, true);
		}
	}
}
