/*
 * Describes a prayer: identity, owning fighter's serial, rarity, level, tiredness, one passive
 * skill, resource info and gene-related values. The default constructor takes a serial from a
 * static counter that starts at 50000. The copy constructor keeps the source's serial, so a copy
 * and its source share a serial. The skill setter stores a copy and links it back to this prayer.
 */
using System;
using UnityEngine;

namespace ValriNex
{
	/// <summary>
	/// 祈り情報.
	/// </summary>
	public class PrayerInfo
	{
		//=====================================================
		#region Field
		// ユニークなシリアルナンバー
		private static int nextSerial = 50000;

		private SkillInfo mPassiveSkillInfo;
		#endregion


		//=====================================================
		#region Constructor
		public PrayerInfo()
		{
			// The value is read before the increment, so the first instance gets 50000 and the
			// next 50001.
			serial = nextSerial++;	// 生成時にユニーク
			
			fighterInfoSerial = -1;
			prayerID = string.Empty;
			name = string.Empty;
			rarity = PrayerRarity.S1;
			level = 0;
			candidateID = -1;
			matterType = MatterType.Sky;
			tirednessLevel = 0;
			
			lifeSeed = string.Empty;
			evolutionLevel = 0;
			
			eventItemPower = 0;
			userPrayersID = string.Empty;
			hasVoice = true;

			mPassiveSkillInfo = new SkillInfo();
			prayerResourceInfo = new PrayerResourceInfo();
		}
		
		public PrayerInfo(PrayerInfo info)
		{
			// The serial is kept rather than drawn again, so it identifies the same prayer across
			// copies.
			serial = info.serial;
			prayerID = info.prayerID;
			name = info.name;
			fighterInfoSerial = info.fighterInfoSerial;
			matterType = info.matterType;
			raceType = info.raceType;
			level = info.level;
			rarity = info.rarity;
			newFlg = info.newFlg;
			tirednessLevel = info.tirednessLevel;
			// This goes through SkillInfo's copy constructor rather than the skillInfo setter. The
			// copied skill therefore keeps the source skill's prayerInfo reference.
			mPassiveSkillInfo = new SkillInfo(info.skillInfo);
			prayerResourceInfo = new PrayerResourceInfo(info.prayerResourceInfo);
			candidateID = info.candidateID;
			isDropPrayer = info.isDropPrayer;
			
			lifeSeed = info.lifeSeed;
			evolutionLevel = info.evolutionLevel;
			groupGene1 = info.groupGene1;
			groupGene2 = info.groupGene2;
			mutation1 = info.mutation1;
			mutation2 = info.mutation2;
			slot1 = info.slot1;
			slot2 = info.slot2;
			lifeSeedMax = info.lifeSeedMax;

			eventItemPower = info.eventItemPower;
			userPrayersID = info.userPrayersID;
			hasVoice = info.hasVoice;
		}
		#endregion


		//=====================================================
		#region Property
		/// <summary>
		/// シリアルナンバー.
		/// </summary>
		public int serial
		{
			get; private set;
		}
		
		/// <summary>
		/// 祈り所持するファイターのシリアルナンバー.
		/// </summary>
		public int fighterInfoSerial
		{
			get; set;
		}

		//ID 祈り固有ID(人により変わる).
		public string prayerID
		{
			get; set;
		}
		
		//声を持つかどうか true:声あり false:声なし.
		public bool hasVoice
		{
			get; set;
		}

		//候補ID (ドロップ祈りを記憶しておくのにも使う).
		public int candidateID
		{
			get; set;
		}

		//ドロップ祈りかどうか.
		public bool isDropPrayer
		{
		get; set;
		}

		/// <summary>
		/// ドロップ祈りかどうかをドロップ率から抽選します.
		/// </summary>
		public void LotDropPrayer(float droprate)
		{
			// Unity's Random.value lies in 0..1, so a droprate of 0.3 marks about 30% of prayers
			// as drops, and 1 or more always does.
			isDropPrayer = UnityEngine.Random.value <= droprate;
		}

		//名前
		public string name
		{
			get; set;
		}

		//パッシブスキル (※注意!)外部セッターでコピーが発生
		public SkillInfo skillInfo
		{
			get
			{
				return mPassiveSkillInfo;
			}
			set
			{
				// The copy means later edits to the passed object don't reach this prayer. The
				// parent is set after copying because the copy carries the source's prayerInfo. A
				// null value throws inside the copy constructor.
				mPassiveSkillInfo = new SkillInfo(value);
				mPassiveSkillInfo.prayerInfo = this;	//親情報を登録しておく
			}
		}

		//属性
		public MatterType matterType
		{
			get; set;
		}

		//種族
		public RaceType raceType
		{
			get; set;
		}

		//ランク
		public int level
		{
			get; set;
		}

		//レアリティ
		public PrayerRarity rarity
		{
			get; set;
		}

		/// <summary>
		/// ゲットフラグ.
		/// </summary>
		public bool newFlg
		{
			get; set;
		}
		
		/// <summary>
		/// リソース情報
		/// </summary>
		public PrayerResourceInfo prayerResourceInfo
		{
			get; set;
		}
		
		//TirednessLevel 疲労度.
		public int tirednessLevel
		{
			get; set;
		}
		
		//疲労度が最大(5)のときtrueを返す
		public bool tirednessMax
		{
			// Only exactly 5 counts; any other value reports false.
			get { return this.tirednessLevel == 5; }
		}

		//============================
		//ゲノム関連
		//============================

		/// <summary>
		/// ライフ種.
		/// </summary>
		public string lifeSeed { get; set; }	

		//ゲノム数
		public int lifeSeedCount
		{
			// lifeSeed is empty after the default constructor, giving 0. A null lifeSeed throws
			// here.
			get { return lifeSeed.Length; }
		}
		
		//flash seedか
		public bool IsLifeSeedFlash(int index)
		{
			// Each character is one flag, and any character other than '0' counts as set. For
			// "0102", index 1 gives true and index 0 gives false. Indexes outside the string give
			// false.
			if (index < 0 || index >= lifeSeed.Length) return false;
			
			return lifeSeed.Substring(index, 1) != "0";
		}

		//group gene
		public int groupGene1 { get; set; }

		public int groupGene2 { get; set; }

		//mutation
		public int mutation1 { get; set; }

		public int mutation2 { get; set; }

		//slot
		public int slot1 { get; set; }

		public int slot2 { get; set; }

		//lifeSeedMax
		public int lifeSeedMax { get; set; }

		//進化済Lv  (まだ進化できる場合は0)
		public int evolutionLevel { get; set; }

		/// <summary>
		/// イベント祈り関連
		/// </summary>
		public float eventItemPower { get; set; }

		/// <summary>
		/// ゲーム内での強化情報等
		/// </summary>
		public string userPrayersID{ get; set; }
		#endregion
		
		
		//=====================================================
		#region public

		public override string ToString()
		{
			return string.Format("[prayerID:{0} name:{1} rarity:{2}]", prayerID, name, rarity);
		}

		#endregion
	}
}
