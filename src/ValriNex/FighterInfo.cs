/*
 * Represents a player-side fighter on top of FigureInfo: its serial, level and experience,
 * equipped prayers, applied skills, hit effects and status parameters. The copy constructor
 * deep-copies the owned lists and sub-objects but keeps the serial, so a copy stands for the same
 * fighter. AttackInfo.DetectFighterAttackInfo reads the level, crash, effect and critical fields
 * from here.
 */
using UnityEngine;
using System.Collections.Generic;
using Prirerex;

namespace ValriNex {
/// <summary>
/// フィールド上に存在したり、パーティに存在したり、
/// 戦闘中に存在したり、宿にいたりする.
/// </summary>
public class FighterInfo : FigureInfo {
	/// <summary>
	/// Fighter serials start at 40000, apart from enemies and crash items.
	/// </summary>
	private static int nextSerial = 40000;	// プレイヤーのIDのカウンタ

	/// <summary>
	/// Each new instance takes the next value of the shared counter and then increments it.
	/// </summary>
	public FighterInfo() {
		serial = nextSerial++;
		deadEnd = false;
		fighterID = string.Empty;
		criticalHitEffectID = "(empty)";
		fighterResourceInfo = new FighterResourceInfo();
		hitEffects = new string[0];
		place = FighterPlace.None;

		fighterType = FighterType.None;
		prayerInfoList = new List<PrayerInfo>();
		fighterParam = new FighterParam();
		applySkillInfoList = new List<SkillInfo>();
		barrierBreakEffect = string.Empty;
		splashBackEffect = string.Empty;
	}

	/// <summary>
	/// info's hitEffects, prayer list and skill list must be non-null. Each prayer, skill,
	/// parameter and resource object is rebuilt through its copy constructor, so editing the copy
	/// leaves the source alone. magicInfo is cloned only when present.
	/// </summary>
	public FighterInfo( FighterInfo info ) : base( info ) {
		serial = info.serial;
		fighterID = info.fighterID;
		place = info.place;
		exp = info.exp;
		level = info.level;
		fighterResourceInfo = new FighterResourceInfo( info.fighterResourceInfo );
		fighterType = info.fighterType;
		crash = info.crash;
		deadEnd = info.deadEnd;
		maxPrayerCount = info.maxPrayerCount;
		isEnterGoal = info.isEnterGoal;
		barrierBreakEffect = info.barrierBreakEffect;
		criticalHitEffectID = info.criticalHitEffectID;
		// A new array keeps later edits to either fighter's effect list apart. AttackInfo holds
		// whichever array it is given by reference.
		hitEffects = new string[info.hitEffects.Length];
		System.Array.Copy( info.hitEffects, hitEffects, info.hitEffects.Length );
		prayerInfoList = new List<PrayerInfo>();
		info.prayerInfoList.ForEach( _p => { prayerInfoList.Add( new PrayerInfo( _p ) ); } );
		fighterParam = new FighterParam( info.fighterParam );
		applySkillInfoList = new List<SkillInfo>();
		info.applySkillInfoList.ForEach( _info => { applySkillInfoList.Add( new SkillInfo( _info ) ); } );
		splashBackEffect = info.splashBackEffect;

		if( info.magicInfo != null ) {
			magicInfo = new MagicInfo( info.magicInfo );
		} else {
			magicInfo = null;
		}
	}

	// プロパティ ------------------------------
	public int serial { get; private set; }	// IDのためのシリアル

	/// <summary>
	/// 会心のヒットエフェクト
	/// </summary>
	public string criticalHitEffectID { get; set; }
	/// <summary>
	/// 2ヒット目のエフェクトを記入したリスト
	/// </summary>
	public string[] hitEffects { get; set; }
	public string splashBackEffect { get; set; }	// ノックバック時のエフェクト

	public string barrierBreakEffect { get; set; }
	public string fighterID { get; set; }

	public int exp { get; set; }	// 経験値
	public int crash { get; set; }	// ぶつかり危険度
	public int level { get; set; }	// 現在のレベル
	public int maxPrayerCount { get; set; }
	public FighterPlace place { get; set; }
	public FighterResourceInfo fighterResourceInfo { get; set; }
	/// <summary>
	/// 戦闘キャラの職業
	/// </summary>
	public FighterType fighterType { get; set; }
	/// <summary>
	/// 現在装備中の祈り
	/// </summary>
	public List<PrayerInfo> prayerInfoList { get; private set; }
	/// <summary>
	/// 蘇生系のスキルが使われたか.
	/// </summary>
	public bool isRevivalOnDeadEnd { get { return applySkillInfoList.Exists( _skill => _skill.enableRevivalHP ); } }
	/// <summary>
	/// 戦闘不能時に行動不能になったか.
	/// </summary>
	public bool deadEnd { get; set; }
	/// <summary>
	/// This is derived from fighterType on each read, so it follows any change to the type.
	/// </summary>
	public string occupation { get { return ActionUtil.FighterTypeToOccupation( fighterType ); } }

	/// <summary>
	/// 装備中の祈りから計算されるスキル
	/// </summary>
	public MagicInfo magicInfo { get; set; }
	/// <summary>
	/// ゴール地点に辿り着いた.
	/// </summary>
	public bool isEnterGoal { get; set; }

	/// <summary>
	/// ステータスの情報
	/// </summary>
	public FighterParam fighterParam { get; set; }

	/// <summary>
	/// 適応するスキルを追加
	/// </summary>
	/// <param name="info">Info.</param>
	public SkillInfo AddApplySkillInfo( SkillInfo info ) {
		// The skill is stored as a copy. Callers who want to change the applied skill must use the
		// returned instance, not the argument.
		SkillInfo sinfo = new SkillInfo( info );
		applySkillInfoList.Add( sinfo );
		return sinfo;
	}

	public List<SkillInfo> applySkillInfoList { get; private set; }

	/// <summary>
	/// シリアルを指定して、装備中の祈りからPrayerInfoをとってきます.
	/// </summary>
	public PrayerInfo GetPrayerInfoFromSerial( int serial, bool force=true ) {
		// Find returns the first match, so with duplicate serials only the earliest prayer is
		// reachable. When nothing matches, an error is logged and null is returned.
		PrayerInfo prayerInfo = prayerInfoList.Find( _p => _p.serial == serial );
		if( null == prayerInfo ) {
			Log.Error( "serial:{0} は存在しない", serial );
		}
		return prayerInfo;
	}

	public override string ToString() {
		// Prayers are joined with commas and wrapped in brackets: two prayers give [a,b], and none
		// gives [].
		string prayerInfos = string.Empty;
		foreach( PrayerInfo prayer in prayerInfoList ) {
			if( prayerInfos != string.Empty ) {
				prayerInfos += ",";
			}
			prayerInfos += prayer.ToString();
		}
		prayerInfos = "[" + prayerInfos + "]";
		return string.Format( "[playerID:{0} name:{1} hp:{2} exp:{3} level:{4} maxHP:{5} serial:{6} attack:{7} figureID:{8} place:{9} prayerInfoList:{10}",
			fighterID, name, hp, exp, level, maxHP, serial, attack, figureID, place.ToString(), prayerInfos );
	}
}}
