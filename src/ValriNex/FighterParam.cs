/*
 * Keeps a fighter's eight stats twice: current values, and the initial values they started from,
 * so growth can be read as the difference between them. Initial values come either from per-type
 * defaults with caller-supplied attack and defense, or from one parameter row looked up by ID.
 * Both routes also reset the current values to those initials. ApplyFighter then turns the current
 * stats into concrete movement and combat values on a FighterInfo through DefFighterConcreteParam.
 * Six stats are clamped to 0..100 when assigned, and attack and defense are only floored at 0.
 */
using System;
using UnityEngine;
using Prirerex;

namespace ValriNex
{
	public class FighterParam
	{
		private int mRun;
		private int mJump;
		private int mCrash;
		private int mSwim;
		private int mClimb;
		private int mCritical;
		private int mAttack;
		private int mDefense;

		private int mInitialRun;
		private int mInitialJump;
		private int mInitialCrash;
		private int mInitialSwim;
		private int mInitialClimb;
		private int mInitialCritical;
		private int mInitialAttack;
		private int mInitialDefense;

		public FighterParam()
		{
		}

		/// <summary>
		/// Current values are copied through the property setters, so the usual clamps apply again,
		/// while the initial values are copied straight into their fields.
		/// </summary>
		public FighterParam(FighterParam param)
		{
			this.run = param.run;
			this.jump = param.jump;
			this.crash = param.crash;
			this.swim = param.swim;
			this.climb = param.climb;
			this.critical = param.critical;
			this.attack = param.attack;
			this.defense = param.defense;
			this.mInitialRun = param.mInitialRun;
			this.mInitialJump = param.mInitialJump;
			this.mInitialCrash = param.mInitialCrash;
			this.mInitialSwim = param.mInitialSwim;	
			this.mInitialClimb = param.mInitialClimb;
			this.mInitialCritical = param.mInitialCritical;
			this.mInitialAttack = param.mInitialAttack;
			this.mInitialDefense = param.mInitialDefense;
		}

		/// <summary>
		/// The six movement stats come from the per-type table and attack and defense from the
		/// arguments. Current values are then reset to these initials, which discards any earlier
		/// growth. The initials themselves are not clamped: an initial run of 120 stores run as
		/// 100, so addRun starts at -20.
		/// </summary>
		public void SetInitialParam(int initialattack, int initialdefense, FighterType fightertype)
		{
			mInitialRun = DefFighterInitialParam.GetInitialParam("run", fightertype);
			mInitialJump = DefFighterInitialParam.GetInitialParam("jump", fightertype);
			mInitialCrash = DefFighterInitialParam.GetInitialParam("crash", fightertype);
			mInitialSwim = DefFighterInitialParam.GetInitialParam("swim", fightertype);
			mInitialClimb = DefFighterInitialParam.GetInitialParam("climb", fightertype);
			mInitialCritical = DefFighterInitialParam.GetInitialParam("critical", fightertype);

			mInitialAttack = initialattack;
			mInitialDefense = initialdefense;

			run = mInitialRun;
			jump = mInitialJump;
			crash = mInitialCrash;
			swim = mInitialSwim;
			climb = mInitialClimb;
			critical = mInitialCritical;
			attack = mInitialAttack;
			defense = mInitialDefense;
		}

		/// <summary>
		/// Fills every initial value from the row for this ID, then resets current values to them,
		/// the same way SetInitialParam does.
		/// </summary>
		public void SetInitialParamFromFighterParamID(string fighter_param_id)
		{
			DefFighterParamID.Row fpidrow = DefFighterParamID.ByFighterParamID(fighter_param_id);
			
			mInitialAttack = fpidrow.attack;
			mInitialDefense = fpidrow.defense;
			mInitialCrash = fpidrow.crash;
			mInitialRun = fpidrow.run;
			mInitialJump = fpidrow.jump;
			mInitialSwim = fpidrow.swim;
			mInitialClimb = fpidrow.climb;
			mInitialCritical = fpidrow.critical;

			run = mInitialRun;
			jump = mInitialJump;
			crash = mInitialCrash;
			swim = mInitialSwim;
			climb = mInitialClimb;
			critical = mInitialCritical;
			attack = mInitialAttack;
			defense = mInitialDefense;
		}

