/*
 * Ties one fighter's logic data to its figure on the stage. StartMain builds the figure, the HUD
 * arrow and the start placement, subscribes to figure, logic and camera events, and starts the
 * voice, rescue and AI helpers. Figure events such as attacks, bullet or magic spawns, goal entry
 * and death become logic requests or new plugs. Logic events about damage, magic and revival are
 * filtered by this plug's FighterInfo and become figure actions. EndMain reverses the
 * subscriptions, stops the helpers, removes the figure from its parent, reports the removal to the
 * logic and drops the figure.
 */
using UnityEngine;
using ValriNex.AI2;

namespace ValriNex
{
  public class FighterPlug : FigurePlug
  {
    private FighterVoiceController fighterVoiceController;
    
    public FighterPlug(FighterInfo fighterinfo)
    {
      this.fighterInfo = fighterinfo;
      this.fighterAI = new ValriNex.AI2.FighterAI();
      this.fighterVoiceController = new FighterVoiceController(this);
      this.fighterRescueController = new FighterRescueController(this);

      // The key object is the FighterInfo, the same object FighterPlugSet uses as its dictionary
      // key.
      SetKeyObject(fighterInfo);
    }

    //
    // プロパティ
    //

    public FighterInfo fighterInfo { get; private set; }

    public FighterPlace fighterPlace { get { return fighterInfo != null ? fighterInfo.place : FighterPlace.None; } }

    /// <summary>
    /// Reads fighterInfo.hp without a null check, so fighterInfo must be set; it is false whenever
    /// the plug is not active.
    /// </summary>
    public override bool isAlive { get { return isActive && fighterInfo.hp > 0; } }

    public FighterFigure fighterFigure { get; private set; }

    public override Figure figure { get { return fighterFigure; } }

    public override FigureInfo figureInfo { get { return fighterInfo; } }

    /// <summary>
    /// FighterBodyのワールド座標(途中から変更)
    /// </summary>
    public Vector2 bodyPosition { get { return this.fighterFigure.bodyPosition; } }
    
    public ValriNex.AI2.FighterAI fighterAI { get; private set; }

    public override FigureAI ai { get { return fighterAI; } }

    public HudArrow hudArrow { get; private set; }

    public FighterRescueController fighterRescueController { get; private set; }

    //
    // Plug から継承される
    //

    protected override void StartMain()
    {
      fighterFigure = Service.serviceAsset.stageItemMaker.MakeFighterFigure(fighterInfo);

      this.hudArrow = HudArrow.MakeFighterArrow();
      this.hudArrow.iconTexture.SetFighterIcon(Service.serviceAsset.characterDataMaker, this.fighterInfo);
      // The arrow shows the place as a one-based number; for example, the place with value 0 shows
      // 1.
      this.hudArrow.SetNumber((int)fighterInfo.place + 1);

      Service.GetCtl<ProgressGaugeCtl>().AddFigureArrow(this, this.hudArrow);

      // 接続
      plugConnection.Connect(fighterFigure);

      //　親子関係
      var startgroup = Context.segment.stageWayGraph.wayGroupStart;
      // The start position depends on how many fighters are not dead-ended and on this fighter's
      // place.
      var startpos = startgroup.GetFighterStartPosition(Logic.status.fighters.GetUnDeadEndCount(), fighterInfo.place);
      Context.segment.fighterParent.SetFighter(fighterFigure, fighterInfo.place, startpos);

      // 引数の伝言を登録
      fighterFigure.onAttackToEnemy += OnAttackToEnemy;
      fighterFigure.onAttackToCrashItem += OnAttackToCrashItem;
      fighterFigure.onDeadEnd += OnFighterDeadEnd;
      fighterFigure.onEnterExitGoal += OnEnterExitGoal;
      fighterFigure.onSpawnBullet += OnSpawnBullet;
      fighterFigure.onSpawnMagic += OnSpawnMagic;
      fighterFigure.onEnterWater += OnEnterWater;

      // プレイヤーのムーブスタート
      fighterFigure.MoveStart();

      // 伝言を登録
      Logic.logicEvent.onMagicStarted += OnLogicMagicStarted;
      Logic.logicEvent.onMagicEnded += OnLogicMagicEnded;
      Logic.logicEvent.onDamage += OnLogicDamage;
      Logic.logicEvent.onSkillFighterRevival += OnSkillFighterRevival;
      Service.GetCtl<CameraCtl>().onChangeTargetFighterPlug += OnChangeTargetFighterPlug;

      fighterVoiceController.Start();
      fighterRescueController.Start();
      fighterAI.Start(this, Context.segment.stageWayGraph);

      fighterFigure.figureUI.MakePassiveSkillBalloon();
      fighterFigure.figureUI.passiveSkillBalloon.AddParam(fighterInfo.fighterParam);
    }

