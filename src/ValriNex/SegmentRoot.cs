/*
 * Collects the stage's manager components once, in Awake, and exposes them as properties, so they
 * are valid only after Awake has run. The main camera is found by child name and the other
 * managers by searching children. ItemParent is optional and left null when absent, while a
 * missing ArticleParent is created on a new object. DisableAnimators passes the call to the
 * fighter, enemy and body managers, and to the item manager when present.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex{
	//各ステージにいるクラスをまとめるクラス
	public class SegmentRoot : MonoBehaviour{

		private bool isInitialized = false;

		void Awake(){
			Initialize();
		}

		private void Initialize(){
			if(isInitialized){
				return;
			}

			isInitialized = true;

			//カメラ
			mainCamera = Util.FindAndGetComponent<MainCamera>(gameObject, "MainCamera", true);

			//各親オブジェクト
			fighterParent = Util.GetCompontInChildren<FighterParent>(gameObject, true);
			enemyParent = Util.GetCompontInChildren<EnemyParent>(gameObject, true);
			bulletParent = Util.GetCompontInChildren<BulletParent>(gameObject, true);
			uruBodyParent = Util.GetCompontInChildren<UruBodyParent>(gameObject, true);
			stageWayGraph = Util.GetCompontInChildren<StageWayGraph>(gameObject, true);
			effectParent3D = Util.GetCompontInChildren<EffectParent>(gameObject, true);
			voiceTextBalloonParent = Util.GetCompontInChildren<VoiceTextBalloonParent>(gameObject, true);

			//ステージ内にいるアイテムを管理するクラスを取得(見つからない時は、nullが入る)
			itemParent = Util.GetCompontInChildren<ItemParent>(gameObject, false);

			//アイテム系ではないオブジェクトの親属性が無い時は付ける
			articleParent = Util.GetCompontInChildren<ArticleParent>(gameObject, false);
			if(articleParent == null){
				// new GameObject() sits at the scene root, not under this object.
				GameObject go = new GameObject();
				articleParent = go.AddComponent<ArticleParent>();
			}
		}

		/// <summary>
		/// ステージが持つ全てのアニメータをオフ
		/// </summary>
		public void DisableAnimators(){
			fighterParent.DisableAnimators();
			enemyParent.DisableAnimators();
			uruBodyParent.DisableAnimators();
			// itemParent is the only manager here whose lookup passes false and that is left null
			// when absent.
			if(itemParent != null){
				itemParent.DisableAnimators();
			}
		}

		//ユーティリティ
		public MainCamera mainCamera{ get; private set; }
		public FighterParent fighterParent{ get; private set; }
		public EnemyParent enemyParent{ get; private set; }
		public BulletParent bulletParent{ get; private set; }
		public EffectParent effectParent3D{ get; private set; }
		public ArticleParent articleParent{ get; private set; }
		public UruBodyParent uruBodyParent{ get; private set; }
		public ItemParent itemParent{ get; private set; }
		public VoiceTextBalloonParent voiceTextBalloonParent{ get; private set; }
		public StageWayGraph stageWayGraph{ get; private set; }
		public WayGraph wayGraph{
			// Reads through to stageWayGraph on every access.
			get{ return stageWayGraph.wayGraph; }
		}
	}
}
