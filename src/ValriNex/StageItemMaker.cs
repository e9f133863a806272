/*
 * Builds stage items from assets that are first queued and loaded through a single AssetHolder.
 * The AddLoad* methods turn master-table rows into asset paths and queue them. LoadStart starts
 * the load, and nowLoading reports when it is done. Only after that can the holder-based Make*
 * methods instantiate prefabs and apply per-ID settings from the same tables. The Make* methods
 * use the same path helpers as the queueing code, so what is made matches what was loaded. Goal
 * gates, prayer capsules and skulls are instantiated through Util.ResourceInstantiate from fixed
 * paths instead, so they need no queueing. Clear empties the holder.
 */
using System;
using UnityEngine;
using Prirerex;
using Asset = Prirerex.Asset;

namespace ValriNex
{
    /// <summary>
    /// ステージアイテムを作る各種の作り方を集めたクラス
    /// </summary>
    public class StageItemMaker
    {
        /// <summary>
        /// This holder is shared by every queue, load and instantiate call in this class.
        /// </summary>
        private Prirerex.AssetHolder assetHolder;
        private ActionTool actionTool;
        /// <summary>
        /// These are subfolder names under a figure's base path. Queued on their own, they load a
        /// whole folder; joined with a file name, they name a single asset.
        /// </summary>
        private const string Accessories = "Accessories/";
        private const string PrefabControllers = "PrefabControllers/";

        public StageItemMaker(ActionTool tool)
        {
            Log.Assert(tool != null);
            actionTool = tool;
            // Each item made here gets this tool through its Initialize, except bullets and beams.
            assetHolder = AssetResource.MakeAssetHolder();
        }

        public void Clear()
        {
            assetHolder.Clear();
        }

        /// <summary>
        /// ロードスタート
        /// </summary>
        public void LoadStart(Action endaction)
        {
            // Call this after all AddLoad* calls. The holder calls endaction when loading
            // finishes.
            assetHolder.StartLoadAsset(endaction);
        }

        //
        // ユーニットのフィギュアロード関係
        //

        /// <summary>
        /// フィッター　読み込み
        /// </summary>
        /// <param name="fighter"></param>
        public void AddLoadFighter(FighterInfo fighter)
        {
            // This queues only the figure's own folders. Unlike the party version, it does not
            // queue crash items, bullets, magic, beams or the extend-time item.
            AddAssetPathFighterFigure(fighter.figureID);
        }

        /// <summary>
        /// パーティーから読み込み
        /// </summary>
        /// <param name="party"></param>
        public void AddLoadFighterFromParty(PartyInfo party)
        {
            // The basic items are queued together with the party, so the bullets and other items
            // the fighters use are loaded in the same pass.
            ReserveBasicItem();
            foreach (var info in party.fighterInfoList)
            {
                AddAssetPathFighterFigure(info.figureID);
            }
        }

        /// <summary>
        /// 敵読み込み
        /// </summary>
        public void AddLoadEnemy(EnemyInfo enemy)
        {
            AddAssetPathEnemyFigure(enemy.figureID);
        }

        /// <summary>
        /// Queues every enemy and fighter figure in the master tables, along with the basic items.
        /// </summary>
        public void AddLoadAllItem()
        {
            // 基本的なアイテム読み込み
            ReserveBasicItem();

            foreach (DefEnemyFigure.Row row in DefEnemyFigure.masterTable)
            {
                this.AddAssetPathEnemyFigure(row.figureID);
            }

            foreach (DefFighterFigure.Row row in DefFighterFigure.masterTable)
            {
                this.AddAssetPathFighterFigure(row.figureID);
            }

        }