    protected override void EndMain()
    {
      // 伝言を解除
      fighterFigure.onAttackToEnemy -= OnAttackToEnemy;
      fighterFigure.onAttackToCrashItem -= OnAttackToCrashItem;
      fighterFigure.onDeadEnd -= OnFighterDeadEnd;
      fighterFigure.onEnterExitGoal -= OnEnterExitGoal;
      fighterFigure.onSpawnBullet -= OnSpawnBullet;
      fighterFigure.onSpawnMagic -= OnSpawnMagic;
      fighterFigure.onEnterWater -= OnEnterWater;

      // 伝言を解除
      Logic.logicEvent.onMagicStarted -= OnLogicMagicStarted;
      Logic.logicEvent.onMagicEnded -= OnLogicMagicEnded;
      Logic.logicEvent.onDamage -= OnLogicDamage;
      Logic.logicEvent.onSkillFighterRevival -= OnSkillFighterRevival;
      Service.GetCtl<CameraCtl>().onChangeTargetFighterPlug -= OnChangeTargetFighterPlug;
      
      // Cleanup mirrors StartMain: handlers first, then helpers, movement, parent and logic. The
      // figure reference is dropped last because the earlier steps still read fighterFigure.
      fighterVoiceController.Clear();
      fighterRescueController.Clear();
      fighterAI.End();

      // プレイヤーのムーブエンド
      fighterFigure.MoveEnd();

      // 親子関係
      Context.segment.fighterParent.RemoveFighter(fighterInfo.place);

      Logic.request.FighterRemove(fighterInfo);

      fighterFigure = null;
    }

    /// <summary>
    /// The camera event reaches every subscribed fighter plug, and only the plug that became the
    /// target moves its arrow forward.
    /// </summary>
    private void OnChangeTargetFighterPlug(FighterPlug plug)
    {
      // 自身が変更対象になってない
      if (plug != this) return;

      // HudArrow を前に戻す
      this.hudArrow.MoveForward();
    }

    private void OnAttackToEnemy(EnemyFigure enemy)
    {
      var damage = Logic.request.HitFighterAttackToEnemy(fighterInfo, enemy.enemyPlug.enemyInfo);
      if (damage != null)
      {
        // The splash-back effect plays only when this attack left the enemy dead and the fighter
        // has attack info to take the effect from.
        if (this.fighterInfo.attackInfo != null && damage.isAlive == false)
        {
          this.fighterFigure.SplashBackEffect(this.fighterInfo.attackInfo.splashBackEffect);
        }
      }
    }

    private void OnAttackToCrashItem(CrashItem crashitem)
    {
      Logic.request.HitFighterAttackToCrashItem(fighterInfo, crashitem.crashItemPlug.crashItemInfo);
    }

    private void OnFighterDeadEnd()
    {
      Logic.request.FighterDeadEnd(fighterInfo);
    }

    /// <summary>
    /// ゴールゲート出入りした時に反応
    /// </summary>
    /// <param name="flg">false::退場,  true::入場</param>
    private void OnEnterExitGoal(bool flg)
    {
      // ファイターのゴールゲート侵入
      if (flg) Logic.request.FighterEnterGoal(fighterInfo);
    }

    private void OnSpawnBullet(Vector2 p1, Vector2 p2)
    {
      // Each shot creates its own bullet plug, which is registered in the shared bullet set before
      // being started.
      var bulletplug = new FighterBulletPlug(fighterInfo, p1, p2);
      PlugCtl.Get().bulletPlugSet.Add(bulletplug);
      bulletplug.Start();
    }

