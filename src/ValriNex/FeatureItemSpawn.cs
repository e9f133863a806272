/*
 * A Feature of type ItemSpawn. When a collider carrying a StageItemWeakPoint of a FighterFigure
 * item enters its trigger, it passes that figure's non-null FighterPlug to onEnterFighterPlug.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex{
	//アイテムを出現させれる位置
	public class FeatureItemSpawn : Feature {

		//ひとアイテムに供えられた形代に入った時のイベントハンドラ
		public System.Action<FighterPlug> onEnterFighterPlug;

		//レシーバーに触れた時
		void OnTriggerEnter2D(Collider2D col){

			//アイテムに供えられた形代に入ったどうか
			StageItemWeakPoint itemWeak = Util.GetComponent<StageItemWeakPoint>(col.gameObject, false);
			if(itemWeak != null && itemWeak.stageItem.stageItemType == StageItemType.FighterFigure){
				if(onEnterFighterPlug != null){
					FighterPlug plug = ((FighterFigure)itemWeak.stageItem).fighterPlug;
					if(plug != null){
						onEnterFighterPlug(plug);
					}
				}
			}
		}

		public override 	FeatureType GetFeatureType ()
		{
			return 	FeatureType.ItemSpawn;
		}
	}
}
