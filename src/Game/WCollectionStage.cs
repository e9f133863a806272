/*
 * Drives a three-screen warrior album: a seven-type overview, a per-type job screen and a
 * sacrifice history list, switched by toggling child objects under "UI Main". WebLoad requests the
 * album list, then calls Initialize and the caller's callback once all requests end. The screen
 * builders read cached WebAPI response data, or fixed sample values when isLocalTest is set. Home
 * and outer return buttons invoke onHome and onReturn for the owning task, while inner return
 * buttons step back one screen. OnDestroy releases image assets and saves the prayer collection.
 */
using System;
using System.Collections.Generic;
using Prirerex;
using WebAPIData;
using WebAPIResponse;
using UnityEngine;

namespace Game
{
public class WCollectionStage : MonoBehaviour{

	public Action onHome;
	public Action onReturn;
	
	private static WCollectionStage _stage;

	/// <summary>
	/// Both are rebuilt each time the sacrifice list is built; _obj_list maps a user warrior id to
	/// its list row.
	/// </summary>
	private List<GameData.WarriorParam> _sort_list;
	private Dictionary<string, GameObject> _obj_list;

	/// <summary>
	/// Set only when Awake finds Root uninitialized. It switches the builders to fixed sample
	/// values, and NextWarriorSacrificeList then skips its network request.
	/// </summary>
	private bool   isLocalTest; //直接シーンからやる場合

	private GridScrollView _warrior_list;

