// The quest battle: its scene-free core, as src/Test/LogicTest.cs and src/Test/ReadyAndStart.cs drive it:
// the action tables loaded, a stage and a party made from them, Logic.Initialize, Ready and Start, the requests a scene
// sends (attack, hit, catch, goal, retreat, dead end), and the logic controllers on the frame loop until a GameResult.
using System.Collections.Generic;
using System.Linq;
using Game;
using UnityEngine;
using ValriNex;
using Xunit;

public class BattleTests : GameTest
{
	ActionData data;
	bool result;

	/// <summary>The action tables from the local resources, then the logic set up, as a quest starts.</summary>
	internal static void LoadTables()
	{
		ActionTableUtil.Clear();
		Prirerex.AssetResource.Clear();
		bool loaded = false;
		Prirerex.AssetResource.Initialize(null, ok => ActionTableUtil.Initialize(() => loaded = ok));
		Assert.True(RunUntil(() => loaded, 300), "the action tables did not load");
		Logic.Initialize();
	}

	public BattleTests()
	{
		LoadTables();
		this.data = new ActionData();
		Logic.logicEvent.onResult += () => this.result = true;
	}

	public override void Dispose()
	{
		Logic.Clear();
		ActionTableUtil.Clear();
		Prirerex.AssetResource.Clear();
		base.Dispose();
	}

	void ReadyAndStart(string stageID)
	{
		Logic.Ready(this.data.MakeStageInfo(stageID), this.data.MakePartyInfo("PARTY1"), 1, 1.0f, new UruSkullScore(), null, null);
		Logic.Start();
		Logic.request.StartRemainTimeCountDown();
	}

	[Fact]
	public void AQuestRunsFromStartToAGameResult()
	{
		List<EnemyInfo> spawned = new List<EnemyInfo>();
		Logic.logicEvent.onNeedSpawnEnemy += spawned.Add;
		this.ReadyAndStart("STAGE1");
		Assert.Equal(GameStatus.Game, Logic.status.gameStatus);
		EnemyInfo enemy = Assert.Single(spawned);
		Assert.Same(enemy, Logic.status.enemies.Single().Value);
		// The next row of the spawn table comes after its interval (1 s) on the frame loop.
		Assert.True(RunUntil(() => spawned.Count == 2, 60), "the second enemy was not spawned");
		Assert.InRange(Logic.status.progressTime, 1f, 1.1f);
		Assert.Equal(2, Logic.status.enemies.Count);
		FighterInfo[] fighters = Logic.status.fighters.fighterInfoList.ToArray();
		Assert.Equal(2, fighters.Length);

		// A fighter touches the enemy and catches the uru it gives, once.
		MatterType matter = Logic.request.EnemySpawnTouchUru(enemy, 0);
		Assert.NotEqual(MatterType.None, matter);
		UruInfo uru = Logic.request.AddUru(matter);
		Assert.True(Logic.request.CatchUru(fighters[0], uru));
		Assert.False(Logic.request.CatchUru(fighters[1], uru));

		// The fighter swings until the enemy is down.
		for (int i = 0; i < 20 && enemy.isAlive; i++)
		{
			Assert.NotNull(Logic.request.StartFighterAttack(fighters[0]));
			Assert.True(Logic.request.HitFighterAttackToEnemy(fighters[0], enemy).hitHP > 0);
		}
		Assert.False(enemy.isAlive);
		Assert.Null(Logic.request.HitFighterAttackToEnemy(fighters[0], enemy));

		// The quest ends when the last fighter is in the goal; the result is told on the frame loop.
		Assert.True(Logic.request.FighterEnterGoal(fighters[0]));
		Assert.Equal(GameStatus.Game, Logic.status.gameStatus);
		Assert.True(Logic.request.FighterEnterGoal(fighters[1]));
		Assert.True(RunUntil(() => this.result, 300), "the quest did not end");
		GameResult gameResult = Logic.status.gameResult;
		Assert.Equal(GameStatus.Result, Logic.status.gameStatus);
		Assert.Equal(ResultReason.Clear, gameResult.resultReason);
		Assert.Equal(1, gameResult.stageScore.GetUruScore(matter));
		Assert.InRange(gameResult.remainTime, 178, 179);
		Assert.Equal(2, gameResult.afterFighterInfoList.Count(f => f.isEnterGoal));
		// Two of a party at the goal rank C, whatever the time left.
		Assert.Equal(ClearRank.C, gameResult.clearRank);
		Assert.Null(Logic.request.StartFighterAttack(fighters[0]));
	}

