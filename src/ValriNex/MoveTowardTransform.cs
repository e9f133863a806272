/*
 * Moves its object toward targetTransform on x and y with a proportional-integral step each
 * physics tick, and leaves z unchanged. It disables itself in Awake; StartMovement zeroes the
 * accumulated error and enables it.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex{
	/// <summary>
	/// 指定のオブジェクトへ向かうコントロール
	/// </summary>
	public class MoveTowardTransform : MonoBehaviour {
		
		//比例ゲイン
		[Header("比例制御値"), Range(0.01f, 100f)]
	    public float proportionalGain = 10f;
	    
	    //積分ゲイン
		[Header("積分制御値"), Range(0.01f, 100f)]	
		public float integralGain;
		
		//最大速度
		[Header("最大速度"), Range(0.01f, 200f)]
		public float maxVelocity = 20f;

    	//移動先
		[Header("移動先")]
    	public Transform targetTransform;
    
    	public Vector2 integralValue = Vector2.zero;

		void Awake(){
			enabled = false;
		}

		//初期化
		public void ResetParam(){
			// Sets values below the inspector Range minimums, which Range does not enforce in
			// code.
			proportionalGain = 0f;
			integralGain = 0f;
			maxVelocity = 0f;
			targetTransform = null;
			integralValue = Vector2.zero;
		}

		/// <summary>
		/// コンポーネントを動作させるスタートコール
		/// </summary>
		public void StartMovement(){
			integralValue = Vector2.zero;
			enabled = true;
		}

    	void FixedUpdate(){
    	
	    	if(targetTransform == null)
    			return;
    
			Vector2 currentPosition = transform.position;
    
			Vector2 diffPosition = (Vector2)targetTransform.position - currentPosition;
			// The error is summed once per tick without a time factor.
			integralValue += diffPosition;
			Vector2 nextPosition = currentPosition + (diffPosition * proportionalGain + (integralValue * integralGain)) * Time.fixedDeltaTime;
  
			//最大速度を越えた時は、現在位置からの補正
			if((nextPosition - currentPosition).magnitude / Time.fixedDeltaTime > maxVelocity){
				nextPosition = currentPosition + (nextPosition - currentPosition).normalized * maxVelocity * Time.fixedDeltaTime;
			}

			Vector3 setPosition = transform.position;
			setPosition.x = nextPosition.x;
			setPosition.y = nextPosition.y;
			transform.position = setPosition;
    	}
	}
}