	/// <summary>
	/// When the scene starts on its own, Root is initialized with WCollectionTask and Initialize
	/// runs at once with sample data instead of waiting for WebLoad.
	/// </summary>
	void Awake(){
		if(!Root.isInitialized){
			//デバッグ用にシーンからスタートした時に入る用
			Root.Initialize(typeof(WCollectionTask));
			isLocalTest = true;

			Initialize();
		}
		_stage = this;
	}
	public void WebLoad(Action end)
	{
		WebAPI api = new WebAPI();

		api.AlbumWarriorList(0, 1000);
		// Initialize waits until every queued request ends because it reads
		// WebAPI._AlbumWarriorListData; end is invoked afterwards only if it is non-null.
		api.RequestAllEnd(()=>{ Initialize(); if(end != null)end();});
	}
	void Initialize()
	{
		//戻るボタン
		UIButton bt_home = Util.FindAndGetComponent<UIButton>(gameObject, "wcollection/btn_main/btn_home" );
		UIButton bt_return = Util.FindAndGetComponent<UIButton>(gameObject, "wcollection/btn_main/btn_return" );
		GeneUtil.SetButtonScale( bt_home );
		GeneUtil.SetButtonScale( bt_return );
		GeneUtil.SetButtonSe( bt_home );
		// The return button gets the cancel sound, while the home button keeps the default.
		GeneUtil.SetButtonSe( bt_return, GeneSound.SE.CANCEL );

		// Each click checks the event for null first, so a click with no subscriber does nothing.
		GeneUtil._EventDelegate.Set(bt_home.onClick,()=>{ if(onHome != null)onHome(); });
		GeneUtil._EventDelegate.Set(bt_return.onClick,()=>{ if(onReturn != null)onReturn(); });

		// ワ−リア情報
		int num_sacrifice = 123;
		int[] num_level = new int[]{1,2,3,4,5,6,7};
		if(!isLocalTest){
			HomeInfoData data = WebAPI._HomeInfoData;
			num_sacrifice = data.total_sacrifice_warrior_num;
			num_level[0] = data.warrior_type1_level;
			num_level[1] = data.warrior_type2_level;
			num_level[2] = data.warrior_type3_level;
			num_level[3] = data.warrior_type4_level;
			num_level[4] = data.warrior_type5_level;
			num_level[5] = data.warrior_type6_level;
			num_level[6] = data.warrior_type7_level;
		}

		// 生贄の数
		Util.FindAndGetComponent<UILabel>(gameObject, "scrificecnt/Label_cnt").text = num_sacrifice.ToString();

		// 図鑑情報
		// ワーリア画像＆レベル
		Color col_w = new Color(1.0f, 1.0f, 1.0f);
		Color col_b = new Color(0.5f, 0.5f, 0.5f);
		// This first pass loads each type's image and greys it with col_b; the branch below
		// recolours and rewires the same objects.
		for(int i = 1; i <= 7; i++)
		{
			UITexture tex = Util.FindAndGetComponent<UITexture>(gameObject, "warrior/warrior" + i);

			GameData.WarriorParam param = new GameData.WarriorParam();
			param.master = new MasterWarriorList();
			param.master.warrior_type = i;
			param.param = new WebAPIData.WarriorList();
			param.param.warrior_attribute = 0;
			// Builds a minimal param carrying only type i and attribute 0 to request that type's
			// image.
			GeneAsset.GetWarriorImage(tex, param);

			// 初期化
			Util.FindAndGetComponent<UITexture>(gameObject, "warrior/warrior" + i).color = col_b;

			// レベル
			Util.FindAndGetComponent<UILabel>(gameObject, "level/after/" + i + "/Label").text = num_level[i-1].ToString();
		}

		// 図鑑 クリア かどうか
		Util.Find(gameObject, "complete").SetActive(false);

		if(!isLocalTest){
			// 獲得しているワーリアタイプ
			bool[] list_warrior_type = new bool[7];
			// Marks each owned type, treating warrior_type as 1 to 7; any other value throws
			// IndexOutOfRangeException.
			foreach(WarriorAlbumList album in WebAPI._AlbumWarriorListData.album_list)
			{
				list_warrior_type[album.warrior_type - 1] = true;
			}

			// ワーリア画像
			for(int i = 1; i <= 7; i++)
			{
				Util.FindAndGetComponent<UITexture>(gameObject, "warrior/warrior" + i).color = (list_warrior_type[i - 1])? col_w : col_b;

				// レベル
				Util.FindAndGetComponent<UILabel>(gameObject, "level/after/" + i + "/Label").text = num_level[i-1].ToString();

				// ボタン設定
				UIButton bt_warrior = Util.FindAndGetComponent<UIButton>(gameObject, "warrior/warrior" + i);
				// Only owned types get a click handler, and the others are disabled, so the job
				// screen opens only for owned types.
				if(list_warrior_type[i - 1])
				{
					GeneUtil.SetButtonScale( bt_warrior );
					GeneUtil.SetButtonSe( bt_warrior );
					// Copies i so each lambda keeps its own type number. The for-loop variable is
					// shared by all iterations, so capturing i directly would give every button
					// the value 8.
					int temp = i;
					GeneUtil._EventDelegate.Set(bt_warrior.onClick,()=>{ NextJobCollection(temp); });
				}
				else
				{
					bt_warrior.isEnabled = false;
				}
			}

			// クリアしているか
			bool flag_complete = true;
			for(int i = 0; i < 7; i++)
			{
				if(!list_warrior_type[i])
				{
					flag_complete = false;
					break;
				}
			}
			// On completion, the normal background is swapped for bg_complete.
			if(flag_complete)
			{
				Util.Find(gameObject, "complete").SetActive(true);
				Util.Find(gameObject, "UIMainObject/bg").SetActive(false);
				Util.Find(gameObject, "UIMainObject/bg_complete").SetActive(true);
			}
		}
		else{
			// Local test treats every type as owned, so every job screen can be opened.
			bool[] list_warrior_type = {true ,true ,true ,true ,true ,true ,true };
			// ワーリア画像
			for(int i = 1; i <= 7; i++)
			{
				Util.FindAndGetComponent<UITexture>(gameObject, "warrior/warrior" + i).color = (list_warrior_type[i - 1])? col_w : col_b;

				// レベル
				Util.FindAndGetComponent<UILabel>(gameObject, "level/after/" + i + "/Label").text = num_level[i-1].ToString();

				// ボタン設定
				UIButton bt_warrior = Util.FindAndGetComponent<UIButton>(gameObject, "warrior/warrior" + i);
				if(list_warrior_type[i - 1])
				{
					GeneUtil.SetButtonScale( bt_warrior );
					GeneUtil.SetButtonSe( bt_warrior );
					int temp = i;
					GeneUtil._EventDelegate.Set(bt_warrior.onClick,()=>{ NextJobCollection(temp); });
				}
				else
				{
					bt_warrior.isEnabled = false;
				}
			}
		}
	}

