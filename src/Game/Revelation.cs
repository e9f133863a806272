/*
 * Static helpers that fill revelation UI from data: one toggles the category child matching a
 * category code, one runs a countdown label, and the others set up to two reward slots from ordeal
 * data. The constructor does nothing.
 */
using UnityEngine;

namespace Game {
public class Revelation
{
	
	public Revelation()
	{
	}
	
	public static void SetCategory(GameObject obj, int category)
	{
		GameObject Category10Sacrifice = Prirerex.Util.Find(obj,"Category10Sacrifice", true);
		GameObject Category20Sharebed = Prirerex.Util.Find(obj,"Category20Sharebed", true);
		GameObject Category30Childbearing = Prirerex.Util.Find(obj,"Category30Childbearing", true);
		GameObject Category40Pyramid = Prirerex.Util.Find(obj,"Category40Pyramid", true);
		GameObject Category50Prayer= Prirerex.Util.Find(obj,"Category50Prayer", true);
		GameObject Category60Party = Prirerex.Util.Find(obj,"Category60Party", true);
		GameObject Category70Quest = Prirerex.Util.Find(obj,"Category70Quest", true);
		GameObject Category80Item = Prirerex.Util.Find(obj,"Category80Item", true);
		// Integer division picks the tens digit. For example, 23 gives 2, so only
		// Category20Sharebed is shown. Values below 10 or of 90 and above hide all eight children.
		int c = category / 10;
		
		Category10Sacrifice.SetActive(c == 1);
		Category20Sharebed.SetActive(c == 2);
		Category30Childbearing.SetActive(c == 3);
		Category40Pyramid.SetActive(c == 4);
		Category50Prayer.SetActive(c == 5);
		Category60Party.SetActive(c == 6);
		Category70Quest.SetActive(c == 7);
		Category80Item.SetActive(c == 8);
		
	}

	/// <summary>
	/// Attaches an EndTimer to the label, which calls back with the remaining seconds. For example,
	/// 93780 gives min 1563 and hour 26, shown as "1日2時間3分", while 5400 gives "1時間30分".
	/// </summary>
	public static void SetTerm(UILabel label, string term,  System.Action end_action=null)
	{
		
		EndTimer endtimer = Prirerex.Util.AddComponentIfNotExist<EndTimer>(label.gameObject);
		endtimer.SetTerm(term, (int sec)=>{
			if( sec > 0 ){
					int min = sec / 60;
					int hour = min / 60;
					
					if(hour >= 24){
						label.text = string.Format("{0}日{1}時間{2}分", hour / 24, hour % 24, min % 60 );
					}else{
						// min / 60 equals hour, so this prints whole hours and leftover minutes.
						label.text = string.Format("{0}時間{1}分", min / 60, min % 60 );
					}
			}else{
				// At zero or fewer seconds the label shows "期限切れ", the timer component is
				// disabled, and end_action runs once from this branch.
				label.text = string.Format("期限切れ");
				endtimer.enabled = false;
				if( end_action != null )
					end_action();
			}
		}, 60);
	}
	
	/// <summary>
	/// Chooses the icon source by item_type. Types not listed leave the texture as it was.
	/// </summary>
	public static void SetRewardIcon(UITexture uiTex, int item_type, int item_id, int item_level)
	{
		switch(item_type){
			case (int)GameManager.ItemType.Warrior:{
				
				WebAPIData.MasterWarriorList master = GeneDB.MasterWarrior.ByWarriorID(item_id);
				GeneAsset.GetWarriorIcon(
					uiTex,
					master.warrior_type,
					item_level
				);
			
			}break;
			case (int)GameManager.ItemType.Prayer:{
			
				GeneAsset.GetPrayerIcon(uiTex,
											   item_id,
											   item_level
				);
			
			}break;
			case (int)GameManager.ItemType.WarriorUru:{
				// D02 pads the id to two digits, so 3 loads "ItemIcon/icon_uru_03".
				Texture tex = Prirerex.Util.ResourceLoad<Texture>(string.Format("ItemIcon/icon_uru_{0:D02}", item_id));
				uiTex.mainTexture = tex;
			}break;
			case (int)GameManager.ItemType.KingDokuro:{
				Texture tex = GameData.getItemIcon((int)GameManager.ItemType.KingDokuro, item_id, null);
				uiTex.mainTexture = tex;
			}break;
			case (int)GameManager.ItemType.MemoryPiece:{
				// Cleared first so a previous icon doesn't stay visible while the download runs;
				// the coroutine runs on Root.
				uiTex.mainTexture = null;
				
				WebAPIData.MasterMemoryPieceList master = GeneDB.MasterMemoryPiece.ByMemoryPieceType(item_id);
				
				Root.Get().StartCoroutine(GeneUtil.coTextureLoad( master.memory_piece_image_url, (Texture2D tex) => {
					uiTex.mainTexture = tex;
				}));
				
			}break;
			case (int)GameManager.ItemType.DokuroGold:{
				Texture tex = Prirerex.Util.ResourceLoad<Texture>(string.Format("ItemIcon/icon_dokuro_gold"));
				uiTex.mainTexture = tex;
			}break;
		}
		
	}
	
	
	/// <summary>
	/// An item_type of 0 or less hides the slot and leaves its icon and count untouched; otherwise
	/// the slot shows the icon and "x{item_num}", for example "x5".
	/// </summary>
	public static void SetRewardItem(GameObject Reward, int item_type, int item_id, int item_level, int item_num)
	{
		UITexture uiTex = Prirerex.Util.FindAndGetComponent<UITexture>(Reward, "Icon", true);
		UILabel   uiLabel   = Prirerex.Util.FindAndGetComponent<UILabel>(Reward, "RewardNum", true);
		if( item_type > 0 ){
			SetRewardIcon(uiTex, item_type, item_id, item_level);
			
			uiLabel.text = string.Format("x{0}", item_num);
		}
		Reward.SetActive( item_type > 0 );
	}
	
	/// <summary>
	/// Fills the Reward1 and Reward2 slots from the ordeal's two reward field sets; an empty slot
	/// is hidden by SetRewardItem.
	/// </summary>
	public static void SetReward(GameObject obj, WebAPIData.OrdealList ordeal)
	{
		GameObject Reward1 = Prirerex.Util.Find(obj,"Reward1", true);
		GameObject Reward2 = Prirerex.Util.Find(obj,"Reward2", true);
	
		SetRewardItem(Reward1, ordeal.reward1_item_type, ordeal.reward1_item_id, ordeal.reward1_item_level, ordeal.reward1_item_num);
		SetRewardItem(Reward2, ordeal.reward2_item_type, ordeal.reward2_item_id, ordeal.reward2_item_level, ordeal.reward2_item_num);
	}
 
}

} //namespace Game