        /// <summary>
        /// Queues every crash item, bullet, magic and beam row, plus the single extend-time item.
        /// These are the items the holder-based Make* methods below read.
        /// </summary>
        private void ReserveBasicItem()
        {
            foreach (DefCrashItem.Row row in DefCrashItem.masterTable)
            {
                this.AddAssetPathCrashItem(row.crashItemID);
            }
            foreach (DefBullet.Row row in DefBullet.masterTable)
            {
                this.AddAssetPathBullet(row.bulletID);
            }
            foreach (DefMagic.Row row in DefMagic.masterTable)
            {
                this.AddAssetPathMagic(row.magicID);
            }

			foreach (DefBeam.Row row in DefBeam.masterTable)
			{
				this.AddAssetPathBeam (row.beamID);
			}

			this.assetHolder.AddLoadAsset(GetExtendTimeItemPath());
        }



        /// <summary>
        /// まだ読み込みが終わっていないのかどうか
        /// </summary>
        public bool nowLoading
        {
            get
            {
                return assetHolder.nowLoading;
            }
        }

        //
        // フィッタ
        //

        /// <summary>
        /// idから読み込むアセットパスを追加
        /// </summary>
        ///  <param name="figureid">フィギュアID</param>
        private void AddAssetPathFighterFigure(string figure_id)
        {
            var figurebasepath = GetFighterFigureBasePath(figure_id);

            // The accessory folder is queued only when the row names an accessory, which matches
            // MakeFighterAccessory returning null in that case. The figure ID must exist in
            // DefFighterFigure.
            if (!string.IsNullOrEmpty(DefFighterFigure.ByFighterFigureID(figure_id).accessory))
            {
                this.assetHolder.AddLoadAsset(Asset.PathUtil.Combine(figurebasepath, Accessories));
            }
            this.assetHolder.AddLoadAsset(Asset.PathUtil.Combine(figurebasepath, PrefabControllers));

        }
        /// <summary>
        /// フィギュアを作る
        /// </summary>
        ///  <param name="figureid">フィギュアID</param>
        public FighterFigure MakeFighterFigure(FighterInfo fighterinfo)
        {
            // ファイル名から作る
            var fighterfigureinfo = DefFighterFigure.ByFighterFigureID(fighterinfo.figureID);
            if (fighterfigureinfo == null)
            {
                return null;
            }
            var figurebasepath = GetFighterFigureBasePath(fighterinfo.figureID);

            // The prefab key is "PrefabControllers/" followed by the category, under the category
            // base path. The prefab therefore shares its name with its category folder.
            var gofigure = assetHolder.Instantiate<GameObject>(Asset.PathUtil.Combine(figurebasepath, PrefabControllers + fighterfigureinfo.category));

            var fighterfigure = gofigure.GetComponent<FighterFigure>(true);

            var rac = assetHolder.GetObject<RuntimeAnimatorController>(Asset.PathUtil.Combine(figurebasepath, PrefabControllers + fighterfigureinfo.controller));
            // The animator controller is replaced with the one named in the table row, so the
            // table decides the animation set.
            fighterfigure.animatorPlayer.animator.runtimeAnimatorController = rac;

            // アクセサリー
            var acc = MakeFighterAccessory(fighterinfo.figureID);
            if (acc != null)
            {
                fighterfigure.SetAccessory(acc);
            }

            fighterfigure.Initialize(fighterinfo, actionTool);

            return fighterfigure;
        }


        /// <summary>
        /// フィギュアアクセサリーを作る
        /// </summary>
        ///  <param name="figureid">フィギュアID</param>
        private Accessory MakeFighterAccessory(string figure_id)
        {
            // アクセサリーがあるか

            var acces = DefFighterFigure.ByFighterFigureID(figure_id).accessory;
            if (string.IsNullOrEmpty(acces))
            {
                return null;
            }
            var figurebasepath = GetFighterFigureBasePath(figure_id);
            var goacce = assetHolder.Instantiate<GameObject>(Asset.PathUtil.Combine(figurebasepath, Accessories + acces));
            // The Accessory component is added if the accessory prefab lacks it.
            var accessory = goacce.AddComponentIfNotExist<Accessory>();
            return accessory;
        }