	/// <summary>
	/// 職業図鑑へ遷移.
	/// </summary>
	void NextJobCollection(int warriorType)
	{
		// Screens switch by toggling sibling objects, and the job screen is rebuilt on every
		// entry.
		Util.Find(gameObject, "UI Main/wcollection").SetActive(false);
		Util.Find(gameObject, "UI Main/job").SetActive(true);

		InitJobCollection(warriorType);
	}

	/// <summary>
	/// 図鑑へ戻る.
	/// </summary>
	void BackWCollection()
	{
		Util.Find(gameObject, "UI Main/wcollection").SetActive(true);
		Util.Find(gameObject, "UI Main/job").SetActive(false);
	}

	/// <summary>
	/// In normal play the history screen opens only after the sacrifice request finishes, because
	/// InitWarriorSacrificeList reads its cached response; local test opens it at once.
	/// </summary>
	void NextWarriorSacrificeList(int warriorType)
	{
		if(!isLocalTest){
			WebAPI api = new WebAPI();

			api.AlbumWarriorSacrifice(warriorType, 0, 100);
			api.RequestAllEnd(()=>{
				Util.Find(gameObject, "UI Main/job").SetActive(false);
				Util.Find(gameObject, "UI Main/sacrificehistory").SetActive(true);

				InitWarriorSacrificeList(warriorType);
			});
		}
		else{
			Util.Find(gameObject, "UI Main/job").SetActive(false);
			Util.Find(gameObject, "UI Main/sacrificehistory").SetActive(true);
			
			InitWarriorSacrificeList(warriorType);
		}
	}

	/// <summary>
	/// 職業図鑑へ戻る.
	/// </summary>
	void BackJobCollection(int warriorType)
	{
		// Rebuilding the job screen here also rebinds its buttons for this warriorType.
		Util.Find(gameObject, "UI Main/job").SetActive(true);
		Util.Find(gameObject, "UI Main/sacrificehistory").SetActive(false);

		InitJobCollection(warriorType);
	}

