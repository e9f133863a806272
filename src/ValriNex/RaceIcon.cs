/*
 * Shows the race icon child that matches a RaceType, and fades the whole icon in or out through
 * visible. SetRaceType skips a type equal to the current one. Clear first writes -99 so that the
 * following SetRaceType(-1) is never skipped, then applies type -1.
 */
using UnityEngine;
using Prirerex;

namespace ValriNex
{
	[RequireComponent (typeof(UIWidget))]
	public class RaceIcon : MonoBehaviour {
		RaceType raceType;
		
		GameObject grass;
		GameObject forest;
		GameObject valley;
		GameObject island;
		GameObject highMountain;
		GameObject cave;
		GameObject shirushi;
		GameObject enemy;
		
		FadeSetActive fadeSetActive;
		
		void Awake() {
			fadeSetActive = gameObject.AddComponent<FadeSetActive>(); 
			
			grass = Util.Find(gameObject, "Grass1", true);
			forest = Util.Find(gameObject, "Forest2", true);
			valley = Util.Find(gameObject, "Valley3", true);
			island = Util.Find(gameObject, "Island4", true);
			// The shirushi and enemy icons are looked up as optional, so they may be null, which
			// is why they are checked below.
			shirushi = Util.Find(gameObject, "Shirushi10", false);
			enemy = Util.Find(gameObject, "Enemy7", false);
			highMountain = Util.Find(gameObject, "HighMountain5", true);
			cave = Util.Find(gameObject, "Cave6", true);
			
			Clear();
		}
		
		public void Clear() {
			raceType = (RaceType)(-99);
			SetRaceType((RaceType)(-1));
		}
		
		public bool visible{
			get{ return fadeSetActive.isActive;}
			set{
				fadeSetActive.SetActive(value);
			}
		}
		
		public void SetRaceType(RaceType race) {
			if(raceType == race) {
				return;
			}
			raceType = race;
			
			grass.SetActive (raceType == RaceType.Grass);
			forest.SetActive (raceType == RaceType.Forest);
			valley.SetActive (raceType == RaceType.Valley);
			island.SetActive (raceType == RaceType.Island);
			highMountain.SetActive (raceType == RaceType.HighMountain);
			cave.SetActive (raceType == RaceType.Cave);
			if(shirushi != null){	// ローカルテスト環境回避
				shirushi.SetActive (raceType == RaceType.Shirushi);
			}
			if(enemy != null){	// ローカルテスト環境回避
				enemy.SetActive (raceType == RaceType.Enemy);
			}
		}
	}
}
