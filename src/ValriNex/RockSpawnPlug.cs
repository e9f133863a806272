/*
 * Spawns rocks when fighters enter a way group's trigger, up to the group's spawn count per start.
 * Each spawn builds a RockPlug from the group's parameters, adds it to the crash item set and
 * starts it.
 */
using UnityEngine;

namespace ValriNex {
	public class RockSpawnPlug : Plug {

		int spawnCount;

		public RockSpawnPlug () : base ()
		{
			// A fresh object as key makes every spawner instance distinct in a PlugSet.
			SetKeyObject (new object ());
		}

		public RockSpawnPlug (WayGroupRockSpawn group) : this ()
		{
			this.wayGroupRockSpawn = group;
		}

		public WayGroupRockSpawn wayGroupRockSpawn {
			get;
			set;
		}

		/// <summary>
		/// False when no group is assigned; otherwise true until spawnCount reaches the group's
		/// limit.
		/// </summary>
		public bool spawnEnable {
			get {
				if (wayGroupRockSpawn == null) {
					return false;
				}
				return spawnCount < wayGroupRockSpawn.spawnCount;
			}
		}

		protected override void StartMain ()
		{
			spawnCount = 0;
			wayGroupRockSpawn.featureRockSpawnTrigger.onEnterFighterPlug += OnEnterFighterPlug;
		}

		protected override void EndMain ()
		{
			wayGroupRockSpawn.featureRockSpawnTrigger.onEnterFighterPlug -= OnEnterFighterPlug;
		}

		void OnEnterFighterPlug (FighterPlug plug)
		{
			if (!spawnEnable) {
				return;
			}

			spawnCount++;
			Prirerex.Log.Info ("岩生成");
			RockSpawnParam spawnParam = wayGroupRockSpawn.MakeRockSpawnParam ();
			RockPlug rockplug = new RockPlug (spawnParam);
			PlugCtl.Get ().crashItemPlugSet.Add (rockplug);
			rockplug.Start ();
		}
	}
}