	/// <summary>
	/// Fills the job screen for one type from 1 to 7: description, level, remaining sacrifice
	/// count, owned attribute icons, the type's image, gene icons and labels, and buttons.
	/// Placeholder texts are written first and replaced from server data unless isLocalTest is set.
	/// </summary>
	void InitJobCollection(int warriorType)
	{
		// 職業情報
		UILabel label_jobinfo = Util.FindAndGetComponent<UILabel>(gameObject, "job/info/jobinfo");
		// 説明文
		label_jobinfo.text = "テキスト実装待ち";

		// レベル
		UILabel label_job_level = Util.FindAndGetComponent<UILabel>(gameObject, "job/info/level_cnt");
		label_job_level.text = "78";

		// ゲネミミ＋まだもらってない生贄のワーリアの数
		UILabel label_jobscrificecnt = Util.FindAndGetComponent<UILabel>(gameObject, "job/info/label_cnt");
		label_jobscrificecnt.text = "21";

		// ワーリアパラメータ
		// ワーリアアルバムにワーリアが存在するかのフラグ

		bool flag_album_warrior_exist = true;

		// 属性 5種類の所持フラグ
		bool[] flag_attribute = new bool[5];

		// Hides all seven parameter panels, then shows only the one for warriorType.
		for(int i = 0; i < 7; i++)
		{
			Util.Find(gameObject, "job/info/prm/warrior" + (i + 1)).SetActive(false);
		}
		Util.Find(gameObject, "job/info/prm/warrior" + warriorType).SetActive(true);

		if(!isLocalTest){
			HomeInfoData homeData = WebAPI._HomeInfoData;

			// 職業情報 解説文
			string csv = Util.ResourceLoadString("Character/WarriorDescription.csv");
			List<GroupInformation> list = GeneCSV.ToObject<GroupInformation>(csv);

			// Picks the description row whose group equals the type; if no row matches, Find
			// returns null and reading entry.text throws.
			GroupInformation entry = list.Find((GroupInformation g)=>g.group == warriorType);

			label_jobinfo.text = entry.text;

			// ワーリアレベル
			if(warriorType == 1)
			{
				label_job_level.text = homeData.warrior_type1_level.ToString();
				// Shows the experience still needed, e.g. next 150 minus current 120 gives 30.
				label_jobscrificecnt.text = (homeData.warrior_type1_experience_next - homeData.warrior_type1_experience).ToString();
				// Level 1 with zero experience counts as no warrior of this type, which later
				// disables the sacrifice history button.
				if(homeData.warrior_type1_level == 1 && homeData.warrior_type1_experience == 0){
					flag_album_warrior_exist = false;
				}
			}
			else if(warriorType == 2)
			{
				label_job_level.text = homeData.warrior_type2_level.ToString();
				label_jobscrificecnt.text = (homeData.warrior_type2_experience_next - homeData.warrior_type2_experience).ToString();
				if(homeData.warrior_type2_level == 1 && homeData.warrior_type2_experience == 0){
					flag_album_warrior_exist = false;
				}
			}
			else if(warriorType == 3)
			{
				label_job_level.text = homeData.warrior_type3_level.ToString();
				label_jobscrificecnt.text = (homeData.warrior_type3_experience_next - homeData.warrior_type3_experience).ToString();
				if(homeData.warrior_type3_level == 1 && homeData.warrior_type3_experience == 0){
					flag_album_warrior_exist = false;
				}
			}
			else if(warriorType == 4)
			{
				label_job_level.text = homeData.warrior_type4_level.ToString();
				label_jobscrificecnt.text = (homeData.warrior_type4_experience_next - homeData.warrior_type4_experience).ToString();
				if(homeData.warrior_type4_level == 1 && homeData.warrior_type4_experience == 0){
					flag_album_warrior_exist = false;
				}
			}
			else if(warriorType == 5)
			{
				label_job_level.text = homeData.warrior_type5_level.ToString();
				label_jobscrificecnt.text = (homeData.warrior_type5_experience_next - homeData.warrior_type5_experience).ToString();
				if(homeData.warrior_type5_level == 1 && homeData.warrior_type5_experience == 0){
					flag_album_warrior_exist = false;
				}
			}
			else if(warriorType == 6)
			{
				label_job_level.text = homeData.warrior_type6_level.ToString();
				label_jobscrificecnt.text = (homeData.warrior_type6_experience_next - homeData.warrior_type6_experience).ToString();
				if(homeData.warrior_type6_level == 1 && homeData.warrior_type6_experience == 0){
					flag_album_warrior_exist = false;
				}
			}
			else if(warriorType == 7)
			{
				label_job_level.text = homeData.warrior_type7_level.ToString();
				label_jobscrificecnt.text = (homeData.warrior_type7_experience_next - homeData.warrior_type7_experience).ToString();
				if(homeData.warrior_type7_level == 1 && homeData.warrior_type7_experience == 0){
					flag_album_warrior_exist = false;
				}
			}

			// 属性５種類
			AlbumWarriorListData data = WebAPI._AlbumWarriorListData;

			foreach(WarriorAlbumList album in data.album_list)
			{
				if(album.warrior_type == warriorType)
				{
					// warrior_attribute indexes the array directly, so values outside 0 to 4
					// throw.
					flag_attribute[album.warrior_attribute] = true;
				}
			}
		}

		// 職業スプライト
		UISprite sprite_job = Util.FindAndGetComponent<UISprite>(gameObject, "job/info/job");
		// Builds the sprite name by appending the type number, e.g. home_wcollection_job3.
		sprite_job.spriteName = "home_wcollection_job" + warriorType.ToString();

		// 属性アイコン
		for(int i = 0; i < 5; i++)
		{
			// リソース
			UITexture tex = Util.FindAndGetComponent<UITexture>(gameObject, "job/info/icon/" + i.ToString() + "/charface");
			GeneAsset.GetWarriorIcon(tex, warriorType, i);

			// 持ってたら色つける
			if(flag_attribute[i] == false){
				// Missing attributes are drawn dark grey, and owned ones keep full colour.
				tex.color = new Color(0.17f, 0.17f, 0.17f);
			}else{
				tex.color = new Color(1.0f, 1.0f, 1.0f);
			}
		}

		// ワーリア単体
		for(int i = 1; i <= 7; i++)
		{
			bool flag = (warriorType == i)? true : false;

			Util.Find(gameObject, "job/warrior/warrior" + i).SetActive(flag);

			if(flag)
			{
				UITexture tex = Util.FindAndGetComponent<UITexture>(gameObject, "job/warrior/warrior" + i);

				GameData.WarriorParam param = new GameData.WarriorParam();
				param.master = new MasterWarriorList();
				param.master.warrior_type = i;
				param.param = new WebAPIData.WarriorList();
				param.param.warrior_attribute = 0;
				GeneAsset.GetWarriorImage(tex, param);
			}
		}

		// 遺伝子情報の左右画像
		GameObject obj_left = Util.Find(gameObject, "job/jobgene/gene_left");
		GameObject obj_right = Util.Find(gameObject, "job/jobgene/gene_right");
		UISprite sprite_gene_left = Util.FindAndGetComponent<UISprite>(gameObject, "job/jobgene/gene_left");
		UISprite sprite_gene_right = Util.FindAndGetComponent<UISprite>(gameObject, "job/jobgene/gene_right");

		UILabel label_gene_left = Util.FindAndGetComponent<UILabel>(gameObject, "job/jobgene/label_left");
		UILabel label_gene_right = Util.FindAndGetComponent<UILabel>(gameObject, "job/jobgene/label_right");

		// Each type has four entries, starting with type 1: left sprite, right sprite, left label
		// and right label. Index (warriorType - 1) * 4 selects a row, e.g. type 3 starts at 8;
		// type 7 uses 24 to 27, and a type above 7 would index past the end.
		string[] list_gene_info = {"icon_genel_01", "", "天", "",
									"icon_genel_02", "icon_genel_02", "風", "風",
									"icon_genel_02", "icon_genel_03", "風", "火",
									"icon_genel_03", "icon_genel_03", "火", "火",
									"icon_genel_03", "icon_genel_04", "火", "水",
									"icon_genel_04", "icon_genel_04", "水", "水",
									"icon_genel_02", "icon_genel_04", "風", "水"};

		// Type 1 has a single gene, so the right sprite and label are cleared and the right object
		// ends inactive; its table row is not read.
		if(warriorType == 1)
		{
			obj_right.SetActive(true);
			obj_right.SetActive(false);

			sprite_gene_left.spriteName = "icon_genel_01";
			sprite_gene_right.spriteName = "";

			label_gene_left.text = "天";
			label_gene_right.text = "";
		}
		// For types 2 and up, the right object ends active and both sides come from the table.
		if(warriorType >= 2)
		{
			obj_right.SetActive(true);
			obj_right.SetActive(true);

			sprite_gene_left.spriteName = list_gene_info[(warriorType - 1) * 4];
			sprite_gene_right.spriteName = list_gene_info[(warriorType - 1) * 4 +1];

			label_gene_left.text = list_gene_info[(warriorType - 1) * 4 + 2];
			label_gene_right.text = list_gene_info[(warriorType - 1) * 4 + 3];
		}

		// ワーリア図鑑クリア
		bool complete_warrior_gene = true;
		for(int i = 0; i < 5; i++)
		{
			if(!flag_attribute[i])
			{
				complete_warrior_gene = false;
				break;
			}
		}
		// The badge shows only when all five attribute flags are set. In local test none are set,
		// so it stays hidden.
		Util.Find(gameObject, "job/info/complete").SetActive(complete_warrior_gene);
 

		// ボタン
		UIButton bt_main_home = Util.FindAndGetComponent<UIButton>(gameObject, "job/btn_main/btn_home");
		UIButton bt_main_return = Util.FindAndGetComponent<UIButton>(gameObject, "job/btn_main/btn_return");
		GeneUtil.SetButtonScale( bt_main_home );
		GeneUtil.SetButtonScale( bt_main_return );
		GeneUtil.SetButtonSe( bt_main_home );
		GeneUtil.SetButtonSe( bt_main_return, GeneSound.SE.CANCEL );
		
		GeneUtil._EventDelegate.Set(bt_main_home.onClick,()=>{ if(onHome != null)onHome(); });
		GeneUtil._EventDelegate.Set(bt_main_return.onClick,()=>{ BackWCollection(); });

		// ボタン
		if(!flag_album_warrior_exist)
		{
			Util.FindAndGetComponent<UIButton>(gameObject, "job/btn_sacrificehistory").isEnabled = false;
		}
		else
		{
			UIButton bt_sacrificehistory = Util.FindAndGetComponent<UIButton>(gameObject, "job/btn_sacrificehistory");
			Util.FindAndGetComponent<UIButton>(gameObject, "job/btn_sacrificehistory").isEnabled = true;
			GeneUtil.SetButtonScale( bt_sacrificehistory );
			GeneUtil.SetButtonSe( bt_sacrificehistory );

			// The lambda captures the parameter warriorType, which is fixed for this call.
			GeneUtil._EventDelegate.Set(bt_sacrificehistory.onClick,()=>{ NextWarriorSacrificeList(warriorType); });
		}
	}

