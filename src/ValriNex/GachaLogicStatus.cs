using System;
using System.Collections.Generic;
using Prirerex;

namespace ValriNex
{
	/// <summary>
	/// ガチャロジックに必要な情報
	/// </summary>
	public class GachaLogicStatus
	{
		public GachaLogicStatus ()
		{
		}

		public void Clear() {
			this.prayerInfoList = null;
			this.shipTypeList = null;
		}

		/// <summary>
		/// Order matters here: prayerInfoList must be set before maxPrayerRarity is read,
		/// animPattern before CalcFlagShipCount and LotAttackShipIndex, and flagShipCount before
		/// MakeShipTypeList.
		/// </summary>
		public void Ready(FighterInfo fighter, List<PrayerInfo> list)
		{
			Prirerex.Log.Assert(fighter != null, "戦士の情報がnull");
			Prirerex.Log.Assert(list != null, "祈り人情報がnull");

			Prirerex.Log.Info("prayer count:{0}", list.Count);
			for (int i = 0; i < list.Count; ++i) {
				Prirerex.Log.Info("prayer i:{0} info:{1}", i, list[i].ToString());
			}

			// The shirushi draw happens once per Ready, so every read of shirushiInfo gives the
			// same result until the next Ready.
			this.shirushiLotValue = ActionUtil.RandomRangeFloat(0.0f, 1.0f);

			this.fighterInfo = fighter;
			this.prayerInfoList = list;

			// 祈り人1人か5人か
			this.prayerRescueMode = (list.Count <= 2) ? PrayerRescueMode.Prayer1 : PrayerRescueMode.Prayer5;
			
			GachaDebugOption debugOption = GachaLogic.debugOption;

			// The debug branch forces pattern A but takes the ship count and attack index from the
			// option as they are, so they need not match pattern A.
			if (debugOption.useAnimPatternTest) {// デバッグオーバーライド
				this.animPattern = AnimPattern.A;
				this.shufflePatternIndex = debugOption.shufflePatternIndex;
				this.flagShipCount = debugOption.flagShipCount;
				this.attackShipIndex = debugOption.attackShipIndex;
			} else {// 通常
				// Reads maxPrayerRarity, so it throws if the list is empty.
				this.animPattern = AnimPatternLotFromRarity(this.maxPrayerRarity);
				this.shufflePatternIndex = ActionUtil.RandomRangeInt(0, 10000);
				this.flagShipCount = CalcFlagShipCount();
				this.attackShipIndex = LotAttackShipIndex();
			}
			
			// Built last because it reads the flagShipCount set just above.
			this.shipTypeList = MakeShipTypeList();
		}

		/// <summary>
		/// Gets the prayer rescue mode.
		/// </summary>
		/// <value>The prayer rescue mode.</value>
		public PrayerRescueMode prayerRescueMode { get; private set; }

		/// <summary>
		/// 救出できる祈り人の数.
		/// </summary>
		public int rescurePrayerCount {
			// Returns -1 for any mode other than Prayer1 or Prayer5.
			get {
				if (this.prayerRescueMode == PrayerRescueMode.Prayer1) {
					return 1;
				} else if (this.prayerRescueMode == PrayerRescueMode.Prayer5) {
					return 5;
				} else {
					Prirerex.Log.Error();
					return -1;
				}
			}
		}

		/// <summary>
		/// Gets the fighter info.
		/// </summary>
		/// <value>The fighter info.</value>
		/// 戦士情報
		public FighterInfo fighterInfo { get; private set; }

		/// <summary>
		/// Gets the prayer info list.
		/// </summary>
		/// <value>The prayer info list.</value>
		/// 祈り人情報リスト
		public List<PrayerInfo> prayerInfoList { get; private set; }

		/// <summary>
		/// Gets the type of the anim pattern.
		/// </summary>
		/// <value>The type of the anim pattern.</value>
		/// 演出タイプ
		public AnimPattern animPattern { get; private set; }

		/// <summary>
		/// Gets the flag ship count.
		/// </summary>
		/// <value>The flag ship count.</value>
		/// フラッグ艦数
		public int flagShipCount { get; private set; }