	// The logic controllers end a quest on their own as the frames pass: a reserved retreat after its wait, the death
	// wind killing the party (whose figures then report their dead end), the time limit run out.
	[Theory]
	[InlineData("STAGE1", true, ResultReason.Retreat)]
	[InlineData("STAGE3", false, ResultReason.Dead)]
	[InlineData("STAGE2", false, ResultReason.TimeOut)]
	public void TheControllersEndAQuestOnTheFrameLoop(string stageID, bool retreat, ResultReason reason)
	{
		Logic.logicEvent.onDamage += d => { if (!d.fighterInfo.isAlive) { Logic.request.FighterDeadEnd(d.fighterInfo); } };
		this.ReadyAndStart(stageID);
		if (retreat)
		{
			Logic.request.ReserveRetreat();
		}

		Assert.True(RunUntil(() => this.result, 400), "the quest did not end");
		Assert.Equal(reason, Logic.status.gameResult.resultReason);
	}

	// The damage rules in numbers, with the table's STAGE1 enemy (Fire, defense 2) and Yuba (Sky, attack 30 and defense
	// 15 with its prayers): its barrier cuts a hit to a third, and a swing's next hit deals what the hits before it left
	// of the attack; the enemy's axe (5) is halved under a defense, to 2, and Yuba's barrier cuts that to nothing.
	[Fact]
	public void TheDamageRulesGiveTheirNumbers()
	{
		this.ReadyAndStart("STAGE1");
		EnemyInfo enemy = Logic.status.enemies.Single().Value;
		FighterInfo yuba = Logic.status.fighters.fighterInfoList[0];
		UnityEngine.Random.InitState(0);	// no critical hit, no barrier break
		Logic.request.StartFighterAttack(yuba);
		Damage first = Logic.request.HitFighterAttackToEnemy(yuba, enemy);
		Assert.Equal(Damage.BarrierState.Active, first.barrierState);
		Assert.Equal(10, first.hitHP);
		Assert.Equal(6, Logic.request.HitFighterAttackToEnemy(yuba, enemy).hitHP);
		Assert.Equal(14, enemy.hp);

		Logic.request.StartEnemyAttack(enemy);
		Assert.Null(Logic.request.HitEnemyAttackToFighter(enemy, yuba));
		Assert.Equal(100, yuba.hp);
		// A fighter of no matter has no barrier: the halved 2.
		FighterInfo plain = this.data.MakeFighterInfo("DUMMY_FIGHTER", FighterPlace.First);
		Assert.Equal(2, Logic.request.HitEnemyAttackToFighter(enemy, plain).hitHP);
	}

	// Logic.Ready copies the party: a copied attack keeps the fighter's attack and goes on to its next hit.
	[Fact]
	public void ACopiedAttackKeepsTheFightersAttackAndGoesOnToItsNextHit()
	{
		AttackInfo info = new AttackInfo();
		info.DetectFighterAttackInfo(this.data.MakeFighterInfo("2_1", FighterPlace.First));
		AttackInfo copy = new AttackInfo(info);
		Assert.True(copy.fighterAttack);
		copy.NextHit();
	}

	// As WorldMapTask2.OnQuestStart moves to the battle: LoadingTask loads ActionPartTask, with a stage and a party from
	// the tables, and the task asks for the stage's scene; the bar, as LoadingTask shows it, rises and never falls. (The
	// scene's root, which is not written, would report its load; under the "Resources" mapping no scene is requested.)
	[Fact]
	public void TheLoadingTaskLoadsTheBattleAsFarAsItsStageScene()
	{
		Root.Initialize(typeof(LogoTask));
		PlayerLoop.Run(3);
		HomeTests.LetLogoIn();
		Prirerex.TaskRootNode tree = Root.Get().taskRootNode;

		ActionPartTask part = tree.FindChild<ActionPartTask>();
		part.stageInfo = this.data.MakeStageInfo("STAGE1");
		part.partyInfo = this.data.MakePartyInfo("PARTY1");
		part.nextTask = tree.FindChild<LogoTask>();
		tree.FindChild<LogoTask>().GetSibling<LoadingTask>(true).SetCurrentTo(part);
		List<float> bar = new List<float>();
		Assert.True(RunUntil(() =>
		{
			foreach (LoadingUI ui in Object.FindObjectsOfType<LoadingUI>())
				bar.Add(ui.progress);
			return bar.Count > 0 && bar.Last() > 0 && AssetResourceSceneLoader.GetCurrent() != null;
		}, 120), "the stage scene was not asked for");
		Assert.Same(part, tree.taskTransitionInfo.nextCurrent);
		Assert.Equal("/Archive/Stages/Stage1/Stage1", AssetResourceSceneLoader.GetCurrent().sceneAssetPath);
		Assert.Equal(bar.OrderBy(p => p), bar);
		Assert.Equal(0f, bar[0]);
		Assert.Equal(0.1f, bar.Last(), 3);
		AssetResourceSceneLoader.GetCurrent().Clear();
	}

