/*
 * Builds runtime info objects for stages, parties, fighters, enemies, prayers, skills, items and
 * effects from rows of static Def tables. ActionData does the building: its public builders, apart
 * from IsPrayerDropEnemy and SetCharacterInfo, first assert that ActionTableUtil.isInitialized is
 * true. The builders call one another, so a stage builds its boss enemies and a party builds its
 * fighters, which in turn build prayers, magic, bullets and action parameters. ActionTableUtil
 * keeps one shared asset holder. Its Initialize loads the sound tables, then the ActionPart
 * assets, then parses every Def table, sets isInitialized and runs the waiting callbacks; Clear
 * resets that state.
 */
using System;

namespace ValriNex
{
	public class ActionData
	{
		/// <summary>
		/// StageInfoを作成
		/// </summary>
		public StageInfo MakeStageInfo(string stage_id)
		{
			// Asserts that the tables are loaded. Each public builder here does this first, except
			// IsPrayerDropEnemy and SetCharacterInfo.
			InitializedCheck();
			DefStage.Row row = DefStage.ByStageID(stage_id);
			// A missing stage gets no dummy row, unlike fighters and prayers. This assertion is
			// the only guard before the row's fields are read.
			Prirerex.Log.Assert(row != null, "stage_id:{0} に対応するクエストデータはありません", stage_id);
			StageInfo info = new StageInfo();
			info.stageID = row.stageID;
			info.name = row.name;
			info.raceType = row.raceType;
			info.sceneName = row.sceneName;
			info.limitTime = row.limitTime;
			info.bgmIDIntro = row.bgmIDIntro;
			info.bgmID = row.bgmID;
			info.defaultMatterType = row.defaultMatterType;
			info.questType = row.questType;
			info.enemySpawnTableID = row.enemySpawnTableID;
			info.stageID = row.stageID;
			// Boss columns are checked in order 1 to 3 and empty IDs are skipped, so the list
			// holds 0 to 3 entries. For example, with bossID1 empty and bossID2 set, the single
			// boss ends up at index 0.
			if (! string.IsNullOrEmpty(row.bossID1))
			{
				info.bossInfoList.Add(MakeEnemyInfo(row.bossID1));
			}
			if (! string.IsNullOrEmpty(row.bossID2))
			{
				info.bossInfoList.Add(MakeEnemyInfo(row.bossID2));
			}
			if (! string.IsNullOrEmpty(row.bossID3))
			{
				info.bossInfoList.Add(MakeEnemyInfo(row.bossID3));
			}
			info.remainTime1 = row.remainTime1;
			info.remainTime2 = row.remainTime2;
			info.isTutorial = row.isTutorial;
			info.deathWindDamagePerSecond = row.deathWindDamagePerSecond;
			info.deathWindRemainTime = row.deathWindRemainTime;
			// Null and empty marshID both become string.Empty, so callers never see null here.
			if (string.IsNullOrEmpty(row.marshID))
			{
				info.marshID = string.Empty;
			}
			else
			{
				info.marshID = row.marshID;
			}
			info.isYubaInput = row.isYubaInput;
			return info;
		}

		/// <summary>
		/// ItemInfoを作成
		/// </summary>
		public ItemInfo MakeItemInfo(int itemtype, int itemid)
		{
			InitializedCheck();
			DefItem.Row row = DefItem.ByItemID(itemtype, itemid);
			// An unknown type/ID pair returns null, with no dummy row and no warning, so callers
			// must handle null.
			if (row == null)
			{
				return null;
			}
			return new ItemInfo()
			{
				itemType = row.itemType,
				itemID = row.itemID,
				name = row.name,
				iconResourcePath = row.iconResourcePath
			};
		}