	/// <summary>
	/// Fills the history screen for one type: a title with the type's name, the total from the
	/// cached sacrifice response (123 in local test), and either the list or the empty notice.
	/// </summary>
	void InitWarriorSacrificeList(int warriorType)
	{
		int num = 123;
		if(!isLocalTest){
			AlbumWarriorSacrificeData data = WebAPI._AlbumWarriorSacrificeData;
			num = data.total;
		}

		// Indexed by warriorType - 1, so types 1 to 7 map to these seven entries in order.
		string[] name_warrior = new string[]{"剣", "鉈", "槍", "弓", "鎚", "爪", "妖" };

		string str = "これまでに生け贄になった" + name_warrior[warriorType-1] + "の者の数";

		Util.FindAndGetComponent<UILabel>(gameObject, "sacrificehistory/scrificecnt/Label").text = str;
		Util.FindAndGetComponent<UILabel>(gameObject, "sacrificehistory/scrificecnt/Label_cnt").text = num.ToString();

		// A zero total shows the empty notice instead of building the list.
		if(num == 0)
		{
			Util.Find(gameObject, "sacrificehistory/list").SetActive(false);
			Util.Find(gameObject, "sacrificehistory/scrificecnt_0").SetActive(true);
		}
		else
		{
			Util.Find(gameObject, "sacrificehistory/list").SetActive(true);
			Util.Find(gameObject, "sacrificehistory/scrificecnt_0").SetActive(false);
			
			WCollectionSacrificeList();
		}

		// ボタン
		UIButton bt_main_home = Util.FindAndGetComponent<UIButton>(gameObject, "sacrificehistory/btn_main/btn_home");
		UIButton bt_main_return = Util.FindAndGetComponent<UIButton>(gameObject, "sacrificehistory/btn_main/btn_return");
		GeneUtil.SetButtonScale( bt_main_home );
		GeneUtil.SetButtonScale( bt_main_return );
		GeneUtil.SetButtonSe( bt_main_home );
		GeneUtil.SetButtonSe( bt_main_return, GeneSound.SE.CANCEL );
		
		GeneUtil._EventDelegate.Set(bt_main_home.onClick,()=>{ if(onHome != null)onHome(); });
		GeneUtil._EventDelegate.Set(bt_main_return.onClick,()=>{ BackJobCollection(warriorType); });
	}

