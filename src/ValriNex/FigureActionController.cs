/*
 * Drives one figure's actions through a tree of states. Initialize builds a root with ground,
 * water and wall attitude nodes, MoveStart activates the ground attitude, and while movement is
 * on, FixedUpdate ticks each node along the active chain. Game code calls Jump, Attack, Damage and
 * the Fighter methods, which switch the current attitude's child states, while the enable flags,
 * chantMagic and kneeling gate jumping and attacking. currentAttitude must be assigned before
 * those calls because they read its states, and the events let the states report death and water
 * contact to listeners.
 */
using UnityEngine;
using ValriNex.Human;

namespace ValriNex
{
	public class FigureActionController : MonoBehaviour
	{
		
		public ActionParamInfo actionParamInfo { get; private set; }
		public ActionTool figureActionTool { get; private set; }
		public Figure figure { get; private set; }
		private bool isInitialized;
		public Prirerex.StateRootNode stateRootNode { get; private set; }
		public event System.Action onDeadStart;
		public event System.Action onDeadEnd;
		public event System.Action<bool> onEnterWater;
		public event System.Action onWaterBottom;
		
		public FigureActionController()
		{
		}
		/// <summary>
		/// Runs once; later calls return at the guard and keep the first parameters and state tree.
		/// </summary>
		public void Initialize(ActionParamInfo param ,ActionTool tool)
		{
			if (isInitialized == true)
			{
				return;
			}
			figure = Prirerex.Util.GetComponent<Figure>(this.gameObject, true);

			horizontalMove = 0;
			actionParamInfo = param;
			figureActionTool = tool;
			isInitialized = true;
			nowMove = false;


			ParamAccessor param_access = new ParamAccessor(this);
			stateRootNode = new Prirerex.StateRootNode();
			stateRootNode.AddChildNode(new GroundAttitude(param_access));
			stateRootNode.AddChildNode(new WaterAttitude(param_access));
			stateRootNode.AddChildNode(new WallAttitude(param_access));
		}
		/// <summary>ゲームの状態が動ける状態の時は呼ばれる</summary>
		public void MoveStart()
		{
			Prirerex.Log.Assert(isInitialized, "初期化されてない");
			nowMove = true;
			stateRootNode.GetChild<GroundAttitude>(true).SetCurrent(null);
		}
		/// <summary>ゲームの状態が停止の場合は呼ばれる</summary>
		public void MoveEnd()
		{
			nowMove = false;
			stateRootNode.SetCurrent(null);
		}
		public bool jumpExecutable
		{
			get { return jumpEnable && !chantMagic && !kneeling; }
		}
		public bool Jump(Vector2 velocity)
		{
			if (jumpExecutable == false)
			{
				return false;
			}
			Prirerex.Log.Assert(currentAttitude.jumpState != null, "jumpState is null");
			// The velocity is stored on the jump state before it is activated, so the state has it
			// when it starts.
			currentAttitude.jumpState.jumpVelocity = velocity;
			currentAttitude.jumpState.SetCurrent(null);
			return true;
		}
		public void Attack(AttackActionInfo info)
		{
			Prirerex.Log.Assert(attackExecutable, "攻撃不可能");
			AttackState attack = currentAttitude.attackState;
			attack.attackActionInfo = info;
			attack.SetCurrent(null);
		}
		public bool attackExecutable
		{
			get { return attackEnable && !chantMagic && !kneeling; }
		}
		/// <summary>
		/// While attacking, a hit that neither knocks back nor kills is ignored and false is
		/// returned: blowUp false with isAlive true leaves the attack running. Otherwise the
		/// attitude itself is made current before its damage state, then the info is handed over
		/// and the damage state is activated.
		/// </summary>
		public bool Damage(DamageActionInfo info)
		{
			// 攻撃状態でノックバック無しの場合はダメージを受けない
			if (figureActionStateType == FigureActionStateType.Attack && info.blowUp == false && info.isAlive == true)
			{
				return false;
			}
			currentAttitude.SetCurrent(null);
			DamageState damage = currentAttitude.damageState;
			damage.damageActionInfo = info;
			damage.SetCurrent(null);
			return true;
		}
		public bool FighterEntry(Facing movefacing , FighterPlace place)
		{
			currentAttitude.SetCurrent(null);
			GroundFighterEntry attitude = currentAttitude.GetChild<GroundFighterEntry>(true);
			attitude.moveFacing = movefacing;
			attitude.fighterPlace = place;
			attitude.SetCurrent(null);
			return true;
		}
		public bool FighterGacha()
		{
			currentAttitude.SetCurrent(null);
			GroundFighterGacha attitude = currentAttitude.GetChild<GroundFighterGacha>(true);
			attitude.SetCurrent(null);
			return true;
		}
		/// <summary>
		/// Revival is only allowed from a state reporting Dead, such as DeadState; otherwise
		/// nothing changes and false is returned.
		/// </summary>
		public bool FighterRevival()
		{
			if (currentState.GetFigureActionStateType() != FigureActionStateType.Dead)
			{
				return false;
			}
			stateRootNode.FindChild<GroundRevival>(true).SetCurrent(null);
			return true;
		}
		public bool FighterFatata()
		{
			stateRootNode.FindChild<GroundFatata>(true).SetCurrent(null);
			return true;
		}
		public bool attackReady { get; set; }
		public bool attackWatch { get; set; }