		/// <summary>
		/// Gets the normal ship count.
		/// </summary>
		/// <value>The normal ship count.</value>
		/// 通常艦数
		public int normalShipCount { get { return 3 - this.flagShipCount; } }

		/// <summary>
		/// Gets the index of the attack ship.
		/// </summary>
		/// <value>The index of the attack ship.</value>
		/// 攻撃してくる艦のインデックス
		public int attackShipIndex { get; private set; }

		/// <summary>
		/// Gets the index of the shuffle pattern.
		/// </summary>
		/// <value>The index of the shuffle pattern.</value>
		///	シャッフルパターンのインデックス
		public int shufflePatternIndex { get; private set; }

		/// <summary>
		/// Gets the ship type list.
		/// </summary>
		/// <value>The ship type list.</value>
		/// 艦タイプのリスト
		public List<ShipType> shipTypeList { get; private set; }

		/// <summary>
		/// Gets the type of the attack ship.
		/// </summary>
		/// <value>The type of the attack ship.</value>
		/// 攻撃してくる艦のタイプ
		public ShipType attackShipType {
			// Patterns A, B1 and C1 attack with a flag ship; B2, C2 and D attack with a normal
			// ship.
			get {
				switch (this.animPattern)
				{
				case AnimPattern.A:
				case AnimPattern.B1:
				case AnimPattern.C1:
					return ShipType.Flag;
				case AnimPattern.B2:
				case AnimPattern.C2:
				case AnimPattern.D:
					return ShipType.Normal;
				default:
					Prirerex.Log.Error("animPattern:{0}", animPattern);
					return ShipType.Normal;
				}
			}
		}

		/// <summary>
		/// Gets the max prayer rarity.
		/// </summary>
		/// <value>The max prayer rarity.</value>
		public PrayerRarity maxPrayerRarity {
			// Recomputed on every read. An empty list leaves info null, so info.rarity throws. On
			// ties the first highest entry is kept.
			get {
				PrayerInfo info = null;
				this.prayerInfoList.ForEach ((_info) => {
					if (info == null || info.rarity < _info.rarity) {
						info = _info;
					}
				});
				return info.rarity;
			} 
		}

		/// <summary>
		/// レアリティからどれが出やすいかを含めた演出タイプの抽選.
		/// </summary>
		/// <returns>The pattern lot from rarity.</returns>
		/// <param name="rarity">Rarity.</param>
		public AnimPattern AnimPatternLotFromRarity(PrayerRarity rarity)
		{
			// An unknown rarity is logged and falls back to D.
			AnimPattern animPattern = AnimPattern.D;
			switch (rarity) {
			case PrayerRarity.S4:
			case PrayerRarity.S5:
				// Weights are in the order d, b1, b2, c1, c2, a and sum to 100 here. For S4 and S5
				// the odds are D 10%, B1 25%, B2 10%, C1 20%, C2 10% and A 25%.
				animPattern = AnimPatternLot(10f, 25f, 10f, 20f, 10f,25f);
				break;
			case PrayerRarity.S3:
				// S3 never draws A.
				animPattern = AnimPatternLot(10f, 40f, 10f, 30f, 10f, 0f);
				break;
			case PrayerRarity.S2:
				// S2 only draws D, B2 or C2, so the attacker is never a flag ship.
				animPattern = AnimPatternLot(50f, 0f, 20f, 0f, 30f, 0f);
				break;
			case PrayerRarity.S1:
				animPattern = AnimPatternLot(100f, 0f, 0f, 0f, 0f, 0f);
				break;
			default:
				Prirerex.Log.Error("rarity:{0}", rarity);
				break;
			}

			return animPattern;
		}

		/// <summary>
		/// 艦のタイプリストを作る
		/// </summary>
		/// <returns>The ship type list.</returns>
		public List<ShipType> MakeShipTypeList()
		{
			// Always holds 3 entries with flags first. For example, flagShipCount 1 gives Flag,
			// Normal, Normal.
			List<ShipType> list = new List<ShipType> ();

			for (int i = 0; i < this.flagShipCount; ++i) {
				list.Add (ShipType.Flag);
			}
			for (int i = this.flagShipCount; i < 3; ++i) {
				list.Add (ShipType.Normal);
			}
			return list;
		}