	// A boss quest (STAGE4): the boss, set up as ActionPartTask does, comes at the countdown; once it is down and gone
	// and the party has cheered, the quest ends, ranked by the number of fights.
	[Fact]
	public void ABossQuestEndsWhenTheBossIsDownAndGone()
	{
		List<EnemyInfo> spawned = new List<EnemyInfo>();
		Logic.logicEvent.onNeedSpawnEnemy += spawned.Add;
		Logic.logicEvent.onBattleCry += end => end();
		StageInfo stage = this.data.MakeStageInfo("STAGE4");
		stage.SetUseBoss(1, 100, 40);
		Logic.Ready(stage, this.data.MakePartyInfo("PARTY1"), 2, 1.0f, new UruSkullScore(), null, null);
		Logic.Start();
		Logic.request.StartRemainTimeCountDown();
		EnemyInfo boss = Assert.Single(spawned);
		Assert.Same(boss, Logic.status.activeBossInfo);
		Assert.Equal(40, boss.hp);

		FighterInfo fighter = Logic.status.fighters.fighterInfoList[0];
		for (int i = 0; i < 30 && boss.isAlive; i++)
		{
			Logic.request.StartFighterAttack(fighter);
			Logic.request.HitFighterAttackToEnemy(fighter, boss);
		}
		Assert.Equal(GameStatus.Result, Logic.status.gameStatus);
		Assert.False(RunUntil(() => this.result, 10), "the result came before the boss was gone");
		Logic.request.RemoveEnemy(boss);
		Assert.True(RunUntil(() => this.result, 30), "the quest did not end");

		GameResult gameResult = Logic.status.gameResult;
		Assert.Equal(ResultReason.Clear, gameResult.resultReason);
		Assert.True(gameResult.bossDead);
		Assert.Equal(100, gameResult.maxBossHP);
		Assert.Equal(ClearRank.A, gameResult.clearRank);
	}

	// The rows of skull.csv, crash_item.csv, magic.csv, bullet.csv and marsh.csv, as the battle core reaches them.

	void ReadyAndStart(string stageID, string partyID)
	{
		Logic.Ready(this.data.MakeStageInfo(stageID), this.data.MakePartyInfo(partyID), 1, 1.0f, new UruSkullScore(), null, null);
		Logic.Start();
		Logic.request.StartRemainTimeCountDown();
	}

	[Fact]
	public void TheSkullOfASkullTowerIsCaughtOnce()
	{
		this.ReadyAndStart("STAGE1");
		CrashItemInfo tower = Logic.request.AddCrashItem("SKULL_TOWER1");
		Assert.Equal(30, tower.hp);
		Assert.Equal("SKULL1", tower.skullInfo.skullID);

		Assert.True(Logic.request.CatchSkull(tower.skullInfo));
		Assert.False(Logic.request.CatchSkull(tower.skullInfo));
		Assert.Equal(1, Logic.status.stageScore.skullScore);
	}

	[Fact]
	public void AMagicFighterHitsItsTargetAtTheMagicsIntervalUntilItEnds()
	{
		List<Damage> damages = new List<Damage>();
		Logic.logicEvent.onDamage += damages.Add;
		this.ReadyAndStart("STAGE1", "PARTY4");
		FighterInfo magic = Logic.status.fighters.fighterInfoList.Single(f => f.fighterType == FighterType.Magic);
		EnemyInfo enemy = Logic.status.enemies.Single().Value;

		Logic.request.StartFighterMagic(magic, enemy);
		// A hit every AttackInterval (0.1 s): about ten in the first second (30 frames of 1/30 s).
		PlayerLoop.Run(30);
		Assert.InRange(damages.Count, 9, 10);
		Assert.All(damages, d => Assert.Equal(Damage.Reason.MagickToEnemy, d.reason));
		Assert.True(enemy.hp < enemy.maxHP);
		Logic.request.EndFighterMagic(magic);
		int hits = damages.Count;
		Assert.False(RunUntil(() => damages.Count > hits, 90), "the magic hit after its end");
	}

