/*
 * Keeps the list of Feature objects overlapping this trigger collider and raises onChange whenever
 * that list grows or shrinks. Trigger enter and stay add a feature once, and trigger exit removes
 * it. A repeating 0.3 second check drops features that were destroyed, deactivated or no longer
 * overlap by bounds. Disabling empties the list, stops the timer and resets the flag, so the next
 * OnEnable sets everything up again.
 */
using UnityEngine;
using System.Collections.Generic;
using Prirerex;

namespace ValriNex{
	/// <summary>
	/// フォロワーが持つ各フィーチャーレシーバーに持たせる
	/// </summary>
	[RequireComponent(typeof(BoxCollider2D))]
	public class FeatureReceiver : MonoBehaviour {

		//状態遷移時のイベントハンドラ
		public event System.Action<FeatureReceiver> onChange;

		//現在接触中のフィーチャー
		private List<Feature> enterFeatureBuf;
		//終了用の一時領域
		private List<Feature> exitFeatureBuf;

		private LogicRepeatTimer repeatTimer;

		private bool isInitialized;

		/// <summary>
		/// Built here so Initialize and OnDisable can clear the buffers and timer without null
		/// checks.
		/// </summary>
		public FeatureReceiver(){
			enterFeatureBuf = new List<Feature>();
			exitFeatureBuf = new List<Feature>();
			repeatTimer = new LogicRepeatTimer();
			isInitialized = false;
		}
		
		//初期化
		public void Initialize(){
			if(isInitialized){
				return;
			}
			Log.Assert (collider2D != null, "{0} collider2Dが無い");
			transform.localScale = Vector3.one;
			// Trigger mode makes the collider report overlaps through the OnTrigger methods below
			// without physical contact.
			collider2D.isTrigger = true;
			repeatTimer.Clear();
			repeatTimer.Start(0.3f, OnRepeatTimer);
			enterFeatureBuf.Clear();

			boxCollider2D = Util.GetComponent<BoxCollider2D>(gameObject, true);
			isInitialized = true;
		}

		void OnEnable(){
			Initialize();
		}

		void OnDisable(){
			enterFeatureBuf.Clear();
			repeatTimer.Clear();
			isInitialized = false;
			if(onChange != null){
				onChange(this);
			}
		}

		//ユーティリティ
		public BoxCollider2D boxCollider2D{
			get; private set;
		}

		public List<Feature> enterFeatures{
			get{ return enterFeatureBuf; }
		}

		public Feature FindEnterFromType(FeatureType type){
			Feature feature = enterFeatureBuf.Find (
				(Feature _f)=>{
					return 	_f.GetFeatureType() == type;
				}
			);
			return 	feature;
		}

		/// <summary>
		/// 入っているフィーチャーからT型のものを探す
		/// </summary>
		/// <returns>The enter.</returns>
		public T FindEnter<T>() where T : Feature{
			foreach(Feature feature in enterFeatures){
				if(feature as T != null){
					return 	feature as T;
				}
			}
			return null;
		}

		public bool EnteredFeatureType(FeatureType type){
			return 	FindEnterFromType(type) != null;
		}

		public bool EnteredFeature(Feature feature){
			// The found Feature converts to bool through UnityEngine.Object's implicit operator,
			// which is true only when a matching entry exists and is not destroyed.
			return 	enterFeatures.Find(
				(Feature _f)=>{ return _f == feature; }
			);
		}

		void OnTriggerEnter2D(Collider2D c){
			Feature feature = c.gameObject.GetComponent<Feature>();
			if(feature == null || enterFeatureBuf.Contains(feature)){
				return;
			}
			
			enterFeatureBuf.Add(feature);

			if(onChange != null){
				onChange(this);
			}
		}

		void OnTriggerExit2D(Collider2D c){
			Feature feature = c.gameObject.GetComponent<Feature>();
			if(feature == null || !enterFeatureBuf.Contains(feature)){
				return;
			}
			
			enterFeatureBuf.Remove(feature);

			if(onChange != null){
				onChange(this);
			}
		}

		void OnTriggerStay2D(Collider2D c){
			Feature feature = c.gameObject.GetComponent<Feature>();
			if(feature == null || enterFeatureBuf.Contains(feature)){
				return;
			}

			if(!enterFeatureBuf.Contains(feature)){
				enterFeatureBuf.Add(feature);
				
				if(onChange != null){
					onChange(this);
				}
			}
		}
		
		void OnRepeatTimer(int serial){
			//チェック
			foreach(Feature feature in enterFeatureBuf){
				// Unity's overloaded null check also catches features destroyed while listed; they
				// are queued for removal.
				if(feature == null){
					exitFeatureBuf.Add(feature);
					continue;
				}
				Bounds rect1 = boxCollider2D.bounds;
				Bounds rect2 = feature.boxCollider2D.bounds;
				// Expand grows each box's size by 0.1, so 0.05 per side. A receiver spanning x 0
				// to 1 still keeps a feature starting at x 1.08, because 1.05 > 1.03.
				rect1.Expand(0.1f);
				rect2.Expand(0.1f);

				if(rect1.min.x < rect2.max.x && rect1.max.x > rect2.min.x &&
				   rect1.min.y < rect2.max.y && rect1.max.y > rect2.min.y &&
				   feature.gameObject.activeInHierarchy){
					continue;
				}
				exitFeatureBuf.Add(feature);
			}
		
			// Removal happens after the loop because changing enterFeatureBuf while iterating it
			// would throw. A single onChange then covers all removals in one tick.
			if(exitFeatureBuf.Count > 0){
				foreach(Feature feature in exitFeatureBuf){
					enterFeatureBuf.Remove(feature);
				}
				exitFeatureBuf.Clear();

				if(onChange != null){
					onChange(this);
				}
			}
		}

	}
}