    private void OnSpawnMagic(Figure target)
    {
      var enemyfigure = (EnemyFigure)target;
      // Magic is launched only at a living enemy, by a living fighter whose magic is not already
      // active, so a fighter with active magic starts no second one here.
      if (enemyfigure == null || enemyfigure.enemyPlug == null) return;

      var enemyinfo = enemyfigure.enemyPlug.enemyInfo;
      if (!enemyinfo.isAlive) return;

      if (!fighterInfo.isAlive) return;

      if (fighterInfo.magicInfo.isActive) return;

      var magicplug = new MagicPlug(fighterInfo, enemyinfo);
      PlugCtl.Get().magicPlugSet.Add(magicplug);
      magicplug.Start();
    }

    /// <summary>
    /// ファイターが水中に入るタイミング
    /// </summary>
    private void OnEnterWater(bool flg)
    {
      Logic.request.FighterEnterWater(fighterInfo, flg);
    }

    private void OnLogicDamage(Damage damage)
    {
      // Damage events are broadcast to every fighter plug, and each plug acts only on damage
      // addressed to its own FighterInfo.
      if (damage.fighterInfo != this.fighterInfo) return;

      if (damage.reason == Damage.Reason.EnemyToFighter)
      {
        // The enemy's figure is looked up through PlugCtl so the hit reaction can use the
        // attacker's figure.
        var figure = PlugCtl.Get().GetEnemyPlug(damage.enemyInfo).enemyFigure;
        var damageParam = new DamageActionInfo();
        damageParam.SetDamageFromFigure(figure, this.fighterFigure, damage);
        this.fighterFigure.Damage(damageParam);
      }
      else if (damage.reason == Damage.Reason.TimeUpToFighter)
      {
        // Time-up damage reaches the figure only when it kills the fighter; non-fatal time-up
        // damage gets no figure reaction here.
        if (!damage.isAlive)
        {
          var damageParam = new DamageActionInfo();
          damageParam.SetDamageFromTimeUp(this.fighterFigure, damage);
          this.fighterFigure.Damage(damageParam);    
        }
      }
      else if (damage.reason == Damage.Reason.BulletToFighter)        
      {
        // The bullet plug is looked up by BulletInfo to get the bullet object that caused the hit.
        var bullet = PlugCtl.Get().GetBulletPlug(damage.bulletInfo).bullet;
        var damageParam = new DamageActionInfo();
        damageParam.SetDamageFromBullet(bullet, this.fighterFigure, damage);
        this.fighterFigure.Damage(damageParam);
      }
      else if (damage.reason == Damage.Reason.BeamToFighter)
      {
        var beam = PlugCtl.Get().GetBeamPlug(damage.beamInfo).beam;
        var damageParam = new DamageActionInfo();
        damageParam.SetDamageFromBeam(beam, this.fighterFigure, damage);
        this.fighterFigure.Damage(damageParam);
      }
      else if (damage.reason == Damage.Reason.CrashItemToFighter)
      {
        var crashItem = PlugCtl.Get().GetCrashItemPlug(damage.crashItemInfo).crashItem;
        var damageParam = new DamageActionInfo();
        damageParam.SetDamageFromCrashItem(crashItem, this.fighterFigure, damage);
        this.fighterFigure.Damage(damageParam);
      }
      else if (damage.reason == Damage.Reason.MarshToFighter)
      {
        // Like time-up damage, marsh damage reaches the figure only when it is fatal.
        if (!damage.isAlive)
        {
          var damageParam = new DamageActionInfo();
          damageParam.SetDamageFromMarsh(this.fighterFigure, damage);
          this.fighterFigure.Damage(damageParam);    
        }
      }
    }

    private void OnLogicMagicStarted(FighterInfo fighter, MagicInfo magic)
    {
      // chantMagic stays true from this fighter's magic start event until its magic end event.
      if (fighter == fighterInfo) this.fighterFigure.chantMagic = true;
    }

    private void OnLogicMagicEnded(FighterInfo fighter, MagicInfo magic)
    {
      if (fighter == fighterInfo) this.fighterFigure.chantMagic = false;
    }

    private void OnSkillFighterRevival(FighterInfo fighter, SkillInfo skill)
    {
      if (fighter == this.fighterInfo)
      {
        // Revival restores the figure and shows the prayer cut-in for the skill's prayer.
        this.fighterFigure.FighterRevival();
        Service.GetCtl<PrayerCutinCtl>().ShowSkillRevival(skill.prayerInfo);
      }
    }
  }
}
