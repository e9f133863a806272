/*
 * Collects the enemies announced through onEnemyPreLoad, without duplicates by figureID, and
 * queues each on the stage item maker. LoadStart loads those assets and builds one figure per
 * enemy under an inactive EnemyPreLoad object, which End destroys. PreReady must run before
 * LoadStart, because it creates that container and subscribes to the event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Prirerex;

namespace ValriNex
{
	/// <summary>
	/// 敵のプリロード
	/// </summary>
	public class EnemyPreLoadCtl : Ctl
	{
		GameObject goPreLoad;
		List<EnemyInfo> enemyInfoList;

		public EnemyPreLoadCtl()
		{
			enemyInfoList = new List<EnemyInfo>();
		}

		// プロパティ
		public bool nowLoading{ get; private set; }
		public int loadSize{ get; private set; }

		/// <summary>
		/// 予め読んでおく敵のプリロードを開始
		/// </summary>
		public override void PreReady()
		{
			nowLoading = false;
			enemyInfoList.Clear();
			goPreLoad = new GameObject();
			goPreLoad.name = "EnemyPreLoad";
			// Children of an inactive GameObject are inactive too, so the preloaded figures stay
			// hidden.
			goPreLoad.SetActive(false);

			Logic.logicEvent.onEnemyPreLoad += OnEnemyPreLoad;
		}
		/// <summary>
		/// 終了処理
		/// </summary>
		public override void End()
		{
			enemyInfoList.Clear();

			Logic.logicEvent.onEnemyPreLoad -= OnEnemyPreLoad;
			UnityEngine.Object.Destroy(goPreLoad);
			nowLoading = false;
			loadSize = 0;
		}

		/// <summary>
		/// プリロードする敵の情報が与えられた
		/// </summary>
		/// <param name="enemy">Enemy.</param>
		private void OnEnemyPreLoad(EnemyInfo enemy)
		{
			// Example: two announcements with the same figureID add one entry and one asset load;
			// the second one returns here.
			if(enemyInfoList.Find(_e=>_e.figureID == enemy.figureID) != null){
				// 登録済みは加えない
				return;
			}

			enemyInfoList.Add(enemy);

			Service.serviceAsset.stageItemMaker.AddLoadEnemy(enemy);
		}

		/// <summary>
		/// プリロード開始
		/// </summary>
		/// <param name="endaction">Endaction.</param>
		public void LoadStart(Action endaction)
		{
			// AssetResourceの現在のリスト件数を保持しておく
			int remainSizeOrig = AssetResource.loadRemainSize;

			nowLoading = true;
			Service.serviceAsset.stageItemMaker.LoadStart(() => {
				foreach(var enemy in enemyInfoList){
					var enemyFigure = Service.serviceAsset.stageItemMaker.MakeEnemyFigure(enemy);
					Util.AddChildIdentity(goPreLoad, enemyFigure.gameObject);
				}
				
				// nowLoading clears only after every figure is built, just before endaction runs.
				nowLoading = false;
				if(endaction != null){
					endaction();
				}
			});

			// 開始時に現在ロード中のアセットリストとの差分をロードアイテム数とする
			loadSize = AssetResource.loadRemainSize - remainSizeOrig;
		}
	}
}