		/// <summary>
		/// PartyInfoを作成
		/// </summary>
		public PartyInfo MakePartyInfo(string party_id)
		{
			InitializedCheck();
			DefParty.Row row = DefParty.ByPartyID(party_id);
			PartyInfo info = new PartyInfo();
			info.partyID = row.partyID;
			info.partyName = row.partyName;
			// Each non-empty fighter column becomes one FighterInfo tagged with the slot it came
			// from, not its list position. With fighterID1 empty and fighterID2 set, the only
			// entry has place Second.
			if (!string.IsNullOrEmpty(row.fighterID1))
			{
				FighterPlace place = FighterPlace.First;
				info.fighterInfoList.Add(MakeFighterInfo(row.fighterID1, place));
			}
			if (!string.IsNullOrEmpty(row.fighterID2))
			{
				FighterPlace place = FighterPlace.Second;
				info.fighterInfoList.Add(MakeFighterInfo(row.fighterID2, place));
			}
			if (!string.IsNullOrEmpty(row.fighterID3))
			{
				FighterPlace place = FighterPlace.Third;
				info.fighterInfoList.Add(MakeFighterInfo(row.fighterID3, place));
			}
			return info;
		}

		/// <summary>
		/// FighterInfoを作成
		/// </summary>
		public FighterInfo MakeFighterInfo(string fighter_id, FighterPlace pos)
		{
			InitializedCheck();
			DefFighter.Row row = DefFighter.ByFighterID(fighter_id);
			// A missing fighter ID falls back to the DUMMY_FIGHTER row and logs a warning. The
			// rest of the method then fills every field from that row.
			if (row == null)
			{
				row = DefFighter.ByFighterID("DUMMY_FIGHTER");
				Prirerex.Log.Warning("fighter_id:{0} が見つからないためダミー戦士使用", fighter_id);
			}
			FighterInfo info = new FighterInfo();
			// Copies the shared character fields first. This also builds actionParamInfo, which
			// ApplyFighterEdgePassInfo reads at the end.
			SetCharacterInfo(info, row);
			info.level = row.level;
			info.place = pos;
			info.fighterID = row.fighterID;
			info.exp = row.exp;
			info.fighterType = row.fighterType;
			info.crash = row.crash;
			info.criticalHitEffectID = row.criticalHitEffectID;
			info.fighterResourceInfo = new FighterResourceInfo();
			info.fighterResourceInfo.fighterResourceID = row.fighterResourceID;
			// Unlike bosses and prayers, empty hit-effect columns are not filtered out, so this
			// array always has exactly three elements in column order.
			info.hitEffects = new string[]{row.hitEffectID1, row.hitEffectID2, row.hitEffectID3};
			info.splashBackEffect = row.splashBackEffect;
			info.barrierBreakEffect = row.barrierBreakEffect;
			// When a fighterParamID is set, the initial parameters come from that table entry;
			// otherwise they come from the row's own attack, defense and fighter type. Either way
			// ApplyFighter runs afterwards on the filled-in info.
			if (!string.IsNullOrEmpty(row.fighterParamID))
			{
				info.fighterParam.SetInitialParamFromFighterParamID(row.fighterParamID);
				info.fighterParam.ApplyFighter(info);
			}
			else
			{
				info.fighterParam.SetInitialParam(row.attack, row.defense, row.fighterType);
				info.fighterParam.ApplyFighter(info);
			}
			if (string.IsNullOrEmpty(row.magicID))
			{
				info.magicInfo = null;
			}
			else
			{
				info.magicInfo = MakeMagicInfo(row.magicID);
			}
			// Up to four prayers are added in column order, skipping empty IDs. Each records this
			// fighter's serial as its fighterInfoSerial.
			if (!string.IsNullOrEmpty(row.prayerID1))
			{
				int serial = info.serial;
				info.prayerInfoList.Add(MakePrayerInfo(row.prayerID1, serial));
			}
			if (!string.IsNullOrEmpty(row.prayerID2))
			{
				int serial = info.serial;
				info.prayerInfoList.Add(MakePrayerInfo(row.prayerID2, serial));
			}
			if (!string.IsNullOrEmpty(row.prayerID3))
			{
				int serial = info.serial;
				info.prayerInfoList.Add(MakePrayerInfo(row.prayerID3, serial));
			}
			if (!string.IsNullOrEmpty(row.prayerID4))
			{
				int serial = info.serial;
				info.prayerInfoList.Add(MakePrayerInfo(row.prayerID4, serial));
			}
			// Must run after SetCharacterInfo and the fighterType assignment, because it reads
			// both fighterType and actionParamInfo.climbUpTechnic.
			ApplyFighterEdgePassInfo(info);
			return info;
		}