		/// <summary>
		/// フラッグ艦の数を計算する
		/// </summary>
		/// <returns>The flag ship count.</returns>
		public int CalcFlagShipCount()
		{
			// Matches the counts in the AnimPattern enum comments.
			switch (this.animPattern)
			{
			case AnimPattern.A:  return 3;
			case AnimPattern.B1:
			case AnimPattern.B2: return 2;
			case AnimPattern.C1:
			case AnimPattern.C2: return 1;
			case AnimPattern.D:  return 0;
			default:
				Prirerex.Log.Error("animPattern:{0}", animPattern);
				return -1;
			}
		}

		/// <summary>
		/// 攻撃艦の場所を抽選する
		///	0,1,2の3つから抽選。
		/// </summary>
		/// <returns>The attack ship index.</returns>
		public int LotAttackShipIndex()
		{
			switch (this.animPattern)
			{
			case AnimPattern.A:  return ActionUtil.RandomRangeInt(0, 2);
			case AnimPattern.B1: return ActionUtil.RandomRangeInt(0, 1);
			// B2 and C1 always use a fixed index; the other patterns draw one.
			case AnimPattern.B2: return 2;
			case AnimPattern.C1: return 0;
			case AnimPattern.C2: return ActionUtil.RandomRangeInt(1, 2);
			case AnimPattern.D:  return ActionUtil.RandomRangeInt(0, 2);
			default:
				Prirerex.Log.Error("animPattern:{0}", animPattern);
				return -1;
			}
		}

		/// <summary>
		/// Gets the shirushi info.
		/// </summary>
		/// <value>The shirushi info.</value>
		/// しるしの情報
		public PrayerInfo shirushiInfo {
			get {
				PrayerInfo info = new PrayerInfo ();
				// The alternate ID is used only for a max rarity of exactly S4 with a draw of 0.2
				// or less. A new PrayerInfo is built on every read.
				if (this.maxPrayerRarity == PrayerRarity.S4 && this.shirushiLotValue <= 0.2f) {
					info.prayerResourceInfo = new PrayerResourceInfo();
					info.prayerResourceInfo.prayerResourceID = "10002_0";
				} else {
					info.prayerResourceInfo = new PrayerResourceInfo();
					info.prayerResourceInfo.prayerResourceID = "10001_0";
				}
				return info;
			}
		}

		/// <summary>
		/// しるし抽選値
		/// </summary>
		private float shirushiLotValue;

		///	演出タイプ
		public enum AnimPattern
		{
			A,	// フラッグ艦3隻
			B1, // フラッグ艦2隻、フラッグ艦が攻撃
			B2, // フラッグ艦2隻、通常艦が攻撃
			C1, // フラッグ艦1隻、フラッグ艦が攻撃
			C2, // フラッグ艦1隻、通常艦が攻撃
			D,	// フラッグ艦なし
		}

		/// <summary>
		/// 演出タイプ抽選
		/// </summary>
		/// <returns>The pattern lot.</returns>
		private AnimPattern AnimPatternLot(float d = 0, float b1 = 0, float b2 = 0, float c1 = 0, float c2 = 0, float a = 0)
		{
			// Weights are relative, not percentages. Example: weights 50,0,20,0,30,0 with rand 60
			// pass the cumulative limits 50, 50 and 70, so B2 is returned. The "> 0" checks stop a
			// zero-weight entry from being picked on a boundary. If nothing matches, D is
			// returned.
			float rand = UnityEngine.Random.value * (d+b1+b2+c1+c2+a);
			float lot = d;
			if (rand < lot && d > 0) {
				return AnimPattern.D;
			}
			lot += b1;
			if (rand < lot && b1 > 0) {
				return AnimPattern.B1;
			}
			lot += b2;
			if (rand < lot && b2 > 0) {
				return AnimPattern.B2;
			}
			lot += c1;
			if (rand < lot && c1 > 0) {
				return AnimPattern.C1;
			}
			lot += c2;
			if (rand < lot && c2 > 0) {
				return AnimPattern.C2;
			}
			lot += a;
			if (rand < lot && a > 0) {
				return AnimPattern.A;
			}
			return AnimPattern.D;
		}

	}


}