        /// <summary>
        /// フィギュアの基本のパスを取得
        /// </summary>
        ///  <param name="figureid">フィギュアID</param>
        private string GetFighterFigureBasePath(string figure_id)
        {
            // The base is the fighter figure directory plus the category and "/". For example,
            // category "A" gives "A/" under assetPathFighterFigureDir. The ID must exist in the
            // table.
            var figureinfo = DefFighterFigure.ByFighterFigureID(figure_id);
            return Asset.PathUtil.Combine(
                DefActionSetting.assetPathFighterFigureDir,
                figureinfo.category + "/");
        }

        //
        // エネミー
        //


        /// <summary>
        /// idから読み込むアセットパスを追加
        /// </summary>
        ///  <param name="figureid">フィギュアID</param>
        private void AddAssetPathEnemyFigure(string enemyfigure)
        {
            var figurebasepath = GetEnemyFigureBasePath(enemyfigure);
            // Unlike the fighter version, both folders are always queued, whether or not the row
            // has an accessory.
            this.assetHolder.AddLoadAsset(Asset.PathUtil.Combine(figurebasepath, Accessories));
            this.assetHolder.AddLoadAsset(Asset.PathUtil.Combine(figurebasepath, PrefabControllers));
        }
        /// <summary>
        /// フィギュアを作る
        /// </summary>
        ///  <param name="figureid">フィギュアID</param>
        public EnemyFigure MakeEnemyFigure(EnemyInfo enemyinfo)
        {

            var figureinfo = DefEnemyFigure.ByEnemyFigureID(enemyinfo.figureID);
            if (figureinfo == null)
            {
                return null;
            }

            // ファイル名から作る
            var figurebasepath = GetEnemyFigureBasePath(enemyinfo.figureID);

            // The prefab name is passed as a separate path part here, while the fighter version
            // appends the category to the folder string.
            var gofigure = assetHolder.Instantiate<GameObject>(Asset.PathUtil.Combine(figurebasepath, PrefabControllers, figureinfo.prefabName));

            // If instantiation fails, the assertion logs the figure ID.
            Log.Assert(gofigure != null,"EnemyLoadFailure figureID:{0}",enemyinfo.figureID);

            var figure = gofigure.GetComponent<EnemyFigure>(true);

            var rac = assetHolder.GetObject<RuntimeAnimatorController>(Asset.PathUtil.Combine(figurebasepath, PrefabControllers, figureinfo.controller));
            figure.animatorPlayer.animator.runtimeAnimatorController = rac;

            // アクセサリー
            var acc = MakeEnemyAccessory(enemyinfo.figureID);
            if (acc != null)
            {
                figure.SetAccessory(acc);
            }

            figure.Initialize(enemyinfo,actionTool);

            return figure;
        }

		/// <summary>
		/// フィギュアの頭を作る
		/// </summary>
		///  <param name="figureid">フィギュアID</param>
		public EnemyHead MakeEnemyHead(string enemy_figure_id)
		{

			// Returns null, with a warning, when the row has no head prefab name. The head prefab
			// sits in the same PrefabControllers folder that AddAssetPathEnemyFigure queues.
			var figureinfo = DefEnemyFigure.ByEnemyFigureID(enemy_figure_id);
			if (figureinfo == null)
			{
				return null;
			}

			if (string.IsNullOrEmpty (figureinfo.headPrefabName)) {
				Log.Warning ("enemy_figure_id:{0} のプレハブが指定されていない", enemy_figure_id);
				return null;
			}
				
			// ファイル名から作る
			var figurebasepath = GetEnemyFigureBasePath(enemy_figure_id);

			var gofigure = assetHolder.Instantiate<GameObject>(Asset.PathUtil.Combine(figurebasepath, PrefabControllers, figureinfo.headPrefabName));
			var head = gofigure.GetComponent<EnemyHead> (true);

			head.Initialize (actionTool);

			return head;
		}