	void Start()
	{
		// Hands this stage to Root once Unity calls Start on it.
		Root.Get().InvokeSceneLoadEnd(this);
	}
	public void OnStart()
	{
	}

	void OnDestroy()
	{
		//使ったイメージは解放
		GeneAsset.Clear(GeneAsset.HolderType.PRAYER_IMAGE, GeneAsset.HolderType.ALL);
		//コレクション
		PrayerCollection.SaveCollection();	
	}
	void SceneChangeBeforeFlow()
	{
	}
	/// <summary>
	/// Converts the cached sacrifice response into warrior params, reading the first data.count
	/// entries of sacrifice_list.
	/// </summary>
	private List<GameData.WarriorParam> MakeSacrificeWarriorParamList()
	{
		List<GameData.WarriorParam> retList = new List<GameData.WarriorParam>();

		WebAPIResponse.AlbumWarriorSacrificeData data = WebAPI._AlbumWarriorSacrificeData;

		for( int i = 0; i < data.count; i++ )
		{
			GameData.WarriorParam param = new GameData.WarriorParam();
			
			param.master = new MasterWarriorList();
			param.master.warrior_type = data.sacrifice_list[i].warrior_type;
			param.param = new WarriorList();
			param.param.warrior_attribute = data.sacrifice_list[i].warrior_attribute;
			param.param.warrior_name = data.sacrifice_list[i].warrior_name;
			param.param.user_warriors_id = data.sacrifice_list[i].user_warriors_id;
			// Carries the death datetime in warrior_explanation, which InitWarriorItem later reads
			// as a date string.
			param.master.warrior_explanation = data.sacrifice_list[i].warrior_died_datetime;

			retList.Add( param );
		}
		
		return retList;
	}

