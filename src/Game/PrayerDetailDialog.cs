/*
 * Shows the detail dialog for one prayer. It fetches fresh prayer data from the server, then fills
 * the character art, gene icons, rarity, experience, life seeds, lock state and skill panels, and
 * wires the buttons that act on that prayer. Awake finds the dialog root and hides it. SetParam
 * starts coWait, which waits for the PrayerInfo request, replaces _param with the updated data,
 * and only then runs InitPrayer and shows the dialog. Later actions (favorite, lock toggle,
 * tiredness recovery) each send their own WebAPI request and, in the completion callback, update
 * _param and redraw all or part of the dialog.
 */
using Prirerex;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game {

	public class PrayerDetailDialog : MonoBehaviour
	{

		/// <summary>
		/// Called before the fade to the home task is requested; it cannot stop that transition.
		/// </summary>
		public System.Action onHome;
		/// <summary>
		/// Called before the dialog stops voices and closes.
		/// </summary>
		public System.Action onReturn;
		/// <summary>
		/// Called after a lock toggle has succeeded and InitPrayer has redrawn the dialog.
		/// </summary>
		public System.Action onUpdata;

		/// <summary>
		/// Root of the visible content. It stays hidden from Initialize until coWait has fresh
		/// data, so no half-filled panel is shown.
		/// </summary>
		GameObject dialog;
		GameObject _party;
		GameObject _lock;

		/// <summary>
		/// Current prayer data, which all drawing reads from. coWait and RecoverTired replace it
		/// with server data, and Protect overwrites its is_lock field.
		/// </summary>
		GameData.PrayerParam _param;

		void Awake()
		{
			Initialize();
		}

		void Initialize()
		{
			// Hidden here and shown only at the end of coWait.
			dialog = Prirerex.Util.Find( gameObject, "dialog" , true);
			dialog.SetActive( false );
			GameObject title = Prirerex.Util.Find( gameObject, "dialog/title", true );

			UIButton btn_home = Prirerex.Util.FindAndGetComponent<UIButton>( title, "btn_home" , true  );
			UIButton btn_return = Prirerex.Util.FindAndGetComponent<UIButton>( title, "btn_return", true );
			GameObject deco = Prirerex.Util.Find(gameObject, "deco", true);

			GeneUtil.SetButtonScale( btn_home );
			GeneUtil.SetButtonScale( btn_return );
			GeneUtil.SetButtonSe(btn_home);
			GeneUtil.SetButtonSe(btn_return, GeneSound.SE.CANCEL);

			GeneUtil._EventDelegate.Set(
				btn_home.onClick,
				delegate () {
					if( onHome != null )
						onHome();
					// The home button hands control to the fade task, which switches the current
					// task to HomeTask; the dialog itself is not closed here.
					TaskRootNode root_node = Root.Get().taskRootNode;
					root_node.GetChild<FadeTask>( true ).SetCurrentTo( root_node.GetChild<HomeTask>( true ) );
				}
			);

			GeneUtil._EventDelegate.Set(
				btn_return.onClick,
				delegate () {
					if( onReturn != null )
						onReturn();
					// OnDestroy is called directly so voices stop and prayer voice assets are
					// cleared at once, before Close hides and destroys the object.
					this.OnDestroy();
					Close();
				}
			);
		}

		/// <summary>
		/// Entry point after the dialog is created. Only user_prayers_id of the given param is
		/// used; the rest is replaced by the server response before anything is drawn.
		/// </summary>
		public void SetParam( GameData.PrayerParam param )
		{
			_param = param;
			StartCoroutine( coWait() );
		}

		IEnumerator coWait()
		{
			// Set to false by the request callback; the loop below polls it once per frame.
			bool wait = true;
			WebAPI api = new WebAPI();
			api.PrayerInfo( _param.param.user_prayers_id );
			api.RequestAllEnd(
				delegate(){
				// The param returned by GameData after the update becomes the source for all
				// drawing.
				_param = GameData.UpdatePrayerPamam( _param.param.user_prayers_id, WebAPI._PrayerInfoData );
				wait = false;
			}
			);

			// If the request never completes, the dialog stays hidden and InitPrayer never runs.
			while( wait )
				yield return 0;

			InitPrayer();
			dialog.SetActive( true );
		}
		/// <summary>
		/// Fills every part of the dialog from _param and registers the button handlers. It runs
		/// after the first load and again after every lock toggle, so all lookups and handler
		/// registrations repeat on each call.
		/// </summary>
		void InitPrayer()
		{
			UISprite bg = Prirerex.Util.FindAndGetComponent<UISprite>(dialog, "UIMainObject/charbg", true );
			UITexture prayer = Prirerex.Util.FindAndGetComponent<UITexture>(dialog, "prayer/char", true );

			// Background per prayer group, e.g. group 2 gives sprite prayer_detail_bg2; the nation
			// caption below follows the same pattern.
			bg.spriteName = "prayer_detail_bg" + _param.master.prayer_group;
				
			GeneAsset.GetPrayerImage(prayer, _param );

			//導き文字
			GameObject uru = Prirerex.Util.Find( dialog, "gene/uru", true);
			UISprite uru1_1 = Prirerex.Util.FindAndGetComponent<UISprite>( uru, "uru1-1", true);
			UISprite uru1_2 = Prirerex.Util.FindAndGetComponent<UISprite>( uru, "uru1-2", true);
			UISprite uru2_1 = Prirerex.Util.FindAndGetComponent<UISprite>( uru, "uru2-1", true);
			UISprite uru2_2 = Prirerex.Util.FindAndGetComponent<UISprite>( uru, "uru2-2", true);
			UISprite uru3_1 = Prirerex.Util.FindAndGetComponent<UISprite>( uru, "uru3-1", true);
			UISprite uru3_2 = Prirerex.Util.FindAndGetComponent<UISprite>( uru, "uru3-2", true);

			UISprite nation = Prirerex.Util.FindAndGetComponent<UISprite>(uru, "caption_nation", true);

			WebAPIData.PrayerList prayer_list = _param.param;

			// Six gene values feed the six gene sprites: two slot genes, two mutation genes and
			// two group genes.
			int u1 = prayer_list.prayer_slot1;
			int u2 =  prayer_list.prayer_slot2;
			int u3 =  prayer_list.prayer_mutation1;
			int u4 =  prayer_list.prayer_mutation2;
			int u5 =  prayer_list.prayer_groupgene1;
			int u6 =  prayer_list.prayer_groupgene2;

			// The two slot genes use the SetUru path that always shows the sprite; the other four
			// are hidden when their value is 0 or less.
			SetUru( uru1_1, u1, true );
			SetUru( uru1_2, u2, true );
			SetUru( uru2_1, u3 );
			SetUru( uru2_2, u4 );
			SetUru( uru3_1, u5 );
			SetUru( uru3_2, u6 );
			nation.spriteName = "genecaption_nation" + _param.master.prayer_group;


			UISprite fatigueLv = Prirerex.Util.FindAndGetComponent<UISprite>(dialog, "fatigueLv", true);
			UILabel label_name = Prirerex.Util.FindAndGetComponent<UILabel>(dialog, "label_name", true);
			UILabel label_level = Prirerex.Util.FindAndGetComponent<UILabel>(dialog, "label_level", true);

			//状態レベルスプライト
			//スプライトを表示にも反映したい
			fatigueLv.spriteName = "icon_fatiguelv" + prayer_list.prayer_tiredness_level;

			// 表示もタップするとお手入れダイアログを出す
			BoxCollider collider = GeneUtil.AddCollider(fatigueLv.gameObject);
			// The tiredness icon gets a collider and a button, so tapping it opens the recovery
			// item dialog through RecoverTired.
			UIButton fatigueBtn = Prirerex.Util.AddComponentIfNotExist<UIButton>(collider.gameObject);
			GeneUtil.SetButtonScale(fatigueBtn);
			GeneUtil.SetButtonSe(fatigueBtn);
			GeneUtil._EventDelegate.Set( fatigueBtn.onClick , delegate(){
				RecoverTired();
			}); 


			UIButton btn_favorite = Prirerex.Util.FindAndGetComponent<UIButton>( dialog, "btn_favorite", true );
			GeneUtil.SetButtonScale( btn_favorite );
			GeneUtil.SetButtonSe(btn_favorite);
			GeneUtil._EventDelegate.Set(
				btn_favorite.onClick,
				delegate () {
					OnFavorite();
				}
			);
			string first_id = GameData.GetFirstPrayerID();
			// A prayer that is already the first (favorite) prayer cannot be set again, so its
			// button is disabled and grayed.
			btn_favorite.isEnabled = prayer_list.user_prayers_id != first_id;
			btn_favorite.defaultColor = btn_favorite.isEnabled ? UnityEngine.Color.white :UnityEngine.Color.gray;
			btn_favorite.UpdateColor( true );

			GameObject title = Prirerex.Util.Find( gameObject, "dialog/title", true );
			UIButton btn_collection = Prirerex.Util.FindAndGetComponent<UIButton>( title, "btn_collection" , true  );
			GeneUtil.SetButtonScale( btn_collection );
			GeneUtil.SetButtonSe( btn_collection );
			GeneUtil._EventDelegate.Set(
				btn_collection.onClick,
				delegate () {
					OnCollection();
				}
			);




			label_name.text = string.Format("{0}",_param.master.prayer_name);
			label_level.text = string.Format("{0}",_param.param.prayer_level);

			GameObject rarity = Prirerex.Util.Find( dialog, "param/rarity", true);
			GameObject rC = Prirerex.Util.Find(rarity.gameObject, "dot_common", true);
			GameObject rR = Prirerex.Util.Find(rarity.gameObject, "dot_rare", true);
			GameObject rSR = Prirerex.Util.Find(rarity.gameObject, "dot_srare", true);		
			GameObject rSSR = Prirerex.Util.Find(rarity.gameObject, "dot_ssrare", true);
			// One dot per rarity step: rarity 1 shows only the common dot, rarity 4 shows all
			// four, and 0 shows none.
			rC.SetActive( _param.master.prayer_rarity > 0 );
			rR.SetActive( _param.master.prayer_rarity > 1 );
			rSR.SetActive( _param.master.prayer_rarity > 2 );
			rSSR.SetActive( _param.master.prayer_rarity > 3 );
			UILabel lastlv = Prirerex.Util.FindAndGetComponent<UILabel>( dialog, "exp/label_exp", true );
			UISprite nalv = Prirerex.Util.FindAndGetComponent<UISprite>( dialog, "exp/Sprite", true );

			// Remaining experience to the next level, e.g. next 500 and current 320 shows 180.
			// When prayer_experience_next is 0 or less, the label is left empty.
			string exp_str = _param.param.prayer_experience_next > 0 ? ( _param.param.prayer_experience_next - _param.param.prayer_experience ).ToString() : string.Empty;
			lastlv.text = string.Format( "{0}", exp_str );
			nalv.spriteName = string.Format("icon_uru_{0:D02}", _param.master.prayer_groupgene1);

			PrayerDetailIcon prayerview = Prirerex.Util.FindAndAddComponentIfNotExist<PrayerDetailIcon>( dialog, "icon_prayer" );
			prayerview.SetParam( _param );

			//LifeSeed
			int ls_n = _param.param.life_seed.Length;//保有された数量
			int ls_m = _param.param.life_seed_max;   //から穴を含めた数量
			// Seven seed slots. A slot is visible when its index is below life_seed_max and uses
			// the filled sprite when its index is below the length of life_seed. Its effect shows
			// only when that life_seed character is '1'. Example: life_seed "10" with max 4 shows
			// slots 1 to 4, fills slots 1 and 2, puts the effect on slot 1 only, and hides slots 5
			// to 7.
			for (int i = 0; i < 7; i++)
			{
				UISprite ls_sprite = Prirerex.Util.FindAndGetComponent<UISprite>( dialog, string.Format("seed/seed{0:D02}", i+1), true );
				GameObject effect = Prirerex.Util.Find(ls_sprite.gameObject, "effect", true);

				//表示可能数量
				ls_sprite.gameObject.SetActive(i < ls_m);

				//から穴か、欠けてるか
				ls_sprite.spriteName = i < ls_n  ? "chigiri_heart_on2" : "chigiri_heart_off2";

				//エフェクトが必要かどうか
				effect.gameObject.SetActive(i < ls_n && _param.param.life_seed[i] == '1');
				
			}

			//通常保護、解除
			GameObject on = Prirerex.Util.Find( dialog, "protect/on", true );
			GameObject off = Prirerex.Util.Find( dialog, "protect/off", true );

			// The on object is shown while the prayer is locked and the off object while it is
			// unlocked; each gets a tappable icon.
			UIButton on_btn = Prirerex.Util.FindAndAddComponentIfNotExist<UIButton>( on, "icon" );
			UIButton off_btn = Prirerex.Util.FindAndAddComponentIfNotExist<UIButton>( off, "icon" );
			GeneUtil.AddCollider( on_btn.gameObject );
			GeneUtil.AddCollider( off_btn.gameObject );
			GeneUtil.SetButtonScale( on_btn );
			GeneUtil.SetButtonScale( off_btn );
			GeneUtil.SetButtonSe( on_btn );
			GeneUtil.SetButtonSe( off_btn );

			GeneUtil._EventDelegate.Set(
				on_btn.onClick,
				delegate () {
					// Tapping the locked icon requests an unlock, and tapping the unlocked icon
					// requests a lock.
					Protect( false );
				}
			);

			GeneUtil._EventDelegate.Set(
				off_btn.onClick,
				delegate () {
					Protect( true );
				}
			);

			on.SetActive(_param.param.is_lock > 0);
			off.SetActive(_param.param.is_lock == 0);


			//アクティブ・スキルの表示
			GameObject active_skill = Prirerex.Util.Find(dialog, "skill/active", true);
			UILabel active_skill_name = Prirerex.Util.FindAndGetComponent<UILabel>(active_skill, "label_name", true);
			UILabel active_skill_detail = Prirerex.Util.FindAndGetComponent<UILabel>(active_skill, "label_detail", true);
			active_skill_name.text = _param.master.skill_name;
			active_skill_detail.text = _param.master.skill_explanation;
			active_skill.SetActive(true);

			//進化能力の表示
			for (int i = 0; i < 2; i++)
			{
				GameObject passive_skill = Prirerex.Util.Find(dialog, "skill/passive" + (i+1), true);
				passive_skill.SetActive(i == 0 || _param.master.prayer_rarity == 4);	//進化１は必ず。進化２はSSRのみ
				if (i == 1 && _param.master.prayer_rarity < 4) continue;				//レアリティがSSR未満ならはじく
				// The level thresholds for evolution come from the setting for this rarity; the
				// second passive panel reaches this point only for rarity 4.
				GameData.Setting.PrayerLevel setting = GameData.GetSetting().GetPrayerLevel(_param.master.prayer_rarity);
				GameObject passive_on = Prirerex.Util.Find(passive_skill, "passive_on", true);
				GameObject passive_off = Prirerex.Util.Find(passive_skill, "passive_off", true);
				// A passive stage counts as reached when its index is below
				// prayer_evolution_level: level 0 shows both panels locked, level 1 unlocks the
				// first, and level 2 unlocks both.
				passive_on.SetActive(i < _param.param.prayer_evolution_level);
				passive_off.SetActive(i >= _param.param.prayer_evolution_level);
				if (i < _param.param.prayer_evolution_level)
				{
					UILabel passive_name = Prirerex.Util.FindAndGetComponent<UILabel>(passive_on, "label_name", true);
					UILabel passive_detail = Prirerex.Util.FindAndGetComponent<UILabel>(passive_on, "label_detail", true);
					passive_name.text = _param.master.skill_name;
					passive_detail.text = _param.master.skill_explanation;
				}
				else
				{
					UILabel passive_name = Prirerex.Util.FindAndGetComponent<UILabel>(passive_off, "label_name", true);
					GameObject label_condition1 = Prirerex.Util.Find(passive_off, "label_condition1", true);
					GameObject label_condition2 = Prirerex.Util.Find(passive_off, "label_condition2", true);
					UILabel condition_detail1 = Prirerex.Util.FindAndGetComponent<UILabel>(passive_off, "condition_detail1", true);
					UILabel condition_detail2 = Prirerex.Util.FindAndGetComponent<UILabel>(passive_off, "condition_detail2", true);
					GameObject achievement1 = Prirerex.Util.Find(passive_off, "achievement1", true);
					GameObject achievement2 = Prirerex.Util.Find(passive_off, "achievement2", true);
					passive_name.text = _param.master.skill_name;

					//進化条件：レベル
					int need_level = i == 0 ? setting.evolutioin_level_1 : setting.evolutioin_level_2;
					// The level condition is shown for both stages; need_level picks the first or
					// second threshold from the setting.
					condition_detail1.text = string.Format("Lv.{0}になる。", need_level);

					//進化条件：クエスト
					string quest_name = i == 0 ? _param.master.evolution_quest_name1 : _param.master.evolution_quest_name2;
					if (quest_name != string.Empty)
					{
						condition_detail2.text = string.Format("{0}をクリアする。", quest_name);
					}
					// The quest condition and its label are shown only when the stage has a quest
					// name.
					label_condition2.gameObject.SetActive(quest_name != string.Empty);
					condition_detail2.gameObject.SetActive(quest_name != string.Empty);

					// A quest counts as cleared only when it exists, upto_evolution is 1, and the
					// stage is the next one to reach. Because && binds tighter than ||, stage 2
					// also needs prayer_evolution_level to be 1. Example: evolution level 0 with
					// upto_evolution 1 marks stage 1 cleared but not stage 2.
					bool quest_cleared = quest_name != string.Empty && _param.param.upto_evolution == 1 && (i == 0 || i == 1 && _param.param.prayer_evolution_level == 1);
					// The level achievement mark and white text appear once prayer_level reaches
					// need_level; otherwise the text is grayed.
					achievement1.SetActive(need_level <= _param.param.prayer_level);
					achievement2.SetActive(quest_cleared);
					condition_detail1.color = need_level <= _param.param.prayer_level ? UnityEngine.Color.white : UnityEngine.Color.gray;
					condition_detail2.color = quest_cleared ? UnityEngine.Color.white : UnityEngine.Color.gray;
				}
				passive_skill.gameObject.SetActive(true);
			}

		}

		/// <summary>
		/// タイアードレベルの表示
		/// </summary>
		private void SetFatigueLv()
        {
			// Redraws only the tiredness icon; used after a recovery instead of a full InitPrayer.
			UISprite fatigueLv = Prirerex.Util.FindAndGetComponent<UISprite>(dialog, "fatigueLv", true);

			//スプライトを表示にも反映したい
			WebAPIData.PrayerList list = _param.param;
			fatigueLv.spriteName = "icon_fatiguelv" + list.prayer_tiredness_level;
		}


		/// <summary>
		/// Sends the favorite request. On success the prayer becomes the first prayer in GameData,
		/// its voice is loaded and the favorite button is disabled.
		/// </summary>
		void OnFavorite()
		{
			WebAPI api = new WebAPI();
			api.ExecutePrayerFavorite(_param.param.user_prayers_id);

			api.RequestAllEnd(
				delegate (){
					GameData.SetFirstPrayer( _param );
					GeneAsset.FirstPrayerVoiceLoad(delegate () {
					});

					UIButton btn_favorite = Prirerex.Util.FindAndGetComponent<UIButton>( dialog, "btn_favorite", true );
					btn_favorite.isEnabled = false;
				});
		}

		void OnCollection ()
		{
			//図鑑
			PrayerCollection.Item item = PrayerCollection.GetCollectionItem( _param );
			Prirerex.Log.Warning( "xxxxxxxxxxxxxxxxxxxxxxxxxxxxx" );
		}

		//タイアードレベル回復
		void RecoverTired()
        {
			// Opens the item dialog for prayer recovery; nothing is sent until the user picks an
			// item there.
			ItemUseDialog msg_dialog = ItemUseDialog.create();
			msg_dialog.SetType(ItemUseDialog.DialogType.PrayerRecover);
			msg_dialog.Show();

			// Captured before the item dialog opens; the callback uses this id for both requests
			// and for the lookup that follows.
			string id = _param.param.user_prayers_id;
			msg_dialog.onUse = delegate (int item) {

				WebAPI api = new WebAPI();
				// The cure and the info refresh are queued before RequestAllEnd, so the callback
				// runs after both.
				api.ExecutePrayerCuretiredness(id, item);
				api.PrayerInfo(id);

				api.RequestAllEnd(
					delegate () {
						CommonMessageDialog diag = CommonMessageDialog.create();
						diag.SetType(CommonMessageDialog.TextType.PrayerFatgueRecorvery);
						diag.Show();

						// GameData is updated first and _param is then read back from it; unlike
						// coWait, the return value of UpdatePrayerPamam is not used.
						GameData.UpdatePrayerPamam(id, WebAPI._PrayerInfoData);
						_param = GameData.GetPrayerParam(id);

						SetFatigueLv();

					}
				);
			};
		}

		/// <summary>
		/// Sets one gene sprite from its value: the last decimal digit picks the sprite, and values
		/// above 10 turn on the effect child. With kaisyo true the sprite is always shown with the
		/// icon_gene_05_ prefix, e.g. 12 gives icon_gene_05_2 with effect. Otherwise values of 0 or
		/// less hide the sprite; 12 gives icon_gene_02 with effect, and 2 gives icon_gene_02
		/// without.
		/// </summary>
		void SetUru(UISprite spr, int uru, bool kaisyo = false)
		{
			if (kaisyo)
			{
				spr.spriteName = "icon_gene_05_" + uru % 10;
				GameObject eff = Prirerex.Util.Find(spr.gameObject, "effect",true);
				eff.SetActive(uru > 10);
				spr.gameObject.SetActive(true);
			}
			else
			{
				if (uru > 0)
				{
					spr.spriteName = "icon_gene_0" + uru % 10;
					GameObject eff = Prirerex.Util.Find(spr.gameObject, "effect", true);
					eff.SetActive(uru > 10);
				}
				spr.gameObject.SetActive(uru > 0);
			}
		}
		/// <summary>
		/// Sends the lock request with 1 to lock and 0 to unlock. The callback copies is_lock from
		/// the server reply rather than from flag, redraws the whole dialog, then notifies
		/// onUpdata.
		/// </summary>
		void Protect( bool flag )
		{
			WebAPI api = new WebAPI();
			api.ExecutePrayerLock( _param.param.user_prayers_id , flag?1:0);
			api.RequestAllEnd(
				delegate(){
					_param.param.is_lock = WebAPI._ExecutePrayerLockData.is_lock ;
					InitPrayer();
					if( onUpdata != null )
						onUpdata();
				}
			);
		}

		/// <summary>
		/// Without a parent, the dialog goes under UI Effect/UIEffectObject/DialogParent, which is
		/// created with unit scale when missing. The parent used is returned so callers can show
		/// further dialogs under it.
		/// </summary>
		public DialogParent Show( DialogParent dialogParent = null )
		{
			if( dialogParent == null )
			{
				GameObject UIRoot = Prirerex.Util.FindActive( "UI Effect" );
				GameObject UIChildren = Prirerex.Util.Find( UIRoot , "UIEffectObject" );
				GameObject parent = Prirerex.Util.Find( UIChildren , "DialogParent" , false );
				if( parent == null )
				{
					parent = new GameObject( "DialogParent" );
					parent.transform.parent = UIChildren.transform;
					parent.transform.localScale = Vector3.one;
				}
				dialogParent = Prirerex.Util.AddComponentIfNotExist<DialogParent>( parent );            
			}
			// A Dialog component is added on first use and drives the show; Close relies on it
			// being present.
			Prirerex.Util.AddComponentIfNotExist<Dialog>( gameObject ).Show( dialogParent );           
			return dialogParent;
		}

		public void Close()
		{
			gameObject.GetComponent<Dialog>().HideAndDestroy();
		}
		void Start()
		{

		}
		// Update is called once per frame
		void Update()
		{

		}

		/// <summary>
		/// Loads the voice for this prayer's master id and evolution level, and plays it once
		/// loading finishes.
		/// </summary>
		void OnDialogShowAnimationEnd()
		{
			int id = _param.param.master_prayer_id;
			int level = _param.param.prayer_evolution_level;
			GeneAsset.PrayerVoiceLoad(
				id,
				level,
				delegate () {
					GeneAsset.PrayerVoicePlay( id, level, 1030 );
				}
			);
		}
		public void OnStart()
		{

		}

		/// <summary>
		/// Stops every playing voice and releases the prayer voice assets; the return button also
		/// calls this before closing.
		/// </summary>
		void OnDestroy()
		{
			SoundUtil.StopVoiceAll();
			GeneAsset.Clear( GeneAsset.HolderType.PRAYERS_VOICE, GeneAsset.HolderType.ALL );

		}

	}
}
