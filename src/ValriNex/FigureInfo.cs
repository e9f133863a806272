/*
 * Holds a combatant's state: HP, shield, attack, defense, critical rate, matter type, and action
 * and edge-pass info. The copy constructor gives the copy its own nested objects. criticalRate is
 * clamped to 0..1, and isAlive and nowShortHP derive state from hp.
 */
using Prirerex;

namespace ValriNex
{
	/// <summary>
	/// フィギュア情報.
	/// </summary>
	public class FigureInfo
	{
		private float mCriticalRate;
		
		public FigureInfo()
		{
			// hp and maxHP stay 0 here, so a fresh instance reports isAlive as false. attackInfo
			// is left at its default of null.
			mCriticalRate = 0.0f;
			name = string.Empty;
			bulletInfo = null;
			figureID = string.Empty;
			matterType = MatterType.Fire;
			actionParamInfo = new ActionParamInfo();
			edgePassInfo = new EdgePassInfo();
		}

		public FigureInfo(FigureInfo info)
		{
			name = info.name;
			hp = info.hp;
			maxHP = info.maxHP;
			attack = info.attack;
			figureID = info.figureID;
			maxShield = info.maxShield;
			shield = info.shield;
			defense = info.defense;
			criticalRate = info.criticalRate;
			matterType = info.matterType;
			maxAttackRate = info.maxAttackRate;
			actionParamInfo = new ActionParamInfo(info.actionParamInfo);
			edgePassInfo = new EdgePassInfo(info.edgePassInfo);

			// Bullet and attack info are deep-copied only when present and left null otherwise, so
			// the copy shares no nested objects with the source.
			if (info.bulletInfo != null)
			{
				bulletInfo = new BulletInfo(info.bulletInfo);
			}
			else 
			{
				bulletInfo = null;
			}

			if (info.attackInfo != null)
			{
				attackInfo = new AttackInfo(info.attackInfo);
			}
			else 
			{
				attackInfo = null;
			}
		}

		public bool isAlive
		{
			get { return hp > 0; }
		}

		public string name { get; set; } 	//名前

		public string figureID { get; set; } //フィギュアID

		public int maxHP { get; set; }

		public int hp { get; set; }

		public int attack { get; set; }

		public int defense { get; set; }

		public float criticalRate 
		{ 
			get { return mCriticalRate; }
			// For example, 1.5 is stored as 1.0 and -0.2 as 0.0.
			set { mCriticalRate = Util.Clamp(value, 0.0f, 1.0f); }
		}

		//詰め替え用
		public int maxShield { get; set; }
		public int shield { get; set; }

		public ActionParamInfo actionParamInfo { get; set; }

		public EdgePassInfo edgePassInfo { get; set; }

		public MatterType matterType { get; set; }

		public float maxAttackRate { get; set; }

		public AttackInfo attackInfo { get; set; }	//キャラの時だけアクセスしてください

		public BulletInfo bulletInfo { get; set; }	//敵、ボスの時だけアクセスしてください

		public bool nowShortHP
		{
			get { return IsShortHP(this.hp); }
		}

		//最大HPの25%未満かどうか
		public bool IsShortHP(int hp)
		{
			// Compared in float: with maxHP 100 the threshold is 25, so hp 24 is short and hp 25
			// is not. With maxHP 0 only negative hp counts. Because hp is a parameter, a caller
			// can test a value before applying it.
			return hp < (this.maxHP) * 0.25f;
		}
	}
}
