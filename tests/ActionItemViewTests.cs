// The quest battle: the prefab views of its HUD parts and stage items, each made through its own class as the
// action part makes it (StageItemMaker over the shipped tables with the battle core started, or the class's Make), then
// taken through its first step, with nothing logged as an error.
using System.Linq;
using UnityEngine;
using ValriNex;
using Xunit;

public class ActionItemViewTests : GameTest
{
	readonly ActionTool tool = new ActionTool();
	readonly StageItemMaker maker;
	readonly PartyInfo party;

	public ActionItemViewTests()
	{
		BattleTests.LoadTables();
		ActionData data = new ActionData();
		this.party = data.MakePartyInfo("PARTY1");
		Logic.Ready(data.MakeStageInfo("STAGE1"), this.party, 1, 1.0f, new UruSkullScore(), null, null);
		Logic.Start();
		Logic.request.StartRemainTimeCountDown();
		this.maker = new StageItemMaker(this.tool);
	}

	public override void Dispose()
	{
		this.maker.Clear();
		this.tool.Clear();
		Logic.Clear();
		ActionTableUtil.Clear();
		Prirerex.AssetResource.Clear();
		base.Dispose();
	}

	// The figures of the party and of the spawned enemy and the time item, loaded and made as ServiceAsset, FighterPlug,
	// EnemyPlug and ExtendTimeItemPlug do, with the HUD parts the plugs put on them.
	[Fact]
	public void FiguresAndTheTimeItemAreMadeFromTheShippedTables()
	{
		EnemyInfo enemy = Logic.status.enemies.Single().Value;
		bool loaded = false;
		this.maker.AddLoadFighterFromParty(this.party);
		this.maker.AddLoadEnemy(enemy);
		this.tool.characterDataMaker.ReservePartyData(this.party);
		this.maker.LoadStart(() => this.tool.StartLoad(() => loaded = true));
		Assert.True(RunUntil(() => loaded, 300), "the figures did not load");

		foreach (FighterInfo info in Logic.status.fighters.fighterInfoList)
		{
			FighterFigure fighter = this.maker.MakeFighterFigure(info);
			HudArrow arrow = HudArrow.MakeFighterArrow();
			arrow.iconTexture.SetFighterIcon(this.tool.characterDataMaker, info);
			arrow.SetNumber((int)info.place + 1);
			HudArrow clicked = null;
			arrow.onClick += a => clicked = a;
			arrow.GetComponent<BoxCollider>().gameObject.SendMessage("OnClick");
			Assert.Same(arrow, clicked);
			fighter.MoveStart();
			fighter.figureUI.MakePassiveSkillBalloon();
			fighter.figureUI.passiveSkillBalloon.AddParam(info.fighterParam);
			fighter.SetFacing(Facing.L);
			Assert.Equal(-1f, fighter.figureUI.transform.Find("Scale").localScale.x);
		}

		EnemyFigure enemyFigure = this.maker.MakeEnemyFigure(enemy);
		enemyFigure.MoveStart();
		enemyFigure.figureUI.MakeHPGauge();
		enemyFigure.figureUI.hpGauge.SetMaxHP(enemy.maxHP);
		enemyFigure.figureUI.hpGauge.SetHP(enemy.hp, false);
		Assert.Equal(enemy.hp.ToString(), enemyFigure.figureUI.hpGauge.gameObject.GetComponentInChildren<UILabel>(true).text);
		HudArrow.MakeEnemyArrow();
		ExtendTimeItem item = this.maker.MakeExtendTimeItem();
		item.PlayTouchAnimation();

		RunUntil(() => false, 30);
		Assert.Equal("", this.errors.ToString());
	}