		/// <summary>
		/// Gives fighters fixed passage values for six edge types. JumpExtend at 1.5 is added only
		/// for Nail fighters whose climbUpTechnic is above zero.
		/// </summary>
		private void ApplyFighterEdgePassInfo(FighterInfo fighter)
		{
			EdgePassInfo pass = new EdgePassInfo();
			pass.SetPass(EdgeType.Ground, 3.0f);
			pass.SetPass(EdgeType.ClingUp, 5.0f);
			pass.SetPass(EdgeType.ClingDown, 1.0f);
			pass.SetPass(EdgeType.Jump, 1.0f);
			pass.SetPass(EdgeType.Hang, 1.0f);
			pass.SetPass(EdgeType.HangDown, 1.0f);
			if (fighter.fighterType == FighterType.Nail && fighter.actionParamInfo.climbUpTechnic > 0)
			{
				pass.SetPass(EdgeType.JumpExtend, 1.5f);
			}
			fighter.edgePassInfo = pass;
		}

		/// <summary>
		/// EnemyInfoを作成
		/// </summary>
		public EnemyInfo MakeEnemyInfo(string enemy_id)
		{
			InitializedCheck();
			DefEnemy.Row row = DefEnemy.ByEnemyID(enemy_id);
			EnemyInfo info = new EnemyInfo();
			// The enemy row is passed as a CharacterRow, so the common HP, shield, attack,
			// action-parameter and bullet fields come from the same code as fighters.
			SetCharacterInfo(info, row);
			info.hitEffectID = row.hitEffectID;
			info.enemyID = row.enemyID;
			// The skull copies the enemy's ID and name from info, so it must be built after both
			// are assigned.
			info.skullInfo = new SkullInfo();
			info.skullInfo.skullID = info.enemyID;
			info.skullInfo.name = info.name;
			info.enemyLevel = row.enemyLevel;
			info.touchUruCountMax = row.touchUruCountMax;
			if (string.IsNullOrEmpty(row.beamID))
			{
				info.beamInfo = null;
			}
			else
			{
				info.beamInfo = MakeBeamInfo(row.beamID);
			}
			// With no resource ID, the existing enemyResourceInfo is left as it is rather than
			// replaced.
			if (!string.IsNullOrEmpty(row.enemyResourceID))
			{
				info.enemyResourceInfo.enemyResourceID = row.enemyResourceID;
			}
			ApplyEnemyEdgePassInfo(info);
			// Runs last because it scales shield and action parameters that SetCharacterInfo has
			// already set.
			ApplyEnemyLevel(info);
			return info;
		}

		/// <summary>
		/// 祈り人を落とすEnemyInfoを作成
		/// </summary>
		public EnemyInfo MakePrayerDropEnemyInfo(string enemy_prayer_drop_id, PrayerInfo prayer)
		{
			InitializedCheck();
			// The enemy picked depends on both the drop table ID and the prayer's rarity. The
			// prayer is then attached as this enemy's drop candidate.
			string enemyid = DefEnemyPrayerDrop.GetEnemyID(enemy_prayer_drop_id, prayer.rarity);
			EnemyInfo info = MakeEnemyInfo(enemyid);
			info.candidatePrayerInfo = prayer;
			return info;
		}

		/// <summary>
		/// EnemyInfoが祈り人ドロップするキャラかを取得
		/// </summary>
		public bool IsPrayerDropEnemy(string enemyid)
		{
			// Only checks for existence in the drop table and does not assert initialization.
			return DefEnemyPrayerDrop.Exists(enemyid);
		}

		/// <summary>
		/// Enemies get a single passage value, Ground at 2.0, and no other edge types.
		/// </summary>
		private void ApplyEnemyEdgePassInfo(EnemyInfo enemy)
		{
			EdgePassInfo pass = new EdgePassInfo();
			pass.SetPass(EdgeType.Ground, 2.0f);
			enemy.edgePassInfo = pass;
		}