		public bool chantMagic { get; set; }

		public bool kneeling
		{
			// Writes are dropped unless the parameters enable kneeling, so kneeling stays false
			// for figures without it.
			set { if (actionParamInfo.kneelingEnable) mKneeling = value; }
			get { return mKneeling; }
		}
		private bool mKneeling;
		public int horizontalMove
		{ 
			get { return mHorizontalMove; }
			set { mHorizontalMove = value; }
		}
		public int verticalMove { get; set; }
		private int mHorizontalMove;

		private bool nowMove;

		private void FixedUpdate()
		{
			if (nowMove == false)
			{
				return;
			}

			// The root's current state is remembered so that, if a node's FixedUpdate triggers a
			// transition, the walk stops and deeper nodes of the old chain are not ticked.
			Prirerex.StateNode parent_node = stateRootNode.currentState;
			for (var state_node = ( ActionState )( object )stateRootNode.activeChildNode; state_node != null; state_node = ( ActionState )( object )state_node.activeChildNode)
			{
				state_node.FixedUpdate();
				if(parent_node != stateRootNode.currentState)
				{
					return;
				}
			}
		}
		
		public Attitude currentAttitude { get; set; }
		public ActionState currentState
		{
			get 
			{
				Prirerex.Log.Assert(!(stateRootNode.currentState as ActionState == null));
				return (ActionState)stateRootNode.currentState;
			}
		}


		public void InvokeDeadStart()
		{
			if(onDeadStart != null)
			{
				onDeadStart();
			}
		}
		public void InvokeDeadEnd()
		{
			if(onDeadEnd != null)
			{
				onDeadEnd();
			}
		}
		public void InvokeWaterBottom()
		{
			if(onWaterBottom != null)
			{
				onWaterBottom();
			}
		}
		public void InvokeEnterWater(bool flg)
		{
			if(onEnterWater != null)
			{
				onEnterWater(flg);
			}
		}

		/// <summary>
		/// Clears both gates, so jumpExecutable and attackExecutable stay false until something
		/// sets the flags again.
		/// </summary>
		public void ResetEnableFlg()
		{
			jumpEnable = false;
			attackEnable = false;
		}

		public bool jumpEnable { get; set; }
		public bool attackEnable { get; set; }


		public FigureActionStateType figureActionStateType
		{
			get { return currentState.GetFigureActionStateType(); }
		}
		
		public FigureWhereType figureWhereType
		{
			get
			{
				Prirerex.Log.Assert(currentAttitude != null);
				switch (currentAttitude.GetAttitudeType())
				{
				case AttitudeType.Ground:
					// In the ground attitude, hanging takes precedence, then the figure's grounded
					// flag separates Ground from Air.
					if (figureActionStateType == FigureActionStateType.Hang)
					{
						return FigureWhereType.Hang;
					}
					else if (figure.grounded)
					{
						return FigureWhereType.Ground;
					}
					return FigureWhereType.Air;
				case AttitudeType.Wall:
					return FigureWhereType.Wall;
				case AttitudeType.Water:
					return FigureWhereType.Water;
				default:
					Prirerex.Log.Warning("UnknownState");
					break;
				}
				// Reached only for attitude types outside the switch.
				return FigureWhereType.None;
			}
		}
		
	}
}
