/*
 * Drives one result-screen treasure box. SetTreasureInfo fills its icon, prayer and count,
 * StartShowAnimation plays the appear tweens, and StartOpenAnimation runs the open animator. An
 * animator event or SkipOpenAnimation then marks opening as done. The three flags only go from
 * false to true in this class, so each stage runs at most once.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex.Result {
public class TreasureBox : MonoBehaviour {

	// Awake ------------------------------
	void Awake() {
		// Child elements are activated here so that the SetActive calls in SetTreasureInfo alone
		// decide whether they show.
		itemCountNum = Util.FindAndGetComponent<UILabel>( gameObject, "ItemCountNum", true );
		itemCountNum.gameObject.SetActive( true );
		itemInfoIcon = gameObject.GetComponentInChildren<ItemInfoIcon>();
		itemInfoIcon.gameObject.SetActive( true );
		partyPrayerItem = gameObject.GetComponentInChildren<PartyPrayerItem2>();
		partyPrayerItem.gameObject.SetActive( true );

		iconNew = Util.Find( gameObject, "iconNew", true );

		goItem = Util.Find( gameObject, "Item", true );

		tweeners = Util.AddComponentIfNotExist<InvokeTweeners>( goItem );
		animator = Util.FindAndGetComponent<Animator>( goItem, "TreasureBox", true );
		animator.gameObject.SetActive( true );
		animatorEvent = Util.FindAndGetComponent<AnimatorEvent>( goItem, "TreasureBox", true );
		// Any animator event, whatever its string, marks the open animation as ended.
		animatorEvent.onEvent += OnAnimatorEvent;
	}

	// Use this for initialization
	void Start () {
		// The item stays hidden until StartShowAnimation. Unity runs Start after Awake.
		goItem.SetActive( false );
	}

	void OnClick() {
		StartOpenAnimation();
	}

	public void SetTreasureInfo( CharacterDataMaker maker, TreasureInfo info ) {
		// Item and prayer display are independent: each shows only when its info is non-null, so
		// both or neither may appear.
		itemInfoIcon.gameObject.SetActive( info.itemInfo != null );
		if( null != info.itemInfo ) {
			itemInfoIcon.SetIcon( info.itemInfo );
		}

		partyPrayerItem.gameObject.SetActive( info.prayerInfo != null );
		if( null != info.prayerInfo ) {
			partyPrayerItem.UpdatePrayer( maker, info.prayerInfo );
		}

		itemCountNum.text = string.Format( "{0}", info.itemNum );
		iconNew.SetActive( false );
	}

	/// <summary>
	/// 宝箱表示アニメ開始
	/// </summary>
	public void StartShowAnimation() {
		if( showAnimationFlg ) {
			return;
		}
		showAnimationFlg = true;
		goItem.SetActive( true );
		tweeners.PlayFoward( null );
	}

	/// <summary>
	/// 宝箱オープンするアニメ
	/// </summary>
	public void StartOpenAnimation() {
		if( openAnimationFlg ) {
			return;
		}
		FadeSetActive.Get( iconNew ).SetActive( false );
		// Showing first lets a box that was never shown still play its appear tweens. If it was
		// already shown, the show guard makes this a no-op.
		StartShowAnimation();
		openAnimationFlg = true;
		goItem.SetActive( true );
		animator.enabled = true;
	}

	/// <summary>
	/// オープンアニメをスキップ
	/// </summary>
	public void SkipOpenAnimation() {
		// Opens first if needed, then stops the animator and sets the end flag directly. It hides
		// the box parts and turns the Effect object on as the finished state.
		StartOpenAnimation();
		animator.enabled = false;
		endOpenAnimation = true;
		Util.Find( gameObject, "topGroup", true ).SetActive( false );
		Util.Find( gameObject, "bodyGroup", true ).SetActive( false );
		Util.Find( gameObject, "sideLeft", true ).SetActive( false );
		Util.Find( gameObject, "sideRight", true ).SetActive( false );
		Util.Find( gameObject, "itemGroup", true ).SetActive( false );
		Util.Find( gameObject, "Effect", true ).SetActive( true );
	}

	public bool showAnimationFlg { get; private set; }
	public bool endOpenAnimation { get; private set; }
	public bool openAnimationFlg { get; private set; }

	// Animation ------------------------------
	private Animator animator;
	private AnimatorEvent animatorEvent;
	private GameObject goItem;
	private InvokeTweeners tweeners;

	private void OnAnimatorEvent( string str ) {
		endOpenAnimation = true;
	}

	// Element ------------------------------
	private TreasureInfo treasureInfo;
	private GameObject iconNew;
	private ItemInfoIcon itemInfoIcon;
	private PartyPrayerItem2 partyPrayerItem;
	private UILabel itemCountNum;
}}