		/// <summary>
		/// Fills the fields fighters and enemies share. hp and shield start full, equal to maxHP
		/// and maxShield. bulletInfo is null unless bulletID is non-empty.
		/// </summary>
		public void SetCharacterInfo(FigureInfo info, CharacterRow row)
		{
			Prirerex.Log.Assert(info != null);
			Prirerex.Log.Assert(row != null);
			info.name = row.name;
			info.maxHP = row.maxHP;
			info.hp = row.maxHP;
			info.attack = row.attack;
			info.defense = row.defense;
			info.maxShield = row.maxShield;
			info.shield = row.maxShield;
			info.figureID = row.figureID;
			// Builds a new ActionParamInfo for each character, so enemy level scaling later
			// changes only this character's copy.
			info.actionParamInfo = MakeActionParamInfo(row.actionParamID);
			info.criticalRate = row.criticalRate;
			info.maxAttackRate = row.maxAttackRate;
			info.matterType = row.matterType;
			if (string.IsNullOrEmpty(row.bulletID))
			{
				info.bulletInfo = null;
			}
			else
			{
				info.bulletInfo = MakeBulletInfo(row.bulletID);
			}
		}

		/// <summary>
		/// ActionParamInfoを作成
		/// </summary>
		public ActionParamInfo MakeActionParamInfo(string action_param_id)
		{
			InitializedCheck();
			DefActionParam.Row row = DefActionParam.ByActionParamID(action_param_id);
			// Copies each tuning column into a new object; the table row itself is not handed out.
			return new ActionParamInfo()
			{
				actionParamID = row.actionParamID,
				acceleration = row.acceleration,
				airAcceleration = row.airAcceleration,
				maxSpeed = row.maxSpeed,
				maxJumpVelocityX = row.maxJumpVelocityX,
				maxJumpHeight = row.maxJumpHeight,
				groundDrag = row.groundDrag,
				waterDrag = row.waterDrag,
				waterGravityScale1 = row.waterGravityScale1,
				waterGravityScale2 = row.waterGravityScale2,
				waterAcceleration = row.waterAcceleration,
				waterMaxJumpVelocityX = row.waterMaxJumpVelocityX,
				waterMaxJumpHeight = row.waterMaxJumpHeight,
				waterMaxSpeed = row.waterMaxSpeed,
				aiAttackDistanceMax = row.aiAttackDistanceMax,
				aiAttackDistanceMin = row.aiAttackDistanceMin,
				aiTargettingDistance = row.aiTargettingDistance,
				climbUpTechnic = row.climbUpTechnic,
				climbUpAnimationSpeed = row.climbUpAnimationSpeed,
				runAnimationSpeed = row.runAnimationSpeed,
				hangEnable = row.hangEnable,
				attackType = row.attackType,
				uruGetRadius = row.uruGetRadius,
				aiAttackSpace = row.aiAttackSpace,
				swim = row.swim,
				moveBackwardEnable = row.moveBackwardEnable,
				damageWait = row.damageWait,
				attackWait = row.attackWait,
				kneelingEnable = row.kneelingEnable,
				aiAttackIntervalSec = row.aiAttackIntervalSec,
			};
		}

		/// <summary>
		/// CrashItemInfoを作成
		/// </summary>
		public CrashItemInfo MakeCrashItemInfo(string crash_item_id)
		{
			InitializedCheck();
			DefCrashItem.Row row = DefCrashItem.ByCrashItemID(crash_item_id);
			CrashItemInfo crashitem = new CrashItemInfo();
			crashitem.crashItemID = row.crashItemID;
			crashitem.prefabName = row.prefabName;
			crashitem.maxHP = row.maxHP;
			// A crash item starts with full HP.
			crashitem.hp = row.maxHP;
			crashitem.name = row.name;
			crashitem.attack = row.attack;
			crashitem.defense = row.defense;
			crashitem.hitEffectID = row.hitEffectID;
			// skullInfo is set only when skullID is non-empty; otherwise it keeps whatever
			// CrashItemInfo starts with.
			if (!string.IsNullOrEmpty(row.skullID))
			{
				crashitem.skullInfo = MakeSkullInfo(row.skullID);
			}
			crashitem.lastSpawnCount = row.lastSpawnCount;
			crashitem.timeLimit = row.timeLimit;
			return crashitem;
		}

