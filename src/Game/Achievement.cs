/*
 * Fills in the parts of an achievement entry in the UI: it shows the one category group matching a
 * category code, keeps a countdown of the remaining term in a label, and fills up to two reward
 * rows with an icon and a count. SetReward calls SetRewardItem once per slot, and SetRewardItem
 * calls SetRewardIcon, which picks the icon source by item type. Every method is static and acts
 * only on the objects passed in.
 */
using UnityEngine;
using System.Collections.Generic;		//ディクショナリ使用に必要
using System.Collections;				//コルーチン利用に必要
using System;							//Action利用に必要

using Prirerex;

namespace Game
{
	public class Achievement {
		//アチーブデータ
		private class OrdealTitle {
			public int		ordeal_category;
			public string	ordeal_title;
		}
		private static List<OrdealTitle> title_list = null;

		//折りたたみしていないオブジェクトを表示する
		public static void SetCategory( GameObject obj , int category ) {

			GameObject c1 = Util.Find( obj , "Category10Sacrifice", true );
			GameObject c2 = Util.Find( obj , "Category20Sharebed", true );
			GameObject c3 = Util.Find( obj , "Category30Childbearing", true );
			GameObject c4 = Util.Find( obj , "Category40Pyramid", true );
			GameObject c5 = Util.Find( obj , "Category50Prayer", true );
			GameObject c6 = Util.Find( obj , "Category60Party", true );
			GameObject c7 = Util.Find( obj , "Category70Quest", true );
			GameObject c8 = Util.Find( obj , "Category80Item", true );

			// Category codes step by ten, so integer division picks the group: 35 / 10 = 3 shows
			// only Category30, and a code below 10 or of 90 and above hides all eight.
			int cat = category / 10;
			c1.SetActive(cat==1);
			c2.SetActive(cat==2);
			c3.SetActive(cat==3);
			c4.SetActive(cat==4);
			c5.SetActive(cat==5);
			c6.SetActive(cat==6);
			c7.SetActive(cat==7);
			c8.SetActive(cat==8);
		}

		//残り時間をラベルにセットする
		public static void SetTerm( UILabel label , string term , Action end_action = null ) {
			EndTimer timer = Util.AddComponentIfNotExist<EndTimer>(label.gameObject);
			// The callback gets the remaining seconds and rewrites the label each time. At zero or
			// below it shows the expired text, disables the timer component and runs end_action if
			// one was given.
			timer.SetTerm( term, (int sec) => {
				if( sec > 0 ) {
					int min = sec / 60;
					int hour = min / 60;
					// Worked: 90061 seconds gives 1501 minutes and 25 hours, shown as 1 day 1 hour
					// 1 minute. 3700 seconds gives 61 minutes, shown as 1 hour 1 minute. Leftover
					// seconds are dropped, so 59 seconds shows 0 hours 0 minutes.
					if( hour >= 24 ) {	//日単位で表示
						label.text = string.Format("{0}日{1}時間{2}分",hour/24,hour%24,min%60);
					}else {				//時間単位で表示
						label.text = string.Format("{0}時間{1}分",min/60,min%60);
					}
				}else {
					label.text = string.Format("期限切れ");
					timer.enabled = false;
					if( end_action != null ) {
						end_action();
					}
				}
				return;
			}, 60 );
		}

		//アイテムアイコン
		public static void SetRewardIcon( UITexture uiTex , int item_type, int item_id, int item_level ) {
			// Each case returns after setting the texture. An item type with no case leaves the
			// texture as it was.
			switch( item_type ) {
			case (int)GameManager.ItemType.Warrior://armor
				//masterTable::warrior_typeからURLを求める
				WebAPIData.MasterWarriorList mw = GeneDB.MasterWarrior.ByWarriorID(item_id);
				GeneAsset.GetWarriorIcon( uiTex, mw.warrior_type, item_level );
				return;
			case (int)GameManager.ItemType.Prayer://お守り
				GeneAsset.GetPrayerIcon( uiTex, item_id, item_level );
				return;
			case (int)GameManager.ItemType.WarriorUru://ガチャチケット
				// The resource name pads the id to two digits, so id 3 loads icon_uru_03.
				Texture tex = Util.ResourceLoad<Texture>( string.Format("ItemIcon/icon_uru_{0:D02}",item_id ), true );
				uiTex.mainTexture = tex;
				return;
			case 5://ガチャチケット(単発)
				Texture tex2 = GameData.getItemIcon( 5, item_id, null );
				uiTex.mainTexture = tex2;
				return;
			case (int)GameManager.ItemType.MemoryPiece://記憶の欠片？
				// Clearing the texture first keeps the previous icon from showing while the image
				// downloads. The coroutine runs on Root's object and sets the texture when loading
				// ends.
				uiTex.mainTexture = null;
				WebAPIData.MasterMemoryPieceList mmp = GeneDB.MasterMemoryPiece.ByMemoryPieceType(item_id);
				Root.Get().StartCoroutine(GeneUtil.coTextureLoad(mmp.memory_piece_image_url, (Texture2D tex) => {
					uiTex.mainTexture = tex;
				}));
				return;
			case (int)GameManager.ItemType.DokuroGold://黄色骨
				Texture tex3 = Util.ResourceLoad<Texture>( string.Format("ItemIcon/icon_dokuro_gold" ), true );
				uiTex.mainTexture = tex3;
				return;
			}
		}

		//報酬を行にセットする
		public static void SetRewardItem( GameObject Reward , int item_type, int item_id , int item_level, int item_num ) {
			UITexture rwdTex = Util.FindAndGetComponent<UITexture>( Reward, "Icon", true );
			UILabel rwdNum = Util.FindAndGetComponent<UILabel>( Reward, "RewardNum", true );

			// An item type of zero or less means no reward. The icon and count are left untouched
			// and the whole row is hidden.
			if( item_type > 0 ) {
				//アイテムアイコン
				SetRewardIcon( rwdTex, item_type, item_id,item_level  );

				//アイテム数をセット
				rwdNum.text = string.Format( "x{0}" , item_num );
			}
			//報酬が無ければ行ごと非表示に
			Reward.SetActive( item_type > 0 );
		}

		//当該アチーブの報酬をセットする
		public static void SetReward( GameObject obj , WebAPIData.AchievementList achievement ) {

			GameObject Reward1 = Util.Find( obj , "Reward1", true );
			GameObject Reward2 = Util.Find( obj , "Reward2", true );

			// Both slots are always processed, so an achievement with only one reward hides
			// Reward2.
			SetRewardItem( Reward1 , achievement.reward1_item_type , achievement.reward1_item_id , achievement.reward1_item_level , achievement.reward1_item_num );
			SetRewardItem( Reward2 , achievement.reward2_item_type , achievement.reward2_item_id , achievement.reward2_item_level , achievement.reward2_item_num );
		}
	}
}
