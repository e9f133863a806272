/*
 * Base for plugs that own a StageItem; isAlive defaults to isActive, and subclasses narrow it with
 * HP or timeout checks.
 */
using UnityEngine;

namespace ValriNex {
	public abstract class StageItemPlug : Plug {

		protected StageItemPlug() : base()
		{
		}

		public abstract StageItem stageItem {
			get;
		}

		public virtual bool isAlive {
			get {
				return isActive;
			}
		}
	}
}