	// The stage items loaded straight from Resources and the HUD parts made by their own Make, each through the step its
	// plug or controller takes first.
	[Fact]
	public void StageItemsAndHudPartsAreMadeByTheirClasses()
	{
		foreach (GoalGateType type in new[] { GoalGateType.Small, GoalGateType.Big })
		{
			GoalGate gate = this.maker.MakeGoalGate(type);
			gate.Hide();
			gate.Show();
			gate.ArriveEffect();
		}
		this.maker.MakePrayerCapsule().MoveStart();
		foreach (MatterType matter in new[] { MatterType.Fire, MatterType.Sky, MatterType.Water, MatterType.Wind })
		{
			foreach (bool special in new[] { false, true })
			{
				UruBody.MakeUruBody(special, matter).MoveAnimation1(new GameObject().transform);
				UruBody.MakeUruBodyYuba(special, matter).GetAnimation(null);
			}
		}
		bool shown = false;
		TouchCircle.Make().Show(() => shown = true);
		HudArrow.MakeCameraArrow();
		FlyingShip.MakeFlyingShip(ShipType.Normal).AlertAnimation();
		FlyingShip.MakeFlyingShip(ShipType.Flag).WaitAnimation();
		VoiceTextBalloon balloon = VoiceTextBalloon.Make();
		balloon.Show("voice", VoiceTextBalloon.BalloonType.Glad, new GameObject().transform);

		bool counted = false;
		CrashItemUI crash = CrashItemUI.Make(new GameObject("UIParent"));
		crash.Initialize(this.tool);
		crash.StartCountDown(Logic.logicTime, 1f, () => counted = true);
		bool passiveShown = false;
		PassiveSkillBalloon passive = PassiveSkillBalloon.Make();
		passive.AddText("skill", 5);
		passive.Show(() => passiveShown = true);

		Assert.True(RunUntil(() => shown && counted && passiveShown && balloon == null, 300), "a part did not end its step");
		Assert.Equal("", this.errors.ToString());
	}

	// The crash item, bullet, beam and magic the tables name, loaded with every item as AddLoadAllItem queues them, the
	// skull the tower drops and the hit effect of a hit, each made by its maker and taken through the first step its
	// plug takes (SkullTowerPlug, FighterBulletPlug, BeamPlug with its wait effect, MagicPlug, SkullPlug,
	// FigureEffectController.Damage).
	[Fact]
	public void TableItemsAndTheHitEffectAreMadeByTheirMakers()
	{
		this.tool.SetEffectParent(new GameObject("EffectParent").AddComponent<EffectParent>(), null);
		this.tool.effectMaker.ReserveDefaultEffect();
		bool loaded = false;
		this.maker.AddLoadAllItem();
		this.maker.LoadStart(() => this.tool.StartLoad(() => loaded = true));
		Assert.True(RunUntil(() => loaded, 300), "the items did not load");

		SkullTower tower = (SkullTower)this.maker.MakeCrashItem("SKULL_TOWER1");
		tower.MoveStart();
		Bullet bullet = this.maker.MakeBullet("BULLET1");
		bullet.rigidbody2D.velocity = Vector2.one;
		bullet.UpdateDirection();
		this.maker.MakeBeam("BEAM1").StartMove(new GameObject().transform, this.tool.soundMaker, Facing.L);
		EtcEffect wait = this.tool.effectMaker.MakeOtherEffect<EtcEffect>(DefBeam.ByBeamID("BEAM1").beamWaitEffect, true);
		wait.SetAnchorNormal(new GameObject().transform);
		wait.Play();
		this.maker.MakeMagic("MAGIC1").MoveStart(new GameObject().transform);
		bool caught = false;
		Skull skull = this.maker.MakeSkull("SKULL1");
		skull.onEndAnimation += () => caught = true;
		skull.MoveStart();
		HitEffect hit = this.tool.effectMaker.MakeHitEffect("HIT1", true);
		hit.playPosition = Vector2.one;
		hit.PlayAndDestroy();

		Assert.True(RunUntil(() => caught, 300), "the skull did not end its animation");
		Assert.Equal("", this.errors.ToString());
	}
}
