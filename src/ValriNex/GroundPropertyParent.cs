/*
 * Copies its ground effect category onto each ground-layer object with a 2D collider in its
 * subtree, adding a GroundProperty where one is missing. The work starts three frames after Start
 * and walks the hierarchy in preorder. A nested GroundPropertyParent stops the walk into its
 * branch, leaving that branch to its own category.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex{
	/// <summary>
	/// 地形親プロパティ
	/// 地面タイプを子供もろとも設定する
	/// </summary>
	public class GroundPropertyParent : MonoBehaviour {
		//コライダー検査を始めるのに少し時間がかかるため。これ以下でgroundLayerのオブジェクトが崩れる場合がある
		private const int ColliderCheckWaitFrame = 3;

		//地面効果の種類(石、芝生、など)
		[GroundEffectCategory]
		public string groundEffectCategory;

		private WaitTimerFrame waitTimerFrame;
		
		void Start(){
			//続けてフレーム数を数えると少量のオブジェクトでも処理落ちするため、タイミングをずらす
			waitTimerFrame = new WaitTimerFrame();
			waitTimerFrame.Start(ColliderCheckWaitFrame, (_n)=>{
				//再帰的に全ての子に地面タイプを設定していく
				UpdatePropertyRecursive();
			});

		}

		void OnDestroy(){
			// The frame timer is created in Start, hence the null check.
			if(waitTimerFrame != null){
				waitTimerFrame.Clear();
			}
		}

		//再帰的に全ての子に地面タイプを設定していく
		void UpdatePropertyRecursive(){

			//自分地面タイプを設定
			UpdateProperty(gameObject);
			
			GameObjectEnumrate goEnumrate = new GameObjectEnumrate();

			//再帰的に全ての子をGameObjectを取得、
			//地面タイプが設定されているならその下を見ない
			//そうでないなら地面タイプを設定し、更に下を見ていく
			goEnumrate.Preorder(gameObject, false, (GameObject go)=>{
				GroundPropertyParent groundProperty = go.GetComponent<GroundPropertyParent>();
				
				//すでに地面タイプが設定されているならのちの子も設定されている、もしくは以下地形は触らない
				if(groundProperty != null){
					return GameObjectEnumrate.Status.NoPush;
				}
				
				UpdateProperty(go);
				return GameObjectEnumrate.Status.Push;
			});
		}
		
		//地面タイプを子に設定する
		private void UpdateProperty(GameObject go){
		
			//地形レイヤーでコライダーが付いているもの以外は触れない
			if(go.layer != ActionLayer.actionGroundLayer || go.collider2D == null){
				return;
			}
			
			//地形レイヤーのものは特殊効果を設定する
			GroundProperty groundProperty = Util.AddComponentIfNotExist<GroundProperty>(go);
			groundProperty.groundEffectCategory = this.groundEffectCategory;
		}
	}
}