		/// <summary>
		/// SkullInfoを作成
		/// </summary>
		public SkullInfo MakeSkullInfo(string skullid)
		{
			InitializedCheck();
			DefSkull.Row row = DefSkull.BySkullID(skullid);
			return new SkullInfo ()
			{
				skullID = row.skullID,
				name = row.name,
			};
		}

		/// <summary>
		/// PrayerInfoを作成
		/// </summary>
		public PrayerInfo MakePrayerInfo(string prayer_id, int fighter_info_serial)
		{
			InitializedCheck();
			DefPrayer.Row row = DefPrayer.ByPrayerID(prayer_id);
			// A missing prayer ID falls back to the DUMMY_PRAYER row and logs a warning, the same
			// way fighters do.
			if (row == null)
			{
				row = DefPrayer.ByPrayerID("DUMMY_PRAYER");
				Prirerex.Log.Warning("prayer_id:{0} が見つからないためダミー祈り人使用", prayer_id);
			}
			PrayerInfo info = new PrayerInfo();

			info.name = row.name;
			info.prayerID = row.prayerID;
			info.prayerResourceInfo = new PrayerResourceInfo();
			info.prayerResourceInfo.prayerResourceID = row.prayerResourceID;
			info.fighterInfoSerial = fighter_info_serial;

			info.matterType = row.matterType;
			info.raceType = row.raceType;
			info.level = row.level;
			info.rarity = row.rarity;
			info.tirednessLevel = row.tirednessLevel;
			info.lifeSeed = row.lifeSeed;
			info.groupGene1 = row.groupGene1;
			info.groupGene2 = row.groupGene2;
			info.mutation1 = row.mutation1;
			info.mutation2 = row.mutation2;
			info.slot1 = row.slot1;
			info.slot2 = row.slot2;
			info.evolutionLevel = row.evolutionLevel;
			info.hasVoice = row.hasVoice;

			// A prayer without a skill gets an empty SkillInfo. MakeSkillInfo also returns an
			// object in every case, so skillInfo is never null here.
			if (string.IsNullOrEmpty(row.skillID))
			{
				info.skillInfo = new SkillInfo();
			}
			else
			{
				info.skillInfo = MakeSkillInfo(row.skillID);
			}
			info.lifeSeedMax = row.lifeSeedMax;
			return info;
		}

		/// <summary>
		/// SkillInfoを作成
		/// </summary>
		public SkillInfo MakeSkillInfo(string skillid)
		{
			InitializedCheck();
			DefSkill.Row row = DefSkill.BySkillID(skillid);
			// An unknown skill yields a default SkillInfo. Only rows that are found set isActive
			// to true, which is how the two cases can be told apart.
			if (row == null)
			{
				return new SkillInfo();
			}

			return new SkillInfo()
			{
				isActive = true,
				name = row.name,
				description = row.description,
				prayerAttack = row.prayerAttack,
				prayerDefense = row.prayerDefense,
				skillLevel = row.skillLevel,
				attack = row.attack,
				defense = row.defense,
				run = row.run,
				jump = row.jump,
				crash = row.crash,
				swim = row.swim,
				climb = row.climb,
				critical = row.critical,
				uruType = row.uruType,
				uruNum = row.uruNum,
				revivalHP = row.revivalHP,
				cureSeconds = row.cureSeconds,
				cureHP = row.cureHP,
				twice = row.twice,
				allFighter = row.allFighter
			};
		}

		/// <summary>
		/// BulletInfoを作成
		/// </summary>
		public BulletInfo MakeBulletInfo(string bullet_id)
		{
			InitializedCheck();
			DefBullet.Row row = DefBullet.ByBulletID(bullet_id);
			return new BulletInfo()
			{
				bulletID = row.bulletID,
				velocity = row.velocity,
				gravityScale = row.gravityScale
			};
		}

		/// <summary>
		/// MagicInfoを作成
		/// </summary>
		public MagicInfo MakeMagicInfo(string magic_id)
		{
			InitializedCheck();
			DefMagic.Row row = DefMagic.ByMagicID(magic_id);
			return new MagicInfo()
			{
				magicID = row.magicID,
				prefabName = row.prefabName
			};
		}

