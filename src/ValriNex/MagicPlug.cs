/*
 * Runs one fighter's magic against an enemy. StartMain subscribes to magic-end events, asks the
 * logic to start the magic, creates the magic item and sends it toward the enemy figure's top
 * receiver. The plug ends itself when the logic reports the end of this fighter's magic. EndMain
 * then tells the logic to end the magic and destroys the item.
 */
using UnityEngine;

namespace ValriNex
{
  /// <summary>
  /// マジックのPlug
  /// </summary>
  public class MagicPlug : Plug
  {
    public MagicPlug(FighterInfo fighter, EnemyInfo enemy)
    {
      Prirerex.Log.Assert(fighter != null);
      Prirerex.Log.Assert(enemy != null);

      this.fighterInfo = fighter;
      this.enemyInfo = enemy;

      // The key object is the fighter's MagicInfo, the same object OnMagicEnded compares against.
      SetKeyObject(this.fighterInfo.magicInfo);
    }
    
    // 追尾モードの対象
    private EnemyInfo targetEnemy;

    private FighterInfo fighterInfo;

    private EnemyInfo enemyInfo;


    /// <summary>
    /// マジック情報
    /// </summary>
    public MagicInfo magicInfo { get { return fighterInfo.magicInfo; } }

    /// <summary>
    /// マジックアイテム
    /// </summary>
    public Magic magicItem { get; private set; }


    protected override void StartMain()
    {
      // アイテム作ったら死ぬまでイベント受け取る
      Logic.logicEvent.onMagicEnded += OnMagicEnded;
      
      // 事前チェック．ロジックの状態を切り替えるので要は全てロジック側が確認する
      Logic.request.StartFighterMagic(fighterInfo, enemyInfo);

      // アイテムを作る
      this.magicItem = Service.serviceAsset.stageItemMaker.MakeMagic(magicInfo.magicID);

      // アイテムの親子関係
      Context.segment.itemParent.AddMagic(this.magicItem, Vector2.zero);

      // Magicが何かを知らせるため接続
      plugConnection.Connect(this.magicItem);

      // Missileに操作を指定
      var enemyfigure = PlugCtl.Get().GetEnemyPlug(enemyInfo).enemyFigure;
      this.magicItem.MoveStart(enemyfigure.featureReceivers.receiverTop.transform);
    }

    /// <summary>
    /// The handler is removed before EndFighterMagic runs, so a magic-end event raised by that
    /// request does not reach OnMagicEnded and call End again.
    /// </summary>
    protected override void EndMain()
    {
      // アイテム作ったら死ぬまでイベント受け取る
      Logic.logicEvent.onMagicEnded -= OnMagicEnded;

      // 終了処理を呼ぶ
      Logic.request.EndFighterMagic(fighterInfo);
      this.magicItem.MoveEnd();

      this.magicItem.gameObject.SetActive(false);
      GameObject.Destroy(this.magicItem.gameObject);
      this.magicItem = null;
    }

    /// <summary>
    /// 上で操作しきってるので, 正式にそこに対応
    /// </summary>
    private void OnMagicEnded(FighterInfo fighterinfo, MagicInfo magicinfo)
    {
      if (magicinfo != this.magicInfo) return;
      Prirerex.Log.Warning();
      End();
    }
  }
}
