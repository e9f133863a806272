/*
 * Shows the player's present box and lets them receive entries one at a time or all at once. Show
 * fetches the present list, then builds one PresentItemView row per entry in a GridScrollView and
 * wires the back and receive-all buttons. A row's button calls OnPresentGet. That method and the
 * receive-all handler each send a batch of requests, then rebuild every row from the refreshed
 * shared WebAPI._PresentListData, update the count label, and fire onGetPresent and a prayer
 * conversation. _obj_list maps each user_present_box_id to its row object, and the receive-all
 * button state and UpdateView both read it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Prirerex;

namespace Game
{

/// <summary>
/// プレゼントボックスダイアログ
/// </summary>
[RequireComponent(typeof(Dialog))]
public class PresentBoxDialog : MonoBehaviour
{

	Dialog selfDialog;

	GridScrollView tableScrollView;
	
	UIButton btn_present_get_all;
	public System.Action onReturn = null;
	public System.Action onGetPresent = null;
	UILabel labelCountItem;
	
	/// <summary>
	/// _present_list is whatever list the rows were last built from. _obj_list keys each row by
	/// user_present_box_id. Dictionary.Add throws ArgumentException if one list holds the same id
	/// twice.
	/// </summary>
	List<WebAPIData.PresentList> _present_list = new List<WebAPIData.PresentList>();
	Dictionary<string, GameObject> _obj_list = new Dictionary<string, GameObject>();
	
    /// <summary>
    /// 初期化
    /// </summary>
	void Awake()
	{
		selfDialog = Util.GetComponent<Dialog>(gameObject);
	}
	
	/// <summary>
	/// Bound to both the black background and the back button. onReturn runs before the dialog
	/// hides and destroys itself, so the callback still sees a live dialog.
	/// </summary>
	void OnBtnReturn()
	{
		if( onReturn != null ){
			onReturn();
		}
		
		selfDialog.HideAndDestroy();
	}
	
	/// <summary>
	/// Receive-all should be enabled only while at least one row's own button is still enabled. An
	/// empty map returns false, so the button is disabled when the box is empty.
	/// </summary>
	bool IsActiveButtonGetAll()
	{
		if( _obj_list.Count == 0 ){
			return false;
		}
		foreach(KeyValuePair<string, GameObject> pair in _obj_list){
			PresentItemView item = pair.Value.GetComponent<PresentItemView>();
			if( !item.IsDimmer() ){
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Destroys every row whose id no longer appears in the shared present list. It then shows the
	/// "LabelPresentZero" label only when _obj_list holds no entries.
	/// </summary>
	void UpdateView()
	{
		foreach(KeyValuePair<string, GameObject> pair in _obj_list){
			bool hit = true;
			foreach( var present in WebAPI._PresentListData.present_list){
				if( present.user_present_box_id == pair.Key){
					hit = false;
					break;
				}
			}
			if( hit ){
				DestroyObject(pair.Value);
			}
		}
		if( _obj_list.Count > 0 ){
			Util.Find(gameObject, "LabelPresentZero", true).SetActive(false);
		}else{
			Util.Find(gameObject, "LabelPresentZero", true).SetActive(true);
		}
	}

	/// <summary>
	/// The dialog is activated and built only inside the RequestAllEnd callback, so nothing appears
	/// until the present-list request completes.
	/// </summary>
	public void Show(DialogParent dialogparent)
	{
		WebAPI req = new WebAPI();
		req.PresentList(0, 1000);
		req.RequestAllEnd(()=>{
		
			gameObject.SetActive(true);
			
			tableScrollView = Util.FindAndAddComponentIfNotExist<GridScrollView>(gameObject , "ScrollView" );
	
			// The black background and the back button both close the dialog; they differ only in
			// the sound effect they play.
			UIButton btn_return_detail = Util.FindAndGetComponent<UIButton>(gameObject, "BlackBG", true);
			GeneUtil._EventDelegate.Set(btn_return_detail.onClick, OnBtnReturn);
			GeneUtil.SetButtonSe(btn_return_detail, GeneSound.SE.CANCEL);
		
			UIButton btn_return = Util.FindAndGetComponent<UIButton>(gameObject, "Button/ButtonBack", true);
			GeneUtil._EventDelegate.Set(btn_return.onClick, OnBtnReturn);
			GeneUtil.SetButtonSe(btn_return, GeneSound.SE.CLICK);
			
			labelCountItem = Util.FindAndGetComponent<UILabel> (gameObject, "countItem/labelItemName", true);
		
			btn_present_get_all = Util.FindAndGetComponent<UIButton>(gameObject, "Button/ButtonAllGet", true);
			// Receive-all handler. The button is disabled first so that repeated taps cannot queue
			// another batch while this one is pending.
			GeneUtil._EventDelegate.Set(btn_present_get_all.onClick, ()=>{
				btn_present_get_all.isEnabled = false;
				// The count is captured before the request so the callback can tell whether
				// anything was received. For example, 5 before and 2 after gives 3 > 0, so the
				// callbacks fire; 5 before and 5 after gives 0, so they don't.
				int prev_count = WebAPI._PresentListData.present_list.Count;
				WebAPI req2 = new WebAPI();
				// Unlike OnPresentGet, which passes 0 and a box id, this request passes 1 and an
				// empty id. User, warrior and prayer lists are refreshed in the same batch.
				req2.PresentGet(1, string.Empty);
				req2.PresentList(0, 1000);
				req2.UserInfo();
				req2.WarriorList(1,0,1000);
				req2.PrayerList(0,0,1000);
				req2.RequestAllEnd(()=>{
						labelCountItem.text = string.Format("{0,3}", WebAPI._PresentListData.present_list.Count );
						// Entries still present after a receive-all are reported by count in a
						// message. The rows are rebuilt only when the player presses OK.
						if(WebAPI._PresentListData.present_list.Count > 0){
							CommonMessageDialog dialog = CommonMessageDialog.create();
							string msg = string.Format("{0}個のプレゼントが受け取れませんでした。", WebAPI._PresentListData.present_list.Count);
							dialog.SetType(CommonMessageDialog.TextType.CommonText, msg);
							dialog.onOK = ()=>{
								tableScrollView.Clear();
								_present_list = WebAPI._PresentListData.present_list;
								_obj_list.Clear();
								foreach( var it in _present_list ){
									GameObject obj = CreatePresentItem(tableScrollView, it);
									tableScrollView.AddItem(obj);
									_obj_list.Add(it.user_present_box_id, obj);
								}
								UpdateView();
								StartCoroutine(adjustScrollView());

								// In this branch the callbacks run only if the list actually
								// shrank.
								if( (prev_count - WebAPI._PresentListData.present_list.Count) > 0 ){
									if( onGetPresent != null ){
										onGetPresent();
									}
									OnGetItem();
								}
							};
							dialog.Show(dialogparent);
						}else{
							// Nothing is left, so the rows are rebuilt from the empty list and the
							// callbacks fire without the count check.
							tableScrollView.Clear();
							_present_list = WebAPI._PresentListData.present_list;
							_obj_list.Clear();
							foreach( var it in _present_list ){
								GameObject obj = CreatePresentItem(tableScrollView, it);
								tableScrollView.AddItem(obj);
								_obj_list.Add(it.user_present_box_id, obj);
							}
							UpdateView();
							StartCoroutine(adjustScrollView());

							if( onGetPresent != null ){
								onGetPresent();
							}
							OnGetItem();
						}
				});

			});
		

			// First build of the rows from the list fetched above.
			tableScrollView.Clear();
			_present_list = WebAPI._PresentListData.present_list;
			_obj_list.Clear();
			foreach( var it in _present_list ){
				GameObject obj = CreatePresentItem(tableScrollView, it);
				tableScrollView.AddItem(obj);
				_obj_list.Add(it.user_present_box_id, obj);
			}
			// Set after the rows exist, because IsActiveButtonGetAll reads their button states.
			btn_present_get_all.isEnabled = IsActiveButtonGetAll();
			
			// "{0,3}" right-aligns the count in three characters: 7 becomes "  7", while 1234
			// stays "1234".
			labelCountItem.text = string.Format ("{0,3}", _present_list.Count);
			
			selfDialog.Show(dialogparent);

			StartCoroutine(adjustScrollView());
		});
	}

	/// <summary>
	/// Runs the same deferred layout pass as Show, so the grid is positioned again after the show
	/// animation.
	/// </summary>
	void OnDialogShowAnimationEnd()
	{
		StartCoroutine(adjustScrollView());
	}
	
	/// <summary>
	/// Waits one frame so the rows added this frame are in place, then repositions the grid and
	/// refreshes the ScrollView's panel.
	/// </summary>
	IEnumerator adjustScrollView()
	{
		yield return null;
		
		tableScrollView.Reposition();
		UIPanel panel = Util.FindAndAddComponentIfNotExist<UIPanel>(gameObject, "ScrollView" );
		panel.Refresh();
		
	}

	/// <summary>
	/// Clones the grid's source item and adds a PresentItemView, whose Awake looks up the row's
	/// child widgets before SetParam uses them. Toggling active off and on makes Unity run
	/// OnDisable/OnEnable on the clone's components. A null param leaves the row blank and
	/// disabled.
	/// </summary>
	GameObject CreatePresentItem(GridScrollView view, WebAPIData.PresentList param=null)
	{
		GameObject prevItem = view.CloneSourceItem();
		PresentItemView item        = prevItem.AddComponent<PresentItemView>();
		item.SetParam(this, param);
		prevItem.gameObject.SetActive(false);
		prevItem.gameObject.SetActive(true);
		return prevItem;
	}

	/// <summary>
	/// Called by a row's button with that row's id. The indexer throws KeyNotFoundException if the
	/// id is not in _obj_list.
	/// </summary>
	public void OnPresentGet(string user_present_box_id)
	{
		PresentItemView item = _obj_list[user_present_box_id].GetComponent<PresentItemView>();
		
		
		WebAPI api = new WebAPI();
		// The receive request is batched with refreshes of the user, warrior, prayer and present
		// lists, so the callback sees the post-receive data.
		api.PresentGet(0, user_present_box_id);
		api.UserInfo();
		api.WarriorList(1,0,1000);
		api.PrayerList(0,0,1000);
		api.PresentList(0, 1000);
		api.RequestAllEnd(()=>{
			// The tapped row is destroyed, and then the whole table is rebuilt from the refreshed
			// list. Receive-all stays disabled here and is re-evaluated only in OnGetItem's
			// conversation callbacks.
			DestroyObject(_obj_list[user_present_box_id]);
			btn_present_get_all.isEnabled = false;
			
			labelCountItem.text = string.Format("{0,3}", WebAPI._PresentListData.present_list.Count );
			
			tableScrollView.Clear();
			_present_list = WebAPI._PresentListData.present_list;
			_obj_list.Clear();
			foreach( var it in _present_list ){
				GameObject obj = CreatePresentItem(tableScrollView, it);
				tableScrollView.AddItem(obj);
				_obj_list.Add(it.user_present_box_id, obj);
			}
			UpdateView();

			StartCoroutine(adjustScrollView());
			
			// On this path onGetPresent fires after every completed request, with no count check.
			if( onGetPresent != null ){
				onGetPresent();
			}
			OnGetItem();
		});
	}
	
	/// <summary>
	/// Reuses a child named "conversation" if one exists, otherwise creates it under this dialog.
	/// It places the conversation's panel one depth above the deepest panel found, so it draws on
	/// top; for example, a maximum depth of 12 gives 13.
	/// </summary>
	void OnGetItem()
	{
		Conversation conversation = Util.FindAndGetComponent<Conversation>(gameObject, "conversation", false);
		if( conversation == null ){
			conversation = Conversation.create();
			conversation.name = "conversation";
			conversation.SetParent(gameObject);
			
			UIPanel panel    = gameObject.GetComponent<UIPanel>();
			UIPanel panel_mes= conversation.GetComponent<UIPanel>();
			int depth = panel.depth;
			// The out parameter always overwrites depth, so the earlier panel.depth value is only
			// an initializer.
			PanelUtil.GetMaxPanelDepth(panel.gameObject, out depth);
			panel_mes.depth = depth+1;
		}

		// Speaks only when a first prayer exists. Both callbacks stop all voices and end by
		// cancelling the conversation and re-evaluating the receive-all button. The second
		// callback first loads the first prayer's voice, plays cue 1170 and waits for it to
		// finish.
		var prayer = GameData.GetFirstPrayerParam();
		if(prayer!=null){
			conversation.Speak(false, false, prayer.param.user_prayers_id, ()=>{
				SoundUtil.StopVoiceAll();

				if( conversation != null ){
					conversation.Cancel(()=>{
						btn_present_get_all.isEnabled = IsActiveButtonGetAll();
					});
				}
			}, ()=>{
				SoundUtil.StopVoiceAll();
				GeneAsset.FirstPrayerVoiceLoad(()=>{
					int cue = GeneAsset.FirstPrayerVoicePlay(1170);
					GeneUtil.WaitSound(cue, ()=>{

						if( conversation != null ){
							conversation.Cancel(()=>{
								btn_present_get_all.isEnabled = IsActiveButtonGetAll();
							});
						}
					});
				});
			},false);
		}
	}

	/// <summary>
	/// Instantiates the dialog prefab from Resources and returns its PresentBoxDialog component.
	/// </summary>
	public static PresentBoxDialog create()
	{
	    GameObject prefObj = Util.ResourceInstantiate<GameObject>("Dialog/PresentBox/PresentBoxDialog");
	    return Util.GetComponent<PresentBoxDialog>(prefObj);
	}

	

}

/// <summary>
/// One row of the present table. Awake caches the child widgets and binds the receive button, which
/// forwards the row's id to the dialog passed in SetParam.
/// </summary>
public class PresentItemView : MonoBehaviour
{
	
	ItemIconImage item_icon;
	
	UILabel item_name;
	UILabel item_comment;
	UILabel item_quantity;
	
	UIButton btn_present_get;
	
	UISprite icon_get;
	UISprite icon_receipt;
	
	WebAPIData.PresentList _param = null;

	/// <summary>
	/// Set only by SetParam with a non-null param. OnPresentGet calls through it, so a row built
	/// from null has no dialog to report to.
	/// </summary>
	PresentBoxDialog stage;

	
	// Use this for initialization
	void Start ()
	{
	}

	void Awake()
	{
		item_icon                   = Util.FindAndGetComponent<ItemIconImage>(gameObject, "DummyIcon", true);
        item_name                   = Util.FindAndGetComponent<UILabel>(gameObject, "labelItemName", true);
		item_quantity               = Util.FindAndGetComponent<UILabel>(gameObject, "labelItemQuantity", true);
        item_comment                = Util.FindAndGetComponent<UILabel>(gameObject, "labelItemInfo", true);

        icon_get                    = Util.FindAndGetComponent<UISprite>(gameObject, "icon_get", true);
		icon_receipt                = Util.FindAndGetComponent<UISprite>(gameObject, "icon_receipt", true);
		
		btn_present_get	            = Util.FindAndGetComponent<UIButton>(gameObject, "ButtonPresentGet", true);
		GeneUtil.SetButtonScale(btn_present_get);
		GeneUtil.SetButtonSe(btn_present_get, GeneSound.SE.CLICK);
		GeneUtil._EventDelegate.Set(btn_present_get.onClick, ()=>{ OnPresentGet(); });
	}

	/// <summary>
	/// A null param blanks the row and disables its button. Otherwise the icon depends on
	/// item_type: prayers use the char_icon child with a PrayerIcon, memory pieces load a texture
	/// from a URL, and every other type uses ItemIconImage. The name comes from the matching master
	/// data.
	/// </summary>
	public void SetParam(PresentBoxDialog parent, WebAPIData.PresentList param)
	{
		if( param == null ){
			item_icon.SetItemIcon(0,0);
			item_name.text = string.Empty;
			item_comment.text = string.Empty;
			item_quantity.text = string.Empty;
			btn_present_get.isEnabled = false;
			icon_get.gameObject.SetActive(false);
			icon_receipt.gameObject.SetActive(false);
			return;
		}else{
			stage = parent;
			
			_param = param;
			if(param.item_type == (int)GameManager.ItemType.Prayer){
				Util.Find(gameObject, "DummyIcon", true).SetActive( false );
				Util.Find(gameObject, "char_icon", true).SetActive( true );
				PrayerIcon icon = Util.FindAndAddComponentIfNotExist<PrayerIcon>(gameObject, "char_icon");
				icon.SetPrayerParam(
					param.item_id,
					param.item_level
				);
				
				
				WebAPIData.MasterPrayerList master = GeneDB.MasterPrayer.ByPrayerID(param.item_id);
				item_name.text = master.prayer_name;
			}else{
				Util.Find(gameObject, "DummyIcon", true).SetActive( true );
				Util.Find(gameObject, "char_icon", true).SetActive( false );
				if(param.item_type == (int)GameManager.ItemType.MemoryPiece){
					WebAPIData.MasterMemoryPieceList master = GeneDB.MasterMemoryPiece.ByMemoryPieceType(param.item_id);
					// The coroutine runs on the owning dialog, and the loaded texture is assigned
					// to DummyIcon's UITexture whenever the download finishes.
					stage.StartCoroutine(GeneUtil.coTextureLoad( master.memory_piece_image_url, (Texture2D tex) => {
						
						UITexture uiTex = Util.FindAndGetComponent<UITexture>(gameObject, "DummyIcon", true);
						uiTex.mainTexture = tex;
					}));
					
					item_name.text = master.memory_piece_name;
				}else{
					item_icon.SetItemIcon( param.item_type, param.item_id);
					
					item_name.text = GameData.getItemName( param.item_type, param.item_id);
				}
			}

         
        	item_comment.text = param.present_title;
			// For example, item_num 3 shows "×3".
			item_quantity.text = string.Format("×{0}", param.item_num);
			// The receipt icon starts hidden; SetDimmer is what shows it.
			icon_receipt.gameObject.SetActive(false);
		}
	}
	
	public WebAPIData.PresentList GetParam()
	{
		return _param;
	}
	
	void OnPresentGet()
	{
		stage.OnPresentGet(_param.user_present_box_id);
	}
	
	/// <summary>
	/// A row counts as dimmed whenever its receive button is disabled; IsActiveButtonGetAll relies
	/// on this.
	/// </summary>
	public bool IsDimmer()
	{
		return !btn_present_get.isEnabled;
	}
	
	/// <summary>
	/// Puts the row in the received state: button disabled, get icon hidden, receipt icon shown.
	/// </summary>
	public void SetDimmer()
	{
		btn_present_get.isEnabled = false;
		icon_get.gameObject.SetActive(false);
		icon_receipt.gameObject.SetActive(true);
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	void OnDestroy()
	{
	}
}


}
