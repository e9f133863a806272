/*
 * Base for bullet plugs, whose stage item is always the bullet a subclass supplies.
 */
using UnityEngine;

namespace ValriNex
{
	/// <summary>
	/// Bullet用のPlug
	/// </summary>
	public abstract class BulletPlug : StageItemPlug
	{
		public abstract BulletInfo bulletInfo { get; }

		public abstract Bullet bullet { get; }

		/// <summary>
		/// StageItem
		/// </summary>
		public sealed override StageItem stageItem { get { return bullet; } }
	}

}