	private class GroupInformation
	{
		public int group;
		public string text;
	}

	void WCollectionSacrificeList()
	{
		InitWarriorList();
	}
	
	//生贄ワーリアリスト
	void InitWarriorList()
	{		
		// The list is rebuilt from the cached response each time, and the scroll view is cleared
		// before rows are cloned.
		_sort_list = MakeSacrificeWarriorParamList();
		_obj_list = new Dictionary<string, GameObject>();
		
		GameObject sacrificehistory = Util.Find( gameObject, "UI Root/UI Main/sacrificehistory/list" );
		
		GameObject scroll = Util.Find(sacrificehistory, "warrior_list");
		GameObject grid = Util.Find(scroll, "grid");
		
		GridScrollView scrollview = Util.AddComponentIfNotExist<GridScrollView>(scroll);
		scrollview.Clear();
		int i = 1;
		foreach(GameData.WarriorParam data in _sort_list)
		{
			GameObject warrior = scrollview.CloneSourceItem();
			InitWarriorItem(warrior, data);
			// ソートの都合上外から名前を変更する
			warrior.name = string.Format("warrior_w_{0:D04}", i++);
			scrollview.AddItem(warrior);
			
			// Dictionary.Add throws ArgumentException if two entries share a user warrior id.
			_obj_list.Add(data.param.user_warriors_id, warrior);
		}
		scrollview.Reposition();
	}

	
	void InitWarriorItem(GameObject item, GameData.WarriorParam data)
	{
		GameObject parent = Util.Find(item, "char");
		GameObject char_image = Util.Find( parent, "image_s" );
		
		// Rows with no data or with type 0 keep the cloned template's look and get no click
		// handler.
		if(data == null)return;
		if(data.master.warrior_type == 0)return;
		UITexture texture = Util.FindAndGetComponent<UITexture>( char_image, "warrior" );
		
		GeneAsset.GetWarriorImage(texture, data);
		
		// パラメータ・名前
		Util.FindAndGetComponent<UILabel>(parent, "param/Label_name").text = data.param.warrior_name;
		
		// 死亡日時
		string date = data.master.warrior_explanation;
		// Takes characters 2-3, 5-6 and 8-9, which give the two-digit year, month and day in a
		// yyyy-MM-dd string. A string shorter than 10 characters throws
		// ArgumentOutOfRangeException.
		date = string.Format("{0}/{1}/{2}没", date.Substring(2,2),date.Substring(5,2),date.Substring(8,2));
		Util.FindAndGetComponent<UILabel>(parent, "param/Label_time").text = date;
		
		// パラメータ・名前
		UIButton ib = Util.FindAndGetComponent<UIButton>(parent, "image_s");
		
		GeneUtil.SetButtonScale( ib );
		GeneUtil.SetButtonSe( ib );

		// Each tap creates a new detail dialog for this row's data under the effect layer's
		// DialogParent.
		GeneUtil._EventDelegate.Set(ib.onClick, ()=>{
			// ダイアログ格納対象
			DialogParent dialogParent = Util.FindAndGetComponent<DialogParent>(gameObject, "UI Effect/UIEffectObject/DialogParent");
			
			WarriorDetailSet ws = WarriorDetailSet.create();
			ws.SetParam( data );
			ws.Show( dialogParent );
		});
	}
}
}
