/*
 * Combines every FeatureReceiver beneath this object into one source of feature queries and one
 * onChange event. Initialize, run from Awake, looks up four receivers by child name. It then
 * gathers all receivers in the hierarchy, initializes each and subscribes to its change event, so
 * a change in any receiver is forwarded as this object's onChange. Queries read the receivers'
 * current lists on every call, either merged without duplicates or scanned receiver by receiver
 * for the first match.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Prirerex;

namespace ValriNex{
	/// <summary>
	/// 全レシーバーを通じて起こる状態変化を一つのイベントハンドラで返す
	/// </summary>
	public class FeatureReceivers : MonoBehaviour {
		//状態遷移時のイベントハンドラ
		public event System.Action<FeatureReceivers> onChange;

		public List<FeatureReceiver> receivers{
			get; private set;
		}

		public FeatureReceiver receiverBase{
			get; private set;
		}

		public FeatureReceiver receiverHand{
			get; private set;
		}

		public FeatureReceiver receiverTop{
			get; private set;
		}

		public FeatureReceiver receiverHead{
			get; private set;
		}

		private bool isInitialize = false;

		//初期化。各inputも内部で初期化する
		public void Initialize(){
			if(isInitialize){
				return;
			}
			isInitialize = true;

			//足用
			receiverBase = Util.FindAndGetComponent<FeatureReceiver>(gameObject, "FeatureReceiverBase", true);
			receiverHead = Util.FindAndGetComponent<FeatureReceiver>(gameObject, "FeatureReceiverHead", true);
			receiverTop = Util.FindAndGetComponent<FeatureReceiver>(gameObject, "FeatureReceiverTop", true);
			receiverHand = Util.FindAndGetComponent<FeatureReceiver>(gameObject, "FeatureReceiverHand", true);

			//各やつを初期化、イベントハンドラの設定
			//まずはleftRightのinputを初期化
			receivers = new List <FeatureReceiver>();
			// GetComponentsInChildren includes this object and, by default, only active children,
			// so receivers inactive at this point are neither initialized nor subscribed here.
			receivers.AddRange(gameObject.GetComponentsInChildren<FeatureReceiver>());
			receivers.ForEach((_receiver)=>{
				// Each receiver's own guard makes this call harmless if its OnEnable already
				// initialized it.
				_receiver.Initialize();
				_receiver.onChange += OnChangeFeatureReceiver;
			});
		}

		private void Awake(){
			Initialize();
		}

		//入っている全レシーバーが持つ入っているフィーチャーのリストを返す。同じフィーチャーが出てくるかもなので、注意して使う。
		public IEnumerable<Feature> enterFeatures{
			get{
				// Deferred LINQ: each enumeration reads the lists as they are at that moment, and
				// Distinct counts a feature touched by both the base and hand receivers once.
				var features = (from _r in receivers select _r.enterFeatures).SelectMany(_f => _f).Distinct();
				return features;
			}
		}

		//入っているフィーチャーで指定グループ、指定タイプのものを得る
		public IEnumerable<Feature> EnterFeaturesFromGroupType(WayGroup group, FeatureType type){
			// Filters the merged set by both type and exact way group.
			return enterFeatures.Where(
				(Feature _f)=>{
					return _f.GetFeatureType() == type && _f.wayGroup == group;
				}
			);
		}

		//レシーバーが受け取ったもののうち、指定のタイプのものを見つけて返す
		public IEnumerable<Feature> EnterFeaturesFromType(FeatureType type){
			return enterFeatures.Where(
				(Feature _f)=>{
					return _f.GetFeatureType() == type;
				}
			);
		}

		//入っているフィーチャーで指定グループ群、指定タイプのものを１つだけ返す
		public Feature FindEnterFeatureFromGroupsType(IEnumerable<WayGroup> groups, FeatureType type){
			// Scans receivers in list order and stops at the first hit, so duplicates across
			// receivers do not matter here; returns null when nothing matches.
			Feature feature = (from _r in receivers from _f in _r.enterFeatures where _f.GetFeatureType() == type && groups.Contains(_f.wayGroup) select _f).FirstOrDefault();
			return 	feature;
		}

		public Feature FindEnterFeatureFromGroupType(WayGroup group, FeatureType type){
			Feature feature = (from _r in receivers from _f in _r.enterFeatures where _f.GetFeatureType() == type && _f.wayGroup == @group select _f).FirstOrDefault();
			return 	feature;
		}

		//指定タイプのものを１つだけ返す
		public Feature FindEnterFeatureFromType(FeatureType type){
			Feature feature = (from _r in receivers from _f in _r.enterFeatures where _f.GetFeatureType() == type select _f).FirstOrDefault();
			return 	feature;
		}

		//入っているフィーチャーで指定グループ、指定タイプのものを持っているかどうか
		public bool EnteredFeatureFromGroupsType(IEnumerable<WayGroup> groups, FeatureType type){
			return FindEnterFeatureFromGroupsType(groups, type) != null;
		}

		//入っているフィーチャーで指定グループ、指定タイプのものを持っているかどうか
		public bool EnteredFeatureFromGroupType(WayGroup group, FeatureType type){
			return FindEnterFeatureFromGroupType(group, type) != null;
		}
		
		//入っているフィーチャーで指定タイプのものを１つでも持っているかどうか
		public bool EnteredFeatureFromType(FeatureType type){
			return FindEnterFeatureFromType(type) != null;
		}
		
		/// <summary>
		/// 何かしらを入っている数.
		/// </summary>
		/// <value>The enter feature count.</value>
		public int enterFeatureCount{
			get{
				// Enumerates the merged distinct set on every read.
				return enterFeatures.Count();
			}
		}

		//どのレシーバーでも状態が変化すると呼ばれるハンドラ
		private void OnChangeFeatureReceiver(FeatureReceiver r){
			//状態変化を外部に通知
			if(onChange != null){
				onChange(this);
			}
		}

	}
}