		/// <summary>
		/// BeamInfoを作成
		/// </summary>
		public BeamInfo MakeBeamInfo(string beam_id)
		{
			InitializedCheck();
			DefBeam.Row row = DefBeam.ByBeamID(beam_id);
			return new BeamInfo()
			{
				beamID = row.beamID,
				prefabName = row.prefabName,
				stickyTransformName = row.stickyTransformName,
				beamWaitEffect = row.beamWaitEffect,
				flushInterval = row.flushInterval,
				beamHitEffect = row.beamHitEffect,
				beamReflectEffect = row.beamReflectEffect,
				beamAttack = row.beamAttack
			};
		}

		/// <summary>
		/// 敵の精鋭度によるパラメータ補正を適用
		/// </summary>
		public void ApplyEnemyLevel(EnemyInfo info)
		{
			InitializedCheck();
			// A negative level means no adjustment. Level 0 and above are looked up in
			// DefEnemyLevelParam.
			if (info.enemyLevel < 0)
			{
				return;
			}
			// Shield grows by a fraction of max HP. For example, maxShield 10, maxHP 200 and a
			// rate of 0.25 give (int)(10 + 50) = 60; the cast drops any fraction.
			info.maxShield =
				(int)(
					info.maxShield +
					DefEnemyLevelParam.GetEffectiveValue("maxShieldIncreaseRate", info.enemyLevel) *
						info.maxHP
				);
			// Refills the shield to the new maximum.
			info.shield = info.maxShield;
			// damageWait and attackWait are replaced outright by the table values, not scaled.
			info.actionParamInfo.damageWait =
				DefEnemyLevelParam.GetEffectiveValue("damageWait", info.enemyLevel);
			info.actionParamInfo.attackWait =
				DefEnemyLevelParam.GetEffectiveValue("attackWait", info.enemyLevel);
			// These three values are scaled by one plus a relative rate. A rate of 0.2 turns
			// maxSpeed 5 into 6, and a rate of 0 leaves it unchanged.
			info.actionParamInfo.maxSpeed =
				(1.0f +
				DefEnemyLevelParam.GetEffectiveValue("maxSpeedIncreaseRate", info.enemyLevel)) *
				info.actionParamInfo.maxSpeed;
			info.actionParamInfo.runAnimationSpeed =
				(1.0f +
				DefEnemyLevelParam.GetEffectiveValue("runAnimationSpeedIncreaseRate", info.enemyLevel)) *
				info.actionParamInfo.runAnimationSpeed;
			info.actionParamInfo.aiAttackIntervalSec =
				(1.0f +
				DefEnemyLevelParam.GetEffectiveValue("aiAttackIntervalSecIncreaseRate", info.enemyLevel)) *
				info.actionParamInfo.aiAttackIntervalSec;
		}

		/// <summary>
		/// TutorialMessageInfo を作成
		/// </summary>
		public TutorialMessageInfo MakeTutorialMessageInfo(string tutorialid)
		{
			InitializedCheck();
			TutorialMessageInfo info = new TutorialMessageInfo();
			DefTutorialMessage.Row row = DefTutorialMessage.ByTutorialID(tutorialid);
			info.tutorialMessageID = row.tutorialMessageID;
			info.name = row.name;
			info.script = row.script;
			return info;
		}

		private void InitializedCheck()
		{
			// Reads the flag owned by ActionTableUtil, which turns true only after every table has
			// been parsed.
			Prirerex.Log.Assert(ActionTableUtil.isInitialized, "DefTableUtilが初期化されていません");
		}

	}
	
	public static class ActionTableUtil
	{
		/// <summary>
		/// Creates the single asset holder that every Initialize and Clear reuses.
		/// </summary>
		static ActionTableUtil()
		{
			isInitialized = false;
			assetHolder = Prirerex.AssetResource.MakeAssetHolder();
		}