        private Accessory MakeEnemyAccessory(string figure_id)
        {
            // アクセサリーがあるか

            var acces = DefEnemyFigure.ByEnemyFigureID(figure_id).accessory;
            if (string.IsNullOrEmpty(acces))
            {
                return null;
            }
            var figurebasepath = GetEnemyFigureBasePath(figure_id);
            var goacce = assetHolder.Instantiate<GameObject>(Asset.PathUtil.Combine(figurebasepath, Accessories + acces));
            var accessory = goacce.AddComponentIfNotExist<Accessory>();
            return accessory;
        }

        /// <summary>
        /// エネミーの基本のパスを取得
        /// </summary>
        ///  <param name="figureid">フィギュアID</param>
        private string GetEnemyFigureBasePath(string figure_id)
        {
            // Enemy paths use the row's directoryName, whereas fighter paths use the category.
            var figureinfo = DefEnemyFigure.ByEnemyFigureID(figure_id);
            return Asset.PathUtil.Combine(
                DefActionSetting.assetPathEnemyFigureDir,
                figureinfo.directoryName);
        }

        /// <summary>
        /// 当たり判定アイテムaddresourcepath
        /// </summary>
        ///  <param name="crash_item_id">当たり判定アイテムID</param>
        private void AddAssetPathCrashItem(string crash_item_id)
        {
            // ファイル名から作る
            var path = GetCrashItemPath(crash_item_id);
            this.assetHolder.AddLoadAsset(path);
        }
        /// <summary>
        /// 当たり判定アイテム
        /// </summary>
        ///  <param name="crash_item_id">当たり判定アイテムID</param>
        public CrashItem MakeCrashItem(string crash_item_id)
        {
            // ファイル名から作る
            var path = GetCrashItemPath(crash_item_id);

            // There is no ID check here; the crash item row must exist for GetCrashItemPath.
            var gofigure = assetHolder.Instantiate<GameObject>(path);
            var crashitem = gofigure.GetComponent<CrashItem>(true);

			crashitem.Initialize (this.actionTool);

            return crashitem;
        }
        /// <summary>
        /// プレハブパス
        /// </summary>
        /// <param name="crash_item_id"></param>
        private string GetCrashItemPath(string crash_item_id)
        {
            var preexfixname = DefCrashItem.ByCrashItemID(crash_item_id).prefabName;
            // The prefab name is used as both the folder and the file name. For example,
            // prefabName "Box" gives "Box/Box" under the crash item directory.
            return Asset.PathUtil.Combine(DefActionSetting.assetPathCrashItemDir, preexfixname + "/" + preexfixname);
        }


		//
		// バレット
		//

		private void AddAssetPathBullet(string bulletid)
		{
			// ファイル名から作る
			var path = GetBulletItemPath(bulletid);
			this.assetHolder.AddLoadAsset(path);
		}

		public Bullet MakeBullet(string bulletid)
		{
			// ファイル名から作る
			var path = GetBulletItemPath(bulletid);

			var gofigure = assetHolder.Instantiate<GameObject>(path);
			var bullet = gofigure.GetComponent<Bullet>(true);
			// Gravity scale and reflect effect are copied from the table onto the new instance.
			// Per-ID tuning therefore comes from DefBullet and not from the prefab.
			var bulletrow = DefBullet.ByBulletID (bulletid);
			bullet.gravityScale = bulletrow.gravityScale;
			bullet.reflectEtcEffect = bulletrow.reflectEtcEffect;
			return bullet;
		}

		private string GetBulletItemPath(string bullet_id)
		{
			var prefixname = DefBullet.ByBulletID(bullet_id).prefabName;
			return Asset.PathUtil.Combine(DefActionSetting.assetPathBulletDir, prefixname);
		}


		//
		// ビーム
		//

		private void AddAssetPathBeam(string beamid)
		{
			// ファイル名から作る
			var path = GetBeamItemPath(beamid);
			this.assetHolder.AddLoadAsset(path);
		}

