/*
 * Shows a prayer's level cap rising from one value to another. setParam stores the prayer and both
 * levels. Show fills the labels, race marker, rarity ring and images through UpdateView, then
 * wires the OK button, which stops voices, runs onReturn and destroys the dialog. When the scene
 * has not initialized Root, Awake switches to a local test mode that initializes the asset system
 * itself and draws the dialog with sample data.
 */
using UnityEngine;
using Prirerex;
using System;

namespace Game
{

	[RequireComponent(typeof(Dialog))]
	public class LimitbreakPrayerDialog : MonoBehaviour
	{
		Dialog selfDialog;
		DialogParent dialogParent;
		public Action onReturn;

		bool isLocalTest = false;
		ValriNex.VoiceIcon voiceIcon;
		GameData.PrayerParam param;
		int lv_before;
		int lv_after;

		/// <summary>
		/// These defaults stay in place until setParam replaces them; UpdateView sets its own
		/// sample values when no param is given.
		/// </summary>
		int master_prayer_id = 4018;
		int prayer_evolution_level = 2;//0だと無い
		bool USE_WEB_API = false;

		/// <summary>
		/// Call before Show. It copies the master id and evolution level from _param, which must
		/// have master and param set, and requests the prayer's sound asset for them.
		/// </summary>
		public void setParam(GameData.PrayerParam _param, int prev_prayer_level_max, int prayer_level_max){
			param = _param;
			master_prayer_id = param.master.master_prayer_id;
			prayer_evolution_level = param.param.prayer_evolution_level;
			lv_before = prev_prayer_level_max;
			lv_after = prayer_level_max;

			int id = master_prayer_id;
			int evolution = prayer_evolution_level;
			Action<AssetHolder> cb1 = (AssetHolder asset)=>
			{

				var name = string.Format ("/Archive/Prayer/{0:D05}_{1}/Voice/", id, evolution);
				var name2 = name + string.Format("{0:D05}_{1}_1270", id, evolution);

			};
			GeneAsset.GetSound (id, evolution, cb1, GeneAsset.HolderType.PRAYER_SOUND);
		}

		void Awake()
		{
			selfDialog = Util.GetComponent<Dialog>(gameObject);

			// If Root is not initialized, the prefab is running without the game's startup. Awake
			// then initializes Root and AssetResource itself and draws the dialog once the asset
			// bundle table has loaded.
			if( !Root.isInitialized ) {
				isLocalTest = true;
			}

			if( isLocalTest ) {
				Root.Initialize( null );
				AssetResource.Initialize( null , null );
				AssetResource.containerFactory.assetBundleContainerFactory.assetBundleTable.Load((bool flag)=>{
					GeneAsset.Initialize();
					UpdateView();
				});
			}
		}

		/// <summary>
		/// Stops all playing voices first, then runs onReturn before the destroy is requested.
		/// </summary>
		void OnBtnReturn(){

			SoundUtil.StopVoiceAll ();
			if (onReturn != null){
				onReturn();
			}
			selfDialog.HideAndDestroy();
		}

		void OnBtnOk()
		{
			OnBtnReturn();
		}

		bool IsActiveButtonGetAll(){
			return false;
		}


		void UpdateView(){//マスタからデータ取得して表示
			// Without setParam, fills in sample data. The later id and evolution assignments win,
			// giving prayer 1019 at evolution 1, group 6, rarity 4 and levels 60 to 70.
			if (param == null) {
				param = new GameData.PrayerParam ();
				param.master = new WebAPIData.MasterPrayerList ();
				param.master.prayer_group = 6;//地下の祈り人
				param.master.prayer_rarity = 4;//レアリティ(5段階)
				master_prayer_id = 4018;
				prayer_evolution_level = 2;
				master_prayer_id = 1019;
				prayer_evolution_level = 1;

				lv_before = 60;
				lv_after = 70;
			}
			//パラメータ表示
			UILabel Label1 = Util.FindAndGetComponent<UILabel>(this.gameObject, "PrayerMessage/Lv_Before");
			Label1.text = lv_before.ToString ();
			UILabel Label2 = Util.FindAndGetComponent<UILabel>(this.gameObject, "PrayerMessage/Lv_After");
			Label2.text = lv_after.ToString ();

			//種族
			int _pg = param.master.prayer_group;
			// Index 0 is never used. The loop activates only the Race child that matches the
			// group, so a group outside 1 to 6 hides all of them.
			string[] prayer_group_name = {"未定義","Grass1","Forest2","Valley3","Island4","HighMountain5","Cave6"};
			for(int i = 1 ; i <= 6 ; i++ ){
				if( i == _pg ){
					Util.Find(this.gameObject, "Race/"+prayer_group_name[i]).SetActive(true);
				}else{
					Util.Find(this.gameObject, "Race/"+prayer_group_name[i]).SetActive(false);
				}
			}

			//レアリティ
			int _plr = param.master.prayer_rarity;
			string[] prayer_rarity_name = {"未定義","rarity1rarityRing","rarity2rarityRing","rarity3rarityRing","rarity4rarityRing"};
			// Ring names are built from the loop index, and a missing ring object is skipped
			// instead of failing; only the ring matching prayer_rarity stays active.
			for(int i = 1 ; i <= 5 ; i++ ){
				var obj = Util.Find(this.gameObject, string.Format("RarityRing/rarity{0}rarityRing",i), false);
				if (obj != null) {
					if( i == _plr ){
						obj.SetActive(true);
					}else{
						obj.SetActive(false);
					}
				}
			}

			//立ち絵
			GameObject obj_image = Util.Find (this.gameObject, "PrayerImage");
			// Both images receive the same prayer id and evolution level.
			UITexture image = Util.FindAndGetComponent<UITexture>(obj_image, "BeforeImage");
			GeneAsset.GetPrayerImage (image, master_prayer_id,prayer_evolution_level);
			image = Util.FindAndGetComponent<UITexture>(obj_image, "AfterImage");
			GeneAsset.GetPrayerImage (image, master_prayer_id,prayer_evolution_level);
		}


		/// <summary>
		/// dialogparent must not be null, because its layer is read immediately; it is also stored
		/// in dialogParent.
		/// </summary>
		public void Show(DialogParent dialogparent){
			dialogParent = dialogparent;
			Util.SetLayerRecursive (gameObject, dialogparent.gameObject.layer);
			// 親オブジェクトを有効に
			gameObject.SetActive (true);

			UpdateView ();

			UIButton OK_button = Util.FindAndGetComponent<UIButton>(this.gameObject, "Button/OKButton");
			GeneUtil._EventDelegate.Set (OK_button.onClick, OnBtnOk);
			GeneUtil.SetButtonScale(OK_button);
			GeneUtil.SetButtonSe (OK_button, GeneSound.SE.CLICK);

			selfDialog.Show (dialogparent);
		}


		private void OnDialogShowAnimationEnd() {

		}


		/// <summary>
		/// Loads "Dialog/LimitbreakPrayerDialog" from resources; call setParam and then Show on the
		/// result.
		/// </summary>
		static public LimitbreakPrayerDialog create() {
			GameObject obj = Util.ResourceInstantiate<GameObject>("Dialog/LimitbreakPrayerDialog");
			return Util.GetComponent<LimitbreakPrayerDialog> (obj);
		}
	}
}