	[Fact]
	public void ABowFightersBulletHitsAnEnemy()
	{
		this.ReadyAndStart("STAGE1", "PARTY4");
		FighterInfo bow = Logic.status.fighters.fighterInfoList.Single(f => f.fighterType == FighterType.Bow);
		EnemyInfo enemy = Logic.status.enemies.Single().Value;

		BulletInfo bullet = Logic.request.AddFighterBullet(bow);
		Assert.Equal("BULLET1", bullet.bulletID);
		Damage damage = Logic.request.HitBulletAttackToEnemy(bullet, enemy);
		Assert.Equal(Damage.Reason.BulletToEnemy, damage.reason);
		Assert.Equal(enemy.maxHP - damage.hitHP, enemy.hp);
	}

	[Fact]
	public void TheMarshOfAStageHurtsAFighterInWaterAtItsInterval()
	{
		List<Damage> damages = new List<Damage>();
		Logic.logicEvent.onDamage += damages.Add;
		this.ReadyAndStart("1");
		FighterInfo fighter = Logic.status.fighters.fighterInfoList[0];

		Logic.request.FighterEnterWater(fighter, true);
		Assert.True(RunUntil(() => damages.Count == 1, 90), "the marsh did not hurt");
		Assert.Equal(Damage.Reason.MarshToFighter, damages[0].reason);
		Assert.Equal(fighter.maxHP - 5, fighter.hp);
		Logic.request.FighterEnterWater(fighter, false);
		Assert.False(RunUntil(() => damages.Count > 1, 90), "the marsh hurt out of the water");
	}

	// A fighter's figure in the air (no ground under it here) runs to a waypoint it does not reach, as AIMove's AIRun
	// drives it: after 2 s on one pin the hook check reverses the input for a while, but in the air the input is not
	// corrected, so it keeps its last value instead of flipping on every 0.1 s step.
	[Fact]
	public void ARunStuckInTheAirKeepsItsInput()
	{
		this.ReadyAndStart("STAGE1");
		PartyInfo party = this.data.MakePartyInfo("PARTY1");
		ActionTool tool = new ActionTool();
		StageItemMaker maker = new StageItemMaker(tool);
		bool loaded = false;
		maker.AddLoadFighterFromParty(party);
		tool.characterDataMaker.ReservePartyData(party);
		maker.LoadStart(() => tool.StartLoad(() => loaded = true));
		Assert.True(RunUntil(() => loaded, 300), "the figure did not load");
		FighterFigure figure = maker.MakeFighterFigure(Logic.status.fighters.fighterInfoList[0]);
		figure.MoveStart();
		StageWayGraph graph = new GameObject("StageWayGraph").AddComponent<StageWayGraph>();
		GameObject point = new GameObject("P");
		Prirerex.Util.AddChildIdentity(graph.goPointParent, point);
		point.transform.position = new Vector3(50, 0, 0);
		StageWayPoint target = point.AddComponent<StageWayPoint>();
		graph.Connect();

		ValriNex.AI2.AIRun run = new ValriNex.AI2.AIRun(new ValriNex.AI2.AIWork(new TestFigurePlug { testFigure = figure }, graph));
		figure.horizontalMove = 1;
		run.Start(target.wayPoint, null, null);
		// 4 s: the hook check reverses from about 2.1 s on, for 0.2 to 1.5 s.
		bool flipped = RunUntil(() => figure.horizontalMove != 1, 120);
		run.Clear();
		maker.Clear();
		tool.Clear();
		Assert.False(flipped, "the input flipped in the air");
	}

	class TestFigurePlug : FigurePlug
	{
		public Figure testFigure;
		public override ValriNex.AI2.FigureAI ai { get { return null; } }
		public override Figure figure { get { return this.testFigure; } }
		public override FigureInfo figureInfo { get { return null; } }
		protected override void StartMain() { }
		protected override void EndMain() { }
	}
}