		public Beam MakeBeam(string beamid)
		{
			// ファイル名から作る
			var path = GetBeamItemPath(beamid);

			// Beams get no Initialize call and no table values, only the prefab as loaded.
			var gofigure = assetHolder.Instantiate<GameObject>(path);
			var beam= gofigure.GetComponent<Beam>(true);
			return beam;
		}
		private string GetBeamItemPath(string beam_id)
		{
			var prefixname = DefBeam.ByBeamID(beam_id).prefabName;
			return Asset.PathUtil.Combine(DefActionSetting.assetPathBeamDir, prefixname);
		}




		//
		// 時間延長アイテム
		//
		public ExtendTimeItem MakeExtendTimeItem()
		{
			// This is the same fixed path that ReserveBasicItem queues, so every extend-time item
			// comes from one prefab.
			var path = GetExtendTimeItemPath ();

			var gofigure = assetHolder.Instantiate<GameObject>(path);
			var extendtimeitem = gofigure.GetComponent<ExtendTimeItem>(true);
			extendtimeitem.Initialize (this.actionTool);
			return extendtimeitem;
		}

		private string GetExtendTimeItemPath()
		{
			return Asset.PathUtil.Combine(DefActionSetting.assetPathExtendTimeItemDir, "ExtendTimeItem1/ExtendTimeItem1");
		}

		//
		// ゴールゲート
		//

		public GoalGate MakeGoalGate(GoalGateType type)
		{
			string path = string.Empty;

			// Each gate type maps to its own fixed resource path.
			switch (type) {
			case GoalGateType.Small:
				path = "ActionPart/Prefab/Stage/GoalGate/GoalGate";
				break;
			case GoalGateType.Big:
				path = "ActionPart/Prefab/Stage/GoalGate/GoalGateBig";
				break;
			default:
				Log.Error ("path:{0}", path);
				break;
			}


			// Loaded through Util.ResourceInstantiate rather than the holder, so goal gates need
			// no queueing before LoadStart.
			var gofigure = Util.ResourceInstantiate<GameObject>(path);
			var goalgate = gofigure.GetComponent<GoalGate>(true);

			goalgate.Initialize (this.actionTool);
			return goalgate;
		}

		//
		// 願いカプセル
		//
		public PrayerCapsule MakePrayerCapsule()
		{
			var gofigure = Util.ResourceInstantiate<GameObject>("ActionPart/Prefab/Stage/PrayerCapsule/PrayerCapsule");
			var prayerCapsule = gofigure.GetComponent<PrayerCapsule>(true);

			prayerCapsule.Initialize (this.actionTool);
			return prayerCapsule;
		}

		//
		// ドクロアイテム
		//
		public Skull MakeSkull(string skullid)
		{
			var skullrow = DefSkull.BySkullID (skullid);

			// The row's prefab name is appended to the fixed skull resource folder.
			var gofigure = Util.ResourceInstantiate<GameObject>("ActionPart/Prefab/Stage/Skull/" + skullrow.prefabName);
			var skull = gofigure.GetComponent<Skull>(true);

			skull.Initialize (this.actionTool);
			return skull;
		}

		//
		// 魔法アイテム
		//
		public Magic MakeMagic(string magicid)
		{
			// ファイル名から作る
			var path = GetMagicPrefabPath(magicid);

			var gofigure = assetHolder.Instantiate<GameObject>(path);
			var magic = gofigure.GetComponent<Magic>(true);
			magic.Initialize(this.actionTool);

			return magic;
		}

		public void AddAssetPathMagic(string magicid)
		{
			// ファイル名から作る
			var path = GetMagicPrefabPath(magicid);
			this.assetHolder.AddLoadAsset(path);
		}

		private string GetMagicPrefabPath(string magicid)
		{
			var magicprefabname = DefMagic.ByMagicID(magicid).prefabName;
			// Magic prefabs live in a Magic subfolder of the effect directory, named by the row's
			// prefab name.
			return Prirerex.Asset.PathUtil.Combine(DefActionSetting.assetPathEffectDir, "/Magic/", magicprefabname);
		}
    }

}