		/// <summary>
		/// Reads the current, grown values rather than the initials. Results are copied onto the
		/// fighter, not linked, so it must be called again after any stat changes. Run feeds two
		/// values and climb feeds two; crash and climbUpTechnic are truncated to int. Attack and
		/// defense are passed through without going through the table.
		/// </summary>
		public void ApplyFighter(FighterInfo fighter)
		{
			fighter.actionParamInfo.maxSpeed = DefFighterConcreteParam.GetEffectiveValue("maxSpeed", this.run);
			fighter.actionParamInfo.runAnimationSpeed = DefFighterConcreteParam.GetEffectiveValue("runAnimationSpeed", this.run);
			
			fighter.actionParamInfo.maxJumpHeight = DefFighterConcreteParam.GetEffectiveValue("maxJumpHeight", this.jump);
			fighter.crash = (int)(DefFighterConcreteParam.GetEffectiveValue("crash", this.crash));
			fighter.actionParamInfo.waterMaxSpeed = DefFighterConcreteParam.GetEffectiveValue("waterMaxSpeed", this.swim);

			fighter.actionParamInfo.climbUpTechnic = (int)DefFighterConcreteParam.GetEffectiveValue("climbUpTechnic", this.climb);
			fighter.actionParamInfo.climbUpAnimationSpeed = DefFighterConcreteParam.GetEffectiveValue("climbUpAnimationSpeed", this.climb);
			
			fighter.actionParamInfo.hangJumpCount = CalcHangJumpCount();

			fighter.criticalRate = DefFighterConcreteParam.GetEffectiveValue("critical", this.critical);			//パラメータ

			fighter.attack = attack;
			fighter.defense = defense;

		}

		public int run
		{
			get { return mRun; }
			// Out-of-range input is pinned rather than rejected: 150 stores 100 and -5 stores 0.
			set { mRun = Util.Clamp(value, 0, 100); }
		}

		public int jump
		{
			get { return mJump; }
			set { mJump = Util.Clamp(value, 0, 100); }
		}

		public int crash
		{
			get { return mCrash; }
			set { mCrash = Util.Clamp(value, 0, 100); }
		}

		public int swim
		{
			get { return mSwim; }
			set { mSwim = Util.Clamp(value, 0, 100); }
		}

		public int climb
		{
			get { return mClimb; }
			set { mClimb = Util.Clamp(value, 0, 100); }
		}

		public int critical
		{
			get { return mCritical; }
			set { mCritical = Util.Clamp(value, 0, 100); }
		}

		public int attack
		{
			get { return mAttack; }
			// No upper bound here, unlike the six 0..100 stats; only negatives are raised to 0.
			set { mAttack = Math.Max(value, 0); }
		}

		public int defense
		{
			get { return mDefense; }
			set { mDefense = Math.Max(value, 0); }
		}

		//走力 増加量
		public int addRun
		{
			// Can be negative when the current value is below its initial, for example after
			// clamping.
			get { return this.run - mInitialRun;}
		}

		//飛力 増加量
		public int addJump
		{
			get { return this.jump - mInitialJump;}
		}

		//震力 増加量
		public int addCrash
		{
			get { return this.crash - mInitialCrash;}
		}

		//泳力 増加量
		public int addSwim
		{
			get { return this.swim - mInitialSwim;}
		}

		//登力 増加量
		public int addClimb
		{
			get { return this.climb - mInitialClimb;}
		}

		//運力 増加量
		public int addCritical
		{
			get { return this.critical - mInitialCritical;}
		}

		//強力 増加量
		public int addAttack
		{
			get { return this.attack - mInitialAttack;}
		}

		//防力 増加量
		public int addDefense
		{
			get { return this.defense - mInitialDefense;}
		}

		//ハングジャンプ回数(飛力から逆算)
		private int CalcHangJumpCount()
		{
			// Fewer hang jumps for higher jump: 0-29 gives 3, 30-49 gives 2, and 50 or more gives
			// 1. For example, jump 40 gives 2.
			if (this.jump <= 29)
				return 3;
			else if (this.jump <= 49)
				return 2;
			else
				return 1;
		}

	}
}