		/// <summary>
		/// 初期化。アクションマスターの実体はStaticなので、
		/// Clearするか、次のInitializeで上書きされるまで有効。
		/// isInitializedがtrueになるまでこの関数を呼び出して下さい。
		/// Clearするまでは何回呼び出してもマスターは二重初期化されない。
		/// </summary>
		public static void Initialize(System.Action end)
		{
			// When the tables are already loaded, the callback runs at once and nothing is
			// reloaded.
			if (isInitialized)
			{
				if (end != null)
				{
					end();
				}
				return;
			}
			// A call during the load waits for it: every callback runs at its end.
			if (isLoading)
			{
				loadingEnd += end;
				return;
			}
			// The first caller starts the load: its callback heads the waiting list, and the
			// holder is emptied of earlier assets.
			isLoading = true;
			loadingEnd = end;
			assetHolder.Clear();
			// The steps are chained. The ActionPart folder is requested only after the sound
			// tables finish, and the tables are parsed only after that folder has loaded.
			Game.DefSoundTableUtil.Initialize(() =>
			{
				assetHolder.AddLoadAsset("/Archive/Table/ActionPart/");
				assetHolder.StartLoadAsset(() =>
				{
					// All tables are parsed synchronously inside this callback from the same
					// holder.
					DefEffect.Initialize(assetHolder);
					DefActionSetting.Initialize(assetHolder);
					DefEnemy.Initialize(assetHolder);
					DefFighter.Initialize(assetHolder);
					DefStage.Initialize(assetHolder);
					DefTutorialMessage.Initialize(assetHolder);
					DefBullet.Initialize(assetHolder);
					DefBeam.Initialize(assetHolder);
					DefParty.Initialize(assetHolder);
					DefFighterFigure.Initialize(assetHolder);
					DefEnemyFigure.Initialize(assetHolder);
					DefActionParam.Initialize(assetHolder);
					DefCrashItem.Initialize(assetHolder);
					DefSkull.Initialize(assetHolder);
					DefPrayer.Initialize(assetHolder);
					DefMagic.Initialize(assetHolder);
					DefEnemySpawnTable.Initialize(assetHolder);
					DefItem.Initialize(assetHolder);
					DefEnemyLevelParam.Initialize(assetHolder);
					DefFighterResource.Initialize(assetHolder);
					DefEnemyResource.Initialize(assetHolder);
					DefFighterVoiceSet.Initialize(assetHolder);
					DefEnemyPrayerDrop.Initialize(assetHolder);
					DefFighterConcreteParam.Initialize(assetHolder);
					DefFighterInitialParam.Initialize(assetHolder);
					DefPrayerVoiceSuffix.Initialize(assetHolder);
					DefSkill.Initialize(assetHolder);
					DefFighterParamID.Initialize(assetHolder);
					DefMarsh.Initialize(assetHolder);
					// The flag becomes true only after every table above has been parsed, and only
					// then are the waiting callbacks invoked.
					isLoading = false;
					isInitialized = true;
					// The waiting list is taken and cleared before it is invoked. A callback that
					// calls Initialize again therefore sees isInitialized true and runs at once
					// instead of being queued.
					System.Action ends = loadingEnd;
					loadingEnd = null;
					if (ends != null)
					{
						ends();
					}
				});
			});
		}

		/// <summary>
		/// Cancels the sound-table load, empties the holder and discards waiting callbacks without
		/// calling them. It then clears the flag so that ActionData's checks fail until Initialize
		/// runs again.
		/// </summary>
		public static void Clear()
		{
			Game.DefSoundTableUtil.LoadCancel();
			assetHolder.Clear();
			isLoading = false;
			loadingEnd = null;
			isInitialized = false;
		}

		/// <summary>
		/// データ取得用のAssetHolder
		/// </summary>
		public static Prirerex.AssetHolder assetHolder { get; private set; }
		/// <summary>
		/// Set to true only inside the load callback and set back to false only by Clear.
		/// </summary>
		public static bool isInitialized { get; private set; }
		/// <summary>
		/// True between the first Initialize call and the end of parsing; it routes concurrent
		/// callers into loadingEnd.
		/// </summary>
		private static bool isLoading;
		/// <summary>
		/// Multicast delegate collecting every callback passed in while loading.
		/// </summary>
		private static System.Action loadingEnd;
	}
}
