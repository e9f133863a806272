/*
 * Groups the FeatureHang components beneath this object, gives each a back-reference to this
 * parent and switches their hang checking on or off together. Initialize runs lazily from Awake
 * and from each property, so the hang list is ready whichever is touched first. FallAndDestroy
 * waits 2 to 5 seconds, makes the rigidbodies beneath it non-kinematic, then destroys the object 2
 * seconds later. Clone copies the object under the same parent with a numbered name.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex{
	/// <summary>
	/// ハングしているオブジェクトの参照を取るため
	/// FeatureHangクラスのオブジェクトに付けるスクリプト
	/// </summary>
	public class FeatureHangParent : MonoBehaviour {

		//イベントハンドラ
		public event System.Action<FeatureHangParent> onClone;
		public event System.Action onDestroy;

		//初期化済みかどうか
		private bool isInitialized = false;
		/// <summary>
		/// Base name shared by all copies; cloneCount is appended to it to build each copy's name.
		/// </summary>
		private string originalName;
		private int cloneCount;
		private LogicWaitTimer waitTimer;

		//ハングチェッカーオブジェクト群
		private FeatureHang[] mFeatureHangs;

		//初期化
		private void Initialize(){
			if(isInitialized){
				return;
			}

			waitTimer = new LogicWaitTimer();

			// Set before the lookup below because the featureHangs property calls Initialize
			// again; with the flag already true, that nested call returns at once instead of
			// recursing.
			isInitialized = true;
			originalName = name;

			//ハングチェッカーを取得し、ハングした時に帰ってくるコールバックのセットアップ
			mFeatureHangs = Util.FindComponentsNumbering<FeatureHang>(gameObject, "L{0}", true);
			System.Array.ForEach(featureHangs, (_t)=>{
				_t.featureHangParent = this;
			});

			//最初はチェッカーをオン
			SetHangEnableChildren(true);
		}

		private void Awake(){
			Initialize();
		}

		/// <summary>
		/// The timer is created only in Initialize, hence the null check.
		/// </summary>
		void OnDestroy(){
			if(waitTimer != null){
				waitTimer.Clear();
			}
		}

		//プロパティ
		public FeatureHang[] featureHangs{
			get{ Initialize(); return mFeatureHangs; }
		}

		public FeatureHang firstFeatureHang{
			get{ Initialize(); Log.Assert(featureHangs.Length > 0); return featureHangs[0]; }
		}

		public FeatureHang lastFeatureHang{
			get{ Initialize(); Log.Assert(featureHangs.Length > 0); return featureHangs[featureHangs.Length - 1]; }
		}

		/// <summary>
		/// ハングチェッカーのシステム全体をon/offする
		/// </summary>
		/// <param name="flg">If set to <c>true</c> flg.</param>
		public void SetHangEnableChildren(bool flg){
			Initialize();
			foreach(FeatureHang hangChecker in featureHangs){
				hangChecker.hangEnable = flg;
			}
		}

		/// <summary>
		/// 全チェッカーがrigidbodyのisKinematicを解除する
		/// </summary>
		public void ClearKinematic(){
			foreach(FeatureHang hangChecker in featureHangs){
				hangChecker.rigidbody2D.isKinematic = false;
			}
		}

		/// <summary>
		/// FeatureHangParent以下の全FeatureHangで見てる足場を崩し、最後に削除する
		/// </summary>
		public void FallAndDestroy(){
			//少し待ってから落とす
			waitTimer.Start(ActionUtil.RandomRangeFloat(2f, 5f), (_n1)=>{
				//ハングを解除すれば、足場が揺れ始める
				Rigidbody2D[] rigidBody2ds = gameObject.GetComponentsInChildren<Rigidbody2D>();
				foreach(Rigidbody2D rigidBody2d in rigidBody2ds){
					rigidBody2d.isKinematic = false;
				}

				//揺れてから少し待ってから削除
				waitTimer.Start (2f, (_n2)=>{
					GameObject.Destroy(gameObject);
				});

			});

			//もし削除時コールバックをセットしてたなら呼び出し
			if(onDestroy != null){
				// Fires as soon as the fall is scheduled, before the timed release and destruction
				// run.
				onDestroy();
			}
		}

		/// <summary>
		/// FeatureHangParentオブジェクトから、
		/// FeatureHangのパラメータを引き継いだオブジェクトを生成する
		/// </summary>
		public FeatureHangParent Clone(){
			GameObject gameObjectClone = Instantiate(gameObject) as GameObject;
			FeatureHangParent featureHangParent = Util.GetComponent<FeatureHangParent>(gameObjectClone, true);
			// The copy's own Awake already took its instantiated name as originalName; this
			// overwrites it with the source's base name and the next count, so copying Rock (count
			// 0) gives Rock1 and copying Rock1 gives Rock2.
			featureHangParent.SetName(originalName, cloneCount + 1);

			// Needs this object to have a parent, since the copy is attached beside the source.
			Util.AddChildKeepLocalParam(transform.parent.gameObject, gameObjectClone);
			if(onClone != null){
				onClone(featureHangParent);
			}

			return featureHangParent;
		}

		//名前をセット（generate時用）
		private void SetName(string originalname, int clonecount){
			cloneCount = clonecount;
			originalName = originalname;
			name = string.Format ("{0}{1}", originalName, cloneCount);
		}

	}
}
