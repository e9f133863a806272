/*
 * Places a time-extension item at its group's waypoint while active. On the first fighter touch it
 * plays the touch animation and asks the logic to extend time by the group's extendTime. isTouched
 * makes the item count once per activation, and isAlive turns false after the touch. EndMain
 * undoes StartMain by unsubscribing and destroying the item object.
 */
using UnityEngine;

namespace ValriNex
{
  /// <summary>
  /// タイム加算するアイテムのPlug
  /// </summary>
  public class ExtendTimeItemPlug : StageItemPlug
  {
    //
    // コンストラクタ
    //

    public ExtendTimeItemPlug(WayGroupExtendTimeItem group)
    {
      // The group is read unchecked later: StartMain takes its waypoint and OnFighterTouch takes
      // its extend time.
      Prirerex.Log.Assert(group != null);

      isTouched = false;
      extendTimeItem = null;
      groupExtendTime = group;
      SetKeyObject(new object());
    }

    //
    // メンバ変数
    //

    /// <summary>
    /// アイテム本体
    /// </summary>
    private ExtendTimeItem extendTimeItem;

    /// <summary>
    /// タッチ済みフラグ
    /// </summary>
    private bool isTouched;

    /// <summary>
    /// タイム加算のグループのインプット類のフィギュア
    /// 加算タイムもこの中にある
    /// </summary>
    public WayGroupExtendTimeItem groupExtendTime { get; private set; }

    //
    // プロパティ
    //

    public override StageItem stageItem { get { return extendTimeItem; } }

    public override bool isAlive { get { return isActive && !isTouched; } }

    /// <summary>
    /// ステージ上のウェイポイントを取得
    /// </summary>
    public StageWayPoint stageWayPoint { get { return groupExtendTime.stageWayPoint; } }

    //
    // Plugから呼ばれる
    //

    protected override void StartMain()
    {
      // アイテム作成
      this.extendTimeItem = Service.serviceAsset.stageItemMaker.MakeExtendTimeItem();

      // 親を設定
      Context.segment.itemParent.AddExtendTimeItem(this.extendTimeItem, this.groupExtendTime.stageWayPoint.position);

      // シグナル
      this.extendTimeItem.onFighterTouch += OnFighterTouch;

      // 初期設定
      this.isTouched = false;
    }

    protected override void EndMain()
    {
      this.extendTimeItem.gameObject.SetActive(false);

      // シグナル
      this.extendTimeItem.onFighterTouch -= OnFighterTouch;

      // 削除
      GameObject.Destroy(this.extendTimeItem.gameObject);
      this.extendTimeItem = null;
      this.isTouched = false;
    }

    private void OnFighterTouch(FighterFigure fighter)
    {
      // Ignores touches after End and repeated touches, so each activation grants the extension at
      // most once.
      if (!isActive || isTouched) return;

      isTouched = true;

      extendTimeItem.PlayTouchAnimation();

      Logic.request.ExtendTime(groupExtendTime.extendTime);
    }
  }
}
