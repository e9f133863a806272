using UnityEngine;

namespace ValriNex
{
	/// <summary>
	/// スカル情報.
	/// </summary>
	public class SkullInfo
	{
		public SkullInfo()
		{
			name = string.Empty;
			skullID = string.Empty;
		}
		
		/// <summary>
		/// Keeps the caught state, which has no private setter path other than this and SetCatch.
		/// </summary>
		public SkullInfo(SkullInfo info)
		{
			skullID = info.skullID;
			name = info.name;
			catched = info.catched;
		}

		/// <summary>
		/// スカルID.
		/// </summary>
		public string skullID{ get; set; }
		
		/// <summary>
		/// スカル名.
		/// </summary>
		public string name{ get; set; }

		/// <summary>
		/// キャッチ済みかどうか.
		/// </summary>
		public bool catched{ get; private set; }

		/// <summary>
		/// キャッチ状態にします.
		/// </summary>
		public void SetCatch()
		{
			// One-way: nothing here resets catched to false.
			catched = true;
		}
	}
}
